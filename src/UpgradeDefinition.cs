/*
 * Base definition for upgrades, declared outside any namespace. It stores the id, type, name,
 * cost, prerequisite upgrade id and level requirement, all fixed at construction and read-only
 * afterwards. FactoryUpgradeItemDefinition and WeaponUpgradeDefinition derive from it and supply
 * the type themselves.
 */
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;


    public class UpgradeDefinition
    {        
         UpgradeItemType m_UpgradeType;
         int m_DefinitionID;
         string m_Name;
         double m_Cost;
         int m_PrerequisiteUpgradeID;
         int m_LevelRequirement;

        /// <summary>
        /// Values are stored without checks; a prerequisite id of Constants.INVALID_ID, that is 0,
        /// is not treated specially here.
        /// </summary>
        public UpgradeDefinition(int definitionID, UpgradeItemType upgradeType,
            string name, 
            double cost,            
            int prerequisiteUpgradeID,
            int levelRequirement
            )
        {
            m_DefinitionID = definitionID;
            m_UpgradeType = upgradeType;            
            m_Name = name;            
            m_Cost = cost;            
            m_PrerequisiteUpgradeID = prerequisiteUpgradeID;
            m_LevelRequirement = levelRequirement;
        }

        public int DefinitionID
        {
            get { return m_DefinitionID; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public int PrerequisiteUpgradeID
        {
            get { return m_PrerequisiteUpgradeID; }
        }

        public double Cost
        {
            get { return m_Cost; }
        }


        public UpgradeItemType UpgradeType
        {
            get { return m_UpgradeType; }
        }

        public int LevelRequirement 
        {
            get { return m_LevelRequirement; }
        }
    }
