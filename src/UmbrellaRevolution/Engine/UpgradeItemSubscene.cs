/*
 * Builds the upgrade shop: one ShopButton per upgrade item, tracked in a table keyed by item ID,
 * plus a label showing weapons against weapon slots. Button states are recomputed from
 * GameDataManager whenever a handled event can change them. A weapon refill only touches the
 * label. A factory unlock rechecks that factory's items. An installed upgrade rechecks itself, its
 * related items and, for weapons, the label. Events are registered at the end of Start and removed
 * in OnDestroy.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.UI;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.Engine {
    public class UpgradeItemSubscene : Subscene, IEventListener {

		/// <summary>
		/// Maps an upgrade definition ID to its button object so event handlers can find and
		/// restyle single buttons; UpdateShopButtonState ignores IDs that are not in the table.
		/// </summary>
		private Dictionary<int, GameObject> m_ShopButtonTable = new Dictionary<int, GameObject>();

        // ********************************************************
        // Initialization
        // ********************************************************
        public UpgradeItemSubscene() : base() {
        }

        void Start() {
            GameObject gridGameObject = GetChildGameObject("Content").transform.Find("ScrollView").Find("Table").gameObject;
            GameObject shopButtonPrefab = Resources.Load<GameObject>("Prefab/ShopButton");
            ReadOnlyCollection<int> idlist = DefinitionManager.GetUpgradeItemIDList();

            for (int i = 0, count = idlist.Count; i < count; ++ i) {
                int itemDefinitionID = idlist[i];
                GameObject shopButtonGameObject = NGUITools.AddChild(gridGameObject, shopButtonPrefab);

				ShopButton shopButton = shopButtonGameObject.GetComponent<ShopButton>();
				shopButton.UpgradeDefinitionID = itemDefinitionID;
				
				// A repeated ID overwrites the entry, so only the last button created for that ID
				// stays reachable for later state updates.
				m_ShopButtonTable[itemDefinitionID] = shopButtonGameObject;
                // The initial state comes from saved game data; after this, only the handled
                // events change it.
                UpdateShopButtonState(itemDefinitionID);
            }

            RefreshWeaponCountLabel();
            RegisterEvents();
        }

        public void OnBirthdaySongButtonClick() {
            // Sends a weapon upgrade request with empty args; this method itself changes no data,
            // buttons or labels.
            Calnevan.Events.EventHub.DispatchEvent(this, EventKeys.REQUEST_WEAPON_UPGRADE, EventArgs.Empty);
        }

		/// <summary>
		/// Chooses exactly one state per button, checking purchased first, so an item that is both
		/// purchased and purchasable shows as purchased; anything else is locked.
		/// </summary>
		private void UpdateShopButtonState(int upgradeID) {
			if (m_ShopButtonTable.ContainsKey(upgradeID)) {
				GameObject shopButtonGameObject = m_ShopButtonTable[upgradeID];
				
				if (GameDataManager.IsUpgradePurchased(upgradeID)) {
					shopButtonGameObject.GetComponent<ShopButton>().State = ShopButtonState.PURCHASED;
				} else if (GameDataManager.IsUpgradePurchasable(upgradeID)) {
					shopButtonGameObject.GetComponent<ShopButton>().State = ShopButtonState.AVAILABLE;
				} else {
					shopButtonGameObject.GetComponent<ShopButton>().State = ShopButtonState.LOCKED;
				}
			}
		}
		
        // ********************************************************
        // Event handlers
        // ********************************************************

        private void RegisterEvents() {
            Calnevan.Events.EventHub.RegisterEvent(EventKeys.WEAPON_REFILLED, this);
            Calnevan.Events.EventHub.RegisterEvent(EventKeys.FACTORY_UNLOCKED, this);
            Calnevan.Events.EventHub.RegisterEvent(EventKeys.ITEM_UPGRADE_INSTALLED, this);
        }

        private void UnregisterEvents() {
            Calnevan.Events.EventHub.UnregisterEvent(EventKeys.WEAPON_REFILLED, this);
            Calnevan.Events.EventHub.UnregisterEvent(EventKeys.FACTORY_UNLOCKED, this);
            Calnevan.Events.EventHub.UnregisterEvent(EventKeys.ITEM_UPGRADE_INSTALLED, this);
        }

        void OnDestroy() {
            UnregisterEvents();
        }

        public void HandleEvent(System.Object sender, string key, System.EventArgs args) {
            switch (key) {
            case EventKeys.WEAPON_REFILLED:
                RefreshWeaponCountLabel();
                break;
            case EventKeys.FACTORY_UNLOCKED: {
                int factoryDefinitionID = ((FactoryUnlockedEventArgs)args).FactoryDefinitionID;

                // A null list is skipped, leaving every button as it was.
                ReadOnlyCollection<int> shopItemIDList = DefinitionManager.GetFactoryUpgradeItemIDList(factoryDefinitionID);
                if (shopItemIDList != null) {
                    foreach (int itemDefinitionID in shopItemIDList) {
                        UpdateShopButtonState(itemDefinitionID);
                    } // end foreach
                } // end if
                break;
            } // end case

            case EventKeys.ITEM_UPGRADE_INSTALLED: {
                // Update shop buttons
                int upgradeDefinitionID = ((ItemUpgradePurchasedEventArgs)args).UpgradeDefinitionID;
                UpdateShopButtonState(upgradeDefinitionID);

                // The weapon count label is redrawn only for upgrades whose type is WEAPON.
                if (DefinitionManager.GetUpgradeItemType(upgradeDefinitionID) == UpgradeItemType.WEAPON) {
                    RefreshWeaponCountLabel();
                }

                // Update related buttons
                ReadOnlyCollection<int> shopItemIDList = DefinitionManager.GetRelatedUpgradeItemIDList(upgradeDefinitionID);
                if (shopItemIDList != null) {
                    foreach (int related in shopItemIDList) {
                        // The installed item was already refreshed above, so it is skipped here to
                        // avoid a second update of the same button.
                        if (related != upgradeDefinitionID) {
                            UpdateShopButtonState(related);
                        }
                    } // end foreach
                } // end if
                break;
            } // end case
			} // end switch
        }
        
        private void RefreshWeaponCountLabel() {
            GameObject labelGameObject = GetChildGameObject("Content").transform.Find("ScrollView").Find("Panel").Find("NumberOfSongsLabel").gameObject;
            // Shows the weapon count before the slot count; for example, 3 weapons and 5 slots
            // display as "3 / 5".
            labelGameObject.GetComponent<UILabel>().text = GameDataManager.NumberOfWeapons + " / " + GameDataManager.NumberOfWeaponSlots;
        }
        
        /// <summary>
        /// OnEnable runs on every activation, including once before Start, so the label matches
        /// current data each time the subscene is shown.
        /// </summary>
        void OnEnable() {
			RefreshWeaponCountLabel();
        }
    }
}
