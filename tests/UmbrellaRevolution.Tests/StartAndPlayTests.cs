/*
 * Tests for starting the game, the tutorial, tapping, production, screen switching, pause and
 * resume, and save and restore. They also cover the rules these rest on: language choice, the
 * tutorial counter, clock catch-up, offline monsters and autosave. A restart is simulated with
 * NewProcess then StartGame, and time away by moving GameDataManager.GameTime back before the
 * start or resume. Saved state is checked by parsing PlayerPrefs.json in Host.DataPath. Output
 * captures console text, such as the notification lines printed on pause and resume.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// Jobs 1-5, 17 and 18: start, tutorial, tapping, production, screens, pause/resume, save and
    /// continue, and the rules they rest on (offline catch-up, the monster replay, the tutorial's count).
    /// </summary>
    public class StartAndPlayTests : GameTest
    {
        private const int FACTORY = Constants.STARTING_FACTORY_DEFINITION_ID;
        private const string TOP = "Top Layer Root/TopLayer/TopPanel/";
        private const string BOTTOM = "Bottom Layer Root/BottomLayer";
        private const string SPAWN = BOTTOM + "/SpawnSubscene(Clone)";
        /// <summary>
        /// The tutorial has its own top bar, with labels apart from the main game's.
        /// </summary>
        private const string TUTORIAL_COUNT = "TutorialTopBar/TopPanel/PersonCountLabel";
        private const string TUTORIAL_RATE = "TutorialTopBar/TopPanel/PersonIncreaseRateLabel";

        // ---- Jobs ----

        [Fact]
        public void StartGivesANewPlayerTheTutorialAndAReturningPlayerTheMainScreen()
        {
            // The volume is set to 0 before the start so that the 1 seen afterwards shows the
            // start reset it.
            NGUITools.soundVolume = 0f;
            StartGame();
            Assert.True(Find("TutorialStage1/substage1/dialog1/OKButton").activeInHierarchy);
            Assert.Equal("0", Text(TUTORIAL_COUNT));
            // A new player gets the tutorial, and the main top layer is not created.
            Assert.Null(GameObject.Find("Top Layer Root"));
            Assert.Equal(1f, NGUITools.soundVolume);

            // A returning player: an old save without the tutorial flag counts too.
            Host.Reset();
            SaveReturningPlayer(1234);
            // The tutorial flag is removed to stand for an older save, which must still start on
            // the main screen and set the flag.
            PlayerPrefs.DeleteKey("tutorial_finished");
            NewProcess();
            StartGame();
            Assert.Null(GameObject.Find("TutorialStage1"));
            Assert.Equal("1,234", Text(TOP + "PersonCountLabel"));
            // A returning player shows the rate and the date of stage 1.
            Assert.Equal("1", Text(TOP + "PersonIncreaseRateLabel"));
            Assert.EndsWith(DefinitionManager.GetStageDate(1), Text(SPAWN + "/TopBanner/DayLabel"));
            Assert.True(GameDataManager.IsTutorialFinished);
        }

        [Fact]
        public void TheTutorialRunsItsSixStagesThenSavesTheStartingStateAndStartsTheGame()
        {
            StartGame();
            Click("TutorialStage1/substage1/dialog1/OKButton");
            // Ten taps give 10, and the reward button then adds 200, for 210.
            for (int i = 0; i < 10; i++)
            {
                Click("TutorialStage1/substage1/dialog2/SpawnButton");
            }
            Assert.Equal("10", Text(TUTORIAL_COUNT));
            Click("TutorialStage1/substage1/dialog3/RewardButton");
            Assert.Equal("210", Text(TUTORIAL_COUNT));
            Click("TutorialStage1/substage2/dialog1/OKButton");

            Click("TutorialStage2/substage1/dialog1/UnlockFactoryButton");
            // Unlocking puts the factory at level 1, so nine upgrades reach level 10, which gives
            // a tutorial rate of 10.
            for (int i = 0; i < 9; i++)
            {
                Click("TutorialStage2/substage2/dialog1/UpgradeButton");
            }
            Assert.Equal(Localization.Get("FACTORY_LEVEL") + 10, Text("TutorialStage2/substage2/UpgradePanel/LevelLabel"));
            Assert.Equal("10", Text(TUTORIAL_RATE));
            Click("TutorialStage2/substage2/dialog2/OKButton");

            Click("TutorialStage3/substage1/dialog1/BuyWaterButton");
            // Buying water doubles the tutorial rate, from 10 to 20.
            Assert.Equal("20", Text(TUTORIAL_RATE));
            Click("TutorialStage3/substage1/dialog2/OKButton");

            Host.Touch(Find("TutorialStage4/BottomScene/Monster"));
            Click("TutorialStage4/substage1/dialog2/OKButton");

            Click("TutorialStage5/substage1/dialog1/BuyCakeButton");
            // Buying a cake shows one of five songs.
            Assert.Equal("1 / 5", Text("TutorialStage5/substage1/ShopPanel/NumberOfSongsLabel"));
            Click("TutorialStage5/substage1/dialog2/OKButton");

            Click("TutorialStage6/substage1/dialog1/OKButton");
            Click("TutorialStage6/substage1/dialog2/StartButton");
            // One frame lets the tutorial tear down and the stage message dialog open.
            Host.Step();

            Assert.Null(GameObject.Find("TutorialStage6"));
            Assert.Null(GameObject.Find("TutorialTopBar"));
            Assert.Equal(DefinitionManager.GetStageDate(1), Text("Popup UI Root/PopupLayer/StageMessageDialog(Clone)/Panel/TitleLabel"));
            // The main game starts at rate 1, so the tutorial's numbers are not carried into it.
            Assert.Equal("1", Text(TOP + "PersonIncreaseRateLabel"));

            // What the next run reads back from the saved file.
            NewProcess();
            StartGame();
            Assert.True(GameDataManager.IsTutorialFinished);
            // After a restart, the starting factories are unlocked and the starting upgrades are
            // owned. The count is near 0 with 0.1 of slack. No tutorial or stage message appears
            // again.
            Assert.False(GameDataManager.IsFactoryLocked(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID));
            Assert.False(GameDataManager.IsFactoryLocked(FACTORY));
            Assert.True(GameDataManager.IsUpgradePurchased(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID));
            Assert.True(GameDataManager.IsUpgradePurchased(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID));
            Assert.InRange(GameDataManager.PersonCount, 0, 0.1);
            Assert.Null(GameObject.Find("TutorialStage1"));
            Assert.NotNull(GameObject.Find("Top Layer Root"));
            Assert.Null(Find("Popup UI Root/PopupLayer").transform.Find("StageMessageDialog(Clone)"));
        }

        [Fact]
        public void TappingTheSpawnButtonGathersTheManualRateWithItsUpgrades()
        {
            SaveReturningPlayer(0);
            // Upgrade 38 is installed without payment, saved, and loaded on a restart so that the
            // manual rate includes it.
            GameDataManager.InstallUpgrade(38, false);
            GameDataManager.SaveGame();
            NewProcess();
            StartGame();
            double gain = GameDataManager.ManualFactoryIncreaseRate;
            double before = GameDataManager.PersonCount;
            // The search excludes inactive objects, so only visible people are counted.
            int people = Find(SPAWN).GetComponentsInChildren<PersonController>(false).Length;

            Click(SPAWN + "/SpawnButton");

            // The manual gain is the upgrade's multiplier times the base rate of factory 11.
            Assert.Equal(DefinitionManager.GetUpgradeProductionMultiplier(38) * DefinitionManager.GetFactoryBaseProductionRate(11), gain);
            // The upper bound allows up to 0.1 s of automatic production in the frame of the
            // click.
            Assert.InRange(GameDataManager.PersonCount - before, gain, gain + GameDataManager.AutoFactoryProductionRate * 0.1);
            // The floating label shows the gain in the default double format with a plus sign.
            Assert.Equal("+" + gain, Text(SPAWN + "/IncrementAnimationCountLabel(Clone)"));
            Assert.Equal(people + 1, Find(SPAWN).GetComponentsInChildren<PersonController>(false).Length);
            Assert.Equal(1, GameDataManager.NumberOfClicks);
            Assert.Equal(gain, GameDataManager.TotalGainFromClicks);
        }

        [Fact]
        public void WorkingFactoriesProduceOverTimeShownOnTheTopBar()
        {
            StartReturningPlayer(1000);
            // Factory 4 is unhidden and the starting factory upgraded, so the production rate
            // below is the starting factory's alone.
            GameDataManager.UnhideFactory(4);
            GameDataManager.UpgradeFactory(FACTORY);
            double rate = GameDataManager.AutoFactoryProductionRate;
            double before = GameDataManager.PersonCount;

            Host.Run(10);

            Assert.Equal(GameDataManager.GetFactoryProductionRate(FACTORY), rate);
            // 10 s of running adds 10 times the rate, within 0.1 s either way.
            Assert.InRange(GameDataManager.PersonCount - before, 9.9 * rate, 10.1 * rate);
            Assert.Equal(rate.ToString("#,##0"), Text(TOP + "PersonIncreaseRateLabel"));
            // The top label uses group separators, so AllowThousands is needed. The range allows
            // one frame of lag and rounding of 0.5.
            double shown = double.Parse(Text(TOP + "PersonCountLabel"), NumberStyles.AllowThousands);
            Assert.InRange(shown, GameDataManager.PersonCount - 0.1 * rate - 0.5, GameDataManager.PersonCount + 0.5);
        }

        [Fact]
        public void TheSixBottomButtonsShowOneScreenAtATime()
        {
            StartReturningPlayer(0);
            string[,] screens =
            {
                { "UpgradeFactorySubsceneButton", "UpgradeFactorySubscene(Clone)" },
                { "UpgradeItemSubsceneButton", "UpgradableItemSubscene(Clone)" },
                { "InfoSubsceneButton", "InfoSubscene(Clone)" },
                { "TimelineSubsceneButton", "TimelineSubscene(Clone)" },
                { "SettingSubsceneButton", "SettingSubscene(Clone)" },
                { "SpawnSubsceneButton", "SpawnSubscene(Clone)" },
            };
            // Each click shows exactly its own screen and hides the other five. The last one
            // returns to the spawn screen.
            for (int shown = 0; shown < screens.GetLength(0); shown++)
            {
                Click("Top Layer Root/TopLayer/BottomPanel/" + screens[shown, 0]);
                for (int i = 0; i < screens.GetLength(0); i++)
                {
                    Assert.Equal(i == shown, Find(BOTTOM + "/" + screens[i, 1]).activeSelf);
                }
            }
            Assert.Equal(SubsceneID.SPAWN, GameDataManager.CurrentBottomSubscene);
        }

        [Fact]
        public void PauseStopsAndSavesAndResumeCreditsTheTimeAway()
        {
            StartReturningPlayer(100000);
            // Two cakes, a monster, a guest and a bonus are set up so that the pause has something
            // to clear.
            GameDataManager.RechargeWeapon(1);
            GameDataManager.RechargeWeapon(1);
            GameDataManager.MonsterAppearingTime = 1;
            GameDataManager.SpecialGuestAppearingTime = 1;
            Host.Run(5.5f);
            EventHub.DispatchEvent(null, "GAME_SHARED", EventArgs.Empty);
            Assert.NotEqual(0, GameDataManager.MonsterID);
            Assert.NotEqual(0, GameDataManager.SpecialGuestID);
            Assert.True(GameDataManager.IsBonusTimeOn);

            // The pause prints a scheduled notification, with id 1 and a 3600 s delay in this
            // setup.
            string paused = Output(() => Host.Pause(true));
            double count = GameDataManager.PersonCount;
            Assert.Contains("scheduled id=1 in 3600 s", paused);
            // The pause removes the monster, the guest and the bonus. It sets GameTime to now and
            // saves both the count and the time.
            Assert.Equal(0, GameDataManager.MonsterID);
            Assert.Equal(0, GameDataManager.SpecialGuestID);
            Assert.False(GameDataManager.IsBonusTimeOn);
            Assert.InRange(GameDataManager.GameTime, Now() - 1, Now());
            Assert.Equal(count, SavedCount());
            Assert.Equal(GameDataManager.GameTime, Saved().GetProperty("Int").GetProperty("saved_time").GetInt32());
            // 10 s of running while paused adds nothing and leaves no monster or guest object.
            Host.Run(10);
            Assert.Equal(count, GameDataManager.PersonCount);
            Assert.Empty(Find(SPAWN).GetComponentsInChildren<MonsterController>(true));
            Assert.Empty(Find(SPAWN).GetComponentsInChildren<SpecialGuestController>(true));

            // Moving GameTime back by 100 s stands for 100 s away before the resume.
            GameDataManager.GameTime -= 100;
            string resumed = Output(() => Host.Pause(false));
            double rate = GameDataManager.AutoFactoryProductionRate;
            double credited = GameDataManager.PersonCount - count;
            Assert.Contains("cancelled id=1", resumed);
            // The resume cancels the notification and credits 100 s of production, with up to 2 s
            // of slack.
            Assert.InRange(credited, 100 * rate, 102 * rate);
            Assert.Equal(0, GameDataManager.MonsterID);
            // The gap is credited once: a second resume finds it settled.
            Host.Pause(false);
            Assert.InRange(GameDataManager.PersonCount - count - credited, 0, rate);
            Host.Run(2);
            Assert.InRange(GameDataManager.PersonCount - count - credited, 1.9 * rate, 2.1 * rate);
        }

        [Fact]
        public void ANewRunRestoresTheSavedGameAndCreditsTheTimeAway()
        {
            StartReturningPlayer(1e6);
            // Each stage 1 objective factory is upgraded to its target level so that stage 2 is
            // reached and saved.
            foreach (Objective objective in DefinitionManager.GetStageObjectives(1))
            {
                while (GameDataManager.GetFactoryLevel(objective.FactoryID) < objective.Level)
                {
                    Assert.True(GameDataManager.UpgradeFactory(objective.FactoryID));
                }
            }
            // A paid upgrade, a cake and two taps give the restart more values to restore.
            Assert.True(GameDataManager.InstallUpgrade(21, true));
            Assert.True(GameDataManager.RechargeWeapon(1));
            Click(SPAWN + "/SpawnButton");
            Click(SPAWN + "/SpawnButton");
            // 31 s covers the 30 s autosave, so the file holds a recent count.
            Host.Run(31);
            int level = GameDataManager.GetFactoryLevel(FACTORY);
            double rate = GameDataManager.AutoFactoryProductionRate;
            // The count is read from the file, which is what the next run loads.
            double saved = SavedCount();

            NewProcess();
            // Moving the clock back 60 s before the start stands for a minute away.
            GameDataManager.GameTime -= 60;
            StartGame();

            Assert.Equal(2, GameDataManager.CurrentStage);
            Assert.Equal(level, GameDataManager.GetFactoryLevel(FACTORY));
            // Stage 2 brings factory 4 into view but leaves it locked.
            Assert.True(GameDataManager.IsFactoryLocked(4) && !GameDataManager.IsFactoryHidden(4));
            Assert.True(GameDataManager.IsUpgradePurchased(21));
            Assert.Equal(rate, GameDataManager.AutoFactoryProductionRate);
            Assert.Equal(1, GameDataManager.NumberOfWeapons);
            Assert.Equal(2, GameDataManager.NumberOfClicks);
            // The gain over the saved count is 60 s of production, with 2 s of slack.
            Assert.InRange(GameDataManager.PersonCount - saved, 60 * rate, 62 * rate);
            Assert.EndsWith(DefinitionManager.GetStageDate(2), Text(SPAWN + "/TopBanner/DayLabel"));
        }

        // ---- Rules the jobs rest on ----

        [Fact]
        public void LanguageAndFontFollowTheSystemLanguageWithEnglishOtherwise()
        {
            // The culture is restored in finally so that other tests run under the original one.
            CultureInfo culture = CultureInfo.CurrentUICulture;
            // A system language with no text of its own, here French, falls back to English.
            string[,] cases = { { "en-US", "English" }, { "zh-CN", "Chinese" }, { "ja-JP", "Japanese" }, { "fr-FR", "English" } };
            try
            {
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    CultureInfo.CurrentUICulture = new CultureInfo(cases[i, 0]);
                    LanguageManager.SetGameLanguage();
                    Assert.Equal(cases[i, 1], Localization.language);
                    UIFont font = Resources.Load<GameObject>("Prefab/DefaultFont").GetComponent<UIFont>();
                    // The default font prefab's replacement is switched to the font named for the
                    // chosen language.
                    Assert.Equal(cases[i, 1] + "Font", font.replacement.gameObject.name);
                }
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void TheTutorialRateAddsToItsCountEachSecond()
        {
            StartGame();
            Click("TutorialStage1/substage1/dialog1/OKButton");
            for (int i = 0; i < 10; i++)
            {
                Click("TutorialStage1/substage1/dialog2/SpawnButton");
            }
            Click("TutorialStage1/substage1/dialog3/RewardButton");
            // Before any factory the tutorial rate is 0, so 2 s leave the count at 210.
            Host.Run(2);
            Assert.Equal("210", Text(TUTORIAL_COUNT));
            Click("TutorialStage1/substage2/dialog1/OKButton");
            Click("TutorialStage2/substage1/dialog1/UnlockFactoryButton");
            // The unlock costs 1, which leaves 209, and starts a rate of 1.
            Assert.Equal("209", Text(TUTORIAL_COUNT));
            Assert.Equal("1", Text(TUTORIAL_RATE));

            Host.Run(3);
            // 3 s at rate 1 add 3, giving 212. 212 minus the upgrade's price plus 2 s at the new
            // rate gives 215.
            Assert.Equal("212", Text(TUTORIAL_COUNT));
            Click("TutorialStage2/substage2/dialog1/UpgradeButton");
            Host.Run(2);
            Assert.Equal("215", Text(TUTORIAL_COUNT));
        }

        [Fact]
        public void CatchUpStoresAMissingTimeAndResetsABackwardClockWithoutGain()
        {
            StartReturningPlayer(1000);
            string paused = Output(() => Host.Pause(true));
            // With no cakes, the pause schedules the notification 1200 s ahead.
            Assert.Contains("scheduled id=1 in 1200 s", paused);
            double count = GameDataManager.PersonCount;

            // A GameTime of 0 counts as missing. The resume sets it to now and grants no gain.
            GameDataManager.GameTime = 0;
            Host.Pause(false);
            Assert.InRange(GameDataManager.GameTime, Now() - 1, Now());
            Assert.Equal(count, GameDataManager.PersonCount);

            Host.Pause(true);
            count = GameDataManager.PersonCount;
            // A saved time 5000 s in the future is a clock that went backward. It is reset to now
            // with no gain, no monster and no damage.
            GameDataManager.GameTime = Now() + 5000;
            Host.Pause(false);
            Assert.InRange(GameDataManager.GameTime, Now() - 1, Now());
            Assert.Equal(count, GameDataManager.PersonCount);
            Assert.Equal(0, GameDataManager.PeopleKilledByMonster);
            Assert.Equal(0, GameDataManager.MonsterID);
        }

        [Fact]
        public void OfflineMonstersAreKilledWithCakesWhileAnyThenTakeACappedShare()
        {
            // 3000 s away with two cakes: a monster every 1200 s, both killed, nothing lost.
            StartAway(3000, 1000, 2);
            double rate = GameDataManager.AutoFactoryProductionRate;
            // All 3000 s are credited, with 2 s of slack. Each cake kills one monster, so nothing
            // is lost.
            Assert.InRange(GameDataManager.PersonCount - 1000, 3000 * rate, 3002 * rate);
            Assert.Equal(2, GameDataManager.MonsterKilledByItem);
            Assert.Equal(0, GameDataManager.NumberOfWeapons);
            Assert.Equal(0, GameDataManager.MonsterID);
            Assert.Equal(0, GameDataManager.PeopleKilledByMonster);
            Assert.Empty(Find(SPAWN).GetComponentsInChildren<MonsterController>(true));

            // One cake: the second monster stays; its 600 s of damage is over 20% of the gain, so a
            // random 20-40% of the gain is lost instead.
            StartAway(3000, 1000, 1);
            double damage = GameDataManager.PeopleKilledByMonster;
            Assert.Equal(1, GameDataManager.MonsterKilledByItem);
            Assert.NotEqual(0, GameDataManager.MonsterID);
            // The bounds widen the 20% and 40% shares of the gain by 0.1% for rounding.
            Assert.InRange(damage, 0.2 * 3000 * rate * 0.999, 0.4 * 3002 * rate * 1.001);
            // The damage is taken out of the gain, so the count plus the damage equals 1000 plus
            // 3000 s of production.
            Assert.InRange(GameDataManager.PersonCount + damage - 1000, 3000 * rate, 3002 * rate);
            // The surviving offline monster is placed on the spawn screen.
            Assert.Single(Find(SPAWN).GetComponentsInChildren<MonsterController>(true));

            // No cake and 5 s past the first monster: damage ratio% a second of the crowd, under the cap.
            StartAway(1205, 0, 0);
            float ratio = DefinitionManager.GetMonsterDamageRatio(GameDataManager.MonsterID) / 100f;
            Assert.Equal(0, GameDataManager.MonsterKilledByItem);
            // The bounds span 5 to 7 seconds of damage on a crowd grown from zero over 1205 to
            // 1207 s.
            Assert.InRange(GameDataManager.PeopleKilledByMonster, ratio * 5 * 1205 * rate * 0.999, ratio * 7 * 1207 * rate * 1.001);
        }

        [Fact]
        public void PurchasesSaveAtOnceAndTheGameSavesEvery30Seconds()
        {
            StartReturningPlayer(1000);
            Host.Run(10);
            // After 10 s nothing new has been written, so the file still holds the starting 1000.
            Assert.Equal(1000, SavedCount());

            Assert.True(GameDataManager.UpgradeFactory(FACTORY));
            double afterPurchase = GameDataManager.PersonCount;
            // A purchase writes the count at once. The comparison is to 6 decimal places.
            Assert.Equal(afterPurchase, SavedCount(), 6);
            Host.Run(15);
            // At 25 s the file still holds the purchase's save, and by 31 s the autosave has
            // written. The purchase did not restart the 30 s interval.
            Assert.Equal(afterPurchase, SavedCount(), 6);

            Host.Run(6);
            double rate = GameDataManager.AutoFactoryProductionRate;
            // The saved count is within 2 s of production of the live count, and the saved time is
            // now.
            Assert.InRange(SavedCount(), GameDataManager.PersonCount - 2 * rate, GameDataManager.PersonCount);
            Assert.InRange(Saved().GetProperty("Int").GetProperty("saved_time").GetInt32(), Now() - 1, Now());
        }

        // ---- Helpers ----

        /// <summary>
        /// GameService's clock: seconds since 1970-01-01 08:00 UTC.
        /// </summary>
        private static int Now()
        {
            // The cast to int truncates, so callers compare with ranges from Now() - 1 to Now().
            return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// The PlayerPrefs file as last saved.
        /// </summary>
        private static JsonElement Saved()
        {
            // The file is read fresh on each call, so each result shows the latest save.
            return JsonDocument.Parse(File.ReadAllText(Path.Combine(Host.DataPath, "PlayerPrefs.json"))).RootElement;
        }

        private static double SavedCount()
        {
            // The count is stored as a string under the "String" section and parsed with the
            // current culture.
            return double.Parse(Saved().GetProperty("String").GetProperty("saved_person_count").GetString());
        }

        /// <summary>
        /// What the stand-ins print (the notifications) while the action runs.
        /// </summary>
        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter writer = new StringWriter();
            // Console.Out is swapped for a StringWriter and restored in finally, even if the
            // action throws.
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return writer.ToString();
        }

        /// <summary>
        /// A new returning player's game, started the given seconds after its last save, with the
        /// given supporters and cakes.
        /// </summary>
        private static void StartAway(int seconds, double supporters, int weapons)
        {
            // Each call uses a new temporary data folder, so every scenario starts with no saved
            // file.
            Host.DataPath = Path.Combine(Path.GetTempPath(), "umbrella-tests", Guid.NewGuid().ToString("N"));
            NewProcess();
            GameDataManager.LoadGame();
            // The game is loaded from the empty folder, saved as a returning player with 1e6, and
            // given the cakes.
            SaveReturningPlayer(1e6);
            for (int i = 0; i < weapons; i++)
            {
                GameDataManager.RechargeWeapon(1);
            }
            // The count is lowered to the requested supporters, and the result is saved.
            GameDataManager.DecrementPersonCount(GameDataManager.PersonCount - supporters);
            GameDataManager.SaveGame();
            NewProcess();
            // After a restart, GameTime is moved back by the given seconds so that StartGame
            // credits them as time away.
            GameDataManager.GameTime = Now() - seconds;
            StartGame();
        }
    }
}
