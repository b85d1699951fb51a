/*
 * Codes the screens pass to the handheld driver or compare with its key codes. The key codes are
 * those frmOM reports: digits as ASCII, 99 for a cancelled list, 31 for the menu-card key. The
 * other values are chosen here (the driver stand-in only records them): open mode 16 as used by
 * every other opendevice call, getstring mode 1 (the other calls pass 0), macros 51 and 52 (not
 * used elsewhere), and touch flags 32/8/64, the values the other TouchStart calls add up.
 */
namespace KassePelrivexGalvonia
{
    public enum TKeyCode
    {
        kcMenuCard = 31,
        kc0 = 48,
        kc9 = 57,
        kcClear = 99
    }

    public enum Modus
    {
        oemgrid = 16
    }

    public enum TOpenDevice
    {
        otlMessageBox = 16
    }

    public enum TIO
    {
        ioUpdate = 1
    }

    public enum TCreatemask
    {
        RetrZi = 51,
        DboxFunktionen = 52
    }

    public enum TTouchEvents
    {
        touchMouseUp = 8,
        touchCancelOutside = 32,
        touchHighlight = 64
    }
}
