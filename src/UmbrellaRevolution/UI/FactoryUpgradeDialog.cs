/*
 * Dialog for buying the next level of one factory. Setting FactoryDefinitionID marks the labels
 * dirty for the next Update, which shows the current and next level, the names, the cost at the
 * current level and a level sprite. The upgrade button tries the purchase through GameDataManager.
 * A success redraws the labels at once and keeps the dialog open for further upgrades, while a
 * failure flashes the cost label and plays the fail sound. Closing only raises OnCloseEvent.
 */
using System;
using Calnevan.Ui;
using Calnevan.Events;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.UI {
    public class FactoryUpgradeDialog : UIComponent
    {

		// Local variables
		private int m_FactoryDefinitionID;
		
		// Variables
		private bool m_IsUpdateRequired;
		
		// Listeners
		public EventDispatcher.EventHandler OnCloseEvent;
		
		// Local references
		public AudioClip m_SuccessPurchaseSound;
		public AudioClip m_FailPurchaseSound;
		
		// ********************************************************
		// Initialization
		// ********************************************************
		void Start () {
		}
		
		// ********************************************************
		// Update
		// ********************************************************
		void Update () {
			if (m_IsUpdateRequired) {
				RefreshLabels();
				m_IsUpdateRequired = false;
			}
		}
		
		// ********************************************************
		// Helper functions
		// ********************************************************
		private void RefreshLabels() {
			GameObject panel = GetChildGameObject("Panel");
			int factoryLevel = GameDataManager.GetFactoryLevel(m_FactoryDefinitionID);
			// The cost is looked up with the current level, so it is the price of moving from that
			// level to the next one.
			double cost = DefinitionManager.GetFactoryUpgradeCost(m_FactoryDefinitionID, factoryLevel);
			
			// Factory level label
			panel.transform.Find("CurrentLevelLabel").GetComponent<UILabel>().text = string.Format(Localization.Get("INCREASE_FACTORY_AMOUNT_LABEL"), factoryLevel, factoryLevel+1);
			panel.transform.Find("FactoryNameLabel").GetComponent<UILabel>().text = DefinitionManager.GetFactoryName(m_FactoryDefinitionID);
			panel.transform.Find("NameLabel").GetComponent<UILabel>().text = DefinitionManager.GetFactoryUpgradeName(m_FactoryDefinitionID);
			panel.transform.Find("CostLabel").GetComponent<UILabel>().text = cost.ToString("#,##0");
			
			GameObject upgradeSpriteGameObject = panel.transform.Find("UpgradeSprite").gameObject;
			upgradeSpriteGameObject.SetActive(true);
			UISprite upgradeSprite = upgradeSpriteGameObject.GetComponent<UISprite>();
			upgradeSprite.spriteName = "factory_level_" + m_FactoryDefinitionID;
			// MakePixelPerfect sizes the sprite to its source image, because the sprite name
			// changes with the factory ID.
			upgradeSprite.MakePixelPerfect();
		} // end method

		private void DispatchCloseEvent() {
			DispatchEvent(OnCloseEvent, EventArgs.Empty);
		}
		
		// ********************************************************
		// User interaction
		// ********************************************************
		public void OnCloseButtonClick()
		{
			DispatchCloseEvent();
		}
		
		public void OnUpgradeButtonClick()
		{
			bool purchaseSucceeded = GameDataManager.UpgradeFactory(m_FactoryDefinitionID);
			
			if (!purchaseSucceeded) {
				// Restarting the tween from its beginning replays the colour flash on every failed
				// purchase.
				TweenColor tweenColor = GetChildGameObject("Panel").transform.Find("CostLabel").GetComponent<TweenColor>();
				tweenColor.ResetToBeginning();
				tweenColor.Play(true);
				NGUITools.PlaySound(m_FailPurchaseSound);
			}
			else {
				// Labels are refreshed directly after a success rather than through the flag, so
				// the new level and cost appear before the next click.
				RefreshLabels();
				NGUITools.PlaySound(m_SuccessPurchaseSound);
			} // end if
		} // end method

		public int FactoryDefinitionID {
			set {
				// Always raises the flag, so reopening the dialog with the same ID still refreshes
				// its labels.
				m_FactoryDefinitionID = value;
				m_IsUpdateRequired = true;
			}
		}

	} // end class
} // end namespace
