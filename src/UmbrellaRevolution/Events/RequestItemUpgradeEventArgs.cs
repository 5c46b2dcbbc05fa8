/*
 * Carries a read-only item definition ID that identifies which upgrade item a request event
 * concerns.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class RequestItemUpgradeEventArgs : EventArgs {
		
		private int m_ItemDefinitionID;
		
		public RequestItemUpgradeEventArgs(int itemDefinitionID) {
			m_ItemDefinitionID = itemDefinitionID;
		}
		
		public int ItemDefinitionID {
			get { return m_ItemDefinitionID; }
		}
	}

} // namespace
