/*
 * STAND-IN for the handheld driver's ActiveX control: its events. The control listens to its device
 * object through EldaTor's _DOmanEvents_Event, whose provider it takes from the interface's
 * ComEventInterface attribute as the runtime does for a COM object, and raises its own events with
 * the event arguments above.
 */
namespace AxEldaTor
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using EldaTor;

    public partial class AxOman
    {
        public event EventHandler notifyconnection;
        public event _DOmanEvents_DeviceNakTimeoutEventHandler DeviceNakTimeout;
        public event _DOmanEvents_DevicePowerOffEventHandler DevicePowerOff;
        public event _DOmanEvents_ReceivedTelegram2EventHandler ReceivedTelegram2;
        public event _DOmanEvents_TouchButtonPressedEventHandler TouchButtonPressed;
        public event _DOmanEvents_NumpadClosedEventHandler NumpadClosed;
        public event _DOmanEvents_MsgBoxClosedEventHandler MsgBoxClosed;
        public event _DOmanEvents_ListItemSelectedEventHandler ListItemSelected;
        public event _DOmanEvents_ListClosedEventHandler ListClosed;
        public event _DOmanEvents_KeybStringInstrEventHandler KeybStringInstr;
        public event _DOmanEvents_DONPowerOnEventHandler DONPowerOn;
        public event _DOmanEvents_OrderCardReadEventHandler OrderCardRead;
        public event _DOmanEvents_DONStatusParamsEventHandler DONStatusParams;
        public event _DOmanEvents_GalvoniaPowerOffInstrEventHandler GalvoniaPowerOffInstr;
        public event _DOmanEvents_FAXReceived2EventHandler FAXReceived2;
        public event _DOmanEvents_OmanError2EventHandler OmanError2;
        public event _DOmanEvents_MAXPowerOnEventHandler MAXPowerOn;
        public event _DOmanEvents_MAXStatusParamsEventHandler MAXStatusParams;

        private _DOmanEvents_Event CreateEventProvider(object source)
        {
            var attribute = (ComEventInterfaceAttribute) typeof(_DOmanEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            // An ActiveX import wrapper gets these events through a sink class in its CreateSink
            // override, which AxHost calls when it creates the ActiveX object, and advises that
            // sink on the object's connection point. This stub instead builds the interop event
            // provider over the device object at construction, so events can fire whether or not
            // the control has a window handle.
            var events = (_DOmanEvents_Event) Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { source }, null);
            events.notifyconnection += () => notifyconnection?.Invoke(this, EventArgs.Empty);
            events.DeviceNakTimeout += (serialNumber) => DeviceNakTimeout?.Invoke(this, new _DOmanEvents_DeviceNakTimeoutEvent(serialNumber));
            events.DevicePowerOff += (serialNumber) => DevicePowerOff?.Invoke(this, new _DOmanEvents_DevicePowerOffEvent(serialNumber));
            events.ReceivedTelegram2 += (serialNumber, instruction, telegramData) => ReceivedTelegram2?.Invoke(this, new _DOmanEvents_ReceivedTelegram2Event(serialNumber, instruction, telegramData));
            events.TouchButtonPressed += (serialNumber, keyCode, touchType, wedelCount) => TouchButtonPressed?.Invoke(this, new _DOmanEvents_TouchButtonPressedEvent(serialNumber, keyCode, touchType, wedelCount));
            events.NumpadClosed += (serialNumber, closeReason, numInput) => NumpadClosed?.Invoke(this, new _DOmanEvents_NumpadClosedEvent(serialNumber, closeReason, numInput));
            events.MsgBoxClosed += (serialNumber, closeReason) => MsgBoxClosed?.Invoke(this, new _DOmanEvents_MsgBoxClosedEvent(serialNumber, closeReason));
            events.ListItemSelected += (serialNumber, closeReason, listName, index, itemData, multiplier) => ListItemSelected?.Invoke(this, new _DOmanEvents_ListItemSelectedEvent(serialNumber, closeReason, listName, index, itemData, multiplier));
            events.ListClosed += (serialNumber) => ListClosed?.Invoke(this, new _DOmanEvents_ListClosedEvent(serialNumber));
            events.KeybStringInstr += (serialNumber, keyCodes, scanCodes, mode) => KeybStringInstr?.Invoke(this, new _DOmanEvents_KeybStringInstrEvent(serialNumber, keyCodes, scanCodes, mode));
            events.DONPowerOn += (serialNumber, checkSumStaticMacros, checkSumStaticLists) => DONPowerOn?.Invoke(this, new _DOmanEvents_DONPowerOnEvent(serialNumber, checkSumStaticMacros, checkSumStaticLists));
            events.OrderCardRead += (serialNumber, status, cardNumber) => OrderCardRead?.Invoke(this, new _DOmanEvents_OrderCardReadEvent(serialNumber, status, cardNumber));
            events.DONStatusParams += (serialNumber, checkSumStaticMacros) => DONStatusParams?.Invoke(this, new _DOmanEvents_DONStatusParamsEvent(serialNumber, checkSumStaticMacros));
            events.GalvoniaPowerOffInstr += (serialNumber) => GalvoniaPowerOffInstr?.Invoke(this, new _DOmanEvents_GalvoniaPowerOffInstrEvent(serialNumber));
            events.FAXReceived2 += (serialNumber, faxData, setPixelCount) => FAXReceived2?.Invoke(this, new _DOmanEvents_FAXReceived2Event(serialNumber, faxData, setPixelCount));
            events.OmanError2 += (serialNumber, description, errorType) => OmanError2?.Invoke(this, new _DOmanEvents_OmanError2Event(serialNumber, description, errorType));
            events.MAXPowerOn += (serialNumber, maxData) => MAXPowerOn?.Invoke(this, new _DOmanEvents_MAXPowerOnEvent(serialNumber, maxData));
            events.MAXStatusParams += (serialNumber, maxData) => MAXStatusParams?.Invoke(this, new _DOmanEvents_MAXStatusParamsEvent(serialNumber, maxData));
            return events;
        }
    }
}
