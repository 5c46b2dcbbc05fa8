/*
 * Immutable description of one factory type. Identity, display strings, upgrade cost and
 * production parameters are fixed by the constructor. Afterwards only the list of upgrade item ids
 * can grow, through AddUpgradeItemID. Collections are exposed as read-only views.
 */
using System;
using System.Collections.Generic;

namespace Calnevan.UmbrellaRevolution.Data
{
    public class FactoryDefinition
    {        
        /// <summary>
        /// This stores the production rate of the factory at level 0
        /// </summary>
        private float m_BaseProductionRate;
        private int m_DefinitionID;
        /// <summary>
        /// The empty-string initializers are always overwritten by the constructor, so passing null
        /// leaves these fields null.
        /// </summary>
        private string m_Name = string.Empty;
        private string m_UpgradeName = string.Empty;
        private string m_UpgradeDescription = string.Empty;
        private double m_UpgradeCost;

        /// <summary>
        /// Used to calculate production rate for each level
        /// </summary>
        private float m_ProductionRateIncrementPerLevel;

        /// <summary>
        /// This initializer of true is likewise always overwritten by the constructor's
        /// isProductionAuto.
        /// </summary>
        private bool m_IsProductionAuto = true;
        private List<int> m_UpgradeItemIDList = new List<int>();

        /// <summary>
        /// All eight parameters are stored as given with no validation, so negative rates or costs
        /// are accepted.
        /// </summary>
        public FactoryDefinition(int definitionID,
            string name, 
            float baseProductionRate,
            float productionRateIncrementPerLevel,
            bool isProductionAuto,
            string upgradeName,
            string upgradeDescription,
            double upgradeCost)
        {
            m_DefinitionID = definitionID;
            m_Name = name;
            m_BaseProductionRate = baseProductionRate;
            m_ProductionRateIncrementPerLevel = productionRateIncrementPerLevel;
            m_IsProductionAuto = isProductionAuto;
            m_UpgradeName = upgradeName;
            m_UpgradeDescription = upgradeDescription;
            m_UpgradeCost = upgradeCost;
        }

        public int DefinitionID
        {
            get { return m_DefinitionID; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string UpgradeDescription
        {
            get { return m_UpgradeDescription; }
        }

        public double UpgradeCost
        {
            get { return m_UpgradeCost; }
        }

        public float BaseProductionRate
        {
            get { return m_BaseProductionRate; }
        }

        public float ProductionRateIncrementPerLevel
        {
            get { return m_ProductionRateIncrementPerLevel; }
        }

        public bool IsProductionAuto
        {
            get { return m_IsProductionAuto; }
        }

        public string UpgradeName
        {
            get { return m_UpgradeName; }
        }

        /// <summary>
        /// Ignores an id already present, so the list keeps first-insertion order without
        /// duplicates; each add scans the list linearly.
        /// </summary>
        public void AddUpgradeItemID(int upgradeDefinitionID)
        {
            if (!m_UpgradeItemIDList.Contains(upgradeDefinitionID))
            {
                m_UpgradeItemIDList.Add(upgradeDefinitionID);
            }
        }

        /// <summary>
        /// The wrapper is a live view: ids added later through AddUpgradeItemID show up in it, but
        /// callers cannot change the list.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<int> UpgradeItemIDList
        {
            get { return m_UpgradeItemIDList.AsReadOnly(); }
        }
    }
}
