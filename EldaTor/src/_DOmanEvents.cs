/*
 * The driver's outgoing (source) interface: the connection point that the event provider asks for
 * carries calls of these methods, one per event.
 */
namespace EldaTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares the dispatch interface whose methods the driver calls to report handheld and router
    /// events to the program: power-on and status messages, received telegrams, touch, numpad, list
    /// and message box input, card reads, signature pictures and errors. The interface is
    /// dispatch-only, so each call arrives through IDispatch under the number in the method's
    /// DispId attribute, and these numbers must match the driver's type library exactly.
    /// _DOmanEvents_SinkHelper implements the interface and hands each call to a delegate.
    /// </summary>
    [ComImport, Guid("C2786324-2A56-11D3-8BF1-00001C307298"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DOmanEvents
    {
        [DispId(1)]
        void HermesCMDBlockReceived(int serialNumber);
        /// <summary>
        /// The only method without a serial number, so a handler cannot tell which device, if any,
        /// it concerns.
        /// </summary>
        [DispId(2)]
        void notifyconnection();
        [DispId(3)]
        void receivedtelegram(int serialNumber, int instruction, string telegramData);
        [DispId(4)]
        void RouterPowerOnReceived(int serialNumber);
        [DispId(5)]
        void DeviceNakTimeout(int serialNumber);
        [DispId(6)]
        void DevicePowerOff(int serialNumber);
        [DispId(7)]
        void OmanError(int serialNumber, string description, int errorType);
        [DispId(8)]
        void TelegramAvailable(int serialNumber);
        [DispId(9)]
        void TelegramSent(int serialNumber);
        /// <summary>
        /// Same parameters as receivedtelegram but its own DispId 10, so a handler of one event is
        /// never called for the other.
        /// </summary>
        [DispId(10)]
        void ReceivedTelegram2(int serialNumber, int instruction, string telegramData);
        /// <summary>
        /// touchType is an enum, but the int the source sends arrives unchanged, so 0 for a plain
        /// touch, which has no member, still comes through.
        /// </summary>
        [DispId(11)]
        void TouchButtonPressed(int serialNumber, int keyCode, TOUCH_TYPES touchType, short wedelCount);
        [DispId(12)]
        void NumpadClosed(int serialNumber, int closeReason, string numInput);
        [DispId(13)]
        void MsgBoxClosed(int serialNumber, MSG_BOX_CLOSING_REASONS closeReason);
        [DispId(14)]
        void ListItemSelected(int serialNumber, int closeReason, string listName, int index, object itemData, int multiplier);
        [DispId(15)]
        void ListClosed(int serialNumber);
        [DispId(16)]
        void KeybInstr(int serialNumber);
        [DispId(17)]
        void KeybStringInstr(int serialNumber, string keyCodes, string scanCodes, int mode);
        [DispId(18)]
        void DONPowerOn(int serialNumber, int checkSumStaticMacros, int checkSumStaticLists);
        [DispId(19)]
        void LEOPowerOn(int serialNumber);
        [DispId(20)]
        void OMTKeyPowerOn(int serialNumber);
        [DispId(21)]
        void OMTKeyboardPowerOn(int serialNumber);
        [DispId(22)]
        void OMTKeyRemoved(int serialNumber);
        [DispId(23)]
        void OrderCardRead(int serialNumber, ORDER_CARD_READ_STATES status, string cardNumber);
        [DispId(24)]
        void DONStatusParams(int serialNumber, int checkSumStaticMacros);
        [DispId(25)]
        void GalvoniaPowerOffInstr(int serialNumber);
        /// <summary>
        /// faxData is typed object, so a handler has to cast or query it itself; FAXReceived2 below
        /// has the same parameters under DispId 27.
        /// </summary>
        [DispId(26)]
        void FAXReceived(int serialNumber, object faxData, int setPixelCount);
        [DispId(27)]
        void FAXReceived2(int serialNumber, object faxData, int setPixelCount);
        [DispId(28)]
        void OmanError2(int serialNumber, string description, int errorType);
        /// <summary>
        /// maxData is typed object as well; MAXStatusParams under DispId 30 carries the same pair
        /// of values.
        /// </summary>
        [DispId(29)]
        void MAXPowerOn(int serialNumber, object maxData);
        [DispId(30)]
        void MAXStatusParams(int serialNumber, object maxData);
        [DispId(31)]
        void LEO2PowerOn(int serialNumber);
        [DispId(32)]
        void LEO2StatusParams(int serialNumber);
        [DispId(33)]
        void HermesPowerOn(int serialNumber);
    }
}
