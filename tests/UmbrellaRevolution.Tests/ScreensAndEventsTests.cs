/*
 * Tests for the game's screens and timed events: the monster, the special guest, the info and
 * timeline screens, sound settings, the share bonus and the popup queue. Each test starts a player
 * through the base class and moves simulated time forward with Host.Run or Host.Step. It clicks or
 * touches scene objects by hierarchy path, then checks GameDataManager's static state and the text
 * of labels. Event timers are set to 1 and then run for just over 5 s, so the next tick is sure to
 * fire them. Monster, Guest and Dialog return null once an object is gone, so tests can assert
 * that it was removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Engine;
using Calnevan.UmbrellaRevolution.UI;

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// Jobs 11-16 and 19: monster, special guest, info, timeline, settings, share bonus, dialog queue.
    /// </summary>
    public class ScreensAndEventsTests : GameTest
    {
        /// <summary>
        /// The paths are built by concatenation, so each constant is a full hierarchy path. Screens
        /// and dialogs created from prefabs carry Unity's "(Clone)" suffix.
        /// </summary>
        private const string TOP = "Top Layer Root/TopLayer";
        /// <summary>
        /// BUTTONS, SCENES, INFO and SETTING end in '/' so callers can append a child name
        /// directly. TIMELINE, SPAWN and POPUP have no trailing slash because they are passed to
        /// Find as they are.
        /// </summary>
        private const string BUTTONS = TOP + "/BottomPanel/";
        private const string ICON = BUTTONS + "SpawnSubsceneButton/MonsterIcon";
        private const string RATE = TOP + "/TopPanel/PersonIncreaseRateLabel";
        private const string SCENES = "Bottom Layer Root/BottomLayer/";
        private const string SPAWN = SCENES + "SpawnSubscene(Clone)";
        private const string INFO = SCENES + "InfoSubscene(Clone)/Content/ScrollView/Table/";
        private const string TIMELINE = SCENES + "TimelineSubscene(Clone)/Content/ScrollView/Table";
        private const string SETTING = SCENES + "SettingSubscene(Clone)/Content/";
        private const string POPUP = "Popup UI Root/PopupLayer";

        /// <summary>
        /// The living monster on the spawn screen (not the guest, which is a kind of monster), or null.
        /// </summary>
        private static MonsterController Monster()
        {
            // Passing true includes inactive objects, so a monster still counts while its screen
            // is hidden.
            foreach (MonsterController monster in Find(SPAWN).GetComponentsInChildren<MonsterController>(true))
            {
                // The guest's controller also matches the MonsterController query, so it is
                // filtered out here. The first other match in hierarchy order is returned.
                if (!(monster is SpecialGuestController))
                {
                    return monster;
                }
            }
            return null;
        }

        private static SpecialGuestController Guest()
        {
            // Inactive guests are included as well. The test expects at most one guest, so the
            // first one stands for all.
            SpecialGuestController[] guests = Find(SPAWN).GetComponentsInChildren<SpecialGuestController>(true);
            return guests.Length > 0 ? guests[0] : null;
        }

        /// <summary>
        /// The open dialog of that layout, or null.
        /// </summary>
        private static GameObject Dialog(string layout)
        {
            // Transform.Find looks only at direct children of the popup layer, by the instance
            // name Unity gives a cloned prefab.
            Transform dialog = Find(POPUP).transform.Find(layout + "(Clone)");
            return dialog == null ? null : dialog.gameObject;
        }

        /// <summary>
        /// A returning player with the monster timer run down: the monster comes at the next 5 s tick.
        /// </summary>
        private static void StartWithMonster(double supporters)
        {
            StartReturningPlayer(supporters);
            // A timer of 1 s runs out before the next 5 s tick, and 5.5 s of simulated time covers
            // at least one tick.
            GameDataManager.MonsterAppearingTime = 1;
            Host.Run(5.5f);
            // Checking here keeps later steps from running against a missing monster, which would
            // fail less clearly.
            Assert.NotEqual(0, GameDataManager.MonsterID);
        }

        private static void AdvanceToStage2()
        {
            // A billion supporters means no upgrade in the loop is refused for lack of funds.
            GameDataManager.IncrementPersonCount(1e9);
            while (GameDataManager.CurrentStage == 1)
            {
                // The assert makes a refused upgrade fail the test instead of looping forever
                // while the stage stays at 1.
                Assert.True(GameDataManager.UpgradeFactory(Constants.STARTING_FACTORY_DEFINITION_ID));
            }
            // One frame lets screens that listen for the stage change update before the caller
            // reads them.
            Host.Step();
        }

        [Fact]
        public void MonsterAppearsTakesItsShareAndATouchKillsIt()
        {
            StartWithMonster(100000);
            int id = GameDataManager.MonsterID;
            MonsterController monster = Monster();
            Assert.NotNull(monster);
            Assert.True(Find(ICON).activeSelf);
            Assert.Contains("monster_appear", Host.SoundsPlayed);

            // The damage is taken from the crowd at the tick. Production during the 5 s can add up
            // to about 10 people before it. With a hypothetical ratio of 3%, 100,000 supporters
            // give between 3,000 and 3,000.3 devoured.
            double before = GameDataManager.PersonCount;
            Host.Run(5);
            double devoured = GameDataManager.PeopleKilledByMonster;
            float ratio = DefinitionManager.GetMonsterDamageRatio(id) / 100f;
            Assert.InRange(devoured, before * ratio, (before + 10) * ratio);
            // "#,##0" rounds to whole people with group separators, so 3,000.3 shows as "-3,000"
            // under a comma-grouping culture.
            Assert.Equal("-" + devoured.ToString("#,##0"), Text(SPAWN + "/MonsterDamageLabel"));

            double supporters = GameDataManager.PersonCount;
            // The supporters are read just before the touch because the reward is a percentage of
            // the crowd at the kill.
            Host.Touch(monster.gameObject);
            Assert.Equal(0, GameDataManager.MonsterID);
            Assert.Equal(1, GameDataManager.MonsterKilledByHand);
            Assert.Contains("monster_die", Host.SoundsPlayed);
            double reward = supporters * (DefinitionManager.GetMonsterRewardRatio(id) / 100f);
            Assert.Equal("+" + reward.ToString("#,##0"), Text(SPAWN + "/MonsterRewardLabel"));
            // At least, not exactly, because the frame of the touch may add production as well.
            Assert.True(GameDataManager.PersonCount >= supporters + reward);

            // After 3 s the dead monster's object is gone and the icon is hidden. An unchanged
            // death toll proves that no damage came after the kill.
            Host.Run(3);
            Assert.Null(Monster());
            Assert.False(Find(ICON).activeSelf);
            Assert.Equal(devoured, GameDataManager.PeopleKilledByMonster);
            // The next appearance is rescheduled into a window of 290 to 900 seconds.
            Assert.InRange(GameDataManager.MonsterAppearingTime, 290f, 900f);
        }

        [Fact]
        public void MonsterDamageIsTakenOnEveryScreenButShownOnlyOnTheSpawnScreen()
        {
            StartWithMonster(100000);
            // Switching to the factory screen hides the spawn screen, whose label is captured at
            // that moment.
            Click(BUTTONS + "UpgradeFactorySubsceneButton");
            string shown = Text(SPAWN + "/MonsterDamageLabel");
            Host.Run(5);
            double devoured = GameDataManager.PeopleKilledByMonster;
            Assert.True(devoured >= 1);
            // Damage still accrues while the screen is hidden, but its label is left as it was.
            Assert.Equal(shown, Text(SPAWN + "/MonsterDamageLabel"));
            Assert.True(Find(ICON).activeSelf);

            Click(BUTTONS + "SpawnSubsceneButton");
            Assert.NotNull(Monster());
            Host.Run(5);
            // After returning, the label shows only the damage from the ticks since the return,
            // not the total kept in PeopleKilledByMonster.
            Assert.Equal("-" + (GameDataManager.PeopleKilledByMonster - devoured).ToString("#,##0"), Text(SPAWN + "/MonsterDamageLabel"));

            // A crowd of none loses none: the count stops at zero.
            GameDataManager.DecrementPersonCount(GameDataManager.PersonCount);
            // Damage applied to an empty crowd must leave the count at zero rather than driving it
            // negative.
            GameDataManager.ApplyMonsterDamage();
            Assert.Equal(0, GameDataManager.PersonCount);
        }

        [Fact]
        public void SpecialGuestAppearsOnTheSpawnScreenAndLeavesAfterFourMinutes()
        {
            StartReturningPlayer(1000);
            GameDataManager.SpecialGuestAppearingTime = 1;
            Host.Run(5.5f);
            // The first guest to come has ID 1.
            Assert.Equal(1, GameDataManager.SpecialGuestID);
            Assert.NotNull(Guest());
            Assert.True(Guest().gameObject.activeInHierarchy);
            // As soon as the guest appears, its next appearance is drawn into 180 to 480 seconds.
            Assert.InRange(GameDataManager.SpecialGuestAppearingTime, 180f, 480f);

            // Present at 230 s and gone by 245 s, which brackets the four-minute stay with one 5 s
            // tick of slack.
            Host.Run(230);
            Assert.NotNull(Guest());
            Host.Run(15);
            Assert.Equal(0, GameDataManager.SpecialGuestID);
            Assert.Null(Guest());
        }

        [Fact]
        public void AGuestLeavingWhileTheSpawnScreenIsHiddenIsRemovedAtOnce()
        {
            StartReturningPlayer(1000);
            GameDataManager.SpecialGuestAppearingTime = 1;
            Host.Run(5.5f);
            // The guest is left on a hidden spawn screen, and the Assert confirms it is still
            // there.
            Click(BUTTONS + "InfoSubsceneButton");
            Assert.NotNull(Guest());

            // Running the departure timer down makes the guest leave at the next tick while the
            // spawn screen is inactive.
            GameDataManager.SpecialGuestDisappearingTime = 1;
            Host.Run(5);
            Assert.Equal(0, GameDataManager.SpecialGuestID);
            Assert.Null(Guest());
            Click(BUTTONS + "SpawnSubsceneButton");
            // Showing the spawn screen again must not bring back the guest that left.
            Assert.Null(Guest());
        }

        [Fact]
        public void InfoScreenShowsTheStatisticsAndTheStageObjective()
        {
            StartReturningPlayer(1000);
            // Three taps give the tap counter and the tap-gain total a known value.
            for (int i = 0; i < 3; i++)
            {
                Click(SPAWN + "/SpawnButton");
            }
            // MonsterID is set directly so that the damage and kill calls have a monster to act
            // on. It is set again before the item kill because the hand kill clears it.
            GameDataManager.MonsterID = 1;
            GameDataManager.ApplyMonsterDamage();
            GameDataManager.KillMonsterByHand();
            GameDataManager.MonsterID = 1;
            GameDataManager.KillMonsterByItem();

            Click(BUTTONS + "InfoSubsceneButton");
            Assert.Equal("3", Text(INFO + "NumberOfTapsValueLabel"));
            // The tap gain is three times the manual rate, formatted the same way as the label.
            Assert.Equal((3 * GameDataManager.ManualFactoryIncreaseRate).ToString("#,##0"), Text(INFO + "NumberOfSupportFromTapsValueLabel"));
            Assert.Equal("1", Text(INFO + "MonsterKilledByHandValueLabel"));
            Assert.Equal("1", Text(INFO + "MonsterKilledByItemLabelValue"));
            Assert.Equal(GameDataManager.PeopleKilledByMonster.ToString("#,##0"), Text(INFO + "MonsterKilledPersonLabelValue"));
            // The highest saving is kept apart from the current count, so it stays above a count
            // that has since fallen.
            Assert.True(GameDataManager.HighestSaving > GameDataManager.PersonCount);
            Assert.Equal(GameDataManager.HighestSaving.ToString("#,##0"), Text(INFO + "HighestValueLabel"));
            // Kept up to date while shown (the label is written before the frame's production).
            Host.Run(3);
            // The label has group separators, so it is parsed with the current culture and
            // NumberStyles.Number. A tolerance of 1 absorbs the rounding to whole numbers.
            double total = double.Parse(Text(INFO + "GrandTotalValueLabel"), NumberStyles.Number, CultureInfo.CurrentCulture);
            Assert.InRange(total, GameDataManager.GrandTotalGain - 1, GameDataManager.GrandTotalGain + 1);

            string objective = Text(INFO + "ObjectiveLabel");
            // The stage 1 objective names the stage's first available factory and its target level
            // of 10.
            Assert.Contains(DefinitionManager.GetFactoryName(DefinitionManager.GetAvailableFactoryList(1)[0]), objective);
            Assert.Contains("10", objective);

            AdvanceToStage2();
            // Leaving the info screen and opening it again makes it rebuild the objective for
            // stage 2.
            Click(BUTTONS + "SpawnSubsceneButton");
            Click(BUTTONS + "InfoSubsceneButton");
            objective = Text(INFO + "ObjectiveLabel");
            Assert.Contains(DefinitionManager.GetFactoryName(DefinitionManager.GetAvailableFactoryList(2)[0]), objective);
            Assert.Contains(DefinitionManager.GetStageObjectives(2)[0].Level.ToString(), objective);
        }

        [Fact]
        public void TimelineHasOneEntryPerStageAndUnlocksThemAsStagesAdvance()
        {
            StartReturningPlayer(1000);
            Click(BUTTONS + "TimelineSubsceneButton");
            Transform table = Find(TIMELINE).transform;
            // The timeline builds one child entry for each stage.
            Assert.Equal(DefinitionManager.NumberOfStages, table.childCount);
            for (int stage = 1; stage <= table.childCount; stage++)
            {
                TimelineEntry entry = table.GetChild(stage - 1).GetComponent<TimelineEntry>();
                string description = DefinitionManager.GetStageDescription(stage);
                // The title is the stage number and the first line of the description.
                // Substring(0, -1) would throw, so this loop relies on each localized description
                // containing a newline.
                Assert.Equal(stage + " " + description.Substring(0, description.IndexOf('\n')), entry.m_TitleLabel.text);
                Assert.Contains(description, entry.m_ContentLabel.text);
                foreach (StoryDefinition story in DefinitionManager.GetStories(stage))
                {
                    // The content holds the whole description and, for each story of the stage,
                    // its date and text separated by a blank line.
                    Assert.Contains(story.Date + "\n\n" + story.Description, entry.m_ContentLabel.text);
                }
                // Only stage 1 is open at first. Later entries show the lock and hide their
                // content.
                Assert.Equal(stage > 1, entry.m_LockSprite.activeSelf);
                Assert.Equal(stage == 1, entry.m_ContentLabel.gameObject.activeSelf);
            }

            AdvanceToStage2();
            // After the stage advances, entry 2 unlocks at once on the already open screen, while
            // entry 3 stays locked.
            Assert.True(table.GetChild(1).GetComponent<TimelineEntry>().m_ContentLabel.gameObject.activeSelf);
            Assert.False(table.GetChild(1).GetComponent<TimelineEntry>().m_LockSprite.activeSelf);
            Assert.True(table.GetChild(2).GetComponent<TimelineEntry>().m_LockSprite.activeSelf);

            // A description of one line (here a language with no texts: the key) is the whole title.
            Localization.language = "None";
            // A fresh timeline screen is added under the bottom layer so it builds its entries in
            // the new language. TrimEnd drops the trailing slash so that Find gets a valid path.
            GameObject timeline = NGUITools.AddChild(Find(SCENES.TrimEnd('/')), Resources.Load<GameObject>("Prefab/Subscene/TimelineSubscene"));
            // One frame lets the new screen run its setup before its table is read.
            Host.Step();
            table = timeline.transform.Find("Content/ScrollView/Table");
            Assert.Equal(DefinitionManager.NumberOfStages, table.childCount);
            Assert.Equal("1 DESCRIPTION_STAGE_1", table.GetChild(0).GetComponent<TimelineEntry>().m_TitleLabel.text);
        }

        [Fact]
        public void SettingsSwitchMusicAndSoundEffectsAndOpenHelp()
        {
            StartReturningPlayer(1000);
            // Background music plays from an AudioSource under the top layer, and it plays from
            // the start.
            AudioSource music = Find(TOP + "/BGM").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Click(BUTTONS + "SettingSubsceneButton");

            // Off stops playback and swaps the On indicator for the Off one. On starts the music
            // again.
            Click(SETTING + "BgmOffButton");
            Assert.False(music.isPlaying);
            Assert.True(Find(SETTING + "BgmOff").activeSelf);
            Assert.False(Find(SETTING + "BgmOn").activeSelf);
            Click(SETTING + "BgmOnButton");
            Assert.True(music.isPlaying);

            Click(SETTING + "SfxOffButton");
            // Effects are switched through NGUI's global sound volume, between 0 and 1.
            Assert.Equal(0f, NGUITools.soundVolume);
            Assert.True(Find(SETTING + "SfxOff").activeSelf);
            Click(SETTING + "SfxOnButton");
            Assert.Equal(1f, NGUITools.soundVolume);

            Click(SETTING + "HelpButton");
            Assert.NotNull(Dialog("HelpMessageDialog"));
            Assert.StartsWith("How to play", Text(POPUP + "/HelpMessageDialog(Clone)/Text"));
            // Closing the help dialog with nothing queued also hides the modal background.
            Click(POPUP + "/HelpMessageDialog(Clone)/CloseButton");
            Assert.Null(Dialog("HelpMessageDialog"));
            Assert.False(Find(POPUP + "/ModalBackground").activeSelf);
        }

        [Fact]
        public void SoundSettingsAreRememberedAcrossARestart()
        {
            StartReturningPlayer(1000);
            Click(BUTTONS + "SettingSubsceneButton");
            // Both switches are turned off so that the restart below must restore both.
            Click(SETTING + "BgmOffButton");
            Click(SETTING + "SfxOffButton");

            NewProcess();
            // The volume is forced back to 1 before the start, so the later 0 can only come from
            // the saved setting.
            NGUITools.soundVolume = 1f;
            StartGame();
            AudioSource music = Find(TOP + "/BGM").GetComponent<AudioSource>();
            Assert.False(music.isPlaying);
            Assert.Equal(0f, NGUITools.soundVolume);
            Click(BUTTONS + "SettingSubsceneButton");
            // The settings screen reads the loaded state, so both Off indicators show.
            Assert.True(Find(SETTING + "BgmOff").activeSelf);
            Assert.True(Find(SETTING + "SfxOff").activeSelf);

            Click(SETTING + "BgmOnButton");
            Assert.True(music.isPlaying);
        }

        [Fact]
        public void SharingSignsInPostsClosesAndDoublesTheRate()
        {
            // FacebookCombo's private static s_SessionValid is set to false by reflection before
            // the start, so the share begins with that flag cleared.
            typeof(FacebookCombo).GetField("s_SessionValid", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
            StartReturningPlayer(1000);
            double rate = GameDataManager.AutoFactoryProductionRate;
            Click(SPAWN + "/ShareButton");
            Assert.NotNull(Dialog("ShareMessageDialog"));

            Click(POPUP + "/ShareMessageDialog(Clone)/ShareButton");
            Assert.Null(Dialog("ShareMessageDialog"));
            Assert.True(GameDataManager.IsBonusTimeOn);
            // Confirming the share closes the dialog, turns on the bonus and doubles the automatic
            // rate exactly.
            Assert.Equal(rate * 2, GameDataManager.AutoFactoryProductionRate);
            Assert.Equal((rate * 2).ToString("#,##0"), Text(RATE));
            // The rate label is redrawn with the doubled value and its scale tween is switched on.
            Assert.True(Find(RATE).GetComponent<TweenScale>().enabled);

            // A later login shares nothing more.
            Host.Run(121);
            FacebookCombo.login();
            Host.Step();
            Assert.False(GameDataManager.IsBonusTimeOn);
        }

        [Fact]
        public void TheBonusEndsByItselfAfter120SecondsAndClosingTheDialogGivesNone()
        {
            StartReturningPlayer(1000);
            double rate = GameDataManager.AutoFactoryProductionRate;
            Click(SPAWN + "/ShareButton");
            Click(POPUP + "/ShareMessageDialog(Clone)/ShareButton");
            // The bonus is still on at 119 s and off by 120.5 s, which brackets the 120 s length.
            Host.Run(119);
            Assert.True(GameDataManager.IsBonusTimeOn);
            Host.Run(1.5f);
            Assert.False(GameDataManager.IsBonusTimeOn);
            // The ending restores the exact rate, redraws the label and stops the tween.
            Assert.Equal(rate, GameDataManager.AutoFactoryProductionRate);
            Assert.Equal(rate.ToString("#,##0"), Text(RATE));
            Assert.False(Find(RATE).GetComponent<TweenScale>().enabled);

            Click(SPAWN + "/ShareButton");
            // Closing the dialog without sharing gives no bonus.
            Click(POPUP + "/ShareMessageDialog(Clone)/CloseButton");
            Assert.Null(Dialog("ShareMessageDialog"));
            Assert.False(GameDataManager.IsBonusTimeOn);
        }

        [Fact]
        public void DialogsWaitTheirTurnAndTheMessageListShowsOneRowPerEntry()
        {
            StartReturningPlayer(1000);
            Click(BUTTONS + "SettingSubsceneButton");
            // The help dialog is opened first so that the next two requests arrive while a dialog
            // is showing.
            Click(SETTING + "HelpButton");
            Dictionary<string, string> entries = new Dictionary<string, string> { { "First", "one" }, { "Second", "two" }, { "Third", "three" } };
            // Both requests are sent through EventHub while help is open. After a frame neither
            // has opened, because they are queued.
            EventHub.DispatchEvent(null, "SHOW_MESSAGE_LIST", new ShowMessageListEventArgs(entries, "News"));
            EventHub.DispatchEvent(null, "SHOW_SHARE_MESSAGE", EventArgs.Empty);
            Host.Step();
            Assert.Null(Dialog("MessageListDialog"));
            Assert.Null(Dialog("ShareMessageDialog"));

            // Closing help opens the next request in arrival order, the message list. The share
            // request keeps waiting and the background stays up.
            Click(POPUP + "/HelpMessageDialog(Clone)/CloseButton");
            Assert.Null(Dialog("HelpMessageDialog"));
            Assert.Null(Dialog("ShareMessageDialog"));
            Assert.True(Find(POPUP + "/ModalBackground").activeSelf);
            const string LIST = POPUP + "/MessageListDialog(Clone)/Panel/";
            Assert.Equal("News", Text(LIST + "TitleLabel"));
            Transform table = Find(LIST + "Scroll/Table").transform;
            // The list builds one row per dictionary entry, with the key as subtitle and the value
            // as body, in the order the dictionary enumerates.
            Assert.Equal(entries.Count, table.childCount);
            int row = 0;
            foreach (KeyValuePair<string, string> entry in entries)
            {
                Assert.Equal(entry.Key, table.GetChild(row).Find("Subtitle").GetComponent<UILabel>().text);
                // row is advanced only after the second lookup, so both labels are read from the
                // same row.
                Assert.Equal(entry.Value, table.GetChild(row++).Find("Body").GetComponent<UILabel>().text);
            }

            // Confirming the list opens the queued share dialog. Closing that empties the queue,
            // and then the background hides.
            Click(LIST + "OKButton");
            Assert.Null(Dialog("MessageListDialog"));
            Assert.NotNull(Dialog("ShareMessageDialog"));
            Click(POPUP + "/ShareMessageDialog(Clone)/CloseButton");
            Assert.Null(Dialog("ShareMessageDialog"));
            Assert.False(Find(POPUP + "/ModalBackground").activeSelf);

            // A request that comes before the layer's first frame opens over the background too.
            NewProcess();
            // Only the popup root is created, and it is renamed so the POPUP paths resolve. The
            // help request below is sent before any frame has run.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefab/PopupUIRoot")).name = "Popup UI Root";
            EventHub.DispatchEvent(null, "SHOW_HELP_MESSAGE", EventArgs.Empty);
            // Even so, the dialog opens at once and the modal background is shown with it.
            Assert.NotNull(Dialog("HelpMessageDialog"));
            Assert.True(Find(POPUP + "/ModalBackground").activeSelf);
        }
    }
}
