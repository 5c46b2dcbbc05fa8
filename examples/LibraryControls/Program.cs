// Example: the library controls OnOffButton and ModalComponentContainer, used as another program would use them.
using System;
using System.IO;
using UnityEngine;
using Calnevan.Core;
using Calnevan.HundredEggs.UI;

namespace LibraryControlsExample
{
    /// <summary>A modal container that lets this program queue and dismiss its modals.</summary>
    public class ExampleModals : ModalComponentContainer
    {
        /// <summary>
        /// Both modals come from the same layout, so the object the container returns is renamed to
        /// let PrintPopups tell them apart.
        /// </summary>
        public GameObject Queue(GameObject layout, string name)
        {
            GameObject modal = EnqueueModalComponent(layout);
            modal.name = name;
            return modal;
        }

        /// <summary>
        /// Main passes false for the first modal and true for the second, and labels those steps as
        /// hidden and destroyed.
        /// </summary>
        public void Dismiss(GameObject modal, bool destroy)
        {
            DismissModalComponent(modal, destroy);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            // A fresh folder under the temp path for each run; the GUID in "N" form is 32 hex
            // digits without dashes, so two runs never share a folder.
            Host.DataPath = Path.Combine(Path.GetTempPath(), "library-controls-" + Guid.NewGuid().ToString("N"));

            // OnOffButton: its scrollbar's onChange is wired to OnScrollChange in the layout.
            GameObject switchObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/Example/OnOffButton"));
            OnOffButton button = switchObject.GetComponent<OnOffButton>();
            UILabel label = switchObject.transform.Find("Label").GetComponent<UILabel>();
            button.IsValueChanged += (sender, args) =>
                Console.WriteLine("IsValueChanged: IsOn = " + ((OnOffButton)sender).IsOn);
            // The button is set to true and then to false. After each assignment the label text
            // and the background sprite are printed, so the output shows what IsOn changed.
            foreach (bool on in new[] { true, false })
            {
                Console.WriteLine("set IsOn = " + on);
                button.IsOn = on;
                Console.WriteLine("label shows " + label.text + ", background " + switchObject.GetComponent<UISprite>().spriteName);
            }

            // ModalComponentContainer: modals go under "Popup UI Root", over its ModalBackground.
            GameObject popupRoot = new GameObject("Popup UI Root");
            // The background is a child of the popup root and starts inactive.
            GameObject background = new GameObject("ModalBackground");
            background.transform.parent = popupRoot.transform;
            background.SetActive(false);
            ExampleModals modals = new GameObject("Modals").AddComponent<ExampleModals>();
            // A frame runs after the container is created and before anything is queued.
            Host.Step();
            GameObject layout = Resources.Load<GameObject>("Prefab/Example/Modal");
            GameObject first = modals.Queue(layout, "First");
            GameObject second = modals.Queue(layout, "Second");
            // A frame runs after both queue calls so that their effects show in the printout.
            Host.Step();
            PrintPopups(popupRoot, "two modals queued");
            modals.Dismiss(first, false);
            Host.Step();
            PrintPopups(popupRoot, "first dismissed (hidden)");
            modals.Dismiss(second, true);
            Host.Step();
            PrintPopups(popupRoot, "second dismissed (destroyed)");
        }

        /// <summary>Each object under the popup root and whether it is shown.</summary>
        static void PrintPopups(GameObject popupRoot, string step)
        {
            Console.Write(step + ":");
            // Only direct children are listed, in sibling order. activeSelf is each child's own
            // flag, not whether a parent hides it.
            foreach (Transform child in popupRoot.transform)
            {
                Console.Write(" " + child.name + (child.gameObject.activeSelf ? " shown" : " hidden") + ";");
            }
            Console.WriteLine();
        }
    }
}
