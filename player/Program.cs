// The console player: does the Unity player's part. It puts GameManager on the first object, runs
// frames through the stand-in's Host, passes taps and pauses in, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.Player
{
    /// <summary>
    /// Show fills s_Targets and Run's tap reads it, so a tap number always refers to the screen
    /// printed just before the command.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The buttons and touchable objects of the last screen shown, numbered from 1.
        /// </summary>
        private static List<GameObject> s_Targets = new List<GameObject>();

        /// <summary>
        /// The other sprites on the screen (people, guests), counted by name.
        /// </summary>
        private static SortedDictionary<string, int> s_Figures = new SortedDictionary<string, int>();

        public static int Main(string[] args)
        {
            string dataPath = "player-data";
            // The loop stops one short of the end, so a trailing "--data" with no value is
            // ignored. When the flag is given twice, the last value wins; for example, "--data
            // saves" gives the full path of "saves" under the current directory.
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--data")
                {
                    dataPath = args[i + 1];
                }
            }
            Host.DataPath = Path.GetFullPath(dataPath);

            new GameObject("GameManager").AddComponent<GameManager>();
            // GameManager's Start, which creates the scene roots, needs a frame to run; a second
            // frame follows before the first screen is printed.
            Host.Step();
            Host.Step();
            Show();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Spaces and tabs both separate words, and empty entries are dropped. A blank line
                // is skipped with no echo and no new screen.
                string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line.Trim());
                // Run returns false only for quit, which exits without printing another screen.
                if (!Run(words))
                {
                    return 0;
                }
                Show();
            }
            // When input ends (ReadLine gives null), the game is paused before exit, as quit does.
            Host.Pause(true);
            return 0;
        }

        /// <summary>
        /// Runs one command; false when the player quits.
        /// </summary>
        private static bool Run(string[] words)
        {
            int number;
            float seconds;
            switch (words[0])
            {
                case "tap":
                    // The number must lie between 1 and the count of targets; with three targets,
                    // "tap 0" and "tap 4" only print the usage line. A rejected command still
                    // returns true, so the screen is printed again.
                    if (words.Length < 2 || !int.TryParse(words[1], out number) || number < 1 || number > s_Targets.Count)
                    {
                        Console.WriteLine("tap N: N is a number from the last screen");
                        break;
                    }
                    GameObject target = s_Targets[number - 1];
                    // A button gets a click followed by a frame. Any other target, which has a
                    // BoxCollider, gets a touch with no frame.
                    if (target.GetComponent<UIButton>() != null)
                    {
                        Host.Click(target);
                        Host.Step();
                    }
                    else
                    {
                        Host.Touch(target);
                    }
                    break;
                case "wait":
                    // With the invariant culture, "1.5" parses whatever the machine's culture is.
                    // "1,5" fails, because NumberStyles.Float does not allow a thousands
                    // separator.
                    if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Console.WriteLine("wait S: S is a number of seconds");
                        break;
                    }
                    Host.Run(seconds);
                    break;
                case "pause":
                    Host.Pause(true);
                    break;
                case "resume":
                    Host.Pause(false);
                    // A frame runs after resuming, so the screen printed next reflects the resumed
                    // state.
                    Host.Step();
                    break;
                case "quit":
                    Host.Pause(true);
                    return false;
                default:
                    Console.WriteLine("commands: tap N, wait S, pause, resume, quit");
                    break;
            }
            return true;
        }

        /// <summary>
        /// Prints every active label's text and numbers every active button and touchable object,
        /// then the sounds played since the last command and whether music plays.
        /// </summary>
        private static void Show()
        {
            // Both collections are cleared, so the numbering starts again at 1 on every screen.
            s_Targets.Clear();
            s_Figures.Clear();
            bool music = false;
            Console.WriteLine("---- screen ----");
            foreach (GameObject root in Host.SceneRoots)
            {
                if (root.activeSelf)
                {
                    Show(root.transform, ref music);
                }
            }
            List<string> figures = new List<string>();
            foreach (KeyValuePair<string, int> figure in s_Figures)
            {
                // SortedDictionary keeps the names in order. A count is added only above one:
                // three objects named "Person" print as "Person x3".
                figures.Add(figure.Value > 1 ? figure.Key + " x" + figure.Value : figure.Key);
            }
            Console.WriteLine("figures: " + (figures.Count > 0 ? string.Join(", ", figures) : "none"));
            Console.WriteLine("sounds: " + (Host.SoundsPlayed.Count > 0 ? string.Join(", ", Host.SoundsPlayed) : "none"));
            Console.WriteLine("music: " + (music ? "playing" : "off"));
            // Sounds are cleared after printing, so the next screen lists only the sounds played
            // since this one.
            Host.SoundsPlayed.Clear();
        }

        /// <summary>
        /// The sprite names on a button and its active children, which tell buttons without text apart.
        /// </summary>
        private static string Sprites(Transform node)
        {
            string result = "";
            // The false argument keeps inactive children out; the node's own sprite is included,
            // and sprites with empty names are skipped.
            foreach (UISprite sprite in node.gameObject.GetComponentsInChildren<UISprite>(false))
            {
                if (!string.IsNullOrEmpty(sprite.spriteName))
                {
                    result += " " + sprite.spriteName;
                }
            }
            return result;
        }

        private static void Show(Transform node, ref bool music)
        {
            GameObject go = node.gameObject;
            UILabel label = go.GetComponent<UILabel>();
            // Labels with empty text or zero alpha are skipped. Text with several lines is
            // indented on every line.
            if (label != null && !string.IsNullOrEmpty(label.text) && label.alpha > 0f)
            {
                Console.WriteLine("  " + label.text.Replace("\n", "\n  "));
            }
            UIButton button = go.GetComponent<UIButton>();
            if (button != null || go.GetComponent<BoxCollider>() != null)
            {
                s_Targets.Add(go);
                // The number printed is the count right after adding, which matches the index that
                // tap subtracts one from.
                Console.WriteLine("[" + s_Targets.Count + "] " + go.name + Sprites(node) + (button != null && !button.isEnabled ? " (disabled)" : ""));
            }
            else if (go.GetComponent<SpriteRenderer>() != null)
            {
                int count;
                s_Figures.TryGetValue(go.name, out count);
                s_Figures[go.name] = count + 1;
            }
            AudioSource source = go.GetComponent<AudioSource>();
            // Any looping AudioSource that is playing counts as music, wherever it is in the tree.
            if (source != null && source.isPlaying && source.loop)
            {
                music = true;
            }
            foreach (Transform child in node)
            {
                // An inactive child is skipped together with its whole subtree.
                if (child.gameObject.activeSelf)
                {
                    Show(child, ref music);
                }
            }
        }
    }
}
