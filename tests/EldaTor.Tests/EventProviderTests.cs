/*
 * Checks the event provider class named by the ComEventInterfaceAttribute on _DOmanEvents_Event,
 * built over an OmanDevice event source. Tests add and remove .NET handlers on the provider, raise
 * driver events through OmanDevice.Fire and compare the handler calls recorded in calls. They then
 * read OmanDevice.Connections to see how many sinks the provider still has advised.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using AxEldaTor;
using EldaTor;
using Xunit;

namespace EldaTor.Tests
{
    /// <summary>L1: the event provider between the driver's COM event source and .NET handlers.</summary>
    public class EventProviderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own source, its
        /// own provider and an empty call list.
        /// </summary>
        private readonly OmanDevice source = new OmanDevice();
        private readonly _DOmanEvents_Event events;
        private readonly List<string> calls = new List<string>();

        public EventProviderTests()
        {
            var attribute = (ComEventInterfaceAttribute) typeof(_DOmanEvents_Event).GetCustomAttributes(typeof(ComEventInterfaceAttribute), false)[0];
            // The provider is created by reflection from the type the attribute names. NonPublic
            // is in the flags so its constructor is found even when it is not public, and the
            // source is its only argument.
            events = (_DOmanEvents_Event) Activator.CreateInstance(attribute.EventProvider, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { source }, null);
        }

        /// <summary>
        /// A method group gives equal delegates on each use, so the tests can remove what they
        /// added.
        /// </summary>
        private void OnPowerOn(int serialNumber, int macros, int lists)
        {
            calls.Add("DON " + serialNumber + " " + macros + " " + lists);
        }

        [Fact]
        public void SourceCallsReachTheSubscribedHandlerUntilItIsRemoved()
        {
            events.DONPowerOn += OnPowerOn;
            events.MsgBoxClosed += (serial, reason) => calls.Add("MSG " + serial + " " + reason);
            source.Fire(s => s.DONPowerOn(1001, 7, 8));
            source.Fire(s => s.MsgBoxClosed(1002, MSG_BOX_CLOSING_REASONS.MSG_BOX_YES_KEY));
            events.DONPowerOn -= OnPowerOn;
            source.Fire(s => s.DONPowerOn(1001, 1, 1));
            // The last DONPowerOn fire comes after the removal and is not recorded. MsgBoxClosed
            // still has a handler, so one sink stays advised.
            Assert.Equal(new[] { "DON 1001 7 8", "MSG 1002 MSG_BOX_YES_KEY" }, calls);
            Assert.Equal(1, source.Connections);
        }

        [Fact]
        public void SameHandlerAddedTwiceNeedsTwoRemovalsAndOtherEventsAreNotTouched()
        {
            events.DONPowerOn += OnPowerOn;
            events.DONPowerOn += OnPowerOn;
            events.DevicePowerOff += serial => calls.Add("OFF " + serial);
            // Removing lambdas that were never added must not throw and must leave the existing
            // handlers in place.
            events.DevicePowerOff -= serial => { };
            events.DONStatusParams -= (serial, macros) => { };
            events.DONPowerOn -= new _DOmanEvents_DONPowerOnEventHandler(OnPowerOn);
            // One removal of two identical subscriptions leaves one, so 5 is recorded once. 6
            // comes after the second removal and is not recorded at all.
            source.Fire(s => s.DONPowerOn(5, 0, 0));
            events.DONPowerOn -= OnPowerOn;
            source.Fire(s => s.DONPowerOn(6, 0, 0));
            source.Fire(s => s.DevicePowerOff(7));
            Assert.Equal(new[] { "DON 5 0 0", "OFF 7" }, calls);
        }

        [Fact]
        public void LastRemovalReleasesTheConnectionPointAndTheNextAddConnectsAgain()
        {
            events.DONPowerOn += OnPowerOn;
            events.DONPowerOn -= OnPowerOn;
            // Removing the only handler unadvises, so no connection is left. The next add must
            // connect again through a new connection point from FindConnectionPoint.
            Assert.Equal(0, source.Connections);
            events.DONPowerOn += OnPowerOn;
            source.Fire(s => s.DONPowerOn(9, 1, 2));
            Assert.Equal(new[] { "DON 9 1 2" }, calls);
            Assert.Equal(1, source.Connections);
        }

        [Fact]
        public void DisposeUnadvisesEverythingAndToleratesNeverHavingConnected()
        {
            events.DONPowerOn += OnPowerOn;
            events.GalvoniaPowerOffInstr += serial => calls.Add("OFF");
            ((IDisposable) events).Dispose();
            Assert.Equal(0, source.Connections);
            source.Fire(s => s.DONPowerOn(1, 1, 1));
            Assert.Empty(calls);
            // A second provider over a fresh device that never had a handler must dispose without
            // throwing.
            var unused = (IDisposable) Activator.CreateInstance(events.GetType(), BindingFlags.Instance | BindingFlags.Public, null, new object[] { new OmanDevice() }, null);
            unused.Dispose();
        }
    }
}
