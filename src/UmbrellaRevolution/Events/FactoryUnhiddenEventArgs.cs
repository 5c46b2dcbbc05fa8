/*
 * Carries a read-only factory definition ID for the unhidden-factory event; FactoryInfoBox
 * compares it with its own ID.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class FactoryUnhiddenEventArgs : EventArgs {
		
		private int m_FactoryDefinitionID;
		
		public FactoryUnhiddenEventArgs(int factoryDefinitionID) {
			m_FactoryDefinitionID = factoryDefinitionID;
		}
		
		public int FactoryDefinitionID { get { return m_FactoryDefinitionID; } }
	}
	
} // namespace
