/*
 * One subscription of the event provider: the source calls the interface method, and the helper
 * invokes the delegate stored for that event, if any.
 */
namespace EldaTor
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Implements _DOmanEvents for one subscription: when the source calls a method, the helper
    /// checks the delegate field of the same name and, if it is set, invokes it with the call's
    /// arguments unchanged; if it is null, the call does nothing. ClassInterface None means no
    /// class interface is generated, so COM sees only the methods of _DOmanEvents. The fields are
    /// public so that other code can fill in the delegates and the cookie, which the provider's
    /// finalizer later passes to Unadvise. Only code in this assembly can create a helper, as the
    /// constructor is internal. Any exception a handler throws is not caught here and goes back to
    /// whoever made the call.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DOmanEvents_SinkHelper : _DOmanEvents
    {
        /// <summary>
        /// Subscription cookie of this helper at the connection point; 0 until it is set, and the
        /// value the provider's finalizer passes to Unadvise.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Each delegate field serves the method of the same name; null means no handler, and a
        /// combined delegate runs every handler it holds.
        /// </summary>
        public _DOmanEvents_HermesCMDBlockReceivedEventHandler m_HermesCMDBlockReceivedDelegate;
        public _DOmanEvents_notifyconnectionEventHandler m_notifyconnectionDelegate;
        public _DOmanEvents_receivedtelegramEventHandler m_receivedtelegramDelegate;
        public _DOmanEvents_RouterPowerOnReceivedEventHandler m_RouterPowerOnReceivedDelegate;
        public _DOmanEvents_DeviceNakTimeoutEventHandler m_DeviceNakTimeoutDelegate;
        public _DOmanEvents_DevicePowerOffEventHandler m_DevicePowerOffDelegate;
        public _DOmanEvents_OmanErrorEventHandler m_OmanErrorDelegate;
        public _DOmanEvents_TelegramAvailableEventHandler m_TelegramAvailableDelegate;
        public _DOmanEvents_TelegramSentEventHandler m_TelegramSentDelegate;
        public _DOmanEvents_ReceivedTelegram2EventHandler m_ReceivedTelegram2Delegate;
        public _DOmanEvents_TouchButtonPressedEventHandler m_TouchButtonPressedDelegate;
        public _DOmanEvents_NumpadClosedEventHandler m_NumpadClosedDelegate;
        public _DOmanEvents_MsgBoxClosedEventHandler m_MsgBoxClosedDelegate;
        public _DOmanEvents_ListItemSelectedEventHandler m_ListItemSelectedDelegate;
        public _DOmanEvents_ListClosedEventHandler m_ListClosedDelegate;
        public _DOmanEvents_KeybInstrEventHandler m_KeybInstrDelegate;
        public _DOmanEvents_KeybStringInstrEventHandler m_KeybStringInstrDelegate;
        public _DOmanEvents_DONPowerOnEventHandler m_DONPowerOnDelegate;
        public _DOmanEvents_LEOPowerOnEventHandler m_LEOPowerOnDelegate;
        public _DOmanEvents_OMTKeyPowerOnEventHandler m_OMTKeyPowerOnDelegate;
        public _DOmanEvents_OMTKeyboardPowerOnEventHandler m_OMTKeyboardPowerOnDelegate;
        public _DOmanEvents_OMTKeyRemovedEventHandler m_OMTKeyRemovedDelegate;
        public _DOmanEvents_OrderCardReadEventHandler m_OrderCardReadDelegate;
        public _DOmanEvents_DONStatusParamsEventHandler m_DONStatusParamsDelegate;
        public _DOmanEvents_GalvoniaPowerOffInstrEventHandler m_GalvoniaPowerOffInstrDelegate;
        public _DOmanEvents_FAXReceivedEventHandler m_FAXReceivedDelegate;
        public _DOmanEvents_FAXReceived2EventHandler m_FAXReceived2Delegate;
        public _DOmanEvents_OmanError2EventHandler m_OmanError2Delegate;
        public _DOmanEvents_MAXPowerOnEventHandler m_MAXPowerOnDelegate;
        public _DOmanEvents_MAXStatusParamsEventHandler m_MAXStatusParamsDelegate;
        public _DOmanEvents_LEO2PowerOnEventHandler m_LEO2PowerOnDelegate;
        public _DOmanEvents_LEO2StatusParamsEventHandler m_LEO2StatusParamsDelegate;
        public _DOmanEvents_HermesPowerOnEventHandler m_HermesPowerOnDelegate;

        /// <summary>
        /// Sets the cookie to 0 explicitly; all delegate fields start out null, so a new helper
        /// ignores every call.
        /// </summary>
        internal _DOmanEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }

        /// <summary>
        /// Each method has the same shape: a null check on its own field, then a call with the
        /// arguments in the order they arrived.
        /// </summary>
        public void HermesCMDBlockReceived(int serialNumber)
        {
            if (this.m_HermesCMDBlockReceivedDelegate != null)
            {
                this.m_HermesCMDBlockReceivedDelegate(serialNumber);
            }
        }

        /// <summary>
        /// Invokes the handler with no arguments, since the source passes none.
        /// </summary>
        public void notifyconnection()
        {
            if (this.m_notifyconnectionDelegate != null)
            {
                this.m_notifyconnectionDelegate();
            }
        }

        public void receivedtelegram(int serialNumber, int instruction, string telegramData)
        {
            if (this.m_receivedtelegramDelegate != null)
            {
                this.m_receivedtelegramDelegate(serialNumber, instruction, telegramData);
            }
        }

        public void RouterPowerOnReceived(int serialNumber)
        {
            if (this.m_RouterPowerOnReceivedDelegate != null)
            {
                this.m_RouterPowerOnReceivedDelegate(serialNumber);
            }
        }

        public void DeviceNakTimeout(int serialNumber)
        {
            if (this.m_DeviceNakTimeoutDelegate != null)
            {
                this.m_DeviceNakTimeoutDelegate(serialNumber);
            }
        }

        public void DevicePowerOff(int serialNumber)
        {
            if (this.m_DevicePowerOffDelegate != null)
            {
                this.m_DevicePowerOffDelegate(serialNumber);
            }
        }

        public void OmanError(int serialNumber, string description, int errorType)
        {
            if (this.m_OmanErrorDelegate != null)
            {
                this.m_OmanErrorDelegate(serialNumber, description, errorType);
            }
        }

        public void TelegramAvailable(int serialNumber)
        {
            if (this.m_TelegramAvailableDelegate != null)
            {
                this.m_TelegramAvailableDelegate(serialNumber);
            }
        }

        public void TelegramSent(int serialNumber)
        {
            if (this.m_TelegramSentDelegate != null)
            {
                this.m_TelegramSentDelegate(serialNumber);
            }
        }

        public void ReceivedTelegram2(int serialNumber, int instruction, string telegramData)
        {
            if (this.m_ReceivedTelegram2Delegate != null)
            {
                this.m_ReceivedTelegram2Delegate(serialNumber, instruction, telegramData);
            }
        }

        /// <summary>
        /// touchType is handed on as received, including values with no TOUCH_TYPES member.
        /// </summary>
        public void TouchButtonPressed(int serialNumber, int keyCode, TOUCH_TYPES touchType, short wedelCount)
        {
            if (this.m_TouchButtonPressedDelegate != null)
            {
                this.m_TouchButtonPressedDelegate(serialNumber, keyCode, touchType, wedelCount);
            }
        }

        public void NumpadClosed(int serialNumber, int closeReason, string numInput)
        {
            if (this.m_NumpadClosedDelegate != null)
            {
                this.m_NumpadClosedDelegate(serialNumber, closeReason, numInput);
            }
        }

        public void MsgBoxClosed(int serialNumber, MSG_BOX_CLOSING_REASONS closeReason)
        {
            if (this.m_MsgBoxClosedDelegate != null)
            {
                this.m_MsgBoxClosedDelegate(serialNumber, closeReason);
            }
        }

        /// <summary>
        /// itemData is handed on as the same object reference, along with all five other arguments
        /// in order.
        /// </summary>
        public void ListItemSelected(int serialNumber, int closeReason, string listName, int index, object itemData, int multiplier)
        {
            if (this.m_ListItemSelectedDelegate != null)
            {
                this.m_ListItemSelectedDelegate(serialNumber, closeReason, listName, index, itemData, multiplier);
            }
        }

        public void ListClosed(int serialNumber)
        {
            if (this.m_ListClosedDelegate != null)
            {
                this.m_ListClosedDelegate(serialNumber);
            }
        }

        public void KeybInstr(int serialNumber)
        {
            if (this.m_KeybInstrDelegate != null)
            {
                this.m_KeybInstrDelegate(serialNumber);
            }
        }

        public void KeybStringInstr(int serialNumber, string keyCodes, string scanCodes, int mode)
        {
            if (this.m_KeybStringInstrDelegate != null)
            {
                this.m_KeybStringInstrDelegate(serialNumber, keyCodes, scanCodes, mode);
            }
        }

        public void DONPowerOn(int serialNumber, int checkSumStaticMacros, int checkSumStaticLists)
        {
            if (this.m_DONPowerOnDelegate != null)
            {
                this.m_DONPowerOnDelegate(serialNumber, checkSumStaticMacros, checkSumStaticLists);
            }
        }

        public void LEOPowerOn(int serialNumber)
        {
            if (this.m_LEOPowerOnDelegate != null)
            {
                this.m_LEOPowerOnDelegate(serialNumber);
            }
        }

        public void OMTKeyPowerOn(int serialNumber)
        {
            if (this.m_OMTKeyPowerOnDelegate != null)
            {
                this.m_OMTKeyPowerOnDelegate(serialNumber);
            }
        }

        public void OMTKeyboardPowerOn(int serialNumber)
        {
            if (this.m_OMTKeyboardPowerOnDelegate != null)
            {
                this.m_OMTKeyboardPowerOnDelegate(serialNumber);
            }
        }

        public void OMTKeyRemoved(int serialNumber)
        {
            if (this.m_OMTKeyRemovedDelegate != null)
            {
                this.m_OMTKeyRemovedDelegate(serialNumber);
            }
        }

        /// <summary>
        /// status is passed on as received, even when it matches neither member of
        /// ORDER_CARD_READ_STATES.
        /// </summary>
        public void OrderCardRead(int serialNumber, ORDER_CARD_READ_STATES status, string cardNumber)
        {
            if (this.m_OrderCardReadDelegate != null)
            {
                this.m_OrderCardReadDelegate(serialNumber, status, cardNumber);
            }
        }

        public void DONStatusParams(int serialNumber, int checkSumStaticMacros)
        {
            if (this.m_DONStatusParamsDelegate != null)
            {
                this.m_DONStatusParamsDelegate(serialNumber, checkSumStaticMacros);
            }
        }

        public void GalvoniaPowerOffInstr(int serialNumber)
        {
            if (this.m_GalvoniaPowerOffInstrDelegate != null)
            {
                this.m_GalvoniaPowerOffInstrDelegate(serialNumber);
            }
        }

        /// <summary>
        /// faxData is handed on as the same object; the handler decides how to read it.
        /// </summary>
        public void FAXReceived(int serialNumber, object faxData, int setPixelCount)
        {
            if (this.m_FAXReceivedDelegate != null)
            {
                this.m_FAXReceivedDelegate(serialNumber, faxData, setPixelCount);
            }
        }

        public void FAXReceived2(int serialNumber, object faxData, int setPixelCount)
        {
            if (this.m_FAXReceived2Delegate != null)
            {
                this.m_FAXReceived2Delegate(serialNumber, faxData, setPixelCount);
            }
        }

        public void OmanError2(int serialNumber, string description, int errorType)
        {
            if (this.m_OmanError2Delegate != null)
            {
                this.m_OmanError2Delegate(serialNumber, description, errorType);
            }
        }

        /// <summary>
        /// maxData is handed on as an object in the same way; MAXStatusParams below does the same.
        /// </summary>
        public void MAXPowerOn(int serialNumber, object maxData)
        {
            if (this.m_MAXPowerOnDelegate != null)
            {
                this.m_MAXPowerOnDelegate(serialNumber, maxData);
            }
        }

        public void MAXStatusParams(int serialNumber, object maxData)
        {
            if (this.m_MAXStatusParamsDelegate != null)
            {
                this.m_MAXStatusParamsDelegate(serialNumber, maxData);
            }
        }

        public void LEO2PowerOn(int serialNumber)
        {
            if (this.m_LEO2PowerOnDelegate != null)
            {
                this.m_LEO2PowerOnDelegate(serialNumber);
            }
        }

        public void LEO2StatusParams(int serialNumber)
        {
            if (this.m_LEO2StatusParamsDelegate != null)
            {
                this.m_LEO2StatusParamsDelegate(serialNumber);
            }
        }

        /// <summary>
        /// The last method of the interface; like the others, it does nothing when
        /// m_HermesPowerOnDelegate is null.
        /// </summary>
        public void HermesPowerOn(int serialNumber)
        {
            if (this.m_HermesPowerOnDelegate != null)
            {
                this.m_HermesPowerOnDelegate(serialNumber);
            }
        }
    }
}
