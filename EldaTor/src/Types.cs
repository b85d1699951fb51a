/*
 * Enumerations and data interfaces of the driver's type library that the program uses.
 */
namespace EldaTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>How a touch button was pressed; 0 is a plain touch.</summary>
    public enum TOUCH_TYPES
    {
        TG_MENGE = 1,
        TG_STORNO = 2,
        TG_DEFERED = 3,
        TOUCH_8010 = 0x8010,
        TOUCH_8020 = 0x8020,
        TOUCH_8030 = 0x8030,
        TOUCH_8040 = 0x8040,
    }

    /// <summary>The key that closed a message box on the handheld.</summary>
    public enum MSG_BOX_CLOSING_REASONS
    {
        MSG_BOX_YES_KEY = 1,
        MSG_BOX_NO_KEY = 2,
        MSG_BOX_OK_KEY = 3,
        MSG_BOX_CANCEL_KEY = 4,
    }

    /// <summary>Result of reading an order card.</summary>
    public enum ORDER_CARD_READ_STATES
    {
        ORDER_CARD_READ_SUCCESS_FIRST_READ = 1,
        ORDER_CARD_READ_ERROR = 2,
    }

    /// <summary>Status data a handheld of the MAX family sends at power-on and on request.</summary>
    [Guid("C2786330-2A56-11D3-8BF1-00001C307298"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMaxData
    {
        bool ISOReader { get; }
        bool LegicReader { get; }
        bool CardReader { get; }
        bool CardSwipe { get; }
        int CheckSumStaticMacros { get; }
        int CheckSumStaticLists { get; }
    }

    /// <summary>A received signature (fax) picture: its points and its printer data.</summary>
    [Guid("C2786331-2A56-11D3-8BF1-00001C307298"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IFAXData
    {
        string GetEpsonTMT88DataStrobe();
        object GetEpsonTMT88DataStrobeArray();
        object GetFAXCoordinatesX();
        object GetFAXCoordinatesY();
    }
}
