/*
 * Shows one factory as a panel whose look depends on the factory's state. A hidden factory shows
 * only a noise background. A locked one shows a locked background and an unlock button. An
 * unlocked one shows its name, level, production rate, upgrade button and a stack of level pieces.
 * Work is deferred through two flags checked in Update: setting FactoryDefinitionID marks the
 * definition dirty, and loading the name, sprite and piece prefab then marks player data dirty,
 * which picks the state and redraws. Events for this factory either raise the player-data flag or
 * update pieces and labels directly, and the buttons only dispatch request events.
 */
using System;
using System.Collections.Generic;
using Calnevan.Ui;
using Calnevan.Events;
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.UmbrellaRevolution.Engine;

namespace Calnevan.UmbrellaRevolution.UI {
	public class FactoryInfoBox : UIComponent, IEventListener {

		// Game objects
		private List<GameObject> m_LevelPieceObjectList = new List<GameObject>();
		
		// Panel components
		private GameObject m_DescriptionBoxGameObject;
		private GameObject m_NoiseBackgroundGameObject;
		private GameObject m_LockedBackgroundGameObject;
		private GameObject m_BackgroundGameObject;
		private GameObject m_UnlockButtonGameObject;
		private GameObject m_UpgradeButtonGameObject;
		private GameObject m_PieceContainerGameObject;
		private UILabel m_LevelLabel;
		private UILabel m_ProductionRateLabel;
		
		// Local variables
		private const int NUMBER_OF_ROWS = 3;
		/// <summary>
		/// Level piece prefab for this factory, loaded from a path built from its ID; while it is
		/// null, AddLevelPiece adds nothing.
		/// </summary>
		private GameObject m_LevelPiecePrefab;
		/// <summary>
		/// Width of the prefab's sprite, used for the grid spacing and for how many pieces fit in
		/// one row.
		/// </summary>
		private int m_LevelPieceWidth;
		/// <summary>
		/// Pieces allowed per row; with NUMBER_OF_ROWS rows, the total is capped at three times
		/// this value.
		/// </summary>
		private int m_NumberOfPiecesPerRow;
		
		// Variables
		private int m_FactoryDefinitionID;
		/// <summary>
		/// Raised only by the FactoryDefinitionID setter, and cleared in Update once the definition
		/// data is loaded.
		/// </summary>
		private bool m_IsDefinitionIDUpdated;
		/// <summary>
		/// Raised on enable, on a matching unhide or unlock event and after a definition load;
		/// Update clears it once the state has been applied.
		/// </summary>
		private bool m_IsPlayerDataUpdated;
		
		// ********************************************************
		// Initialization
		// ********************************************************
		private void Awake() {
			// Registration lasts from Awake until OnDestroy, not just while the box is enabled.
			RegisterEvents();
			
			m_LockedBackgroundGameObject = GetChildGameObject("LockedBackground");
			m_NoiseBackgroundGameObject = GetChildGameObject("NoiseBackground");
			m_BackgroundGameObject = GetChildGameObject("FactoryBackground");
			m_UnlockButtonGameObject = GetChildGameObject("UnlockButton");
			m_UpgradeButtonGameObject = GetChildGameObject("UpgradeButton");
			m_DescriptionBoxGameObject = GetChildGameObject("DescriptionBox");
			m_PieceContainerGameObject = GetChildGameObject("LevelPieceContainer");
			// These two labels are looked up once here, while the name label is looked up in
			// Update each time an ID is loaded.
			m_LevelLabel = m_DescriptionBoxGameObject.transform.Find("LevelLabel").GetComponent<UILabel>();
			m_ProductionRateLabel = m_DescriptionBoxGameObject.transform.Find("ProductionRateLabel").GetComponent<UILabel>();
		}
		
		private void OnEnable() {
			// Update does not run while the box is disabled, so this forces the state to be
			// re-read on the first frame after each enable.
			m_IsPlayerDataUpdated = true;
		}
		
		private void OnDestroy() {
			UnregisterEvents();
		}
		
		// ********************************************************
		// Event handlers
		// ********************************************************
		private void RegisterEvents() {
			Calnevan.Events.EventHub.RegisterEvent(EventKeys.FACTORY_UNHIDDEN, this);
			Calnevan.Events.EventHub.RegisterEvent(EventKeys.FACTORY_UNLOCKED, this);
			Calnevan.Events.EventHub.RegisterEvent(EventKeys.FACTORY_UPGRADED, this);
			Calnevan.Events.EventHub.RegisterEvent(EventKeys.ITEM_UPGRADE_INSTALLED, this);
		}
		
		private void UnregisterEvents() {
			Calnevan.Events.EventHub.UnregisterEvent(EventKeys.FACTORY_UNHIDDEN, this);
			Calnevan.Events.EventHub.UnregisterEvent(EventKeys.FACTORY_UNLOCKED, this);
			Calnevan.Events.EventHub.UnregisterEvent(EventKeys.FACTORY_UPGRADED, this);
			Calnevan.Events.EventHub.UnregisterEvent(EventKeys.ITEM_UPGRADE_INSTALLED, this);
		}

		public void HandleEvent(System.Object sender, string key, System.EventArgs args) {
			switch (key) {
			// FACTORY_UNHIDDEN falls through into the unlocked case, reading its own args type.
			case EventKeys.FACTORY_UNHIDDEN:
			case EventKeys.FACTORY_UNLOCKED: {
				// Each key arrives with its own args class, so the cast has to follow the key;
				// casting to the other class would throw InvalidCastException.
				int factoryDefinitionID = (key == EventKeys.FACTORY_UNHIDDEN) ? ((FactoryUnhiddenEventArgs)args).FactoryDefinitionID : ((FactoryUnlockedEventArgs)args).FactoryDefinitionID;
				// Only the box with the matching ID reacts, and it just raises the flag so the
				// full state switch happens in its next Update.
				if (factoryDefinitionID == m_FactoryDefinitionID) {
					m_IsPlayerDataUpdated = true;
				}
				break;
			} // end unlocked

			case EventKeys.FACTORY_UPGRADED: {
				int factoryDefinitionID = ((FactoryUpgradedEventArgs)args).FactoryDefinitionID;
				if (factoryDefinitionID == m_FactoryDefinitionID) {
					// Adds a single piece for the new level instead of redrawing; the limit inside
					// AddLevelPiece stops it once the count reaches the level minus one.
					AddLevelPiece();
					UpdateLabels();
				}
				break;
			} // end upgraded

			case EventKeys.ITEM_UPGRADE_INSTALLED: {
				int upgradeDefinitionID = ((ItemUpgradePurchasedEventArgs)args).UpgradeDefinitionID;
				// Item upgrades are routed to their target factory, so only that factory's box
				// refreshes its level and production rate labels.
				int factoryDefinitionID = DefinitionManager.GetUpgradeTargetFactoryID(upgradeDefinitionID);
				if (factoryDefinitionID == m_FactoryDefinitionID) {
					UpdateLabels();
				}
				break;
			} // end upgrade purchased
			} // end switch
		}
		
		// ********************************************************
		// Update
		// ********************************************************
		private void Update() {
			// The definition block runs before the state block, so a newly set ID gets its assets
			// and its state in the same frame.
			if (m_IsDefinitionIDUpdated) {
				// Update the factory name label
				string factoryName = DefinitionManager.GetFactoryName(m_FactoryDefinitionID);
				m_DescriptionBoxGameObject.transform.Find("NameLabel").GetComponent<UILabel>().text = factoryName;
				
				// Update the factory background
				Sprite factorySprite = Resources.Load<Sprite>("Material/Factory/factory_" + m_FactoryDefinitionID);
				// A missing sprite leaves whatever background is already shown.
				if (factorySprite != null) {
					GetChildGameObject("FactoryBackground").GetComponent<UI2DSprite>().sprite2D = factorySprite;
				}
				
				// Update the level prefab
				m_LevelPiecePrefab = Resources.Load<GameObject>("Prefab/FactoryLevel/FactoryLevel"+m_FactoryDefinitionID);
	
				// Update the level pieces' spacing
				if (m_LevelPiecePrefab != null) {
					// The prefab's UISprite width sets both the grid spacing and the per-row count
					// below.
					m_LevelPieceWidth = m_LevelPiecePrefab.GetComponent<UISprite>().width;
					for (int i = 0; i < NUMBER_OF_ROWS; ++ i) {
						GameObject gridGameObject = m_PieceContainerGameObject.transform.Find("Grid" + i).gameObject;
						// Cells are 80% of a piece's width, so neighbouring pieces overlap by a
						// fifth; for example, a width of 100 gives a cellWidth of 80.
						gridGameObject.GetComponent<UIGrid>().cellWidth = m_LevelPieceWidth*0.8f;
					} // end if
				} // end if
				
				// Pieces per row is the number of overlapped cells that fit in 1200 units, plus
				// two; for example, a width of 100 gives 1200 / 80 = 15, then 17.
				m_NumberOfPiecesPerRow = (int)(1200d/(m_LevelPieceWidth*0.8))+2;
				
				// Done
				m_IsDefinitionIDUpdated = false;
                // Raising this flag makes the state block below run in this same frame with the
                // new ID.
                m_IsPlayerDataUpdated = true;
			}
			
			if (m_IsPlayerDataUpdated) {
				// Hidden is checked before locked, so a factory that is both shows only the noise
				// background.
				if (GameDataManager.IsFactoryHidden(m_FactoryDefinitionID)) {
					m_DescriptionBoxGameObject.SetActive(false);
					m_BackgroundGameObject.SetActive(false);
					m_LockedBackgroundGameObject.SetActive(false);
					m_NoiseBackgroundGameObject.SetActive(true);
					m_UpgradeButtonGameObject.SetActive(false);
					m_UnlockButtonGameObject.SetActive(false);
				}
				else if (GameDataManager.IsFactoryLocked(m_FactoryDefinitionID)) {
					m_BackgroundGameObject.SetActive(false);
					m_LockedBackgroundGameObject.SetActive(true);
					m_DescriptionBoxGameObject.SetActive(false);
					m_UnlockButtonGameObject.SetActive(true);
					m_UpgradeButtonGameObject.SetActive(false);
					m_NoiseBackgroundGameObject.SetActive(false);
				}
				else {
					m_DescriptionBoxGameObject.SetActive(true);
					m_BackgroundGameObject.SetActive(true);
					m_LockedBackgroundGameObject.SetActive(false);
					m_NoiseBackgroundGameObject.SetActive(false);
					m_UpgradeButtonGameObject.SetActive(true);
					m_UnlockButtonGameObject.SetActive(false);
					
					// Pieces and labels are refreshed only in the unlocked state.
					RedrawLevelPieces();
					UpdateLabels();
				}
				
				m_IsPlayerDataUpdated = false;
			} // end if
		}

		void UpdateLabels()
		{
			// The level label is the localized prefix followed directly by the level number.
			m_LevelLabel.text = Localization.Get("FACTORY_LEVEL") + GameDataManager.GetFactoryLevel(m_FactoryDefinitionID).ToString();
			
			// The displayed rate includes the auto-factory multiplier as a fraction. For example,
			// a rate of 1000 with a multiplier of 0.25 gives 1250, which the format below shows as
			// "1,250", with thousands separators and no decimals.
			double productionRate = GameDataManager.GetFactoryProductionRate(m_FactoryDefinitionID) * (1f + GameDataManager.AutoFactoryIncreaseMultiplier);
			m_ProductionRateLabel.text = productionRate.ToString("#,##0")+Localization.Get("PRODUCTION_RATE_UNIT");
		}
		
		// ********************************************************
		// Helper functions
		// ********************************************************
		private void RedrawLevelPieces() {
			// Requests the level minus one pieces. Because AddLevelPiece stops once the list holds
			// that many, a repeat redraw adds only the missing pieces and never removes any.
			int factoryLevel = GameDataManager.GetFactoryLevel(m_FactoryDefinitionID);
			for (int i = 0; i < factoryLevel-1; ++ i) {
				AddLevelPiece();
			}
		}
		
		private void AddLevelPiece() {
			// Nothing is added until Update has loaded the prefab for the current ID.
			if(m_LevelPiecePrefab != null) {
				int factoryLevel = GameDataManager.GetFactoryLevel(m_FactoryDefinitionID);
				
				// Two limits apply: one piece per level above 1, and at most three full rows. For
				// example, at level 60 with 17 pieces per row, it stops at 51 pieces.
				if (m_LevelPieceObjectList.Count < factoryLevel-1
				&& m_LevelPieceObjectList.Count < m_NumberOfPiecesPerRow*NUMBER_OF_ROWS) {
					
					// Rows fill in order, so row 1 only receives pieces once row 0 holds the
					// per-row count.
					for (int row = 0; row < NUMBER_OF_ROWS; ++ row) {
						GameObject gridGameObject = m_PieceContainerGameObject.transform.Find("Grid" + row).gameObject;
						if (gridGameObject.transform.childCount < m_NumberOfPiecesPerRow) {
							// Each lower row is drawn 10% smaller than the one above: scale 1 for
							// row 0, 0.9 for row 1 and 0.81 for row 2.
							float scale = (float)Math.Pow(0.9f, row);
							
							GameObject newLevelPiece = NGUITools.AddChild(gridGameObject, m_LevelPiecePrefab);
							newLevelPiece.transform.localScale = new Vector3(scale, scale);
							
							// Reposition the grid
							gridGameObject.GetComponent<UIGrid>().Reposition();
							
							// Add it to the list
							m_LevelPieceObjectList.Add(newLevelPiece);
							// Adds one piece per call; the break stops it from also filling the
							// following rows.
							break;
						} // end if
					} // end loop
				} // end if
			} // end if
		}
		
		/// <summary>
		/// This property is write-only; the flag it raises is read in Update.
		/// </summary>
		public int FactoryDefinitionID {
			set {
				// Only a changed ID raises the flag, so assigning the current ID again skips the
				// reload.
				if (value != m_FactoryDefinitionID) {
					m_FactoryDefinitionID = value;
					m_IsDefinitionIDUpdated = true;				
				}
			}
		}
		
		// ********************************************************
		// User interaction
		// ********************************************************
		public void OnUnlockButtonClick() {
			// The unlock request is sent only for a locked factory; clicks in any other state do
			// nothing.
			if (GameDataManager.IsFactoryLocked(m_FactoryDefinitionID)) {
				RequestFactoryUnlockEventArgs eventArgs = new RequestFactoryUnlockEventArgs(m_FactoryDefinitionID);
				EventHub.DispatchEvent(this, EventKeys.REQUEST_FACTORY_UNLOCK, eventArgs);
			}
		}
		
		public void OnUpgradeButtonClick() {
			// Only the locked state is checked here; in the hidden state, Update deactivates this
			// button instead.
			if (!GameDataManager.IsFactoryLocked(m_FactoryDefinitionID)) {
				RequestFactoryUpgradeEventArgs eventArgs = new RequestFactoryUpgradeEventArgs(m_FactoryDefinitionID);
				EventHub.DispatchEvent(this, EventKeys.REQUEST_FACTORY_UPGRADE, eventArgs);
			}
		}
	}

} // namespace
