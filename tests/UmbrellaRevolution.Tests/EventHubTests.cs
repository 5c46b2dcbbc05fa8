/*
 * Tests the static EventHub with listeners that record each key they hear. Listeners of a key hear
 * each dispatch of it in the order they registered, and hear no other key. A listener removed
 * during a dispatch is skipped for the rest of that dispatch, and one added during a dispatch
 * first hears the next one.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.Tests
{
    public class EventHubTests
    {
        /// <summary>
        /// Records each key it hears, then runs OnEvent, which the tests use to log call order or
        /// to change registrations mid-dispatch.
        /// </summary>
        private class Listener : IEventListener
        {
            public List<string> Heard = new List<string>();
            public Action OnEvent;

            public void HandleEvent(object sender, string key, EventArgs args)
            {
                Heard.Add(key);
                if (OnEvent != null)
                {
                    OnEvent();
                }
            }
        }

        [Fact]
        public void EveryListenerOfTheKeyHearsItInOrderUntilUnregistered()
        {
            List<string> order = new List<string>();
            Listener first = new Listener { OnEvent = () => order.Add("first") };
            Listener second = new Listener { OnEvent = () => order.Add("second") };
            Listener other = new Listener();
            EventHub.RegisterEvent("HUB_TEST_A", first);
            EventHub.RegisterEvent("HUB_TEST_A", second);
            EventHub.RegisterEvent("HUB_TEST_B", other);

            EventHub.DispatchEvent(this, "HUB_TEST_A", EventArgs.Empty);
            EventHub.UnregisterEvent("HUB_TEST_A", first);
            EventHub.DispatchEvent(this, "HUB_TEST_A", EventArgs.Empty);

            // Dispatch one reaches first, then second; with first unregistered, dispatch two
            // reaches only second, giving first, second, second.
            Assert.Equal(new[] { "first", "second", "second" }, order);
            Assert.Empty(other.Heard);
            // The hub is reached through static calls, so registrations outlive a test; each test
            // uses its own keys and removes its listeners here.
            EventHub.UnregisterEvent("HUB_TEST_A", second);
            EventHub.UnregisterEvent("HUB_TEST_B", other);
        }

        [Fact]
        public void ListenersMayRegisterAndUnregisterDuringADispatch()
        {
            Listener late = new Listener();
            Listener removed = new Listener();
            Listener changer = new Listener();
            changer.OnEvent = () =>
            {
                EventHub.UnregisterEvent("HUB_TEST_C", changer);
                EventHub.UnregisterEvent("HUB_TEST_C", removed);
                EventHub.RegisterEvent("HUB_TEST_C", late);
            };
            EventHub.RegisterEvent("HUB_TEST_C", changer);
            EventHub.RegisterEvent("HUB_TEST_C", removed);

            EventHub.DispatchEvent(null, "HUB_TEST_C", EventArgs.Empty);
            EventHub.DispatchEvent(null, "HUB_TEST_C", EventArgs.Empty);

            // In dispatch one, changer removes itself and removed before removed is reached, so
            // removed never hears. Late is still registered in dispatch two, so its single entry
            // shows it missed dispatch one, the one it joined during.
            Assert.Single(changer.Heard);
            Assert.Empty(removed.Heard);
            Assert.Single(late.Heard);
            EventHub.UnregisterEvent("HUB_TEST_C", late);
        }
    }
}
