using System.Collections.ObjectModel;
using Xunit;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// The rules of the game data that the screens rest on, through GameDataManager itself.
    /// </summary>
    public class GameDataManagerTests : GameTest
    {
        private const int FACTORY = Constants.STARTING_FACTORY_DEFINITION_ID;

        [Fact]
        public void UnlockingPaysTheCostAndOnlyWhenAffordableAndUnhidden()
        {
            double cost = DefinitionManager.GetFactoryUpgradeCost(FACTORY, 1);
            Assert.False(GameDataManager.UnlockFactory(FACTORY));

            GameDataManager.UnhideFactory(FACTORY);
            GameDataManager.IncrementPersonCount(cost - 1);
            Assert.False(GameDataManager.UnlockFactory(FACTORY));
            Assert.True(GameDataManager.IsFactoryLocked(FACTORY));
            Assert.Equal(cost - 1, GameDataManager.PersonCount);

            GameDataManager.IncrementPersonCount(1);
            Assert.True(GameDataManager.UnlockFactory(FACTORY));
            Assert.False(GameDataManager.IsFactoryLocked(FACTORY));
            Assert.Equal(0, GameDataManager.PersonCount);
            Assert.Equal(DefinitionManager.GetFactoryBaseProductionRate(FACTORY), GameDataManager.AutoFactoryProductionRate);
            Assert.False(GameDataManager.UnlockFactory(FACTORY, true));
        }

        [Fact]
        public void UpgradingRaisesLevelAndRateOnlyWhenAffordable()
        {
            GameDataManager.UnhideFactory(FACTORY);
            GameDataManager.UnlockFactory(FACTORY, true);
            double cost = DefinitionManager.GetFactoryUpgradeCost(FACTORY, 1);
            GameDataManager.IncrementPersonCount(cost - 1);

            Assert.False(GameDataManager.UpgradeFactory(FACTORY));
            Assert.Equal(1, GameDataManager.GetFactoryLevel(FACTORY));

            GameDataManager.IncrementPersonCount(1);
            Assert.True(GameDataManager.UpgradeFactory(FACTORY));
            Assert.Equal(2, GameDataManager.GetFactoryLevel(FACTORY));
            Assert.Equal(0, GameDataManager.PersonCount, 6);
            Assert.Equal(DefinitionManager.GetFactoryBaseProductionRate(FACTORY) + DefinitionManager.GetFactoryProductionRateIncrementPerLevel(FACTORY),
                GameDataManager.AutoFactoryProductionRate, 6);
            Assert.True(DefinitionManager.GetFactoryUpgradeCost(FACTORY, 2) > cost);
        }

        [Fact]
        public void FactoryUpgradesNeedTheLevelAndTheirPrerequisite()
        {
            GameDataManager.UnhideFactory(FACTORY);
            GameDataManager.UnlockFactory(FACTORY, true);
            int upgradeID = DefinitionManager.GetFactoryUpgradeItemIDList(FACTORY)[0];
            int level = DefinitionManager.GetUpgradeLevelRequirement(upgradeID);
            double cost = DefinitionManager.GetUpgradeCost(upgradeID);
            GameDataManager.IncrementPersonCount(cost * 100);

            Assert.True(level > 1);
            Assert.False(GameDataManager.InstallUpgrade(upgradeID, true));
            while (GameDataManager.GetFactoryLevel(FACTORY) < level)
            {
                GameDataManager.UpgradeFactory(FACTORY);
            }
            double before = GameDataManager.AutoFactoryProductionRate;
            double supporters = GameDataManager.PersonCount;
            Assert.True(GameDataManager.InstallUpgrade(upgradeID, true));
            Assert.Equal(supporters - cost, GameDataManager.PersonCount, 6);
            Assert.Equal(before * DefinitionManager.GetUpgradeProductionMultiplier(upgradeID), GameDataManager.AutoFactoryProductionRate, 6);
            Assert.False(GameDataManager.InstallUpgrade(upgradeID, true));

            // The manual factory's second upgrade waits for its first.
            GameDataManager.UnhideFactory(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID);
            GameDataManager.UnlockFactory(Constants.STARTING_MANUAL_FACTORY_DEFINITION_ID, true);
            int second = FindUpgradeWithPrerequisite(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID);
            Assert.False(GameDataManager.IsUpgradePurchasable(second));
            GameDataManager.InstallUpgrade(Constants.STARTING_MANUAL_FACTORY_UPGRADE_DEFINITION_ID, false);
            Assert.True(GameDataManager.IsUpgradePurchasable(second));
        }

        [Fact]
        public void WeaponUpgradesOnlyAddSlotsAndRefillsCostTenfoldUpToTheSlots()
        {
            GameDataManager.IncrementPersonCount(1000000);
            Assert.False(GameDataManager.RechargeWeapon(1));

            Assert.True(GameDataManager.InstallUpgrade(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID, false));
            int slots = GameDataManager.NumberOfWeaponSlots;
            Assert.Equal(DefinitionManager.GetUpgradeWeaponSlots(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID), slots);
            Assert.Equal(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID, GameDataManager.CurrentActiveWeaponUpgradeID);

            for (int count = 0; count < slots; count++)
            {
                double supporters = GameDataManager.PersonCount;
                Assert.True(GameDataManager.RechargeWeapon(1));
                Assert.Equal(supporters - 100 * System.Math.Pow(10, count), GameDataManager.PersonCount, 3);
            }
            Assert.False(GameDataManager.RechargeWeapon(1));
            Assert.Equal(slots, GameDataManager.NumberOfWeapons);

            Assert.True(GameDataManager.UseWeapon());
            GameDataManager.DecrementPersonCount(GameDataManager.PersonCount);
            Assert.False(GameDataManager.RechargeWeapon(1));
            Assert.Equal(slots - 1, GameDataManager.NumberOfWeapons);
        }

        [Fact]
        public void TheStageAdvancesOnlyWhenEveryObjectiveIsMet()
        {
            ReadOnlyCollection<Objective> objectives = DefinitionManager.GetStageObjectives(1);
            Assert.False(GameDataManager.GoToNextStage());
            foreach (Objective objective in objectives)
            {
                GameDataManager.UnhideFactory(objective.FactoryID);
                GameDataManager.UnlockFactory(objective.FactoryID, true);
            }
            GameDataManager.IncrementPersonCount(1e12);
            foreach (Objective objective in objectives)
            {
                while (GameDataManager.GetFactoryLevel(objective.FactoryID) < objective.Level - 1)
                {
                    GameDataManager.UpgradeFactory(objective.FactoryID);
                }
            }
            Assert.False(GameDataManager.GoToNextStage());
            foreach (Objective objective in objectives)
            {
                GameDataManager.UpgradeFactory(objective.FactoryID);
            }
            Assert.True(GameDataManager.GoToNextStage());
            Assert.Equal(2, GameDataManager.CurrentStage);
            Assert.False(GameDataManager.GoToNextStage());
        }

        [Fact]
        public void ASavedGameLoadsBackThroughPlayerPrefs()
        {
            SaveReturningPlayer(12345);
            GameDataManager.UpgradeFactory(FACTORY);
            GameDataManager.RechargeWeapon(1);
            GameDataManager.GainManualFactoryIncrease();
            GameDataManager.SaveGame();
            double supporters = GameDataManager.PersonCount;
            double rate = GameDataManager.AutoFactoryProductionRate;
            double clicks = GameDataManager.NumberOfClicks;
            UnityEngine.PlayerPrefs.Save();

            NewProcess();
            GameDataManager.LoadGame();
            UnityEngine.Host.DataPath = UnityEngine.Host.DataPath;
            GameDataManager.LoadGame();

            Assert.True(GameDataManager.IsTutorialFinished);
            Assert.Equal(supporters, GameDataManager.PersonCount, 6);
            Assert.Equal(2, GameDataManager.GetFactoryLevel(FACTORY));
            Assert.Equal(rate, GameDataManager.AutoFactoryProductionRate, 6);
            Assert.True(GameDataManager.IsUpgradePurchased(Constants.STARTING_WEAPON_UPGRADE_DEFINITION_ID));
            Assert.Equal(1, GameDataManager.NumberOfWeapons);
            Assert.Equal(clicks, GameDataManager.NumberOfClicks);
            Assert.True(GameDataManager.IsFactoryHidden(4));
        }

        private static int FindUpgradeWithPrerequisite(int prerequisiteID)
        {
            foreach (int id in DefinitionManager.GetUpgradeItemIDList())
            {
                if (DefinitionManager.GetUpgradePrerequisiteID(id) == prerequisiteID)
                {
                    return id;
                }
            }
            return 0;
        }
    }
}
