/*
 * Carries the factory definition ID for an unlock request; FactoryInfoBox sends it only while that
 * factory is locked.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class RequestFactoryUnlockEventArgs : EventArgs {
		
		private int m_FactoryDefinitionID;
		
		public RequestFactoryUnlockEventArgs(int factoryDefinitionID) {
			m_FactoryDefinitionID = factoryDefinitionID;
		}
		
		public int FactoryDefinitionID {
			get { return m_FactoryDefinitionID; }
		}
	}
}
