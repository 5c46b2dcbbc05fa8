/*
 * Carries a read-only upgrade definition ID; listeners use it to look up the target factory or the
 * related items and refresh their display.
 */
using System;
using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Events {
	public class ItemUpgradePurchasedEventArgs : EventArgs {
		
		private int m_UpgradeDefinitionID;
		
		public ItemUpgradePurchasedEventArgs(int upgradeDefinitionID) {
			m_UpgradeDefinitionID = upgradeDefinitionID;
		}
		
		public int UpgradeDefinitionID { get { return m_UpgradeDefinitionID; } }
	}

} // namespace
