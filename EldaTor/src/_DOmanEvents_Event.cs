/*
 * The .NET view of _DOmanEvents: one event per source method. The runtime finds the provider that
 * implements it through the ComEventInterface attribute.
 */
namespace EldaTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares the .NET event interface that a program subscribes to when it casts the driver's
    /// COM object to _DOmanEvents_Event. The ComEventInterface attribute names _DOmanEvents as the
    /// source interface and _DOmanEvents_EventProvider as the class the runtime creates to carry
    /// out each add and remove. Each event uses the delegate type of the source method with the
    /// same name, so a handler must match that method's parameters.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_DOmanEvents), typeof(_DOmanEvents_EventProvider))]
    public interface _DOmanEvents_Event
    {
        /// <summary>
        /// Adding a handler to any of these events goes to the provider's matching add_ method,
        /// removing one to its remove_ method.
        /// </summary>
        event _DOmanEvents_HermesCMDBlockReceivedEventHandler HermesCMDBlockReceived;
        event _DOmanEvents_notifyconnectionEventHandler notifyconnection;
        event _DOmanEvents_receivedtelegramEventHandler receivedtelegram;
        event _DOmanEvents_RouterPowerOnReceivedEventHandler RouterPowerOnReceived;
        event _DOmanEvents_DeviceNakTimeoutEventHandler DeviceNakTimeout;
        event _DOmanEvents_DevicePowerOffEventHandler DevicePowerOff;
        event _DOmanEvents_OmanErrorEventHandler OmanError;
        event _DOmanEvents_TelegramAvailableEventHandler TelegramAvailable;
        event _DOmanEvents_TelegramSentEventHandler TelegramSent;
        event _DOmanEvents_ReceivedTelegram2EventHandler ReceivedTelegram2;
        event _DOmanEvents_TouchButtonPressedEventHandler TouchButtonPressed;
        event _DOmanEvents_NumpadClosedEventHandler NumpadClosed;
        event _DOmanEvents_MsgBoxClosedEventHandler MsgBoxClosed;
        event _DOmanEvents_ListItemSelectedEventHandler ListItemSelected;
        event _DOmanEvents_ListClosedEventHandler ListClosed;
        event _DOmanEvents_KeybInstrEventHandler KeybInstr;
        event _DOmanEvents_KeybStringInstrEventHandler KeybStringInstr;
        event _DOmanEvents_DONPowerOnEventHandler DONPowerOn;
        event _DOmanEvents_LEOPowerOnEventHandler LEOPowerOn;
        event _DOmanEvents_OMTKeyPowerOnEventHandler OMTKeyPowerOn;
        event _DOmanEvents_OMTKeyboardPowerOnEventHandler OMTKeyboardPowerOn;
        event _DOmanEvents_OMTKeyRemovedEventHandler OMTKeyRemoved;
        event _DOmanEvents_OrderCardReadEventHandler OrderCardRead;
        event _DOmanEvents_DONStatusParamsEventHandler DONStatusParams;
        event _DOmanEvents_GalvoniaPowerOffInstrEventHandler GalvoniaPowerOffInstr;
        /// <summary>
        /// FAXReceived and FAXReceived2 are separate events; subscribing to one does not deliver
        /// the other.
        /// </summary>
        event _DOmanEvents_FAXReceivedEventHandler FAXReceived;
        event _DOmanEvents_FAXReceived2EventHandler FAXReceived2;
        event _DOmanEvents_OmanError2EventHandler OmanError2;
        event _DOmanEvents_MAXPowerOnEventHandler MAXPowerOn;
        event _DOmanEvents_MAXStatusParamsEventHandler MAXStatusParams;
        event _DOmanEvents_LEO2PowerOnEventHandler LEO2PowerOn;
        event _DOmanEvents_LEO2StatusParamsEventHandler LEO2StatusParams;
        /// <summary>
        /// The last event; its source method has DispId 33.
        /// </summary>
        event _DOmanEvents_HermesPowerOnEventHandler HermesPowerOn;
    }
}
