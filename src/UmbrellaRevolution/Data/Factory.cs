using System;
using System.Collections.Generic;
namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// Represents a saved factory state. It is created from FactoryDefinition
    /// </summary>
    public class Factory
    {
        /// <summary>
        /// Set once in the constructor. The level, state and installed upgrades can all change
        /// later.
        /// </summary>
        private int m_DefinitionID;

        //Saved variables
        private int m_Level = Constants.DEFAULT_LEVEL;
        /// <summary>
        /// Starts at the default value of FactoryState.
        /// </summary>
        private FactoryState m_State;

        // List of Upgrade Definition ID
        private List<int> m_InstalledUpgradeList = new List<int>();

        /// <summary>
        /// Only the definition ID is taken here. Level starts at Constants.DEFAULT_LEVEL.
        /// </summary>
        public Factory(int definitionID)
        {
            m_DefinitionID = definitionID;
        }

        public int DefinitionID { get { return m_DefinitionID; } }

        public int Level
        {
            get { return m_Level; }
            set { m_Level = value; }
        }

        public FactoryState State
        {
            get { return m_State; }
            set { m_State = value; }
        }

        /// <summary>
        /// Adding an ID that is already installed does nothing, so each upgrade is listed at most
        /// once.
        /// </summary>
        public void AddUpgrade(int definitionID)
        {
            if (!m_InstalledUpgradeList.Contains(definitionID))
            {
                m_InstalledUpgradeList.Add(definitionID);
            }
        }

        public bool IsUpgradeInstalled(int definitionID)
        {
            return m_InstalledUpgradeList.Contains(definitionID);
        }

        /// <summary>
        /// Read-only view over the live list. It shows later additions, but callers cannot add
        /// through it.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<int> InstalledUpgradeList
        {
            get { return m_InstalledUpgradeList.AsReadOnly(); }
        }
    }
}
