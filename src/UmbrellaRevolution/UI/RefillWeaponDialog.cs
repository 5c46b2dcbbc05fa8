/*
 * Lets the player refill weapons for the currently active weapon upgrade. Start sets the
 * description and calls Refresh. Refresh reads the active upgrade ID and shows its name, slot
 * count, current weapon count, refill cost and picture. A successful refill click calls Refresh
 * again so the counts update.
 */
using UnityEngine;
using Calnevan.Ui;
using Calnevan.Events;
using System;
using Calnevan.UmbrellaRevolution.Engine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.UI
{
	public class RefillWeaponDialog : UIComponent
	{
		int m_WeaponUpgradeDefinitionID;
		public Calnevan.Events.EventDispatcher.EventHandler OnCloseEvent;

		public AudioClip m_SuccessPurchaseSound;
		public AudioClip m_FailPurchaseSound;

		void Start ()
		{
			GameObject panel = GetChildGameObject ("Panel");
			panel.transform.Find ("DescriptionLabel").GetComponent<UILabel> ().text = Localization.Get ("BIRTHDAY_DESCRIPTION");
			Refresh ();
		}

		void Refresh ()
		{
			// The ID is re-read on every refresh, so the refill click acts on the upgrade that was
			// active at the last refresh.
			m_WeaponUpgradeDefinitionID = GameDataManager.CurrentActiveWeaponUpgradeID;
			GameObject panel = GetChildGameObject ("Panel");
			double cost = DefinitionManager.GetRefillWeaponCost ();
			int maximumCount = DefinitionManager.GetNumberOfSlots (m_WeaponUpgradeDefinitionID);
			panel.transform.Find ("NameLabel").GetComponent<UILabel> ().text = DefinitionManager.GetUpgradeName (m_WeaponUpgradeDefinitionID);
			panel.transform.Find ("MaximumNumberOfWeaponsLabel").GetComponent<UILabel> ().text = Localization.Get ("MAXIMUM_NUMBER_OF_WEAPONS_LABEL") + maximumCount.ToString ();
			panel.transform.Find ("NumberOfWeaponsLabel").GetComponent<UILabel> ().text = Localization.Get ("NUMBER_OF_WEAPONS_LABEL") + GameDataManager.NumberOfWeapons.ToString ();
			panel.transform.Find ("CostLabel").GetComponent<UILabel> ().text = cost.ToString ("#,##0");
			UISprite cakeSprite = panel.transform.Find ("CakeSprite").GetComponent<UISprite> ();
			cakeSprite.spriteName = "upgrade_" + m_WeaponUpgradeDefinitionID;
			// Resizes the widget to the new picture's native size.
			cakeSprite.MakePixelPerfect ();
		}

		void DispatchCloseEvent ()
		{
			DispatchEvent (OnCloseEvent, EventArgs.Empty);
		}

		public void OnCloseButtonClick ()
		{
			DispatchCloseEvent ();
		}

		public void OnRefillButtonClick ()
		{
			// The && short-circuits, so no recharge is attempted when no weapon upgrade is active.
			// A refused recharge also plays the fail sound.
			if (m_WeaponUpgradeDefinitionID != Constants.INVALID_ID && GameDataManager.RechargeWeapon (1)) {
				Refresh ();
				NGUITools.PlaySound (m_SuccessPurchaseSound);
			} else {
				NGUITools.PlaySound (m_FailPurchaseSound);
			}
		}
	}
}
