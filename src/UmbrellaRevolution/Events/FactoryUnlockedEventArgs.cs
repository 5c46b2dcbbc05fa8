/*
 * Carries a read-only factory definition ID; FactoryUnlockDialog sends it after a successful
 * unlock, and listeners compare it with their own factory.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class FactoryUnlockedEventArgs : EventArgs {
		
		private int m_FactoryDefinitionID;
		
		public FactoryUnlockedEventArgs(int factoryDefinitionID) {
			m_FactoryDefinitionID = factoryDefinitionID;
		}
		
		public int FactoryDefinitionID { get { return m_FactoryDefinitionID; } }
	}
	
} // namespace
