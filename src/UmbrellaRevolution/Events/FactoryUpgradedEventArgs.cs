/*
 * Carries a read-only factory definition ID; when this ID matches its own, FactoryInfoBox adds one
 * level piece and refreshes its labels.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
    public class FactoryUpgradedEventArgs : EventArgs {

        private int m_FactoryDefinitionID;

        public FactoryUpgradedEventArgs(int factoryDefinitionID) {
            m_FactoryDefinitionID = factoryDefinitionID;
        }

        public int FactoryDefinitionID { get { return m_FactoryDefinitionID; } }
    }

} // namespace
