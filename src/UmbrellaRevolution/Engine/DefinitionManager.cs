/*
 * Loads the game's static definitions (factories, upgrades, people, monsters, special guests,
 * stages and stage stories) from an XML text resource into static dictionaries keyed by integer
 * id, then answers lookups against them. LoadDefinitions must run before the getters are useful;
 * until then every table is empty and each getter returns its fallback. Loading runs in a fixed
 * order: a first pass builds the tables, a second pass attaches stories to stages that already
 * exist, and a last pass links each factory upgrade to the factory it targets. The id-keyed
 * getters only read the tables and return a neutral value (empty string, 0, -1, INVALID_ID,
 * UNKNOWN or null) for an absent id instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Every member is static, so the loaded definitions are shared by all callers through the
    /// class itself.
    /// </summary>
    public class DefinitionManager
    {
        /// <summary>
        /// Factory definitions by id; after loading, each entry also carries the ids of the factory
        /// upgrades that target it.
        /// </summary>
        private static Dictionary<int, FactoryDefinition> s_FactoryDefinitionTable = new Dictionary<int, FactoryDefinition>();
        /// <summary>
        /// Weapon and factory upgrades share this one table and one id space, so a weapon and a
        /// factory upgrade with the same id make the second Add throw ArgumentException.
        /// </summary>
        private static Dictionary<int, UpgradeDefinition> s_UpgradeDefinitionTable = new Dictionary<int, UpgradeDefinition>();
        private static Dictionary<int, PersonDefinition> s_PersonDefinitionTable = new Dictionary<int, PersonDefinition>();
        private static Dictionary<int, SpecialGuestDefinition> s_SpecialGuestDefinitionTable = new Dictionary<int, SpecialGuestDefinition>();
        private static Dictionary<int, MonsterDefinition> s_MonsterDefinitionTable = new Dictionary<int, MonsterDefinition>();
        /// <summary>
        /// Stage definitions by id; the stage parser reads earlier entries from this table to build
        /// cumulative objectives, and stories are attached to these entries in a later pass.
        /// </summary>
        private static Dictionary<int, StageDefinition> s_StageDefinitionTable = new Dictionary<int, StageDefinition>();

        // MARK: - LoadDefinition

        public static void LoadDefinitions()
        {
            s_FactoryDefinitionTable = new Dictionary<int, FactoryDefinition>();

            // Resources.Load gives null when no TextAsset exists at Text/definition, and
            // asset.text would then throw, so the XML must ship in a Resources folder.
            var asset = Resources.Load("Text/definition", typeof(TextAsset)) as TextAsset;
            XmlDocument document = new XmlDocument();
            // Malformed XML throws here, before any section is parsed.
            document.LoadXml(asset.text);
            
            // Only a top-level element named definition is read. Its sections are matched by
            // element name, and unknown section names are ignored.
            foreach (XmlNode node in document.ChildNodes)
            {
                if (node.Name == "definition")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "factoryList")
                        {
                            foreach (XmlNode factory in child.ChildNodes)
                            {
                                // Every child node of a list is treated as an item and needs an
                                // integer id attribute: a node without attributes or without id
                                // throws on the null access, and non-numeric text throws
                                // FormatException.
                                int definitionID = int.Parse(factory.Attributes["id"].Value);
                                string name = string.Empty;
                                string upgradeName = string.Empty;
                                string upgradeDescription = string.Empty;
                                // Absent elements keep these defaults, so a factory without
                                // baseProductionRate reports 0 from GetFactoryBaseProductionRate.
                                float baseRate = 0.0f;
                                double baseCost = 0.0;
                                float rate = 0.0f;
                                bool isAuto = false;
                                
                                // Child elements may come in any order; names not listed in the
                                // switch are ignored, and a repeated element overwrites the
                                // earlier value.
                                foreach (XmlNode attribute in factory.ChildNodes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "name":
                                            name = attribute.InnerText;
                                            break;
                                        case "upgradeName":
                                            upgradeName = attribute.InnerText;
                                            break;
                                        case "upgradeDescription":
                                            upgradeDescription = attribute.InnerText;
                                            break;
                                        case "upgradeCost":
                                            baseCost = double.Parse(attribute.InnerText);
                                            break;
                                        case "baseProductionRate":
                                            baseRate = float.Parse(attribute.InnerText);
                                            break;
                                        case "productionRateIncrementPerLevel":
                                            rate = float.Parse(attribute.InnerText);
                                            break;
                                        case "isProductionAuto":
                                            // bool.Parse accepts only true or false in any letter
                                            // case, with surrounding whitespace allowed; text such
                                            // as 1 or yes throws FormatException.
                                            isAuto = bool.Parse(attribute.InnerText);
                                            break;
                                    }
                                }
                                
                                // Add throws ArgumentException when two factories share an id.
                                s_FactoryDefinitionTable.Add(definitionID, new FactoryDefinition(definitionID, name, baseRate, rate, isAuto, upgradeName, upgradeDescription, baseCost));
                            }
                        }
                        else if (child.Name == "upgradeList")
                        {
                            foreach (XmlNode upgrade in child.ChildNodes)
                            {
                                int id = int.Parse(upgrade.Attributes["id"].Value);
                                // The type attribute is cast to the enum without a range check; a
                                // value matching neither WEAPON nor FACTORY falls through both
                                // branches, and that upgrade is never stored.
                                UpgradeItemType type = (UpgradeItemType)(int.Parse(upgrade.Attributes["type"].Value));
                                
                                if (type == UpgradeItemType.WEAPON)
                                {
                                    string name = string.Empty;
                                    // Without a cost element the upgrade keeps double.MaxValue,
                                    // which GetUpgradeCost then returns. An id missing from the
                                    // table gives 0.0 there instead.
                                    double cost = double.MaxValue;
                                    // Without a prerequisiteUpdateID element the prerequisite
                                    // stays INVALID_ID.
                                    int prerequisiteID = Constants.INVALID_ID;
                                    int numberOfSlots = 0;
                                    int levelRequirement = 0;
                                    
                                    foreach (XmlNode attribute in upgrade.ChildNodes)
                                    {
                                        switch (attribute.Name)
                                        {
                                            case "name":
                                                name = attribute.InnerText;
                                                break;
                                            case "cost":
                                                cost = double.Parse(attribute.InnerText);
                                                break;
                                            case "prerequisiteUpdateID":
                                                prerequisiteID = int.Parse(attribute.InnerText);
                                                break;
                                            case "numberOfSlots":
                                                numberOfSlots = int.Parse(attribute.InnerText);
                                                break;
                                            case "levelRequirement":
                                                levelRequirement = int.Parse(attribute.InnerText);
                                                break;
                                        }
                                    }
                                    
                                    s_UpgradeDefinitionTable.Add(id, new WeaponUpgradeDefinition(id, name, cost, prerequisiteID, numberOfSlots, levelRequirement));
                                }
                                else if (type == UpgradeItemType.FACTORY)
                                {
                                    string name = string.Empty;
                                    double cost = double.MaxValue;
                                    int prerequisiteID = Constants.INVALID_ID;
                                    // Stays INVALID_ID when no targetFactoryID element is given.
                                    // The linking pass at the end skips such upgrades, so they
                                    // appear in no factory's upgrade list.
                                    int targetFactoryID = Constants.INVALID_ID;
                                    // Absent elements leave the production multiplier at 1.0 and
                                    // the auto-factory multiplier at 0.0.
                                    double rateMultiplier = 1.0;
                                    int levelRequirement = 0;
                                    float autoFactoryIncreaseMultiplier = 0.0f;
                                    
                                    foreach (XmlNode attribute in upgrade.ChildNodes)
                                    {
                                        switch (attribute.Name)
                                        {
                                            case "name":
                                                name = attribute.InnerText;
                                                break;
                                            case "cost":
                                                cost = double.Parse(attribute.InnerText);
                                                break;
                                            case "targetFactoryID":
                                                targetFactoryID = int.Parse(attribute.InnerText);
                                                break;
                                            case "prerequisiteUpdateID":
                                                prerequisiteID = int.Parse(attribute.InnerText);
                                                break;
                                            case "productionUpgradeMultiplier":
                                                rateMultiplier = double.Parse(attribute.InnerText);
                                                break;
                                            case "levelRequirement":
                                                levelRequirement = int.Parse(attribute.InnerText);
                                                break;
                                            case "autoFactoryIncreaseMultiplier":
                                                autoFactoryIncreaseMultiplier = float.Parse(attribute.InnerText);
                                                break;
                                        }
                                    }
                                    
                                    s_UpgradeDefinitionTable.Add(id, new FactoryUpgradeItemDefinition(id, name, cost, prerequisiteID, targetFactoryID, rateMultiplier, levelRequirement, autoFactoryIncreaseMultiplier));
                                }
                            }
                        }
                        else if (child.Name == "personList")
                        {
                            foreach (XmlNode person in child.ChildNodes)
                            {
                                int id = int.Parse(person.Attributes["id"].Value);
                                // Starts at -1 for a missing element, but int.TryParse writes 0
                                // when the text does not parse. A present but non-numeric
                                // resourceID therefore yields 0, not -1.
                                int resourceID = -1;
                                
                                foreach (XmlNode attribute in person.ChildNodes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "resourceID":
                                            int.TryParse(attribute.InnerText, out resourceID);
                                            break;
                                    }
                                }
                                
                                s_PersonDefinitionTable.Add(id, new PersonDefinition(id, resourceID));
                            }
                        }
                        else if (child.Name == "monsterList")
                        {
                            foreach (XmlNode monster in child.ChildNodes)
                            {
                                int id = int.Parse(monster.Attributes["id"].Value);
                                int resourceID = -1;
                                string name = string.Empty;
                                float damageRatio = 0.0f;
                                float rewardRatio = 0.0f;
                                
                                foreach (XmlNode attribute in monster.ChildNodes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "resourceID":
                                            // As with people, a missing resourceID stays -1 and an
                                            // unparsable one becomes 0.
                                            int.TryParse(attribute.InnerText, out resourceID);
                                            break;
                                        case "name":
                                            name = attribute.InnerText;
                                            break;
                                        case "damageRatio":
                                            damageRatio = float.Parse(attribute.InnerText);
                                            break;
                                        case "rewardRatio":
                                            rewardRatio = float.Parse(attribute.InnerText);
                                            break;
                                    }
                                }
                                
                                // A duplicate monster id makes Add throw ArgumentException.
                                s_MonsterDefinitionTable.Add(id, new MonsterDefinition(id, resourceID, name, damageRatio, rewardRatio));
                            }
                        }
                        else if (child.Name == "stageList")
                        {
                            foreach (XmlNode stage in child.ChildNodes)
                            {
                                int id = int.Parse(stage.Attributes["id"].Value);
                                
                                // Stays 0 when the stage has no objective/level element, and that
                                // 0 is still recorded as the objective for each factory below.
                                int levelObjective = 0;
                                StageDefinition stageDef = new StageDefinition(id);
                                
                                foreach (XmlNode attribute in stage.ChildNodes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "availableFactory":
                                            // Entries are split on commas only. int.Parse
                                            // tolerates spaces around each number, but an empty
                                            // entry from a trailing or doubled comma throws
                                            // FormatException.
                                            string[] factories = attribute.InnerText.Split(new char[] { ',' });
                                            foreach (string factory in factories)
                                            {
                                                stageDef.AddAvailableFactory(int.Parse(factory));
                                            }
                                            break;
                                        case "date":
                                            stageDef.Date = attribute.InnerText;
                                            break;
                                        case "objective":
                                            // Only a level child inside objective is read; if
                                            // several appear, the last one wins.
                                            foreach (XmlNode ox in attribute.ChildNodes)
                                            {
                                                switch (ox.Name)
                                                {
                                                    case "level":
                                                        levelObjective = int.Parse(ox.InnerText);
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }
                                
                                // The stage goes into the table before the loop below, because
                                // that loop also reaches key id itself to pick up this stage's own
                                // factories.
                                s_StageDefinitionTable.Add(id, stageDef);
                                
                                // Builds cumulative objectives. This stage gets its level
                                // objective for every factory available in any stage already
                                // loaded with an id from 1 up to its own. Example: stage 1 offers
                                // factories 1,2 and stage 2 offers 3 with level 10, so stage 2
                                // gets (1,10), (2,10) and (3,10). A lower-id stage that appears
                                // later in the file is not counted, and stages with ids below 1
                                // get no objectives.
                                for (int i = 1; i <= id; i++)
                                {
                                    if (s_StageDefinitionTable.ContainsKey(i))
                                    {
                                        // Stage i's factory list is complete here, because each
                                        // stage is fully parsed before it enters the table.
                                        ReadOnlyCollection<int> factories = s_StageDefinitionTable[i].AvailableFactoryList;
                                        foreach (int factoryID in factories)
                                        {
                                            stageDef.AddLevelObjective(factoryID, levelObjective);
                                        }
                                    }
                                }
                            }
                        }
                        else if (child.Name == "specialGuestList")
                        {
                            foreach (XmlNode guest in child.ChildNodes)
                            {
                                int id = int.Parse(guest.Attributes["id"].Value);
                                int resourceID = -1;
                                string name = string.Empty;
                                // No case below sets damageRatio, so every special guest is built
                                // with a damage ratio of 0.0 whatever the XML holds. Only
                                // resourceID, name and rewardRatio are read.
                                float damageRatio = 0.0f;
                                float rewardRatio = 0.0f;
                                
                                foreach (XmlNode attribute in guest.ChildNodes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "resourceID":
                                            int.TryParse(attribute.InnerText, out resourceID);
                                            break;
                                        case "name":
                                            name = attribute.InnerText;
                                            break;
                                        case "rewardRatio":
                                            rewardRatio = float.Parse(attribute.InnerText);
                                            break;
                                    }
                                }
                                
                                SpecialGuestDefinition guestDef = new SpecialGuestDefinition(id, resourceID, name, damageRatio, rewardRatio);
                                s_SpecialGuestDefinitionTable.Add(id, guestDef);
                            }
                        }
                    }
                }
            }
            
            // Stories
            foreach (XmlNode node in document.ChildNodes)
            {
                // This second pass runs after all stages exist, so a storyList placed before
                // stageList in the file still finds its stages.
                if (node.Name == "definition")
                {
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.Name == "storyList")
                        {
                            foreach (XmlNode story in child.ChildNodes)
                            {
                                int storyID = int.Parse(story.Attributes["id"].Value);
                                // Each story needs both an id and a stage attribute; a missing or
                                // non-numeric one throws the same way as an item id.
                                int stage = int.Parse(story.Attributes["stage"].Value);
                                string storyText = string.Empty;
                                string storyDate = string.Empty;
                                
                                foreach (XmlNode attribute in story.ChildNodes)
                                {
                                    switch (attribute.Name)
                                    {
                                        case "date":
                                            storyDate = attribute.InnerText;
                                            break;
                                        case "description":
                                            storyText = attribute.InnerText;
                                            break;
                                    }
                                }
                                
                                // A story whose stage id has no stage definition is dropped
                                // without error.
                                AddStory(stage, storyID, storyDate, storyText);
                            }
                        }
                        
                    }
                }
            }
            
            // Final pass: registers each factory upgrade's id with its target factory, and
            // GetFactoryUpgradeItemIDList later returns that list. It must follow both list
            // sections. The indexer throws KeyNotFoundException if a target id names no loaded
            // factory, and ids within a factory's list follow the upgrade table's enumeration
            // order.
            foreach (UpgradeDefinition definition in s_UpgradeDefinitionTable.Values)
            {
                if (definition is FactoryUpgradeItemDefinition)
                {
                    if (((FactoryUpgradeItemDefinition)definition).TargetFactoryDefinitionID != Constants.INVALID_ID)
                    {
                        s_FactoryDefinitionTable[((FactoryUpgradeItemDefinition)definition).TargetFactoryDefinitionID].AddUpgradeItemID(definition.DefinitionID);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to the matching stage's own story list; an unknown stage id is ignored rather
        /// than reported.
        /// </summary>
        private static void AddStory(int stageID, int storyID, string date, string story)
        {
            StageDefinition stageDef = null;
            if (s_StageDefinitionTable.TryGetValue(stageID, out stageDef) == true)
            {
                stageDef.AddStory(storyID, date, story);
            }
        }
        
        /// <summary>
        /// Counts loaded factory definitions; it is 0 before LoadDefinitions runs.
        /// </summary>
        public static int NumberOfFactories
        {
            get { return s_FactoryDefinitionTable.Count; }
        }

        /// <summary>
        /// Returns the cumulative level objectives built while loading, or null for an unknown
        /// stage id, so callers must check for null.
        /// </summary>
        public static ReadOnlyCollection<Objective> GetStageObjectives(int stageID)
        {
            ReadOnlyCollection<Objective> result = null;

            StageDefinition stageDef = null;
            if (s_StageDefinitionTable.TryGetValue(stageID, out stageDef) == true)
            {
                result = stageDef.LevelObjectives;
            }
            
            return result;
        }

        /// <summary>
        /// Returns null, not an empty collection, for an unknown stage id.
        /// </summary>
        public static ReadOnlyCollection<int> GetAvailableFactoryList(int stageID)
        {
            ReadOnlyCollection<int> result = null;
            
            StageDefinition stageDef = null;
            if (s_StageDefinitionTable.TryGetValue(stageID, out stageDef) == true)
            {
                result = stageDef.AvailableFactoryList;
            }
            
            return result;
        }

        /// <summary>
        /// Gives the stories attached during the second load pass, or null for an unknown stage id.
        /// </summary>
        public static ReadOnlyCollection<StoryDefinition> GetStories(int stageID)
        {
            ReadOnlyCollection<StoryDefinition> result = null;
            
            StageDefinition stageDef = null;
            if (s_StageDefinitionTable.TryGetValue(stageID, out stageDef) == true)
            {
                result = stageDef.Stories;
            }
            
            return result;
        }

        public static int NumberOfStages
        {
            get { return s_StageDefinitionTable.Count; }
        }
        
        public static int NumberOfUpgrades
        {
            get { return s_UpgradeDefinitionTable.Count; }
        }


        /// <summary>
        /// The &amp;&amp; short-circuits, so the cast to WeaponUpgradeDefinition runs only when the
        /// id exists and its type is WEAPON.
        /// </summary>
        public static int GetNumberOfSlots(int definitionID)
        {
            UpgradeDefinition definition = null;

            // Only a weapon upgrade has slots; any other id gives 0, as GetUpgradeWeaponSlots does.
            return (s_UpgradeDefinitionTable.TryGetValue(definitionID, out definition) && definition.UpgradeType == UpgradeItemType.WEAPON)? ((WeaponUpgradeDefinition)definition).NumberOfSlots : 0;
        }

        /// <summary>
        /// Scans all upgrades in the dictionary's enumeration order and returns the first weapon
        /// upgrade whose slot count equals numberOfSlots, or INVALID_ID when none matches. If two
        /// weapon upgrades share a slot count, this always returns the one met first.
        /// </summary>
        public static int GetWeaponUpgradeID(int numberOfSlots)
        {
            int id = Constants.INVALID_ID;
            
            foreach (KeyValuePair<int, UpgradeDefinition> entry in s_UpgradeDefinitionTable)
            {
                if (entry.Value.UpgradeType == UpgradeItemType.WEAPON && ((WeaponUpgradeDefinition)entry.Value).NumberOfSlots == numberOfSlots)
                {
                    id = entry.Key;
                    break;
                }
            }
            return id;
        }

        /// <summary>
        /// Copies every upgrade id, weapon and factory alike, into a new list, so the read-only
        /// result does not change if the table changes later.
        /// </summary>
        public static ReadOnlyCollection<int> GetUpgradeItemIDList()
        {
            List<int> upgradeIDList = new List<int>();
            
            foreach (KeyValuePair<int, UpgradeDefinition> entry in s_UpgradeDefinitionTable)
            {
                upgradeIDList.Add(entry.Key);
            }
            
            return upgradeIDList.AsReadOnly();
        }
        
        // Corresponding upgrade items
        public static ReadOnlyCollection<int> GetFactoryUpgradeItemIDList(int factoryDefinitionID)
        {
            ReadOnlyCollection<int> result = null;

            // INVALID_ID is rejected before the lookup; it and an unknown factory id both give
            // null.
            if (factoryDefinitionID != Constants.INVALID_ID)
            {
                FactoryDefinition definition = null;
                result = (s_FactoryDefinitionTable.TryGetValue(factoryDefinitionID, out definition))? definition.UpgradeItemIDList : null;
            }
            return result;
        }
        
        // Corresponding upgrade items
        public static ReadOnlyCollection<int> GetRelatedUpgradeItemIDList(int upgradeDefinitionID)
        {
            ReadOnlyCollection<int> result = null;
            
            // The upgrade's type decides what counts as related. For a factory upgrade, that is
            // every upgrade aimed at the same factory, the queried one included. For a weapon
            // upgrade, it is every upgrade of any type whose prerequisite is this id. An unknown
            // id gives UNKNOWN and so a null result.
            UpgradeItemType itemType = GetUpgradeItemType(upgradeDefinitionID);
            if (itemType == UpgradeItemType.FACTORY)
            {
                int factoryDefinitionID = GetUpgradeTargetFactoryID(upgradeDefinitionID);
                if (factoryDefinitionID != Constants.INVALID_ID)
                {
                    result = GetFactoryUpgradeItemIDList(factoryDefinitionID);
                }
            }
            else if (itemType == UpgradeItemType.WEAPON)
            {
                List<int> weaponUpgradeIDList = new List<int>();
                
                foreach (UpgradeDefinition definition in s_UpgradeDefinitionTable.Values)
                {
                    if (definition.PrerequisiteUpgradeID == upgradeDefinitionID)
                    {
                        weaponUpgradeIDList.Add(definition.DefinitionID);
                    }
                }
                
                // Gives an empty collection, not null, when no upgrade names this weapon upgrade
                // as its prerequisite.
                result = weaponUpgradeIDList.AsReadOnly();
            }
            
            return result;
        }

        /// <summary>
        /// Returns a new mutable list on each call, so callers may change it without touching the
        /// factory table.
        /// </summary>
        public static List<int> GetAutomaticFactoryIDList()
        {
            List<int> definitionIDList = new List<int>();

            foreach (KeyValuePair<int, FactoryDefinition> entry in s_FactoryDefinitionTable)
            {
                if (entry.Value.IsProductionAuto == true)
                {
                    definitionIDList.Add(entry.Key);
                }
            }

            return definitionIDList;
        }

        /// <summary>
        /// Shared lookup for the factory getters below; returning null lets each getter choose its
        /// own fallback.
        /// </summary>
        private static FactoryDefinition GetFactoryDefinition(int definitionID)
        {
            FactoryDefinition definition = null;
            return (s_FactoryDefinitionTable.TryGetValue(definitionID, out definition)) ? definition : null;
        }
        
        public static string GetFactoryName(int definitionID)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            string result = (definition != null) ? definition.Name : string.Empty;
            return result;
        }
        
        public static string GetFactoryDescription(int definitionID)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            string result = (definition != null) ? definition.UpgradeDescription : string.Empty;
            return result;
        }
        
        public static string GetFactoryUpgradeName(int definitionID)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            string result = (definition != null) ? definition.UpgradeName : string.Empty;
            return result;
        }
        
        public static double GetFactoryUpgradeCost(int definitionID, int level)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            double result = (definition != null) ? definition.UpgradeCost : 0.0;
            // Cost grows geometrically with level: ceil(baseCost ×
            // FACTORY_UPGRADE_COST_INCREASE^level). At level 0 the power is 1, so a baseCost of
            // 12.5 costs 13. An unknown factory costs 0 at every level, since 0 times any power
            // stays 0.
            return Math.Ceiling(result * Math.Pow(Constants.FACTORY_UPGRADE_COST_INCREASE, level));
        }
        
        public static float GetFactoryBaseProductionRate(int definitionID)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            float result = (definition != null) ? definition.BaseProductionRate : 0.0f;
            return result;
        }
        
        public static float GetFactoryProductionRateIncrementPerLevel(int definitionID)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            float result = (definition != null) ? definition.ProductionRateIncrementPerLevel : 0.0f;
            return result;
        }
        
        public static bool IsFactoryProductionAuto(int definitionID)
        {
            FactoryDefinition definition = GetFactoryDefinition(definitionID);
            bool result = (definition != null) ? definition.IsProductionAuto : false;
            return result;
        }
        
        /// <summary>
        /// Reads the upgrade table, not the factory table: definitionID is an upgrade id, and any
        /// non-factory upgrade or unknown id gives 0.0.
        /// </summary>
        public static float GetFactoryUpgradeAutoFactoryIncreaseMultiplier(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            float result = 0.0f;
            
            if (definition != null && definition.UpgradeType == UpgradeItemType.FACTORY)
            {
                result = ((FactoryUpgradeItemDefinition)definition).AutoFactoryIncreaseMultiplier;
            }
            
            return result;
        }
        
        /// <summary>
        /// Shared lookup for the upgrade getters; null for an unknown id.
        /// </summary>
        private static UpgradeDefinition GetUpgradeDefinition(int definitionID)
        {
            UpgradeDefinition definition = null;
            return (s_UpgradeDefinitionTable.TryGetValue(definitionID, out definition)) ? definition : null;
        }
        
        public static string GetUpgradeName(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            string result = (definition != null) ? definition.Name : string.Empty;
            return result;
        }
        
        public static double GetUpgradeCost(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            double result = (definition != null) ? definition.Cost : 0.0;

            return result;
        }

        public static double GetRefillWeaponCost()
        {
            // Uses only the current weapon count from GameDataManager: 100 × 10^count, so 0
            // weapons cost 100 and 2 cost 10000. The product is computed in float before widening
            // to double, so from 37 weapons on it exceeds the float range and becomes infinity.
            return 100.0f * Mathf.Pow(10.0f, GameDataManager.NumberOfWeapons);
        }
        
        public static int GetUpgradeLevelRequirement(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            int result = (definition != null) ? definition.LevelRequirement : 0;
            return result;
        }
        
        /// <summary>
        /// UNKNOWN for an absent id; GetRelatedUpgradeItemIDList relies on this to return null.
        /// </summary>
        public static UpgradeItemType GetUpgradeItemType(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            UpgradeItemType result = (definition != null) ? definition.UpgradeType : UpgradeItemType.UNKNOWN;
            return result;
        }

        /// <summary>
        /// Gives INVALID_ID for an unknown id, for a weapon upgrade, and for a factory upgrade
        /// loaded without a target.
        /// </summary>
        public static int GetUpgradeTargetFactoryID(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            int result = Constants.INVALID_ID;
            
            if (definition != null && definition.UpgradeType == UpgradeItemType.FACTORY)
            {
                result = ((FactoryUpgradeItemDefinition)definition).TargetFactoryDefinitionID;
            }
            
            return result;
        }
        
        public static int GetUpgradeWeaponSlots(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            int result = 0;
            
            if (definition != null && definition.UpgradeType == UpgradeItemType.WEAPON)
            {
                result = ((WeaponUpgradeDefinition)definition).NumberOfSlots;
            }
            
            return result;
        }
        
        /// <summary>
        /// Gives INVALID_ID for an unknown id, the same value a loaded upgrade keeps when it has no
        /// prerequisite element.
        /// </summary>
        public static int GetUpgradePrerequisiteID(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            int result = (definition != null) ? definition.PrerequisiteUpgradeID : Constants.INVALID_ID;
            return result;
        }
        
        /// <summary>
        /// Falls back to 1.0 for unknown ids and weapon upgrades, so multiplying a rate by the
        /// result leaves the rate unchanged.
        /// </summary>
        public static double GetUpgradeProductionMultiplier(int definitionID)
        {
            UpgradeDefinition definition = GetUpgradeDefinition(definitionID);
            double result = 1.0;
            
            if (definition != null && definition.UpgradeType == UpgradeItemType.FACTORY)
            {
                result = ((FactoryUpgradeItemDefinition)definition).ProductionUpgradeMultiplier;
            }
            
            return result;
        }
        
        // MARK: Person Def
        private static PersonDefinition GetPersonDefinition(int definitionID)
        {
            PersonDefinition definition = null;
            return (s_PersonDefinitionTable.TryGetValue(definitionID, out definition)) ? definition : null;
        }
        
        /// <summary>
        /// -1 for an unknown person. A loaded person may also hold -1 (no resourceID element) or 0
        /// (unparsable text).
        /// </summary>
        public static int GetPersonResourceID(int definitionID)
        {
            PersonDefinition definition = GetPersonDefinition(definitionID);
            int result = (definition != null) ? definition.ResourceID : -1;
            
            return result;
        }

        // MARK: Monster Def

        private static MonsterDefinition GetMonsterDefinition(int definitionID)
        {
            MonsterDefinition definition = null;
            return (s_MonsterDefinitionTable.TryGetValue(definitionID, out definition)) ? definition : null;
        }
        
        /// <summary>
        /// Same fallback rules as GetPersonResourceID, since monsters load resourceID the same way.
        /// </summary>
        public static int GetMonsterResourceID(int definitionID)
        {
            MonsterDefinition definition = GetMonsterDefinition(definitionID);
            int result = (definition != null) ? definition.ResourceID : -1;

            return result;
        }
        
        public static string GetMonsterName(int definitionID)
        {
            MonsterDefinition definition = GetMonsterDefinition(definitionID);
            string result = (definition != null) ? definition.Name : string.Empty;
            return result;
        }
        
        /// <summary>
        /// 0.0 for an unknown monster, the same value a monster loaded without a damageRatio
        /// element holds.
        /// </summary>
        public static float GetMonsterDamageRatio(int definitionID)
        {
            MonsterDefinition definition = GetMonsterDefinition(definitionID);
            float result = (definition != null) ? definition.DamageRatio : 0.0f;
            return result;
        }
        
        public static float GetMonsterRewardRatio(int definitionID)
        {
            MonsterDefinition definition = GetMonsterDefinition(definitionID);
            float result = (definition != null) ? definition.RewardRatio : 0.0f;
            return result;
        }

        /// <summary>
        /// Unlike the other definition lookups, this is public and hands out the definition object
        /// itself, or null for an unknown id.
        /// </summary>
        public static SpecialGuestDefinition GetSpecialGuestDefinition(int definitionID)
        {
            SpecialGuestDefinition definition = null;
            return (s_SpecialGuestDefinitionTable.TryGetValue(definitionID, out definition)) ? definition : null;
        }
        
        /// <summary>
        /// 0.0 for an unknown guest, the same value a guest loaded without a rewardRatio element
        /// holds.
        /// </summary>
        public static float GetSpecialGuestRewardRatio(int definitionID)
        {
            SpecialGuestDefinition definition = GetSpecialGuestDefinition(definitionID);
            float result = (definition != null) ? definition.RewardRatio : 0.0f;
            return result;
        }

        public static string GetStageDate(int definitionID)
        {
            StageDefinition definition = null;

            // Empty string for an unknown stage; otherwise the Date property as loading left it.
            return (s_StageDefinitionTable.TryGetValue(definitionID, out definition))? definition.Date : string.Empty;
        }
        
        public static string GetStageDescription(int definitionID)
        {
            StageDefinition definition = null;

            // Empty string for an unknown stage id.
            return (s_StageDefinitionTable.TryGetValue(definitionID, out definition))? definition.Description : string.Empty;
        }
    }
}
