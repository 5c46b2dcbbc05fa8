/*
 * Dialog for unlocking one factory. Setting FactoryDefinitionID marks the labels dirty, and Update
 * fills in the name and cost on the next frame. The upgrade button tries the unlock through
 * GameDataManager. On success, the dialog broadcasts FACTORY_UNLOCKED, plays a sound and raises
 * OnCloseEvent; on failure, it flashes the cost label and stays open.
 */
using System;
using Calnevan.Ui;
using Calnevan.Events;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.UI {
    public class FactoryUnlockDialog : UIComponent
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
			// The unlock price is this factory's upgrade cost at level 1.
			double cost = DefinitionManager.GetFactoryUpgradeCost(m_FactoryDefinitionID, 1);
			
			// Factory name label
			panel.transform.Find("FactoryNameLabel").GetComponent<UILabel>().text = DefinitionManager.GetFactoryName(m_FactoryDefinitionID);
			panel.transform.Find("CostLabel").GetComponent<UILabel>().text = cost.ToString("#,##0");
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
			// The dialog does not compare the price itself; the result of UnlockFactory alone
			// decides which branch runs.
			bool purchaseSucceeded = GameDataManager.UnlockFactory(m_FactoryDefinitionID);
			
			if (!purchaseSucceeded) {
				// Resetting the tween before playing replays the colour flash from its start on
				// every failed click.
				TweenColor tweenColor = GetChildGameObject("Panel").transform.Find("CostLabel").GetComponent<TweenColor>();
				tweenColor.ResetToBeginning();
				tweenColor.Play(true);
				NGUITools.PlaySound(m_FailPurchaseSound);
			}
            else
            {
                // FactoryInfoBox and UpgradeItemSubscene refresh from this event, and the dialog
                // raises its close event only after the event has been sent.
                EventHub.DispatchEvent(this, EventKeys.FACTORY_UNLOCKED, new FactoryUnlockedEventArgs(m_FactoryDefinitionID));
                NGUITools.PlaySound(m_SuccessPurchaseSound);
                DispatchCloseEvent();
            } // end if
		} // end method

		public int FactoryDefinitionID {
			set {
				// Always raises the flag, even for the same ID, so reopening the dialog for one
				// factory still refreshes its labels.
				m_FactoryDefinitionID = value;
				m_IsUpdateRequired = true;
			}
		}

	} // end class
} // end namespace
