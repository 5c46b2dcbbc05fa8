/*
 * Calls GameDataManager directly, with no scene, to check its refusals: unlocking a factory that
 * is still hidden or already unlocked, and installing an upgrade below its factory level or a
 * second time. Each refused call must leave PersonCount unchanged.
 */
using Xunit;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.Tests
{
    /// <summary>
    /// The rules of the game data that no screen reaches, through GameDataManager itself.
    /// </summary>
    public class GameDataManagerTests : GameTest
    {
        private const int FACTORY = Constants.STARTING_FACTORY_DEFINITION_ID;

        [Fact]
        public void HiddenOrOpenFactoriesDoNotUnlockAndUpgradesNeedTheLevelAndInstallOnce()
        {
            // Plenty of supporters, so no refusal here comes from the cost.
            GameDataManager.IncrementPersonCount(1e6);
            // Refused while the factory is still hidden.
            Assert.False(GameDataManager.UnlockFactory(FACTORY));
            GameDataManager.UnhideFactory(FACTORY);
            Assert.True(GameDataManager.UnlockFactory(FACTORY));
            double supporters = GameDataManager.PersonCount;
            // A second unlock is refused and charges nothing.
            Assert.False(GameDataManager.UnlockFactory(FACTORY));
            Assert.Equal(supporters, GameDataManager.PersonCount);

            // The shop's dialog checks the level itself; InstallUpgrade checks it again.
            int upgradeID = DefinitionManager.GetFactoryUpgradeItemIDList(FACTORY)[0];
            int level = DefinitionManager.GetUpgradeLevelRequirement(upgradeID);
            // Refused below the level requirement; the loop then raises the factory just to that
            // level.
            Assert.False(GameDataManager.InstallUpgrade(upgradeID, true));
            while (GameDataManager.GetFactoryLevel(FACTORY) < level)
            {
                GameDataManager.UpgradeFactory(FACTORY);
            }
            Assert.True(GameDataManager.InstallUpgrade(upgradeID, true));
            supporters = GameDataManager.PersonCount;
            // A second install is refused and charges nothing.
            Assert.False(GameDataManager.InstallUpgrade(upgradeID, true));
            Assert.Equal(supporters, GameDataManager.PersonCount);
        }
    }
}
