/*
 * Connects a COM event source to .NET handlers. Each add_ method wraps one delegate in a new
 * _DOmanEvents_SinkHelper, registers that helper with the source's connection point through
 * Advise, and keeps it in a shared list together with the cookie Advise returned. Each remove_
 * method finds the first helper holding an equal delegate in the field for its event, drops it
 * from the list and revokes it with Unadvise. The connection point is looked up lazily on the
 * first add and released when the last helper of any event is removed; the next add then looks it
 * up again. Every add and remove locks on the provider instance, so calls that touch the shared
 * list and connection point never interleave.
 */
namespace EldaTor
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Reflection;
    using System.Threading;

    internal sealed partial class _DOmanEvents_EventProvider : _DOmanEvents_Event, IDisposable
    {
        /// <summary>
        /// Source object handed to the constructor. It is kept for the provider's whole lifetime
        /// and asked again for the connection point each time Init runs.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per successful add call, whatever the event. It is null until the
        /// first add and set back to null when the last helper is removed, which is why every
        /// remove method checks it before use.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point found by Init. Null means either never connected or fully disconnected,
        /// and add methods use that null to decide to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point of the outgoing interface named by riid,
        /// stores it and starts a fresh, empty helper list. It runs only from add methods, with the
        /// lock held and m_ConnectionPoint null.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pConnectionPoint = null;
            // Interface ID passed to the container. Guid(byte[]) requires exactly 16 bytes and
            // reads them in its own fixed byte order.
            Guid riid = new Guid(new byte[] { 0x24, 0x63, 120, 0xc2, 0x56, 0x2a, 0xd3, 0x11, 0x8b, 0xf1, 0, 0, 0x1c, 0x30, 0x72, 0x98 });

            // ref riid is what the interop signature requires. If the container cannot supply this
            // connection point, the call throws, m_ConnectionPoint keeps its null and the next add
            // tries again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out pConnectionPoint);
            this.m_ConnectionPoint = pConnectionPoint;
            // Init only runs while the connection point is null, and this class sets both
            // fields to null together and fills them together, so replacing the list here never
            // drops a tracked helper.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes handler to HermesCMDBlockReceived through its own sink helper and its own COM
        /// subscription. Adding the same handler twice creates two helpers with two cookies, so it
        /// must be removed twice. A helper holding a null handler is skipped by the remove method's
        /// null check.
        /// </summary>
        public void add_HermesCMDBlockReceived(_DOmanEvents_HermesCMDBlockReceivedEventHandler handler)
        {
            // Locking on this instance serialises all add and remove calls, which share
            // m_ConnectionPoint and m_aEventSinkHelpers. Enter sits before try, so the Exit in
            // finally only runs once the lock is actually held.
            Monitor.Enter(this);
            try
            {
                // Covers both the first subscription ever and the first one after every helper was
                // removed: the provider connects before it can Advise.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper with the COM source and returns a cookie that
                // identifies this one subscription. If Advise throws, the helper is never stored
                // and finally still releases the lock.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // The cookie is what Unadvise needs later, so it travels with the helper in the
                // list.
                helper.m_dwCookie = pdwCookie;
                // Only the HermesCMDBlockReceived field is set here; the remove method looks for
                // the handler in this same field.
                helper.m_HermesCMDBlockReceivedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes the first helper whose HermesCMDBlockReceived delegate equals handler. The
        /// comparison uses Delegate.Equals, so a different delegate instance with the same target
        /// and method also matches. When nothing is subscribed or no helper matches, the method
        /// does nothing.
        /// </summary>
        public void remove_HermesCMDBlockReceived(_DOmanEvents_HermesCMDBlockReceivedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Null means no add has succeeded since construction or since the last full
                // disconnect, so there is nothing to remove.
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    // count is read only once. That stays correct because the loop returns right
                    // after its only RemoveAt, before the list is read again.
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Helpers added for other events leave this field unset, and the null
                        // check skips them before Equals is called.
                        if ((helper.m_HermesCMDBlockReceivedDelegate != null) && helper.m_HermesCMDBlockReceivedDelegate.Equals(handler))
                        {
                            // The entry leaves the list first; the COM source is then told to stop
                            // calling it, using the cookie saved by the add method.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before RemoveAt, so count <= 1 means the list is now
                            // empty. With one helper, count is 1 and the connection point is
                            // released; with three helpers, count is 3 and the connection stays
                            // open for the other two.
                            if (count <= 1)
                            {
                                // Releases the runtime callable wrapper's reference to the
                                // connection point. Setting both fields to null afterwards makes
                                // the next add of any event call Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Only one matching helper is removed per call, even when the same
                            // handler was added several times.
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to notifyconnection with a helper and cookie of its own. The helper
        /// joins the list that every other event's helpers also use, so list order is the order of
        /// add calls across all events.
        /// </summary>
        public void add_notifyconnection(_DOmanEvents_notifyconnectionEventHandler handler)
        {
            // Any other code that locks on this provider instance competes for the same lock as
            // these methods.
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                // There is one Advise per handler: with three notifyconnection handlers, the
                // source holds three separate subscriptions and calls each helper on its own.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_notifyconnectionDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one notifyconnection subscription whose delegate equals handler. A handler that
        /// was never added, or was already removed, leaves everything unchanged and throws nothing.
        /// </summary>
        public void remove_notifyconnection(_DOmanEvents_notifyconnectionEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    // Scanning from index 0 removes the earliest matching helper first. If the
                    // same handler sits at indices 0 and 2, this call takes index 0, and a second
                    // call takes the one that has shifted to index 1.
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_notifyconnectionDelegate != null) && helper.m_notifyconnectionDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Helpers of other events count too. With one notifyconnection helper
                            // and one receivedtelegram helper, count is 2 here, so removing the
                            // notifyconnection one keeps the connection point open.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to receivedtelegram. On a fresh provider the first call also runs
        /// Init, so a failure to find the connection point surfaces here as an exception from this
        /// add.
        /// </summary>
        public void add_receivedtelegram(_DOmanEvents_receivedtelegramEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // m_ConnectionPoint and m_aEventSinkHelpers are null together or set together, so
                // checking only the connection point is enough to know that the list exists after
                // this block.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_receivedtelegramDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first receivedtelegram helper with an equal delegate. Delegate.Equals
        /// compares target and method, and for a combined multicast delegate the whole invocation
        /// list, so a combined delegate only matches a helper that stored an equal combined one.
        /// </summary>
        public void remove_receivedtelegram(_DOmanEvents_receivedtelegramEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_receivedtelegramDelegate != null) && helper.m_receivedtelegramDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Passing the cookie saved at add time to Unadvise revokes exactly
                            // this helper's subscription and no other.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to RouterPowerOnReceived by storing it in the new helper's
        /// RouterPowerOnReceived field, the only delegate field this method assigns.
        /// </summary>
        public void add_RouterPowerOnReceived(_DOmanEvents_RouterPowerOnReceivedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                // The helper object itself goes to Advise, so the COM source holds a reference to
                // it and calls it directly until Unadvise is called with its cookie.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_RouterPowerOnReceivedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Drops one RouterPowerOnReceived subscription matched by delegate equality. It does
        /// nothing before the first add, or after the last helper of any event has been removed.
        /// </summary>
        public void remove_RouterPowerOnReceived(_DOmanEvents_RouterPowerOnReceivedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_RouterPowerOnReceivedDelegate != null) && helper.m_RouterPowerOnReceivedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                // After this release the provider no longer holds the connection
                                // point. Only the container is kept, which lets a later add look
                                // the connection point up again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to DeviceNakTimeout under the provider lock, connecting first if no
        /// connection point is held.
        /// </summary>
        public void add_DeviceNakTimeout(_DOmanEvents_DeviceNakTimeoutEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // The cookie is stored before the helper is added to the list, so every listed
                // helper carries the cookie its removal needs.
                helper.m_dwCookie = pdwCookie;
                helper.m_DeviceNakTimeoutDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one DeviceNakTimeout subscription: the list shrinks by one entry and the COM
        /// source stops calling that helper.
        /// </summary>
        public void remove_DeviceNakTimeout(_DOmanEvents_DeviceNakTimeoutEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Equals is called on the stored delegate with handler as its argument. A
                        // null handler therefore never matches, because Delegate.Equals(null)
                        // returns false.
                        if ((helper.m_DeviceNakTimeoutDelegate != null) && helper.m_DeviceNakTimeoutDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to DevicePowerOff. Each call makes one COM Advise round trip, whether
        /// or not the same handler is already subscribed.
        /// </summary>
        public void add_DevicePowerOff(_DOmanEvents_DevicePowerOffEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DevicePowerOffDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one DevicePowerOff subscription. When it was the last helper of any event, the
        /// connection point is released as well.
        /// </summary>
        public void remove_DevicePowerOff(_DOmanEvents_DevicePowerOffEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_DevicePowerOffDelegate != null) && helper.m_DevicePowerOffDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // A single DevicePowerOff helper gives count 1, so after its removal
                            // the list is empty and both fields become null. The next add of any
                            // event then reconnects through Init.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to OmanError through a new sink helper registered with Advise; the
        /// helper and its cookie are tracked in the shared list.
        /// </summary>
        public void add_OmanError(_DOmanEvents_OmanErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                // If Advise throws, the exception leaves this method after finally releases the
                // lock, and the list holds no entry for this handler.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OmanErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first OmanError helper whose delegate equals handler. OmanError2 helpers are
        /// untouched, because they keep their delegate in a different field.
        /// </summary>
        public void remove_OmanError(_DOmanEvents_OmanErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OmanErrorDelegate != null) && helper.m_OmanErrorDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise runs while the lock is still held, so no add can replace
                            // the connection point between the removal and the revocation.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to TelegramAvailable, creating the connection lazily on the first add
        /// after construction or after a full disconnect.
        /// </summary>
        public void add_TelegramAvailable(_DOmanEvents_TelegramAvailableEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_TelegramAvailableDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one TelegramAvailable subscription by delegate equality. Nothing is thrown when
        /// the list is null or the handler is absent.
        /// </summary>
        public void remove_TelegramAvailable(_DOmanEvents_TelegramAvailableEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_TelegramAvailableDelegate != null) && helper.m_TelegramAvailableDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Reaching this line means a match was found, so the list held at
                            // least one entry. The branch therefore runs exactly when the matched
                            // helper was the only one.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to TelegramSent with a fresh helper. The source keeps calling that
        /// helper until the matching remove revokes its cookie.
        /// </summary>
        public void add_TelegramSent(_DOmanEvents_TelegramSentEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_TelegramSentDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Unsubscribes one TelegramSent handler, looking only at each helper's TelegramSent
        /// delegate field.
        /// </summary>
        public void remove_TelegramSent(_DOmanEvents_TelegramSentEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_TelegramSentDelegate != null) && helper.m_TelegramSentDelegate.Equals(handler))
                        {
                            // RemoveAt shifts later entries down by one, which does not matter
                            // here because the method returns without reading the list again.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to ReceivedTelegram2. It is kept apart from receivedtelegram handlers
        /// because it uses its own delegate field on the helper.
        /// </summary>
        public void add_ReceivedTelegram2(_DOmanEvents_ReceivedTelegram2EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ReceivedTelegram2Delegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the earliest ReceivedTelegram2 helper with an equal delegate. A handler added
        /// through add_receivedtelegram is never found here, since it lives in a different field.
        /// </summary>
        public void remove_ReceivedTelegram2(_DOmanEvents_ReceivedTelegram2EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ReceivedTelegram2Delegate != null) && helper.m_ReceivedTelegram2Delegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to TouchButtonPressed. Because of the lock, concurrent adds run Init
        /// and Advise one after another, so only the first of them finds a null connection point
        /// and calls Init.
        /// </summary>
        public void add_TouchButtonPressed(_DOmanEvents_TouchButtonPressedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_TouchButtonPressedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one TouchButtonPressed subscription, and disconnects when no helper of any kind
        /// remains.
        /// </summary>
        public void remove_TouchButtonPressed(_DOmanEvents_TouchButtonPressedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // The match is per field, so one handler method attached to several events
                        // is removed only from TouchButtonPressed by this call.
                        if ((helper.m_TouchButtonPressedDelegate != null) && helper.m_TouchButtonPressedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to NumpadClosed through its own helper and COM cookie.
        /// </summary>
        public void add_NumpadClosed(_DOmanEvents_NumpadClosedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_NumpadClosedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one NumpadClosed subscription matched with Delegate.Equals. Two separately
        /// created delegates for the same instance method on the same object compare equal, so
        /// either one can be passed here.
        /// </summary>
        public void remove_NumpadClosed(_DOmanEvents_NumpadClosedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_NumpadClosedDelegate != null) && helper.m_NumpadClosedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // With, for example, two NumpadClosed helpers, count is 2, so the
                            // first removal leaves the connection open and only the second one
                            // releases it.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to MsgBoxClosed. The helper is appended to the end of the shared
        /// list, after all earlier subscriptions of every event.
        /// </summary>
        public void add_MsgBoxClosed(_DOmanEvents_MsgBoxClosedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MsgBoxClosedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MsgBoxClosed subscription; the remaining helpers keep their relative order.
        /// </summary>
        public void remove_MsgBoxClosed(_DOmanEvents_MsgBoxClosedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_MsgBoxClosedDelegate != null) && helper.m_MsgBoxClosedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The cookie comes from the helper just removed, so the subscription
                            // revoked is the one that was created for it.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to ListItemSelected, adding one entry to the shared list and one
        /// subscription at the COM source.
        /// </summary>
        public void add_ListItemSelected(_DOmanEvents_ListItemSelectedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ListItemSelectedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first ListItemSelected helper whose delegate equals handler, or does nothing
        /// if none does.
        /// </summary>
        public void remove_ListItemSelected(_DOmanEvents_ListItemSelectedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ListItemSelectedDelegate != null) && helper.m_ListItemSelectedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                // Releasing here, while the lock is held, means a concurrent add
                                // waits and then finds m_ConnectionPoint null, so it connects
                                // afresh instead of using the released object.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to ListClosed with a new helper and cookie.
        /// </summary>
        public void add_ListClosed(_DOmanEvents_ListClosedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ListClosedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one ListClosed subscription. The search stops at the first match, so the rest of
        /// the list is not scanned.
        /// </summary>
        public void remove_ListClosed(_DOmanEvents_ListClosedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Only helpers created by add_ListClosed have this field set, so all other
                        // entries fail the null check.
                        if ((helper.m_ListClosedDelegate != null) && helper.m_ListClosedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to KeybInstr; like every add here, it never reuses an existing
        /// helper, even one already holding the same handler.
        /// </summary>
        public void add_KeybInstr(_DOmanEvents_KeybInstrEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_KeybInstrDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one KeybInstr subscription and releases the connection point if that helper was
        /// the only entry in the list.
        /// </summary>
        public void remove_KeybInstr(_DOmanEvents_KeybInstrEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_KeybInstrDelegate != null) && helper.m_KeybInstrDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // If m_aEventSinkHelpers held only this KeybInstr helper, count is 1
                            // and the provider returns to its just-constructed state apart from
                            // the container.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to KeybStringInstr, which is tracked separately from KeybInstr
        /// through its own field on the helper.
        /// </summary>
        public void add_KeybStringInstr(_DOmanEvents_KeybStringInstrEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_KeybStringInstrDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one KeybStringInstr subscription. KeybInstr helpers are not considered, even if
        /// they hold the same delegate.
        /// </summary>
        public void remove_KeybStringInstr(_DOmanEvents_KeybStringInstrEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_KeybStringInstrDelegate != null) && helper.m_KeybStringInstrDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to DONPowerOn through a dedicated helper registered with Advise.
        /// </summary>
        public void add_DONPowerOn(_DOmanEvents_DONPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DONPowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one DONPowerOn subscription by delegate equality, then disconnects if the list
        /// became empty.
        /// </summary>
        public void remove_DONPowerOn(_DOmanEvents_DONPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_DONPowerOnDelegate != null) && helper.m_DONPowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Three helpers, one per event, give count 3 when any of them is
                            // removed. The connection is released only when the third and last one
                            // goes.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to LEOPowerOn, connecting lazily when the provider holds no
        /// connection point.
        /// </summary>
        public void add_LEOPowerOn(_DOmanEvents_LEOPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_LEOPowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one LEOPowerOn subscription. LEO2PowerOn helpers use another field and are never
        /// matched here.
        /// </summary>
        public void remove_LEOPowerOn(_DOmanEvents_LEOPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_LEOPowerOnDelegate != null) && helper.m_LEOPowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to OMTKeyPowerOn with its own helper, cookie and list entry.
        /// </summary>
        public void add_OMTKeyPowerOn(_DOmanEvents_OMTKeyPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OMTKeyPowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the earliest OMTKeyPowerOn helper whose delegate equals handler.
        /// </summary>
        public void remove_OMTKeyPowerOn(_DOmanEvents_OMTKeyPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // OMTKeyboardPowerOn and OMTKeyRemoved helpers leave this field unset, so
                        // the null check passes over them.
                        if ((helper.m_OMTKeyPowerOnDelegate != null) && helper.m_OMTKeyPowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to OMTKeyboardPowerOn, stored in its own field so that it stays
        /// separate from OMTKeyPowerOn.
        /// </summary>
        public void add_OMTKeyboardPowerOn(_DOmanEvents_OMTKeyboardPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OMTKeyboardPowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one OMTKeyboardPowerOn subscription, or does nothing when the list is null or
        /// holds no equal delegate.
        /// </summary>
        public void remove_OMTKeyboardPowerOn(_DOmanEvents_OMTKeyboardPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OMTKeyboardPowerOnDelegate != null) && helper.m_OMTKeyboardPowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to OMTKeyRemoved through a new helper registered at the source.
        /// </summary>
        public void add_OMTKeyRemoved(_DOmanEvents_OMTKeyRemovedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OMTKeyRemovedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one OMTKeyRemoved subscription and disconnects once no helper of any event is
        /// left.
        /// </summary>
        public void remove_OMTKeyRemoved(_DOmanEvents_OMTKeyRemovedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OMTKeyRemovedDelegate != null) && helper.m_OMTKeyRemovedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise is called once, for this helper only; other helpers holding
                            // the same handler stay subscribed.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to OrderCardRead. The lock is held across Init, Advise and the list
        /// update, so the three steps complete together before another add or remove runs.
        /// </summary>
        public void add_OrderCardRead(_DOmanEvents_OrderCardReadEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OrderCardReadDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one OrderCardRead subscription matched with Delegate.Equals.
        /// </summary>
        public void remove_OrderCardRead(_DOmanEvents_OrderCardReadEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OrderCardReadDelegate != null) && helper.m_OrderCardReadDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Reaching zero helpers releases the connection point even if other
                            // handlers are later expected; the next add simply reconnects.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to DONStatusParams with its own sink helper and COM cookie.
        /// </summary>
        public void add_DONStatusParams(_DOmanEvents_DONStatusParamsEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_DONStatusParamsDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one DONStatusParams subscription. DONPowerOn helpers are kept, since their
        /// delegate sits in another field.
        /// </summary>
        public void remove_DONStatusParams(_DOmanEvents_DONStatusParamsEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_DONStatusParamsDelegate != null) && helper.m_DONStatusParamsDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to GalvoniaPowerOffInstr through a fresh helper and Advise call.
        /// </summary>
        public void add_GalvoniaPowerOffInstr(_DOmanEvents_GalvoniaPowerOffInstrEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_GalvoniaPowerOffInstrDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one GalvoniaPowerOffInstr subscription by delegate equality, stopping at the
        /// first match.
        /// </summary>
        public void remove_GalvoniaPowerOffInstr(_DOmanEvents_GalvoniaPowerOffInstrEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_GalvoniaPowerOffInstrDelegate != null) && helper.m_GalvoniaPowerOffInstrDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to FAXReceived, one COM subscription per call.
        /// </summary>
        public void add_FAXReceived(_DOmanEvents_FAXReceivedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_FAXReceivedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one FAXReceived subscription. FAXReceived2 helpers are not matched, because they
        /// use a separate field.
        /// </summary>
        public void remove_FAXReceived(_DOmanEvents_FAXReceivedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_FAXReceivedDelegate != null) && helper.m_FAXReceivedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to FAXReceived2 with its own helper, kept apart from FAXReceived
        /// subscriptions.
        /// </summary>
        public void add_FAXReceived2(_DOmanEvents_FAXReceived2EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_FAXReceived2Delegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one FAXReceived2 subscription and releases the connection point when the list
        /// empties.
        /// </summary>
        public void remove_FAXReceived2(_DOmanEvents_FAXReceived2EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_FAXReceived2Delegate != null) && helper.m_FAXReceived2Delegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // With one FAXReceived helper and one FAXReceived2 helper, removing
                            // the FAXReceived2 one sees count 2, so the FAXReceived subscription
                            // keeps the connection alive.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to OmanError2 through its own helper; it is independent of any
        /// OmanError subscriptions.
        /// </summary>
        public void add_OmanError2(_DOmanEvents_OmanError2EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OmanError2Delegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the earliest OmanError2 helper whose delegate equals handler.
        /// </summary>
        public void remove_OmanError2(_DOmanEvents_OmanError2EventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OmanError2Delegate != null) && helper.m_OmanError2Delegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to MAXPowerOn, running Init first when no connection point is held.
        /// </summary>
        public void add_MAXPowerOn(_DOmanEvents_MAXPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MAXPowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MAXPowerOn subscription by delegate equality; it does nothing if none
        /// matches.
        /// </summary>
        public void remove_MAXPowerOn(_DOmanEvents_MAXPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_MAXPowerOnDelegate != null) && helper.m_MAXPowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to MAXStatusParams with a new helper and cookie.
        /// </summary>
        public void add_MAXStatusParams(_DOmanEvents_MAXStatusParamsEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MAXStatusParamsDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one MAXStatusParams subscription. MAXPowerOn helpers are skipped because their
        /// delegate lives in another field.
        /// </summary>
        public void remove_MAXStatusParams(_DOmanEvents_MAXStatusParamsEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_MAXStatusParamsDelegate != null) && helper.m_MAXStatusParamsDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to LEO2PowerOn through its own helper, separate from LEOPowerOn.
        /// </summary>
        public void add_LEO2PowerOn(_DOmanEvents_LEO2PowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_LEO2PowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one LEO2PowerOn subscription and disconnects when that leaves the list empty.
        /// </summary>
        public void remove_LEO2PowerOn(_DOmanEvents_LEO2PowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_LEO2PowerOnDelegate != null) && helper.m_LEO2PowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to LEO2StatusParams with a dedicated helper registered via Advise.
        /// </summary>
        public void add_LEO2StatusParams(_DOmanEvents_LEO2StatusParamsEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_LEO2StatusParamsDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one LEO2StatusParams subscription, matched only on the LEO2StatusParams field.
        /// </summary>
        public void remove_LEO2StatusParams(_DOmanEvents_LEO2StatusParamsEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_LEO2StatusParamsDelegate != null) && helper.m_LEO2StatusParamsDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes handler to HermesPowerOn. Like the other adds, it shares the single
        /// connection point and list with every other event.
        /// </summary>
        public void add_HermesPowerOn(_DOmanEvents_HermesPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DOmanEvents_SinkHelper helper = new _DOmanEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_HermesPowerOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one HermesPowerOn subscription; HermesCMDBlockReceived helpers are untouched.
        /// </summary>
        public void remove_HermesPowerOn(_DOmanEvents_HermesPowerOnEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DOmanEvents_SinkHelper helper = (_DOmanEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_HermesPowerOnDelegate != null) && helper.m_HermesPowerOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // As in every remove method, emptying the list through any event
                            // releases the one shared connection point.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the source as a connection point container; no COM call to find a connection
        /// point or to Advise happens until the first add. The cast throws InvalidCastException
        /// when container does not support IConnectionPointContainer.
        /// </summary>
        public _DOmanEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Runs the instance's Finalize method at once through reflection, so whatever the
        /// finalizer does happens at Dispose time. It then tells the garbage collector not to
        /// finalize the object again.
        /// </summary>
        public void Dispose()
        {
            // typeof(object).GetMethod finds the protected Object.Finalize, and invoking it on
            // this instance dispatches to the most derived override.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // Without this call, the runtime would run the finalizer a second time when the object
            // is collected.
            GC.SuppressFinalize(this);
        }
    }
}
