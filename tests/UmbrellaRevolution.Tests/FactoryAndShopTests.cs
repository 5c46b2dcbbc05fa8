/*
 * Drives the running game the way a player would: each test saves or starts a returning player
 * with a chosen number of supporters, taps buttons found by scene path, and then checks the game
 * data, the labels, the sounds played and which dialogs are open. The helpers find a factory's box
 * or an upgrade's shop button by that ID's index in DefinitionManager's ID lists, so the grids
 * must list their children in the same order. Spent measures a tap's cost as the drop in
 * PersonCount across the tap and its frame. The automatic factories produce during that frame, so
 * AssertPaid and AssertFails accept a range one frame's production wide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Engine;
using Calnevan.UmbrellaRevolution.UI;

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// Jobs 6 to 10: the factory screen and the shop in the running game, through the boxes' and the
    /// shop's buttons and then the dialogs' buttons, as a player taps them.
    /// </summary>
    public class FactoryAndShopTests : GameTest
    {
        /// <summary>
        /// Short names for the starting automatic factory and the starting weapon upgrade, which
        /// SaveReturningPlayer unlocks and installs for every returning player here.
        /// </summary>
        private const int TENT = Constants.STARTING_FACTORY_DEFINITION_ID;
        private const int CAKE = Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID;
        /// <summary>
        /// Paths from a scene root, passed to Find, which fails the test as soon as a part of the
        /// path is missing.
        /// </summary>
        private const string PANEL = "Top Layer Root/TopLayer/BottomPanel/";
        private const string BOTTOM = "Bottom Layer Root/BottomLayer/";
        private const string SONGS = BOTTOM + "UpgradableItemSubscene(Clone)/Content/ScrollView/Panel/";

        // The panels a factory box shows in each state.
        private const string HIDDEN = "NoiseBackground";
        /// <summary>
        /// Each string lists the active panels in the order that Panels checks them, so these
        /// constants must keep that order to compare equal.
        /// </summary>
        private const string LOCKED = "LockedBackground UnlockButton";
        private const string WORKING = "FactoryBackground DescriptionBox UpgradeButton";

        /// <summary>The factory that the second stage opens.</summary>
        private static int NextFactory
        {
            // The first factory of the stage-2 list; an empty list throws here rather than
            // yielding an ID.
            get { return DefinitionManager.GetAvailableFactoryList(2)[0]; }
        }

        /// <summary>NGUI's click on a button, then a frame.</summary>
        private static void Tap(Transform button)
        {
            // Unlike Click, this takes an already found Transform, so it can reach buttons inside
            // boxes and dialogs; the frame lets the game apply the tap before any assertion.
            Host.Click(button.gameObject);
            Host.Step();
        }

        /// <summary>Taps and gives back what the tap took from the supporters.</summary>
        private static double Spent(Transform button)
        {
            // Read before the tap, so production during the tap's frame lowers the result: with
            // 1000 supporters, a cost of 100 and 5 produced, 905 remain and 95 is returned.
            double before = GameDataManager.PersonCount;
            Tap(button);
            return before - GameDataManager.PersonCount;
        }

        /// <summary>The cost was paid (less the production of the frame it took).</summary>
        private static void AssertPaid(double cost, double spent)
        {
            // The lower bound allows for one frame's production; with a cost of 100 and a rate of
            // 5, any figure from 95 to 100 passes. The rate is read after the tap, so after an
            // unlock it already includes the new factory's production.
            Assert.InRange(spent, cost - GameDataManager.AutoFactoryProductionRate, cost);
        }

        /// <summary>The open dialog of that layout, or null.</summary>
        private static Transform Dialog(string name)
        {
            // Popups are clones named after their layout; Transform.Find returns null when none is
            // open, which the tests use to assert that a dialog closed.
            return Find("Popup UI Root/PopupLayer").transform.Find(name + "(Clone)");
        }

        private static string Label(Transform parent, string path)
        {
            // Throws if the path or its UILabel is missing, which fails the test.
            return parent.Find(path).GetComponent<UILabel>().text;
        }

        private static Transform Box(int factoryID)
        {
            // The grid's children must follow GetAutomaticFactoryIDList's order. An ID outside
            // that list gives -1, which GetChild does not accept.
            int index = DefinitionManager.GetAutomaticFactoryIDList().IndexOf(factoryID);
            return Find(BOTTOM + "UpgradeFactorySubscene(Clone)/Content/ScrollView/Grid").transform.GetChild(index);
        }

        /// <summary>The panels the factory's box shows.</summary>
        private static string Panels(int factoryID)
        {
            Transform box = Box(factoryID);
            // Checked in this fixed order, so a locked box gives "LockedBackground UnlockButton".
            // activeSelf ignores the parents, so a panel counts as shown even when something above
            // it is inactive.
            string[] panels = { "NoiseBackground", "LockedBackground", "UnlockButton", "FactoryBackground", "DescriptionBox", "UpgradeButton" };
            return string.Join(" ", panels.Where(name => box.Find(name).gameObject.activeSelf));
        }

        private static int LevelPieces(int factoryID)
        {
            Transform container = Box(factoryID).Find("LevelPieceContainer");
            // The tests expect one piece for each level above 1: level 1 shows 0 and level 3 shows
            // 2.
            return container.Find("Grid0").childCount + container.Find("Grid1").childCount + container.Find("Grid2").childCount;
        }

        private static Transform ShopButton(int upgradeID)
        {
            int index = DefinitionManager.GetUpgradeItemIDList().IndexOf(upgradeID);
            // Same lookup as Box, using the shop table and GetUpgradeItemIDList's order.
            return Find(BOTTOM + "UpgradableItemSubscene(Clone)/Content/ScrollView/Table").transform.GetChild(index).Find("Button");
        }

        /// <summary>"available", or the status sprite of a disabled shop button ("locked", "installed").</summary>
        private static string ShopState(int upgradeID)
        {
            Transform button = ShopButton(upgradeID);
            GameObject status = button.Find("StatusSprite").gameObject;
            // The two odd strings make an unexpected combination show in the failure message
            // instead of passing as a real state.
            if (button.GetComponent<UIButton>().isEnabled)
            {
                return status.activeSelf ? "enabled with a status" : "available";
            }
            return status.activeSelf ? status.GetComponent<UISprite>().spriteName : "disabled without a status";
        }

        private static int UpgradeAfter(int prerequisiteID)
        {
            // The first upgrade in list order whose prerequisite is the given ID; First throws
            // when there is none.
            return DefinitionManager.GetUpgradeItemIDList().First(id => DefinitionManager.GetUpgradePrerequisiteID(id) == prerequisiteID);
        }

        /// <summary>
        /// The tap fails: the fail sound, nothing paid, the dialog stays, and the given label (if any) flashes.
        /// </summary>
        private static void AssertFails(Transform button, string flashed)
        {
            // Assumes the button sits at Dialog/Panel/Button; every caller passes a Panel button.
            Transform dialog = button.parent.parent;
            // Cleared so that only the sounds of this tap are compared.
            Host.SoundsPlayed.Clear();
            // Nothing may be paid, but production during the frame can raise the count: a count
            // going from 20 to 25 at a rate of 5 gives -5, which is inside the range.
            Assert.InRange(Spent(button), -GameDataManager.AutoFactoryProductionRate, 0);
            // Exactly one sound, and it must be the fail sound.
            Assert.Equal(new List<string> { "purchase_fail" }, Host.SoundsPlayed);
            // Unity's overloaded equality makes a destroyed object compare equal to null, so this
            // fails if the tap closed the dialog.
            Assert.True(dialog.gameObject != null);
            if (flashed != null)
            {
                // The flash is shown by an enabled TweenColor on the named label.
                Assert.True(dialog.Find(flashed).GetComponent<TweenColor>().enabled);
            }
        }

        [Fact]
        public void UnlockingAFactoryFromItsBoxPaysAndOpensIt()
        {
            int factory = NextFactory;
            // Done before StartReturningPlayer because NewProcess empties GameDataManager; only
            // what SaveReturningPlayer saves reaches the new run, so the factory opens visible but
            // locked.
            GameDataManager.UnhideFactory(factory);
            StartReturningPlayer(1000);
            Click(PANEL + "UpgradeItemSubsceneButton");
            int upgrade = DefinitionManager.GetFactoryUpgradeItemIDList(factory)[0];
            // The shop keeps a factory's upgrade locked while that factory is locked.
            Assert.Equal("locked", ShopState(upgrade));
            Click(PANEL + "UpgradeFactorySubsceneButton");
            // One box for each automatic factory, whatever its state.
            Assert.Equal(DefinitionManager.GetAutomaticFactoryIDList().Count, Box(TENT).parent.childCount);
            Assert.Equal(WORKING, Panels(TENT));
            Assert.Equal(LOCKED, Panels(factory));
            // The stage-3 factory has not been unhidden, so its box shows only noise.
            Assert.Equal(HIDDEN, Panels(DefinitionManager.GetAvailableFactoryList(3)[0]));

            Tap(Box(factory).Find("UnlockButton"));
            Transform dialog = Dialog("FactoryUnlockDialog");
            // Unlocking costs the same as the factory's level-1 upgrade.
            double cost = DefinitionManager.GetFactoryUpgradeCost(factory, 1);
            Assert.Equal(DefinitionManager.GetFactoryName(factory), Label(dialog, "Panel/FactoryNameLabel"));
            // The same format is used on both sides, so the check does not depend on the culture's
            // group separator.
            Assert.Equal(cost.ToString("#,##0"), Label(dialog, "Panel/CostLabel"));
            // Read before the unlock so the expected rise can be computed afterwards.
            double rate = GameDataManager.AutoFactoryProductionRate;

            AssertPaid(cost, Spent(dialog.Find("Panel/UpgradeButton")));
            Assert.Contains("purchase_success", Host.SoundsPlayed);
            Assert.Null(Dialog("FactoryUnlockDialog"));
            Assert.Equal(WORKING, Panels(factory));
            Assert.Equal(DefinitionManager.GetFactoryName(factory), Label(Box(factory), "DescriptionBox/NameLabel"));
            Assert.Equal(Localization.Get("FACTORY_LEVEL") + 1, Label(Box(factory), "DescriptionBox/LevelLabel"));
            // Unlocking adds the factory's base rate, compared to 6 decimal places.
            Assert.Equal(rate + DefinitionManager.GetFactoryBaseProductionRate(factory), GameDataManager.AutoFactoryProductionRate, 6);
            Assert.Equal(GameDataManager.AutoFactoryProductionRate.ToString("#,##0"), Text("Top Layer Root/TopLayer/TopPanel/PersonIncreaseRateLabel"));
            // Clicked again so the shop is shown after the unlock before its state is read.
            Click(PANEL + "UpgradeItemSubsceneButton");
            Assert.Equal("available", ShopState(upgrade));
        }

        [Fact]
        public void UpgradingAFactoryRaisesItsLevelAndTheDialogStaysForTheNext()
        {
            StartReturningPlayer(1000);
            Click(PANEL + "UpgradeFactorySubsceneButton");
            Tap(Box(TENT).Find("UpgradeButton"));
            Transform dialog = Dialog("FactoryUpgradeDialog");
            Assert.Equal(DefinitionManager.GetFactoryName(TENT), Label(dialog, "Panel/FactoryNameLabel"));
            Assert.Equal(DefinitionManager.GetFactoryUpgradeName(TENT), Label(dialog, "Panel/NameLabel"));

            // Two rounds take TENT from level 1 to 3; each round reads the cost of the current
            // level, and the label's format shows it as level to level + 1.
            for (int level = 1; level <= 2; level++)
            {
                double cost = DefinitionManager.GetFactoryUpgradeCost(TENT, level);
                Assert.Equal(string.Format(Localization.Get("INCREASE_FACTORY_AMOUNT_LABEL"), level, level + 1), Label(dialog, "Panel/CurrentLevelLabel"));
                Assert.Equal(cost.ToString("#,##0"), Label(dialog, "Panel/CostLabel"));
                AssertPaid(cost, Spent(dialog.Find("Panel/UpgradeButton")));
                Assert.Equal(level + 1, GameDataManager.GetFactoryLevel(TENT));
                // After the upgrade the level is level + 1, which shows as level pieces.
                Assert.Equal(level, LevelPieces(TENT));
                Assert.Equal(Localization.Get("FACTORY_LEVEL") + (level + 1), Label(Box(TENT), "DescriptionBox/LevelLabel"));
                // The dialog stays open as the same instance, refreshed for the next level.
                Assert.Same(dialog, Dialog("FactoryUpgradeDialog"));
            }
            // Base rate plus two increments for levels 2 and 3. With a base of 1 and an increment
            // of 0.5 this gives 2; TENT is the only automatic factory the returning player has
            // open.
            double rate = DefinitionManager.GetFactoryBaseProductionRate(TENT) + 2 * DefinitionManager.GetFactoryProductionRateIncrementPerLevel(TENT);
            Assert.Equal(rate, GameDataManager.AutoFactoryProductionRate, 6);
            Assert.Equal(rate.ToString("#,##0") + Localization.Get("PRODUCTION_RATE_UNIT"), Label(Box(TENT), "DescriptionBox/ProductionRateLabel"));
            Assert.Equal(rate.ToString("#,##0"), Text("Top Layer Root/TopLayer/TopPanel/PersonIncreaseRateLabel"));
        }

        [Fact]
        public void MeetingTheStageObjectivesAdvancesTheStage()
        {
            // Enough supporters that no upgrade up to the goal fails for lack of them.
            StartReturningPlayer(1e6);
            Click(PANEL + "TimelineSubsceneButton");
            // The timeline's second entry, locked while the player is on stage 1.
            TimelineEntry entry = Find(BOTTOM + "TimelineSubscene(Clone)/Content/ScrollView/Table").transform.GetChild(1).GetComponent<TimelineEntry>();
            Assert.True(entry.IsLocked);
            Click(PANEL + "UpgradeFactorySubsceneButton");
            Assert.Equal(HIDDEN, Panels(NextFactory));

            Tap(Box(TENT).Find("UpgradeButton"));
            // The level named by stage 1's first objective.
            int goal = DefinitionManager.GetStageObjectives(1)[0].Level;
            while (GameDataManager.GetFactoryLevel(TENT) < goal)
            {
                // Checked before each tap, so the stage can only change on the tap that reaches
                // the goal.
                Assert.Equal(1, GameDataManager.CurrentStage);
                // Looked up again on each round, since the assertions need the open dialog.
                Tap(Dialog("FactoryUpgradeDialog").Find("Panel/UpgradeButton"));
            }
            Assert.Equal(2, GameDataManager.CurrentStage);
            // Advancing unhides the next factory's box, which now shows as locked.
            Assert.Equal(LOCKED, Panels(NextFactory));
            Assert.False(entry.IsLocked);

            // The stage message waits for the upgrade dialog to close.
            Assert.Null(Dialog("StageMessageDialog"));
            // Closing the upgrade dialog is what lets the stage message appear.
            Tap(Dialog("FactoryUpgradeDialog").Find("Panel/CloseButton"));
            Transform message = Dialog("StageMessageDialog");
            Assert.Equal(DefinitionManager.GetStageDate(2), Label(message, "Panel/TitleLabel"));
            Assert.Equal(DefinitionManager.GetStageDescription(2), Label(message, "Panel/DescriptionLabel"));
            // Only checked for containing the factory name and level, since the label's exact
            // wording comes from localization.
            Assert.Contains(DefinitionManager.GetFactoryName(NextFactory), Label(message, "Panel/ObjectiveLabel"));
            Assert.Contains(DefinitionManager.GetStageObjectives(2)[0].Level.ToString(), Label(message, "Panel/ObjectiveLabel"));
            Tap(message.Find("Panel/OKButton"));
            Assert.Null(Dialog("StageMessageDialog"));

            Click(PANEL + "SpawnSubsceneButton");
            // The spawn screen's banner now shows stage 2's date.
            Assert.Equal(Localization.Get("UMBRELLA_MOVEMENT") + " " + DefinitionManager.GetStageDate(2), Text(BOTTOM + "SpawnSubscene(Clone)/TopBanner/DayLabel"));
        }

        [Fact]
        public void BuyingUpgradesInTheShopInstallsThem()
        {
            // TENT's first factory upgrade and the factory level it requires; umbrella follows the
            // starting manual upgrade and party follows CAKE.
            int water = DefinitionManager.GetFactoryUpgradeItemIDList(TENT)[0];
            int level = DefinitionManager.GetUpgradeLevelRequirement(water);
            int umbrella = UpgradeAfter(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID);
            int party = UpgradeAfter(CAKE);
            SaveReturningPlayer(1e6);
            // Raises TENT straight through GameDataManager until it reaches the water upgrade's
            // required level, so the shop should open with that upgrade available.
            while (GameDataManager.GetFactoryLevel(TENT) < level)
            {
                GameDataManager.UpgradeFactory(TENT);
            }
            // A new process and start, so the shop is built from the saved data.
            NewProcess();
            StartGame();
            Click(PANEL + "UpgradeItemSubsceneButton");
            Assert.Equal("installed", ShopState(CAKE));
            Assert.Equal("available", ShopState(water));
            // The upgrade after umbrella stays locked until umbrella is bought.
            Assert.Equal("locked", ShopState(UpgradeAfter(umbrella)));
            Assert.Equal("locked", ShopState(DefinitionManager.GetFactoryUpgradeItemIDList(NextFactory)[0]));

            // A factory upgrade: its dialog, then the factory's rate multiplied.
            Tap(ShopButton(water));
            Transform dialog = Dialog("ItemUpgradeDialog");
            double multiplier = DefinitionManager.GetUpgradeProductionMultiplier(water);
            Assert.Equal(DefinitionManager.GetUpgradeName(water), Label(dialog, "Panel/NameLabel"));
            Assert.Equal(DefinitionManager.GetUpgradeCost(water).ToString("#,##0"), Label(dialog, "Panel/CostLabel"));
            // The multiplier is joined with default number formatting, so a multiplier of 2 shows
            // as "2" followed by the localized unit.
            Assert.Equal(multiplier + Localization.Get("TIMES"), Label(dialog, "Panel/IncreaseLabelValue"));
            Assert.Equal(level.ToString(), Label(dialog, "Panel/LevelRequirementLabelValue"));
            Assert.Equal(level.ToString(), Label(dialog, "Panel/CurrentLevelLabelValue"));
            Assert.False(dialog.Find("Panel/InstalledLabel").gameObject.activeSelf);
            // Read before buying, since the expectation is this rate times the multiplier.
            double rate = GameDataManager.GetFactoryProductionRate(TENT);
            AssertPaid(DefinitionManager.GetUpgradeCost(water), Spent(dialog.Find("Panel/UpgradeButton")));
            Assert.Null(Dialog("ItemUpgradeDialog"));
            Assert.Equal(rate * multiplier, GameDataManager.GetFactoryProductionRate(TENT), 6);
            Assert.Equal("installed", ShopState(water));

            // A manual upgrade: the tap's gain, the automatic multiplier, the spawn button's sprite, the next one.
            Tap(ShopButton(umbrella));
            // Both rates are read before the purchase; the manual gain is multiplied, and the
            // automatic rate rises by the upgrade's fraction, so 0.1 turns 50 into 55.
            double tap = GameDataManager.ManualFactoryIncreaseRate;
            double auto = GameDataManager.AutoFactoryProductionRate;
            AssertPaid(DefinitionManager.GetUpgradeCost(umbrella), Spent(Dialog("ItemUpgradeDialog").Find("Panel/UpgradeButton")));
            Assert.Equal(tap * DefinitionManager.GetUpgradeProductionMultiplier(umbrella), GameDataManager.ManualFactoryIncreaseRate, 6);
            Assert.Equal(auto * (1 + DefinitionManager.GetFactoryUpgradeAutoFactoryIncreaseMultiplier(umbrella)), GameDataManager.AutoFactoryProductionRate, 6);
            // The spawn button's sprite is named after the ID of the manual upgrade that was
            // bought.
            Assert.Equal(umbrella.ToString(), Find(BOTTOM + "SpawnSubscene(Clone)/SpawnButton").GetComponent<SpriteRenderer>().sprite.name);
            // Buying umbrella meets the prerequisite of the upgrade after it.
            Assert.Equal("available", ShopState(UpgradeAfter(umbrella)));

            // A weapon upgrade: more slots.
            Tap(ShopButton(party));
            Tap(Dialog("ItemUpgradeDialog").Find("Panel/UpgradeButton"));
            // The weapon upgrade sets the slot count, and the shop's song label shows the new
            // maximum with no weapons held.
            Assert.Equal(DefinitionManager.GetUpgradeWeaponSlots(party), GameDataManager.NumberOfWeaponSlots);
            Assert.Equal("0 / " + GameDataManager.NumberOfWeaponSlots, Text(SONGS + "NumberOfSongsLabel"));
        }

        [Fact]
        public void RefillingFromTheSongButtonAddsACakeAtTenfoldCost()
        {
            StartReturningPlayer(1e6);
            Click(PANEL + "UpgradeItemSubsceneButton");
            int slots = GameDataManager.NumberOfWeaponSlots;
            Assert.Equal("0 / " + slots, Text(SONGS + "NumberOfSongsLabel"));
            Click(SONGS + "BirthdaySongButton");
            Transform dialog = Dialog("RefillWeaponDialog");
            Assert.Equal(DefinitionManager.GetUpgradeName(CAKE), Label(dialog, "Panel/NameLabel"));
            Assert.Equal(Localization.Get("MAXIMUM_NUMBER_OF_WEAPONS_LABEL") + slots, Label(dialog, "Panel/MaximumNumberOfWeaponsLabel"));

            for (int count = 0; count < 2; count++)
            {
                // The refill cost is tenfold for each weapon held: 100 with none and 1,000 with
                // one.
                double cost = 100 * Math.Pow(10, count);
                Assert.Equal(Localization.Get("NUMBER_OF_WEAPONS_LABEL") + count, Label(dialog, "Panel/NumberOfWeaponsLabel"));
                Assert.Equal(cost.ToString("#,##0"), Label(dialog, "Panel/CostLabel"));
                AssertPaid(cost, Spent(dialog.Find("Panel/RefillButton")));
                Assert.Equal(count + 1, GameDataManager.NumberOfWeapons);
                // The label counts the refills as they happen: "1 / slots", then "2 / slots".
                Assert.Equal(count + 1 + " / " + slots, Text(SONGS + "NumberOfSongsLabel"));
            }
        }

        [Fact]
        public void TooFewSupportersOrTooLowALevelChangesNothing()
        {
            int factory = NextFactory;
            int water = DefinitionManager.GetFactoryUpgradeItemIDList(TENT)[0];
            int umbrella = UpgradeAfter(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID);
            GameDataManager.UnhideFactory(factory);
            // The test relies on 20 supporters being less than every cost tried here.
            StartReturningPlayer(20);
            Click(PANEL + "UpgradeFactorySubsceneButton");

            Tap(Box(factory).Find("UnlockButton"));
            AssertFails(Dialog("FactoryUnlockDialog").Find("Panel/UpgradeButton"), "Panel/CostLabel");
            Assert.True(GameDataManager.IsFactoryLocked(factory));
            // A failed unlock leaves the box showing its locked panels.
            Assert.Equal(LOCKED, Panels(factory));
            Tap(Dialog("FactoryUnlockDialog").Find("Panel/CloseButton"));

            Tap(Box(TENT).Find("UpgradeButton"));
            AssertFails(Dialog("FactoryUpgradeDialog").Find("Panel/UpgradeButton"), "Panel/CostLabel");
            Assert.Equal(1, GameDataManager.GetFactoryLevel(TENT));
            // The level stays at 1, so no level pieces are shown.
            Assert.Equal(0, LevelPieces(TENT));
            Tap(Dialog("FactoryUpgradeDialog").Find("Panel/CloseButton"));

            // The level is checked before the cost.
            Click(PANEL + "UpgradeItemSubsceneButton");
            Tap(ShopButton(water));
            // The water upgrade is both unaffordable and above TENT's level, and the level label
            // is the one that flashes.
            AssertFails(Dialog("ItemUpgradeDialog").Find("Panel/UpgradeButton"), "Panel/LevelRequirementLabel");
            // This dialog's close button sits directly under the dialog, not under Panel.
            Tap(Dialog("ItemUpgradeDialog").Find("CloseButton"));
            Tap(ShopButton(umbrella));
            // The umbrella upgrade flashes its cost instead of its level requirement.
            AssertFails(Dialog("ItemUpgradeDialog").Find("Panel/UpgradeButton"), "Panel/CostLabel");
            Tap(Dialog("ItemUpgradeDialog").Find("CloseButton"));
            Assert.False(GameDataManager.IsUpgradePurchased(water) || GameDataManager.IsUpgradePurchased(umbrella));
            Assert.Equal("available", ShopState(water));
            // The manual gain keeps its starting value of 1, as no manual upgrade was installed.
            Assert.Equal(1, GameDataManager.ManualFactoryIncreaseRate);

            Click(SONGS + "BirthdaySongButton");
            // A failed refill is checked without any label flash.
            AssertFails(Dialog("RefillWeaponDialog").Find("Panel/RefillButton"), null);
            Assert.Equal(0, GameDataManager.NumberOfWeapons);
            Assert.Equal("0 / " + GameDataManager.NumberOfWeaponSlots, Text(SONGS + "NumberOfSongsLabel"));
        }

        [Fact]
        public void RefillingFailsWithoutAWeaponUpgradeOrWhenFull()
        {
            // A save without the weapon upgrade, as an edited PlayerPrefs would hold it.
            SaveReturningPlayer(1e6);
            // Replaces the saved purchases with a list holding only the starting manual upgrade,
            // so CAKE is missing when the game loads.
            PlayerPrefs.SetString("saved_upgrade_purchases", "[" + Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID + "]");
            PlayerPrefs.Save();
            NewProcess();
            StartGame();
            Click(PANEL + "UpgradeItemSubsceneButton");
            Click(SONGS + "BirthdaySongButton");
            AssertFails(Dialog("RefillWeaponDialog").Find("Panel/RefillButton"), null);
            Assert.Equal(0, GameDataManager.NumberOfWeapons);
            // Without the weapon upgrade there are no slots, so the label reads "0 / 0".
            Assert.Equal("0 / 0", Text(SONGS + "NumberOfSongsLabel"));
            Tap(Dialog("RefillWeaponDialog").Find("Panel/CloseButton"));

            // Installed straight through GameDataManager, without the shop.
            GameDataManager.InstallUpgrade(CAKE, false);
            // Refills repeat until RechargeWeapon reports false; the next lines expect every slot
            // to be full by then.
            while (GameDataManager.RechargeWeapon(1))
            {
            }
            int slots = GameDataManager.NumberOfWeaponSlots;
            Click(SONGS + "BirthdaySongButton");
            // A refill with every slot full fails even with ample supporters.
            AssertFails(Dialog("RefillWeaponDialog").Find("Panel/RefillButton"), null);
            Assert.Equal(slots, GameDataManager.NumberOfWeapons);
            Assert.Equal(slots + " / " + slots, Text(SONGS + "NumberOfSongsLabel"));
        }
    }
}
