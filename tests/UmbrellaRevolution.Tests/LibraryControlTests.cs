/*
 * Builds an OnOffButton and a ModalComponentContainer from bare GameObjects, adding the children
 * and components each control looks up by name, then drives them through properties, the scroll
 * bar and frames. The switch test checks that IsOn and the scroll bar both restyle the label, the
 * background and the knob, and raise IsValueChanged once per change. The modal test checks that
 * the queue shows one modal at a time, moves on when one is dismissed, and turns the shared
 * background on and off.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Calnevan.Core;
using Calnevan.HundredEggs.UI;
using Calnevan.Ui;

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// The library controls (jobs 20 and 21), put together in code as a caller's layout would.
    /// </summary>
    public class LibraryControlTests : GameTest
    {
        /// <summary>Opens the container's protected queue calls, as a caller's subclass does.</summary>
        private class Modals : ModalComponentContainer
        {
            public GameObject Queue(GameObject layout, string name)
            {
                // Each call gives back its own object for the same layout; the name lets the test
                // read off which one is showing.
                GameObject modal = EnqueueModalComponent(layout);
                modal.name = name;
                return modal;
            }

            public void Dismiss(GameObject modal, bool destroy)
            {
                DismissModalComponent(modal, destroy);
            }
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // Parenting only, so the control can find the child by name.
            child.transform.parent = parent.transform;
            return child;
        }

        /// <summary>Foreground (button, sprite), Label, and the root's sprite and scrollbar wired to OnScrollChange.</summary>
        private static OnOffButton MakeSwitch()
        {
            GameObject root = new GameObject("Switch");
            GameObject foreground = Child(root, "Foreground");
            foreground.AddComponent<UIButton>();
            foreground.AddComponent<UISprite>();
            Child(root, "Label").AddComponent<UILabel>();
            root.AddComponent<UISprite>();
            UIScrollBar scrollBar = root.AddComponent<UIScrollBar>();
            OnOffButton button = root.AddComponent<OnOffButton>();
            // Routes the scroll bar's value changes to the switch, so dragging restyles it just as
            // setting IsOn does.
            scrollBar.onChange.Add(new EventDelegate(button, "OnScrollChange"));
            return button;
        }

        private static void AssertStyle(OnOffButton button, string text, string background, string knob)
        {
            Assert.Equal(text, button.transform.Find("Label").GetComponent<UILabel>().text);
            Assert.Equal(background, button.GetComponent<UISprite>().spriteName);
            Assert.Equal(knob, button.transform.Find("Foreground").GetComponent<UISprite>().spriteName);
            // The knob sprite is checked both as the shown sprite and as the button's normal
            // sprite.
            Assert.Equal(knob, button.transform.Find("Foreground").GetComponent<UIButton>().normalSprite);
        }

        [Fact]
        public void SettingIsOnOrMovingTheScrollBarRestylesItAndRaisesIsValueChanged()
        {
            OnOffButton button = MakeSwitch();
            List<bool> reported = new List<bool>();
            button.IsValueChanged += (sender, args) => reported.Add(((OnOffButton)sender).IsOn);
            UIScrollBar scrollBar = button.GetComponent<UIScrollBar>();

            button.IsOn = true;
            AssertStyle(button, "ON", "btn_switch_on", "btn_switch_on_deco");
            button.IsOn = false;
            AssertStyle(button, "OFF", "btn_switch", "btn_switch_off_deco");
            // Setting the scroll bar's value goes through the delegate wired in MakeSwitch.
            scrollBar.value = 1f;
            AssertStyle(button, "ON", "btn_switch_on", "btn_switch_on_deco");
            // A value of 0.6 still reads as off.
            scrollBar.value = 0.6f;
            AssertStyle(button, "OFF", "btn_switch", "btn_switch_off_deco");

            // One event per change, each reporting the state it changed to.
            Assert.Equal(new[] { true, false, true, false }, reported);
        }

        [Fact]
        public void ModalsShowOneAtATimeMoveOnWhenDismissedAndClearTheBackgroundAtTheEnd()
        {
            GameObject popupRoot = new GameObject("Popup UI Root");
            // Starts inactive; the test expects the container to show and hide this background.
            GameObject background = Child(popupRoot, "ModalBackground");
            background.SetActive(false);
            Modals modals = new GameObject("Modals").AddComponent<Modals>();
            GameObject layout = new GameObject("Modal");
            layout.AddComponent<ModalComponent>();
            // The layout stays inactive so that only the queued objects can show.
            layout.SetActive(false);
            // A frame before queueing so the container has started.
            Host.Step();
            GameObject[] queued = { modals.Queue(layout, "A"), modals.Queue(layout, "B"), modals.Queue(layout, "C") };
            // Concatenates the names of the shown modals, giving "" when none is shown; Unity's
            // equality treats a destroyed modal as null, so it is skipped.
            System.Func<string> shown = () => string.Concat(queued.Where(m => m != null && m.activeSelf).Select(m => m.name));

            Host.Step();
            // Only the first one queued shows, along with the background.
            Assert.Equal("A", shown());
            Assert.True(background.activeSelf);

            modals.Dismiss(queued[0], false);
            Host.Step();
            Assert.Equal("B", shown());
            // Dismissed without destroying: hidden, but still present.
            Assert.True(queued[0] != null);

            modals.Dismiss(queued[1], true);
            Host.Step();
            Assert.Equal("C", shown());
            // Dismissed with destroy, so it compares equal to null.
            Assert.True(queued[1] == null);
            Assert.True(background.activeSelf);

            modals.Dismiss(queued[2], false);
            Host.Step();
            Assert.Equal("", shown());
            // Once the queue is empty, the background is hidden.
            Assert.False(background.activeSelf);

            // A modal dismissed without destroying it can be shown again.
            queued[0].GetComponent<ModalComponent>().Show();
            // Show takes effect at once, without a frame.
            Assert.Equal("A", shown());
        }
    }
}
