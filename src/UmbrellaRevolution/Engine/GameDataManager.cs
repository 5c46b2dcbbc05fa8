using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Calnevan.Events;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Utils;

namespace Calnevan.UmbrellaRevolution.Engine
{
  /// <summary>
  /// Game data and game logic manager.
  /// </summary>
  public static class GameDataManager
  {
    #region Properties

    /// <summary>
    /// Return true if the tutorial has been clear. Otherwise, false.
    /// </summary>
    public static bool IsTutorialFinished
    {
      get
      {
        // A stored 1 means finished. A key that is missing or holds any other value reads as 0.
        bool isFinished = (UnityEngine.PlayerPrefs.GetInt("tutorial_finished", 0) == 1);
        
        // Loaded game? 
        if (!isFinished)
        {
          // A saved person count means the player has progressed before. The flag is then treated
          // as finished and written back, so later reads skip this check. Writing it back does not
          // flush PlayerPrefs to disk.
          string person = UnityEngine.PlayerPrefs.GetString("saved_person_count", string.Empty);
          if (person != string.Empty)
          {
            isFinished = true;
            GameDataManager.IsTutorialFinished = isFinished;
          }
        }

        return isFinished;
      }
      set
      {
        UnityEngine.PlayerPrefs.SetInt("tutorial_finished", value ? 1 : 0);
      }
    }

    /// <summary>
    /// Goes to the next stage if all objectives are completed.
    /// Return true if succeed. Otherwise, failed.
    /// </summary>
    public static bool GoToNextStage()
    {
      bool result = true;

      // A stage with no objectives is never passed, so the last defined stage acts as a cap.
      ReadOnlyCollection<Objective> objectiveCollection = DefinitionManager.GetStageObjectives(s_CurrentStageID);
      if (objectiveCollection == null || objectiveCollection.Count == 0)
      {
        result = false;
      }
      else
      {
        foreach (Objective each in objectiveCollection)
        {
          int currentLevel = GetFactoryLevel(each.FactoryID);
          if (currentLevel < each.Level)
          {
            result = false;
            break;
          }
        }
      }

      if (result)
      {
        // Only the in-memory value changes here. It reaches storage on the next SaveGame.
        s_CurrentStageID++;
      }
      return result;
    }

    /// <summary>
    /// Gets current stage.
    /// </summary>
    public static int CurrentStage
    {
      get
      {
        return s_CurrentStageID;
      }
    }

    #endregion

    #region Factory's Logic

    /// <summary>
    /// Upgrades the specified factory.
    /// </summary>
    public static bool UpgradeFactory(int definitionID)
    {
      bool success = false;

      int currentLevel = GetFactoryLevel(definitionID);
      double cost = DefinitionManager.GetFactoryUpgradeCost(definitionID, currentLevel);

      // Not enough person count.
      if (s_PersonCount < cost)
      {
        return success;
      }

      // Upgrade!
      int levelIncrement = 1;
      // The level is raised before the cost is deducted. Both happen only after the balance check,
      // so a failed upgrade changes nothing.
      SetFactoryLevel(definitionID, currentLevel + levelIncrement);

      // Decrement person count.
      DecrementPersonCount(cost);

      // Recalculate production rate.
      RecalculateFactoryProductionRate();

      success = true;

      SaveGame();

      EventHub.DispatchEvent(null, "FACTORY_UPGRADED", new FactoryUpgradedEventArgs(definitionID));

      return success;
    }

    /// <summary>
    /// Installs the specified upgrade.
    /// </summary>
    public static bool InstallUpgrade(int upgradeDefinitionID, bool isPurchase)
    {
      bool success = false;

      // Already purchased?
      if (IsUpgradePurchased(upgradeDefinitionID))
      {
        return success;
      }

      double cost = DefinitionManager.GetUpgradeCost(upgradeDefinitionID);

      // Not enough person count.
      if (isPurchase && s_PersonCount < cost)
      {
        return success;
      }

      // Upgrade!
      UpgradeItemType type = DefinitionManager.GetUpgradeItemType(upgradeDefinitionID);
      if (type == UpgradeItemType.FACTORY)
      {
        int factoryID = DefinitionManager.GetUpgradeTargetFactoryID(upgradeDefinitionID);
        int levelRequired = DefinitionManager.GetUpgradeLevelRequirement(upgradeDefinitionID);
        
        // Does factory level meet the requirement?
        if (GetFactoryLevel(factoryID) < levelRequired)
        {
          return success;
        }

        // Install upgrade.
        s_FactoryTable[factoryID].AddUpgrade(upgradeDefinitionID);

        // Recalculate factory production rate.
        RecalculateFactoryProductionRate();

        success = true;

      }
      else if (type == UpgradeItemType.WEAPON)
      {
        int weaponSlots = DefinitionManager.GetUpgradeWeaponSlots(upgradeDefinitionID);
        // Slots only grow. A weapon upgrade with no more slots than already owned is rejected and
        // never recorded as purchased.
        if (weaponSlots > s_NumberOfWeaponSlots)
        {
          s_NumberOfWeaponSlots = weaponSlots;
          success = true;
        }
      }

      // Record such an upgrade item has been installed.
      if (success)
      {
        // Reloaded upgrades are recorded too, so this list is rebuilt from the saved ids on every
        // load.
        s_PurchasedUpgradeList.Add(upgradeDefinitionID);

        // Decrement person count.
        if (isPurchase)
        {
          DecrementPersonCount(cost);

          SaveGame();

          EventHub.DispatchEvent(null, "ITEM_UPGRADED_PURCHASED", new ItemUpgradePurchasedEventArgs(upgradeDefinitionID));
        }
      }

      return success;
    }

    /// <summary>
    /// Use one weapon item.
    /// </summary>
    public static bool UseWeapon()
    {
      bool success = false;
      if (s_NumberOfWeapons > 0)
      {
        s_NumberOfWeapons -= 1;
        success = true;
      }
      return success;
    }

    /// <summary>
    /// Recharges the weapon.
    /// </summary>
    public static bool RechargeWeapon(int delta)
    {
      bool success = false;

      // Weapon full?
      if (NumberOfWeaponSlots < NumberOfWeapons + delta)
      {
        return success;
      }

      // No weapon can be refill.
      int upgradeID = CurrentActiveWeaponUpgradeID;
      // Zero means no weapon upgrade maps to the current slot count.
      if (upgradeID == Constants.INVALID_ID)
      {
        return success;
      }

      // Check for cost.
      double cost = DefinitionManager.GetRefillWeaponCost();
      if (cost > s_PersonCount)
      {
        return success;
      }

      // Consume person count.
      DecrementPersonCount(cost);

      // Refill.
      s_NumberOfWeapons += delta;

      // Trigger event
      EventHub.DispatchEvent(null, "WEAPON_REFILLED", EventArgs.Empty);

      success = true;
      return success;
    }

    /// <summary>
    /// Gets or sets the current subscene id.
    /// </summary>
    public static SubsceneID CurrentBottomSubscene
    {
      get
      {
        return s_CurrentSubscene;
      }
      set
      {
        s_CurrentSubscene = value;
      }
    }

    /// <summary>
    /// Number of weapons can be used.
    /// </summary>
    public static int NumberOfWeapons
    {
      get
      {
        return s_NumberOfWeapons;
      }
    }

    /// <summary>
    /// Gets current active weapon id.
    /// </summary>
    public static int CurrentActiveWeaponUpgradeID
    {
      get
      {
        return DefinitionManager.GetWeaponUpgradeID(s_NumberOfWeaponSlots);
      }
    }

    /// <summary>
    /// Gets number of weapon slots.
    /// </summary>
    public static int NumberOfWeaponSlots
    {
      get
      {
        return s_NumberOfWeaponSlots;
      }
    }

    /// <summary>
    /// Gets number of clicks to 'Manual' type factory.
    /// </summary>
    public static double NumberOfClicks
    {
      get
      {
        return GetStatistics("total_click");
      }
    }

    public static double TotalGainFromClicks
    {
      get
      {
        return GetStatistics("total_gain_from_click");
      }
    }

    /// <summary>
    /// Gets the highest person count reached so far.
    /// </summary>
    public static double HighestSaving
    {
      get
      {
        return GetStatistics("gain_from_click");
      }
    }

    /// <summary>
    /// Gets the grand total gains so far.
    /// </summary>
    public static double GrandTotalGain
    {
      get
      {
        return GetStatistics("grand_total_gain");
      }
    }

    /// <summary>
    /// Gets the number of monster killed by hand.
    /// </summary>
    public static double MonsterKilledByHand
    {
      get
      {
        return GetStatistics("monster_killed_by_hand");
      }      
    }
    
    /// <summary>
    /// Gets the number of monster killed by items.
    /// </summary>
    public static double MonsterKilledByItem
    {
      get
      {
        return GetStatistics("monster_killed_by_item");
      }
    }

    /// <summary>
    /// Gets number of people devoured by monsters.
    /// </summary>
    public static double PeopleKilledByMonster
    {
      get
      {
        return GetStatistics("monster_damage_dealt");
      }
    }
    #endregion

    #region Generic Statistics
    private static double GetStatistics(string key)
    {
      double value = 0;
      return s_StatisticsTable.TryGetValue(key, out value) ? value : 0;
    }

    private static void SetStatistics(string key, double value)
    {
      s_StatisticsTable[key] = value;
    }

    private static void IncrementStatistics(string key, double value)
    {
      if (s_StatisticsTable.ContainsKey(key))
      {
        s_StatisticsTable[key] += value;
      }
      else
      {
        SetStatistics(key, value);
      }
    }

    #endregion

    #region World Time
    /// <summary>
    /// Gets or sets current unix time.
    /// </summary>
    public static int GameTime
    {
      get
      {
        // This holds an int of Unix seconds, read back with 0 when nothing is saved.
        return UnityEngine.PlayerPrefs.GetInt("saved_time", 0);
      }
      set
      {
        UnityEngine.PlayerPrefs.SetInt("saved_time", value);
      }
    }
    #endregion

    #region Factory

    /// <summary>
    /// Unlocks factory.
    /// </summary>
    public static bool UnlockFactory(int definitionID)
    {
      return UnlockFactory(definitionID, false);
    }

    /// <summary>
    /// Gets production rate multiplier from increasing percentage of all the auto factory upgrades have been bought.
    /// 
    /// Should be updated everytime buy a new upgrade.
    /// </summary>
    public static float AutoFactoryIncreaseMultiplier
    {
      get
      {
        return s_AutoFactoryIncreaseMultiplier;
      }
    }

    /// <summary>
    /// Unlocks factory.
    /// </summary>
    public static bool UnlockFactory(int definitionID, bool isFree)
    {
      DebugUtils.Log("Unlocking factory " + definitionID);

      bool success = false;
      if (!s_FactoryTable.ContainsKey(definitionID))
      {
        DebugUtils.Log("Factory " + definitionID + " is still hidden.");
        return success;
      }

      // Payment...
      if (!isFree && s_PersonCount < DefinitionManager.GetFactoryUpgradeCost(definitionID, 1))
      {
        return success;
      }

      Factory factory = null;
      // Only LOCKED factories unlock. A repeat call on an operational factory returns false
      // without charging anything.
      if (s_FactoryTable.TryGetValue(definitionID, out factory) && factory.State == FactoryState.LOCKED)
      {
        factory.State = FactoryState.OPERATIONAL;
        factory.Level = Constants.DEFAULT_LEVEL;

        // Recalculate production rate.
        RecalculateFactoryProductionRate();

        if (!isFree)
        {
          // This subtracts directly instead of calling DecrementPersonCount. The cost is looked up
          // a second time.
          s_PersonCount -= DefinitionManager.GetFactoryUpgradeCost(definitionID, 1);
        }

        SaveGame();
        success = true;
      }

      return success;
    }

    /// <summary>
    /// Unhides the factory.
    /// </summary>
    public static bool UnhideFactory(int definitionID)
    {
      DebugUtils.Log("Unhiding factory " + definitionID);

      bool success = false;
      // A factory's presence in the table means it is visible. Unhiding adds it as LOCKED at level
      // 0, so it has to go through UnlockFactory before it produces anything.
      if (s_FactoryTable.ContainsKey(definitionID))
      {
        DebugUtils.Log("Factory is already unhidden.");
        return success;
      }

      Factory factory = new Factory(definitionID);
      factory.State = FactoryState.LOCKED;
      factory.Level = 0;
      s_FactoryTable[definitionID] = factory;

      SaveGame();
      success = true;

      return success;
    }

    /// <summary>
    /// Gets current level of the specified factory.
    /// </summary>
    public static int GetFactoryLevel(int definitionID)
    {
      int level = 0;

      Factory factory = null;
      if (s_FactoryTable.TryGetValue(definitionID, out factory) && factory != null)
      {
        level = factory.Level;
      }

      return level;
    }

    /// <summary>
    /// Is locked?
    /// </summary>
    public static bool IsFactoryLocked(int definitionID)
    {
      // Factories absent from the table count as both locked and hidden.
      bool isLocked = true;

      Factory factory = null;
      if (s_FactoryTable.TryGetValue(definitionID, out factory) && factory != null)
      {
        isLocked = factory.State == FactoryState.LOCKED;
      }

      return isLocked;
    }

    /// <summary>
    /// Is this factory still hidden from the player?
    /// </summary>
    public static bool IsFactoryHidden(int definitionID)
    {
      bool isHidden = true;

      Factory factory = null;
      if (s_FactoryTable.TryGetValue(definitionID, out factory) && factory != null)
      {
        isHidden = factory.State == FactoryState.HIDDEN;
      }

      return isHidden;
    }

    /// <summary>
    /// Checks if specified upgrade is able to purchase?
    /// </summary>
    public static bool IsUpgradePurchasable(int upgradeDefinitionID)
    {
      bool purchasable = true;

      // Factory locked?
      if (DefinitionManager.GetUpgradeItemType(upgradeDefinitionID) == UpgradeItemType.FACTORY)
      {
        int factoryID = DefinitionManager.GetUpgradeTargetFactoryID(upgradeDefinitionID);
        // An upgrade with no target factory, which shows up as id 0, is never purchasable.
        if (factoryID == Constants.INVALID_ID || IsFactoryLocked(factoryID))
        {
          purchasable = false;
        }
      }

      if (purchasable)
      {
        // Prerequisite checking.
        int prerequisiteID = DefinitionManager.GetUpgradePrerequisiteID(upgradeDefinitionID);
        // Zero means the upgrade has no prerequisite.
        if (prerequisiteID != Constants.INVALID_ID)
        {
          if (!IsUpgradePurchased(prerequisiteID))
          {
            purchasable = false;
          }
        }
      }

      return purchasable;
    }

    /// <summary>
    /// Are one upgrade is bought or not?
    /// </summary>
    public static bool IsUpgradePurchased(int definitionID)
    {
      return s_PurchasedUpgradeList.Contains(definitionID);
    }

    /// <summary>
    /// Sets current level of the specified factory.
    /// </summary>
    private static void SetFactoryLevel(int definitionID, int level)
    {
      Factory factory = null;
      if (s_FactoryTable.TryGetValue(definitionID, out factory) && factory != null)
      {
        factory.Level = level;
      }
    }

    /// <summary>
    /// Gets production rate by factory in specified definition id.
    /// </summary>
    public static double GetFactoryProductionRate(int factoryDefinitionID)
    {
      double rate = 0;

      if (s_FactoryTable.ContainsKey(factoryDefinitionID))
      {
        Factory factory = s_FactoryTable[factoryDefinitionID];

        ReadOnlyCollection<int> installedUpgradeList = factory.InstalledUpgradeList;

        // Multipliers do not stack. Only the largest one applies, and the starting value of 1
        // means a multiplier below 1 is ignored.
        double factoryProductionMultiplier = 1;
        foreach (int upgradeID in installedUpgradeList)
        {
          if (DefinitionManager.GetUpgradeTargetFactoryID(upgradeID) == factoryDefinitionID)
          {
            // Use maximum upgrade rate only.
            {
              double value = DefinitionManager.GetUpgradeProductionMultiplier(upgradeID);
              if (value > factoryProductionMultiplier)
              {
                factoryProductionMultiplier = value;
              }
            }
          }
        }

        int level = GetFactoryLevel(factoryDefinitionID);
        float initialRate = DefinitionManager.GetFactoryBaseProductionRate(factoryDefinitionID);
        // Level 1 produces exactly the base rate, and each level after it adds one increment. For
        // example base 2, increment 0.5 and level 4 give 2 + 0.5 * 3 = 3.5 before the multiplier.
        // Level 0 yields the bare base rate.
        float additionalRate = ((level == 0) ? 0 : (DefinitionManager.GetFactoryProductionRateIncrementPerLevel(factoryDefinitionID) * (level - 1)));
        // For example (2 + 1.5) * 3 = 10.5 when the best installed upgrade has a multiplier of 3.
        rate = (initialRate + additionalRate) * factoryProductionMultiplier;
      }
      return rate;
    }

    /// <summary>
    /// Gets highest production rate multiplier upgrade id for manually production factory.
    /// </summary>
    public static int GetManualFactoryHighestUpgradeID(int factoryDefinitionID)
    {
      int id = Constants.INVALID_ID;

      if (s_FactoryTable.ContainsKey(factoryDefinitionID) && DefinitionManager.IsFactoryProductionAuto(factoryDefinitionID) == false)
      {
        Factory factory = s_FactoryTable[factoryDefinitionID];

        ReadOnlyCollection<int> installedUpgradeList = factory.InstalledUpgradeList;

        // This starts at 0 rather than 1 so that any positive multiplier wins. The result stays 0
        // when no matching upgrade is installed, or when the factory is auto or absent.
        double multiplier = 0;
        foreach (int upgradeID in installedUpgradeList)
        {
          if (DefinitionManager.GetUpgradeTargetFactoryID(upgradeID) == factoryDefinitionID)
          {
            double value = DefinitionManager.GetUpgradeProductionMultiplier(upgradeID);
            if (value > multiplier)
            {
              multiplier = value;
              id = upgradeID;
            }
          }
        }
      }
      return id;
    }
    #endregion

    #region Person Count
    /// <summary>
    /// Gets current PersonCount.
    /// </summary>
    public static double PersonCount
    {
      get
      {
        return s_PersonCount;
      }
    }

    /// <summary>
    /// Increments the PersonCount.
    /// </summary>
    public static void IncrementPersonCount(double delta)
    {
      // Comparing against the headroom before adding clamps at double.MaxValue instead of reaching
      // infinity.
      if ((double.MaxValue - delta) <= s_PersonCount)
      {
        s_PersonCount = double.MaxValue;
      }
      else
      {
        s_PersonCount += delta;
      }

      // New record?
      if (s_PersonCount > GetStatistics("gain_from_click"))
      {
        SetStatistics("gain_from_click", s_PersonCount);
      }

      // The grand total receives the full delta even when the count was clamped.
      IncrementStatistics("grand_total_gain", delta);
    }

    /// <summary>
    /// Decrements the PersonCount.
    /// </summary>
    public static void DecrementPersonCount(double delta)
    {
      // No floor is applied, so callers can push the count negative. Monster damage caps its loss
      // at the balance.
      s_PersonCount -= delta;
    }
    #endregion

    #region Calculate Gained PersonCount
    /// <summary>
    /// Gets production rate of auto factories.
    /// </summary>
    public static double AutoFactoryProductionRate
    {
      get
      {
        if (s_IsBonusTimeOn)
        {
          // The bonus doubles the returned value only. The stored rate is untouched, so turning
          // the bonus off needs no recalculation.
          return s_AutoFactoryProductionRate * Constants.BONUS_MULTIPLIER; // Bonus time x2 person count.
        }
        return s_AutoFactoryProductionRate;
      }
    }

    /// <summary>
    /// Gets production rate of manual factories.
    /// </summary>
    public static double ManualFactoryIncreaseRate
    {
      get
      {
        return s_ManualFactoryIncreaseRate;
      }
    }

    public static bool IsBonusTimeOn
    {
      get
      {
        return s_IsBonusTimeOn;
      }
      set
      {
        s_IsBonusTimeOn = value;
      }
    }

    /// <summary>
    /// Gets or sets the monster id.
    /// </summary>
    public static int MonsterID
    {
      get
      {
        return s_MonsterID;
      }
      set
      {
        s_MonsterID = value;
      }
    }

    /// <summary>
    /// Gets or sets the special guest id.
    /// </summary>
    public static int SpecialGuestID
    {
      get
      {
        return s_SpecialGuestID;
      }
      set
      {
        s_SpecialGuestID = value;
      }
    }

    /// <summary>
    /// Gets or sets the special guest's appearing time.
    /// </summary>
    public static float SpecialGuestAppearingTime
    {
      get
      {
        return s_SpecialGuestAppearingTime;
      }
      set
      {
        s_SpecialGuestAppearingTime = value;
      }
    }

    /// <summary>
    /// Gets or sets the special guest's disappearing time.
    /// </summary>
    public static float SpecialGuestDisappearingTime
    {
      get
      {
        return s_SpecialGuestDisappearingTime;
      }
      set
      {
        s_SpecialGuestDisappearingTime = value;
      }
    }

    /// <summary>
    /// Gets or sets the monster appearing time.
    /// </summary>
    public static float MonsterAppearingTime
    {
      get
      {
        return s_MonsterAppearingTime;
      }
      set
      {
        s_MonsterAppearingTime = value;
      }
    }

    /// <summary>
    /// Recalculate production rates of all factories.
    /// </summary>
    private static void RecalculateFactoryProductionRate()
    {
      // Every call rebuilds both rates from scratch. Any change to factory state, level or
      // upgrades must be followed by this call, or the cached rates go stale.
      s_AutoFactoryProductionRate = 0;
      s_ManualFactoryIncreaseRate = 0;
      float manualUpgradeMultiplier = 0;

      foreach (var factory in s_FactoryTable.Values)
      {
        // Only calculate the operational factory.
        if (factory.State != FactoryState.OPERATIONAL)
        {
          continue;
        }

        if (DefinitionManager.IsFactoryProductionAuto(factory.DefinitionID))
        {
          double rate = GetFactoryProductionRate(factory.DefinitionID);

          // Comparing against the headroom first saturates the total at double.MaxValue instead of
          // letting the sum overflow to infinity.
          if ((double.MaxValue - rate) <= s_AutoFactoryProductionRate)
          {
            s_AutoFactoryProductionRate = double.MaxValue;
          }
          else
          {
            s_AutoFactoryProductionRate += rate;

          }
        }
        else
        {
          // Manual rates are added without the saturation check used for auto factories.
          s_ManualFactoryIncreaseRate += GetFactoryProductionRate(factory.DefinitionID);
          int highestUpgradeID = GetManualFactoryHighestUpgradeID(factory.DefinitionID);
          // This assigns rather than accumulates, so each manual factory replaces the bonus of the
          // one before it. An id of zero, meaning no installed upgrade, is passed on as is.
          manualUpgradeMultiplier = DefinitionManager.GetFactoryUpgradeAutoFactoryIncreaseMultiplier(highestUpgradeID);
        }
      }

      if (manualUpgradeMultiplier > 0)
      {
        // Auto output is scaled by the bonus from the best upgrade of the manual factory. For
        // example an auto total of 40 with a bonus of 0.25 becomes 40 * 1.25 = 50. When several
        // manual factories are operational, only the last one visited in table order supplies the
        // bonus.
        s_AutoFactoryProductionRate *= (1 + manualUpgradeMultiplier);
        // This value is only written when the bonus is positive. A later recalculation with no
        // bonus leaves the previous multiplier in place.
        s_AutoFactoryIncreaseMultiplier = manualUpgradeMultiplier;
      }
    }

    /// <summary>
    /// Increment PersonCount from production of manual factories.
    /// </summary>
    public static void GainManualFactoryIncrease()
    {
      double value = s_ManualFactoryIncreaseRate;

      IncrementPersonCount(value);

      IncrementStatistics("total_click", 1);
      IncrementStatistics("total_gain_from_click", value);

      EventHub.DispatchEvent(null, "MANUAL_FACTORY_CLICKED", EventArgs.Empty);
    }
    #endregion

    #region Save and Load
    /// <summary>
    /// Order matters. Factories have to exist before the upgrades that are installed on them, and
    /// LoadPurchasedUpgrades also recalculates rates. The person count is loaded last, so any
    /// earlier changes to it are overwritten.
    /// </summary>
    public static void LoadGame()
    {
      LoadFactoryLevel();
      LoadPurchasedUpgrades();
      LoadNumberOfWeapons();
      LoadStage();
      LoadStatistics();
      LoadPersonCount();
    }

    public static void SaveGame()
    {
      SaveFactoryLevel();
      SavePersonCount();
      SavePurchasedUpgrades();
      SaveNumberOfWeapons();
      SaveStage();
      SaveStatistics();
      // The Set calls above only stage values. Save flushes them to disk.
      UnityEngine.PlayerPrefs.Save();
    }

    private static void LoadStatistics()
    {
      string str = UnityEngine.PlayerPrefs.GetString("saved_statistics", string.Empty);
      if (str != string.Empty)
      {
        // Stored values overwrite the in-memory table only when a save exists. Otherwise the
        // current statistics are kept.
        s_StatisticsTable.Clear();

        IDictionary dict = (IDictionary)MiniJSON.Json.Deserialize(str);
        foreach (DictionaryEntry each in dict)
        {
          // Values are stored as strings in the invariant culture, as SaveStatistics writes them.
          s_StatisticsTable[each.Key.ToString()] = double.Parse(each.Value.ToString(), CultureInfo.InvariantCulture);
        }
      }
    }

    private static void SaveStatistics()
    {
      Dictionary<string, string> dict = new Dictionary<string, string>();

      foreach (var each in s_StatisticsTable)
      {
        dict[each.Key] = each.Value.ToString(CultureInfo.InvariantCulture);
      }

      string str = MiniJSON.Json.Serialize(dict);

      UnityEngine.PlayerPrefs.SetString("saved_statistics", str);
    }

    private static void SavePurchasedUpgrades()
    {
      // An empty list is never written, so a previously saved list would survive in storage.
      if (s_PurchasedUpgradeList.Count > 0)
      {
        string str = MiniJSON.Json.Serialize(s_PurchasedUpgradeList);
        UnityEngine.PlayerPrefs.SetString("saved_upgrade_purchases", str);
      }
    }

    private static void LoadPurchasedUpgrades()
    {
      string str = UnityEngine.PlayerPrefs.GetString("saved_upgrade_purchases", string.Empty);
      if (str != string.Empty)
      {
        List<object> upgradeList = (List<object>)MiniJSON.Json.Deserialize(str);
        for (int i = 0; i < upgradeList.Count; i++)
        {
          int upgradeID = int.Parse(upgradeList[i].ToString());
          // Replaying each purchase with isPurchase false rebuilds the slots, the installed
          // factory upgrades and the list, without charging, saving or raising events.
          InstallUpgrade(upgradeID, false);
        }
      }
    }

    private static void SaveFactoryLevel()
    {
      // An empty table is never saved, which leaves any older entry in place.
      if (s_FactoryTable.Count > 0)
      {
        Dictionary<int, Dictionary<string, string>> hash = new Dictionary<int, Dictionary<string, string>>();

        foreach (var each in s_FactoryTable)
        {
          var data = new Dictionary<string, string>();
          Factory f = each.Value;
          
          data.Add("ID", f.DefinitionID.ToString());
          data.Add("Level", f.Level.ToString());
          data.Add("State", ((int)f.State).ToString());

          hash.Add(each.Key, data);
        }

        string str = MiniJSON.Json.Serialize(hash);

        UnityEngine.PlayerPrefs.SetString("saved_factory_level", str);
      }
    }

    private static void LoadFactoryLevel()
    {
      Dictionary<int, Factory> table = new Dictionary<int, Factory>();

      string str = UnityEngine.PlayerPrefs.GetString("saved_factory_level", string.Empty);

      if (str != string.Empty)
      {
        IDictionary savedTable = (IDictionary)MiniJSON.Json.Deserialize(str);
        foreach (DictionaryEntry f in savedTable)
        {
          Dictionary<string, object> data = f.Value as Dictionary<string, object>;
          if (data != null)
          {
            // Missing fields keep these sentinels. A factory with no ID is added under -1, and a
            // second such factory makes Add throw.
            int id = -1;
            FactoryState state = FactoryState.UNKNOWN;
            int level = -1;

            foreach (KeyValuePair<string, object> d in data)
            {
              switch (d.Key)
              {
                case "ID":
                  int.TryParse(d.Value.ToString(), out id);
                  break;
                case "State":
                  // Unlike the other fields, this uses Parse, so malformed text throws instead of
                  // falling back to the default.
                  state = (FactoryState)(int.Parse(d.Value.ToString()));
                  break;
                case "Level":
                  int.TryParse(d.Value.ToString(), out level);
                  break;
              }
            }

            Factory factory = new Factory(id);
            factory.State = state;
            factory.Level = level;

            table.Add(id, factory);
          }
        }
      }
      // The table is replaced rather than merged, which drops any factories that were unhidden
      // before loading.
      s_FactoryTable = table;

      RecalculateFactoryProductionRate();
    }

    private static void SaveStage()
    {
      UnityEngine.PlayerPrefs.SetInt("stage_id", s_CurrentStageID);
    }

    private static void LoadStage()
    {
      // A fresh game starts at stage 1.
      s_CurrentStageID = UnityEngine.PlayerPrefs.GetInt("stage_id", Constants.STARTING_STAGE_ID);
    }

    private static void SaveNumberOfWeapons()
    {
      UnityEngine.PlayerPrefs.SetInt("saved_number_of_weapons", s_NumberOfWeapons);
    }

    private static void LoadNumberOfWeapons()
    {
      s_NumberOfWeapons = UnityEngine.PlayerPrefs.GetInt("saved_number_of_weapons", 0);
    }

    private static void SavePersonCount()
    {
      // A non-empty value here also marks the tutorial as finished in IsTutorialFinished.
      UnityEngine.PlayerPrefs.SetString("saved_person_count", PersonCount.ToString(CultureInfo.InvariantCulture));
    }

    private static void LoadPersonCount()
    {
      double count = 0;

      string str = UnityEngine.PlayerPrefs.GetString("saved_person_count", string.Empty);
      if (str != string.Empty)
      {
        // Unparsable text leaves the count at 0.
        double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out count);
      }

      s_PersonCount = count;
    }
    #endregion

    #region Monster Logic

    /// <summary>
    /// Applies the monster's damage.
    /// </summary>
    public static void ApplyMonsterDamage()
    {
      if (s_MonsterID == Constants.INVALID_ID)
      {
        return;
      }

      // Loss is a percentage of the current crowd, with the damage ratio read as a percent. For
      // example 2000 people at ratio 5 lose 2000 * 0.05 = 100. The float literal makes the ratio
      // division single precision before it widens to double.
      double loss = s_PersonCount * (DefinitionManager.GetMonsterDamageRatio(s_MonsterID) / 100.0f);
      // At least one person is lost per hit, so a small crowd still shrinks. For example 10 people
      // at ratio 5 would lose 0.5, which is raised to 1. No more than the crowd is lost, so the
      // count stops at zero.
      loss = (loss < 1 ? 1 : loss);
      loss = (loss > s_PersonCount ? s_PersonCount : loss);

      DecrementPersonCount(loss);

      IncrementStatistics("monster_damage_dealt", loss);

      //
      // Dispatch an event to visualize the damage value.
      //
      if (s_CurrentSubscene == SubsceneID.DEFAULT)
      {
        EventHub.DispatchEvent(null, "APPLY_MONSTER_DAMAGE", new ApplyMonsterDamageEventArgs(loss));
      }
    }

    /// <summary>
    /// Applies the monster off line damage.
    /// </summary>
    /// <param name="damageAmount"></param>
    public static void ApplyMonsterOfflineDamage(double damageAmount)
    {
      // Apply damage.
      DecrementPersonCount(damageAmount);
      IncrementStatistics("monster_damage_dealt", damageAmount);
    }

    /// <summary>
    /// Gets the monster id by current stage.
    /// </summary>
    public static int GetMonsterID(int stage)
    {
      // Random.Range with int bounds excludes the upper bound. For example stage 2 gives ids 1 to
      // 4, and the cap of 9 limits ids to 1 to 8.
      int id = 3 + stage;
      if (id > 9)
        id = 9;
      return UnityEngine.Random.Range(1, id);
    }

    /// <summary>
    /// Gets the special guest by current stage.
    /// </summary>
    public static int GetSpecialGuestID(int stage)
    {
      int id = 2 + stage;
      if (id > 9)
        id = 9;

      return 1;
    }
    /// <summary>
    /// Gets the ordinary guest by current stage.
    /// </summary>
    public static int GetPersonID(int stage)
    {
      int id = 1;
      // Stages 1 to 3 use id 1, and stage 4 onward uses id 2.
      if (stage >= 4)
        id = 2;

      return id;
    }

    /// <summary>
    /// A monster has killed by hand.
    /// </summary>
    public static void KillMonsterByHand()
    {
      // Zero marks that no monster is present, and ApplyMonsterDamage then does nothing.
      s_MonsterID = Constants.INVALID_ID;
      IncrementStatistics("monster_killed_by_hand", 1);
    }

    /// <summary>
    /// A monster has killed by items.
    /// </summary>
    public static void KillMonsterByItem()
    {
      s_MonsterID = Constants.INVALID_ID;
      IncrementStatistics("monster_killed_by_item", 1);
    }
    #endregion

    #region Members

    // System
    private static double s_PersonCount = 0;
    private static double s_AutoFactoryProductionRate = 0;
    private static double s_ManualFactoryIncreaseRate = 0;

    // Weapon
    private static int s_NumberOfWeapons = 0;
    private static int s_NumberOfWeaponSlots = Constants.DEFAULT_NUMBER_OF_WEAPON_SLOTS;

    // Stage
    private static int s_CurrentStageID = Constants.STARTING_STAGE_ID;

    // Factory
    private static float s_AutoFactoryIncreaseMultiplier = 0;
    private static int s_MonsterID = Constants.INVALID_ID;
    private static float s_MonsterAppearingTime = -1;
    private static int s_SpecialGuestID = Constants.INVALID_ID;
    private static float s_SpecialGuestAppearingTime = -1;
    private static float s_SpecialGuestDisappearingTime = -1;

    private static SubsceneID s_CurrentSubscene = SubsceneID.UNKNOWN;
    private static bool s_IsBonusTimeOn = false;

    // Statistics
    private static Dictionary<int, Factory> s_FactoryTable = new Dictionary<int, Factory>();
    private static Dictionary<string, double> s_StatisticsTable = new Dictionary<string, double>();

    // Upgrade
    private static List<int> s_PurchasedUpgradeList = new List<int>();

    #endregion
  }
}
