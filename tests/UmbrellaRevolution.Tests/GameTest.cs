using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Engine;

// The stand-in's scene, PlayerPrefs and the game's managers are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// Each test starts on an empty scene with empty PlayerPrefs in a folder of its own and fresh
    /// game data; the definitions are loaded once for all tests, as GameManager does.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Host.DataPath = Path.Combine(Path.GetTempPath(), "umbrella-tests", Guid.NewGuid().ToString("N"));
            LanguageManager.SetGameLanguage();
            if (DefinitionManager.NumberOfFactories == 0)
            {
                DefinitionManager.LoadDefinitions();
            }
            NewProcess();
            GameDataManager.LoadGame();
            Configuration.IsFirstTime = true;
        }

        public void Dispose()
        {
            Host.Reset();
        }

        /// <summary>
        /// What a new run of the program has before GameManager loads the save: an empty scene and
        /// GameDataManager's static state emptied. The definitions stay loaded.
        /// </summary>
        protected static void NewProcess()
        {
            Host.Reset();
            foreach (FieldInfo field in typeof(GameDataManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        /// <summary>
        /// The state a finished tutorial leaves, with the given supporters, saved.
        /// </summary>
        protected static void SaveReturningPlayer(double supporters)
        {
            GameDataManager.UnhideFactory(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID);
            GameDataManager.UnlockFactory(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID, true);
            GameDataManager.UnhideFactory(Constants.STARTING_FACTORY_DEFINITION_ID);
            GameDataManager.UnlockFactory(Constants.STARTING_FACTORY_DEFINITION_ID, true);
            GameDataManager.InstallUpgrade(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID, false);
            GameDataManager.InstallUpgrade(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID, false);
            GameDataManager.IncrementPersonCount(supporters - GameDataManager.PersonCount);
            GameDataManager.IsTutorialFinished = true;
            GameDataManager.SaveGame();
        }

        /// <summary>
        /// Starts the program as the player does: GameManager on the first object, then frames.
        /// </summary>
        protected static void StartGame()
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            Host.Step();
            Host.Step();
        }

        /// <summary>
        /// A returning player's running game, with the given supporters.
        /// </summary>
        protected static void StartReturningPlayer(double supporters)
        {
            SaveReturningPlayer(supporters);
            NewProcess();
            StartGame();
        }

        /// <summary>
        /// An active object by its path from a scene root, such as "Top Layer Root/TopLayer/TopPanel".
        /// </summary>
        protected static GameObject Find(string path)
        {
            int slash = path.IndexOf('/');
            GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
            Assert.NotNull(root);
            if (slash < 0)
            {
                return root;
            }
            Transform child = root.transform.Find(path.Substring(slash + 1));
            Assert.NotNull(child);
            return child.gameObject;
        }

        protected static string Text(string path)
        {
            return Find(path).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// NGUI's click on a button, then a frame.
        /// </summary>
        protected static void Click(string path)
        {
            Host.Click(Find(path));
            Host.Step();
        }
    }
}
