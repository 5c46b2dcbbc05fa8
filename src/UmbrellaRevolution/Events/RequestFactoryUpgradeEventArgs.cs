/*
 * Carries the factory definition ID for an upgrade request; FactoryInfoBox sends it only while
 * that factory is not locked.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class RequestFactoryUpgradeEventArgs : EventArgs {
		
		private int m_FactoryDefinitionID;
		
		public RequestFactoryUpgradeEventArgs(int factoryDefinitionID) {
			m_FactoryDefinitionID = factoryDefinitionID;
		}
		
		public int FactoryDefinitionID {
			get { return m_FactoryDefinitionID; }
		}
	}
}
