/*
 * Handler delegates of the driver's outgoing interface _DOmanEvents, one per event, as a type-library
 * import declares them.
 */
namespace EldaTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares the handler delegates, one for each method of _DOmanEvents and with the same
    /// parameters in the same order, so that _DOmanEvents_SinkHelper can pass every argument of a
    /// call straight to its delegate. ComVisible(false) keeps these types out of anything exported
    /// to COM; they are only used on the .NET side. A field of one of these types may hold several
    /// combined handlers, which then run in the order they were added, and an exception in one
    /// stops the handlers after it.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_HermesCMDBlockReceivedEventHandler(int serialNumber);

    /// <summary>
    /// Takes no parameters, matching notifyconnection, which is the one event without a serial
    /// number.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_notifyconnectionEventHandler();

    /// <summary>
    /// Signature shared with _DOmanEvents_ReceivedTelegram2EventHandler; the two are still distinct
    /// types, so a handler of one cannot be assigned to the other without wrapping it.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_receivedtelegramEventHandler(int serialNumber, int instruction, string telegramData);

    [ComVisible(false)]
    public delegate void _DOmanEvents_RouterPowerOnReceivedEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_DeviceNakTimeoutEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_DevicePowerOffEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_OmanErrorEventHandler(int serialNumber, string description, int errorType);

    [ComVisible(false)]
    public delegate void _DOmanEvents_TelegramAvailableEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_TelegramSentEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_ReceivedTelegram2EventHandler(int serialNumber, int instruction, string telegramData);

    /// <summary>
    /// touchType carries whatever int the source sends; wedelCount is a short, matching the 16-bit
    /// parameter of the source method.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_TouchButtonPressedEventHandler(int serialNumber, int keyCode, TOUCH_TYPES touchType, short wedelCount);

    [ComVisible(false)]
    public delegate void _DOmanEvents_NumpadClosedEventHandler(int serialNumber, int closeReason, string numInput);

    [ComVisible(false)]
    public delegate void _DOmanEvents_MsgBoxClosedEventHandler(int serialNumber, MSG_BOX_CLOSING_REASONS closeReason);

    [ComVisible(false)]
    public delegate void _DOmanEvents_ListItemSelectedEventHandler(int serialNumber, int closeReason, string listName, int index, object itemData, int multiplier);

    [ComVisible(false)]
    public delegate void _DOmanEvents_ListClosedEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_KeybInstrEventHandler(int serialNumber);

    /// <summary>
    /// keyCodes and scanCodes are passed as the strings the source sends; their format is not
    /// checked anywhere in this code.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_KeybStringInstrEventHandler(int serialNumber, string keyCodes, string scanCodes, int mode);

    [ComVisible(false)]
    public delegate void _DOmanEvents_DONPowerOnEventHandler(int serialNumber, int checkSumStaticMacros, int checkSumStaticLists);

    [ComVisible(false)]
    public delegate void _DOmanEvents_LEOPowerOnEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_OMTKeyPowerOnEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_OMTKeyboardPowerOnEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_OMTKeyRemovedEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_OrderCardReadEventHandler(int serialNumber, ORDER_CARD_READ_STATES status, string cardNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_DONStatusParamsEventHandler(int serialNumber, int checkSumStaticMacros);

    [ComVisible(false)]
    public delegate void _DOmanEvents_GalvoniaPowerOffInstrEventHandler(int serialNumber);

    /// <summary>
    /// faxData arrives as an object, left for the handler to cast or query.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_FAXReceivedEventHandler(int serialNumber, object faxData, int setPixelCount);

    [ComVisible(false)]
    public delegate void _DOmanEvents_FAXReceived2EventHandler(int serialNumber, object faxData, int setPixelCount);

    [ComVisible(false)]
    public delegate void _DOmanEvents_OmanError2EventHandler(int serialNumber, string description, int errorType);

    /// <summary>
    /// maxData arrives as an object in the same way as faxData.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DOmanEvents_MAXPowerOnEventHandler(int serialNumber, object maxData);

    [ComVisible(false)]
    public delegate void _DOmanEvents_MAXStatusParamsEventHandler(int serialNumber, object maxData);

    [ComVisible(false)]
    public delegate void _DOmanEvents_LEO2PowerOnEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_LEO2StatusParamsEventHandler(int serialNumber);

    [ComVisible(false)]
    public delegate void _DOmanEvents_HermesPowerOnEventHandler(int serialNumber);
}
