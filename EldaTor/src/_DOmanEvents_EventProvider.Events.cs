/*
 * Second part of the event provider: the event accessors of _DOmanEvents_Event, which hand on to the
 * add_ and remove_ methods, and the finalizer that Dispose runs.
 */
namespace EldaTor
{
    using System;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal sealed partial class _DOmanEvents_EventProvider
    {
        /// <summary>
        /// Implements every event of _DOmanEvents_Event explicitly, so the events can be reached
        /// only through a reference of that interface type, which is what the runtime hands out for
        /// the driver's COM object. Each add accessor passes the handler unchanged to the add_
        /// method of the same name, and each remove accessor to the remove_ method, so all
        /// subscription logic lives in those methods. The finalizer then ends every subscription
        /// still held: it unadvises each sink helper in m_aEventSinkHelpers by its cookie and
        /// releases m_ConnectionPoint. It clears both fields whatever happens, and all cleanup for
        /// a provider goes through it.
        /// </summary>
        event _DOmanEvents_HermesCMDBlockReceivedEventHandler _DOmanEvents_Event.HermesCMDBlockReceived
        {
            add { this.add_HermesCMDBlockReceived(value); }
            remove { this.remove_HermesCMDBlockReceived(value); }
        }

        /// <summary>
        /// notifyconnection is wired up like the others even though its handler takes no arguments.
        /// </summary>
        event _DOmanEvents_notifyconnectionEventHandler _DOmanEvents_Event.notifyconnection
        {
            add { this.add_notifyconnection(value); }
            remove { this.remove_notifyconnection(value); }
        }

        event _DOmanEvents_receivedtelegramEventHandler _DOmanEvents_Event.receivedtelegram
        {
            add { this.add_receivedtelegram(value); }
            remove { this.remove_receivedtelegram(value); }
        }

        event _DOmanEvents_RouterPowerOnReceivedEventHandler _DOmanEvents_Event.RouterPowerOnReceived
        {
            add { this.add_RouterPowerOnReceived(value); }
            remove { this.remove_RouterPowerOnReceived(value); }
        }

        event _DOmanEvents_DeviceNakTimeoutEventHandler _DOmanEvents_Event.DeviceNakTimeout
        {
            add { this.add_DeviceNakTimeout(value); }
            remove { this.remove_DeviceNakTimeout(value); }
        }

        event _DOmanEvents_DevicePowerOffEventHandler _DOmanEvents_Event.DevicePowerOff
        {
            add { this.add_DevicePowerOff(value); }
            remove { this.remove_DevicePowerOff(value); }
        }

        event _DOmanEvents_OmanErrorEventHandler _DOmanEvents_Event.OmanError
        {
            add { this.add_OmanError(value); }
            remove { this.remove_OmanError(value); }
        }

        event _DOmanEvents_TelegramAvailableEventHandler _DOmanEvents_Event.TelegramAvailable
        {
            add { this.add_TelegramAvailable(value); }
            remove { this.remove_TelegramAvailable(value); }
        }

        event _DOmanEvents_TelegramSentEventHandler _DOmanEvents_Event.TelegramSent
        {
            add { this.add_TelegramSent(value); }
            remove { this.remove_TelegramSent(value); }
        }

        event _DOmanEvents_ReceivedTelegram2EventHandler _DOmanEvents_Event.ReceivedTelegram2
        {
            add { this.add_ReceivedTelegram2(value); }
            remove { this.remove_ReceivedTelegram2(value); }
        }

        /// <summary>
        /// The handler passes through unchanged, as in every accessor here; a null value goes to
        /// add_TouchButtonPressed as it is.
        /// </summary>
        event _DOmanEvents_TouchButtonPressedEventHandler _DOmanEvents_Event.TouchButtonPressed
        {
            add { this.add_TouchButtonPressed(value); }
            remove { this.remove_TouchButtonPressed(value); }
        }

        event _DOmanEvents_NumpadClosedEventHandler _DOmanEvents_Event.NumpadClosed
        {
            add { this.add_NumpadClosed(value); }
            remove { this.remove_NumpadClosed(value); }
        }

        event _DOmanEvents_MsgBoxClosedEventHandler _DOmanEvents_Event.MsgBoxClosed
        {
            add { this.add_MsgBoxClosed(value); }
            remove { this.remove_MsgBoxClosed(value); }
        }

        event _DOmanEvents_ListItemSelectedEventHandler _DOmanEvents_Event.ListItemSelected
        {
            add { this.add_ListItemSelected(value); }
            remove { this.remove_ListItemSelected(value); }
        }

        event _DOmanEvents_ListClosedEventHandler _DOmanEvents_Event.ListClosed
        {
            add { this.add_ListClosed(value); }
            remove { this.remove_ListClosed(value); }
        }

        event _DOmanEvents_KeybInstrEventHandler _DOmanEvents_Event.KeybInstr
        {
            add { this.add_KeybInstr(value); }
            remove { this.remove_KeybInstr(value); }
        }

        event _DOmanEvents_KeybStringInstrEventHandler _DOmanEvents_Event.KeybStringInstr
        {
            add { this.add_KeybStringInstr(value); }
            remove { this.remove_KeybStringInstr(value); }
        }

        event _DOmanEvents_DONPowerOnEventHandler _DOmanEvents_Event.DONPowerOn
        {
            add { this.add_DONPowerOn(value); }
            remove { this.remove_DONPowerOn(value); }
        }

        event _DOmanEvents_LEOPowerOnEventHandler _DOmanEvents_Event.LEOPowerOn
        {
            add { this.add_LEOPowerOn(value); }
            remove { this.remove_LEOPowerOn(value); }
        }

        event _DOmanEvents_OMTKeyPowerOnEventHandler _DOmanEvents_Event.OMTKeyPowerOn
        {
            add { this.add_OMTKeyPowerOn(value); }
            remove { this.remove_OMTKeyPowerOn(value); }
        }

        event _DOmanEvents_OMTKeyboardPowerOnEventHandler _DOmanEvents_Event.OMTKeyboardPowerOn
        {
            add { this.add_OMTKeyboardPowerOn(value); }
            remove { this.remove_OMTKeyboardPowerOn(value); }
        }

        event _DOmanEvents_OMTKeyRemovedEventHandler _DOmanEvents_Event.OMTKeyRemoved
        {
            add { this.add_OMTKeyRemoved(value); }
            remove { this.remove_OMTKeyRemoved(value); }
        }

        event _DOmanEvents_OrderCardReadEventHandler _DOmanEvents_Event.OrderCardRead
        {
            add { this.add_OrderCardRead(value); }
            remove { this.remove_OrderCardRead(value); }
        }

        event _DOmanEvents_DONStatusParamsEventHandler _DOmanEvents_Event.DONStatusParams
        {
            add { this.add_DONStatusParams(value); }
            remove { this.remove_DONStatusParams(value); }
        }

        event _DOmanEvents_GalvoniaPowerOffInstrEventHandler _DOmanEvents_Event.GalvoniaPowerOffInstr
        {
            add { this.add_GalvoniaPowerOffInstr(value); }
            remove { this.remove_GalvoniaPowerOffInstr(value); }
        }

        event _DOmanEvents_FAXReceivedEventHandler _DOmanEvents_Event.FAXReceived
        {
            add { this.add_FAXReceived(value); }
            remove { this.remove_FAXReceived(value); }
        }

        event _DOmanEvents_FAXReceived2EventHandler _DOmanEvents_Event.FAXReceived2
        {
            add { this.add_FAXReceived2(value); }
            remove { this.remove_FAXReceived2(value); }
        }

        event _DOmanEvents_OmanError2EventHandler _DOmanEvents_Event.OmanError2
        {
            add { this.add_OmanError2(value); }
            remove { this.remove_OmanError2(value); }
        }

        event _DOmanEvents_MAXPowerOnEventHandler _DOmanEvents_Event.MAXPowerOn
        {
            add { this.add_MAXPowerOn(value); }
            remove { this.remove_MAXPowerOn(value); }
        }

        event _DOmanEvents_MAXStatusParamsEventHandler _DOmanEvents_Event.MAXStatusParams
        {
            add { this.add_MAXStatusParams(value); }
            remove { this.remove_MAXStatusParams(value); }
        }

        event _DOmanEvents_LEO2PowerOnEventHandler _DOmanEvents_Event.LEO2PowerOn
        {
            add { this.add_LEO2PowerOn(value); }
            remove { this.remove_LEO2PowerOn(value); }
        }

        event _DOmanEvents_LEO2StatusParamsEventHandler _DOmanEvents_Event.LEO2StatusParams
        {
            add { this.add_LEO2StatusParams(value); }
            remove { this.remove_LEO2StatusParams(value); }
        }

        /// <summary>
        /// The last accessor pair, for the event with DispId 33.
        /// </summary>
        event _DOmanEvents_HermesPowerOnEventHandler _DOmanEvents_Event.HermesPowerOn
        {
            add { this.add_HermesPowerOn(value); }
            remove { this.remove_HermesPowerOn(value); }
        }

        /// <summary>
        /// Unadvises every helper still held and releases the connection point. A provider that never
        /// connected has nothing to release; no error leaves the finalizer. While the process shuts
        /// down, the connection point may be finalized already and is left alone.
        /// </summary>
        ~_DOmanEvents_EventProvider()
        {
            // Holding this instance's monitor makes the teardown exclusive against any code that
            // locks the same instance while it reads or changes the helper list or the connection
            // point.
            Monitor.Enter(this);
            try
            {
                // Unadvising and releasing happen only when both conditions hold; otherwise the
                // finally block still clears the fields.
                if (this.m_ConnectionPoint != null && !Environment.HasShutdownStarted)
                {
                    // The count is read once before the loop; each element is cast to
                    // _DOmanEvents_SinkHelper.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // The cookie stored in the helper identifies its subscription at the
                        // connection point; Unadvise with it stops the source calling that helper.
                        // An exception here leaves the loop and skips the release below, and the
                        // finally block still runs.
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    // Releases this provider's reference to the connection point's runtime
                    // callable wrapper; the field is cleared afterwards so nothing uses the
                    // wrapper again.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // With the field null, a later run of the finalizer fails the check above and
                // releases nothing a second time.
                this.m_ConnectionPoint = null;
                // Drops the list of helpers so they are no longer kept alive by this provider.
                this.m_aEventSinkHelpers = null;
                // Releases the monitor in finally, so the lock is freed on every path out of the
                // try.
                Monitor.Exit(this);
            }
        }
    }
}
