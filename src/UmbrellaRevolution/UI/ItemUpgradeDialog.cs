/*
 * Shows one upgrade's details and lets the player buy it. Setting ItemDefinitionID only raises a
 * flag. The next Update sets the upgrade picture, then picks one of three layouts from
 * GameDataManager: already purchased, not yet purchasable, or on sale. RefreshLabels fills the
 * texts, hides rows that do not apply, regroups the visible rows in the grid and sizes the
 * background. OnUpgradeButtonClick checks the level requirement, then the cost, then the install
 * itself. On a refusal it flashes the relevant labels and plays a fail sound; on success it marks
 * the upgrade installed and raises OnCloseEvent.
 */
using UnityEngine;
using System;
using Calnevan.Ui;
using Calnevan.UmbrellaRevolution.Engine;
using Calnevan.UmbrellaRevolution.Events;
using Calnevan.Events;

namespace Calnevan.UmbrellaRevolution.UI
{
	public class ItemUpgradeDialog : UIComponent
	{
		GameObject m_PanelObject;
		int m_ItemDefinitionID;
		/// <summary>
		/// Set by ItemDefinitionID. Update consumes it to set the picture and then raise
		/// m_IsUpdateRequired, so the layout is rebuilt once per new ID.
		/// </summary>
		bool m_IsDefinitionIDUpdated;
		bool m_IsUpdateRequired;
		public Calnevan.Events.EventDispatcher.EventHandler OnCloseEvent;

		public AudioClip m_SuccessPurchaseSound;
		public AudioClip m_FailPurchaseSound;

		/// <summary>
		/// These widgets are assigned in the inspector. RefreshLabels sizes this background and
		/// regroups the labels below in m_Grid by checking each one's own active flag.
		/// </summary>
		public UISprite m_BackGround;
		public UILabel m_CostLabel;
		public UILabel m_IncreaseLabel;
		public UILabel m_IncreaseLabelValue;
		public UILabel m_LevelRequirementLabel;
		public UILabel m_LevelRequirementLabelValue;
		public UILabel m_CurrentLevelLabel;
		public UILabel m_CurrentLevelLabelValue;
		public UIGrid m_Grid;

		void Start ()
		{
			m_PanelObject = GetChildGameObject ("Panel");
		}

		void Update ()
		{
			if (m_IsDefinitionIDUpdated) {
				m_PanelObject = GetChildGameObject ("Panel");
				// The sprite name is built from the ID, so ID 3 gives upgrade_3, the same pattern
				// the shop buttons and refill dialog use.
				m_PanelObject.transform.Find ("UpgradeSprite").gameObject.SetActive (true);
				m_PanelObject.transform.Find ("UpgradeSprite").GetComponent<UISprite> ().spriteName = "upgrade_" + m_ItemDefinitionID;
				m_IsUpdateRequired = true;
				m_IsDefinitionIDUpdated = false;
			}

			if (m_IsUpdateRequired) {
				// Purchased: the details and the installed label are shown, and the button and
				// requirement rows are hidden. RefreshLabels runs last, so its per-row choices
				// override the ones set here, including turning the requirement rows back on when
				// the level requirement is above 1.
				if (GameDataManager.IsUpgradePurchased (m_ItemDefinitionID)) {
					m_PanelObject.transform.Find ("NameLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CostLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CostDescription").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("IncreaseLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("IncreaseLabelValue").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CurrentLevelLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CurrentLevelLabelValue").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("NotAvailableSprite").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("InstalledLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("LevelRequirementLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("LevelRequirementLabelValue").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("FactoryLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("UpgradeButton").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("UpgradeSprite").GetComponent<UISprite> ().color = Color.white;
					RefreshLabels ();
				} else if (!GameDataManager.IsUpgradePurchasable (m_ItemDefinitionID)) {
					m_PanelObject.transform.Find ("NameLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("CostLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("CostDescription").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("IncreaseLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("IncreaseLabelValue").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("CurrentLevelLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("CurrentLevelLabelValue").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("NotAvailableSprite").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("InstalledLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("LevelRequirementLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("LevelRequirementLabelValue").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("FactoryLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("UpgradeButton").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("UpgradeSprite").GetComponent<UISprite> ().color = Color.black;
				} else {
					m_PanelObject.transform.Find ("NameLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CostLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CostDescription").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("IncreaseLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("IncreaseLabelValue").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CurrentLevelLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CurrentLevelLabelValue").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("NotAvailableSprite").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("InstalledLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("LevelRequirementLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("LevelRequirementLabelValue").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("FactoryLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("UpgradeButton").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("UpgradeSprite").GetComponent<UISprite> ().color = Color.white;
					RefreshLabels ();
				}
				// Cleared after any branch, so the layout is rebuilt only when a new ID arrives.
				m_IsUpdateRequired = false;
			}
		}

		void RefreshLabels ()
		{
			// The cost is formatted with group separators and no decimals, so 12345.6 shows as
			// 12,346 under an English culture.
			double cost = DefinitionManager.GetUpgradeCost (m_ItemDefinitionID);
			m_PanelObject.transform.Find ("NameLabel").GetComponent<UILabel> ().text = DefinitionManager.GetUpgradeName (m_ItemDefinitionID);
			m_PanelObject.transform.Find ("CostLabel").GetComponent<UILabel> ().text = cost.ToString ("#,##0");
			double productionMultiplier = DefinitionManager.GetUpgradeProductionMultiplier (m_ItemDefinitionID);
			// A multiplier of 1 or less means no production boost, so the increase and
			// current-level rows are hidden.
			if (productionMultiplier <= 1) {
				m_PanelObject.transform.Find ("IncreaseLabel").gameObject.SetActive (false);
				m_PanelObject.transform.Find ("IncreaseLabelValue").gameObject.SetActive (false);
				m_PanelObject.transform.Find ("CurrentLevelLabel").gameObject.SetActive (false);
				m_PanelObject.transform.Find ("CurrentLevelLabelValue").gameObject.SetActive (false);
			} else {
				m_PanelObject.transform.Find ("IncreaseLabel").gameObject.SetActive (true);
				m_PanelObject.transform.Find ("IncreaseLabelValue").gameObject.SetActive (true);
				int targetFactoryID = DefinitionManager.GetUpgradeTargetFactoryID (m_ItemDefinitionID);
				int currentLevel = GameDataManager.GetFactoryLevel (targetFactoryID);
				// The current-level row is shown only for auto-producing factories. Its value is
				// the target factory's level from GameDataManager.
				if (DefinitionManager.IsFactoryProductionAuto (targetFactoryID)) {
					m_PanelObject.transform.Find ("CurrentLevelLabel").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CurrentLevelLabelValue").gameObject.SetActive (true);
					m_PanelObject.transform.Find ("CurrentLevelLabel").GetComponent<UILabel> ().text = Localization.Get ("CURRENT_FACTORY_AMOUNT_LABEL");
					m_PanelObject.transform.Find ("CurrentLevelLabelValue").GetComponent<UILabel> ().text = currentLevel.ToString ();
				} else {
					m_PanelObject.transform.Find ("CurrentLevelLabel").gameObject.SetActive (false);
					m_PanelObject.transform.Find ("CurrentLevelLabelValue").gameObject.SetActive (false);
				}
				m_PanelObject.transform.Find ("IncreaseLabel").GetComponent<UILabel> ().text = Localization.Get ("PRODUCTION_INCREASE_LABEL");
				// The value text is the multiplier followed by the localized TIMES suffix, so a
				// multiplier of 2 shows as "2" plus that suffix.
				m_PanelObject.transform.Find ("IncreaseLabelValue").GetComponent<UILabel> ().text = productionMultiplier.ToString () + Localization.Get ("TIMES");
			}
			int levelRequirement = DefinitionManager.GetUpgradeLevelRequirement (m_ItemDefinitionID);
			// A requirement of 1 or less is not shown. Otherwise the row names the target factory
			// as well as the level.
			if (levelRequirement <= 1) {
				m_PanelObject.transform.Find ("LevelRequirementLabel").gameObject.SetActive (false);
				m_PanelObject.transform.Find ("LevelRequirementLabelValue").gameObject.SetActive (false);
				m_PanelObject.transform.Find ("FactoryLabel").gameObject.SetActive (false);
			} else {
				m_PanelObject.transform.Find ("LevelRequirementLabel").gameObject.SetActive (true);
				m_PanelObject.transform.Find ("LevelRequirementLabelValue").gameObject.SetActive (true);
				m_PanelObject.transform.Find ("FactoryLabel").gameObject.SetActive (true); 
				m_PanelObject.transform.Find ("LevelRequirementLabel").GetComponent<UILabel> ().text = Localization.Get ("LEVEL_REQUIREMENT_LABEL");
				m_PanelObject.transform.Find ("LevelRequirementLabelValue").GetComponent<UILabel> ().text = levelRequirement.ToString ();
				m_PanelObject.transform.Find ("FactoryLabel").GetComponent<UILabel> ().text = DefinitionManager.GetFactoryName (DefinitionManager.GetUpgradeTargetFactoryID (m_ItemDefinitionID));
			}

			// Counts two grid cells per visible label pair. The cost label is always added and is
			// not counted.
			int gridChildrenHeightRule = 0;
			m_Grid.AddChild (m_CostLabel.transform);
			if (m_IncreaseLabel.gameObject.activeSelf) {
				gridChildrenHeightRule += 2;
				m_Grid.AddChild (m_IncreaseLabel.transform);
				m_Grid.AddChild (m_IncreaseLabelValue.transform);
			}
			if (m_LevelRequirementLabel.gameObject.activeSelf) {
				gridChildrenHeightRule += 2;
				m_Grid.AddChild (m_LevelRequirementLabel.transform);
				m_Grid.AddChild (m_LevelRequirementLabelValue.transform);
			}
			if (m_CurrentLevelLabel.gameObject.activeSelf) {
				gridChildrenHeightRule += 2;
				m_Grid.AddChild (m_CurrentLevelLabel.transform);
				m_Grid.AddChild (m_CurrentLevelLabelValue.transform);
			}
			// The background grows by 100 per counted cell from a base of 800. With the increase
			// and requirement rows visible and current level hidden, the height is 4 * 100 + 800 =
			// 1200.
			int backGroundHeight = gridChildrenHeightRule * 100 + 800;
			m_BackGround.height = backGroundHeight;
			m_Grid.Reposition ();

			// Only the all-rows case (6) and the no-rows case (0) move the grid. With 2 or 4 the
			// grid keeps its existing position.
			if (gridChildrenHeightRule == 6) {
				m_Grid.transform.localPosition = new Vector2 (-470, 250);
			} else if (gridChildrenHeightRule == 0) {
				m_Grid.transform.localPosition = new Vector2 (-470, -50);
			}
		}

		void DispatchCloseEvent ()
		{
			DispatchEvent (OnCloseEvent, EventArgs.Empty);
		}

		public void OnCloseButtonClick ()
		{
			DispatchCloseEvent ();
		}

		/// <summary>
		/// The checks run in order and stop at the first failure: the target factory's level
		/// against the requirement, then the cost against GameDataManager.PersonCount, then the
		/// install call itself. The labels to flash are looked up under m_Grid by name, so they
		/// need to have been added to it.
		/// </summary>
		public void OnUpgradeButtonClick ()
		{
			if (DefinitionManager.GetUpgradeLevelRequirement (m_ItemDefinitionID) > GameDataManager.GetFactoryLevel (DefinitionManager.GetUpgradeTargetFactoryID (m_ItemDefinitionID))) {
				TweenColor tweenColor = m_Grid.transform.Find ("LevelRequirementLabel").GetComponent<TweenColor> ();
				tweenColor.ResetToBeginning ();
				// ResetToBeginning before Play restarts the colour tween from its first colour,
				// even if an earlier flash is still running.
				tweenColor.Play (true);
				tweenColor = m_Grid.transform.Find ("LevelRequirementLabelValue").GetComponent<TweenColor> ();
				tweenColor.ResetToBeginning ();
				tweenColor.Play (true);
				NGUITools.PlaySound (m_FailPurchaseSound);
			} else if (DefinitionManager.GetUpgradeCost (m_ItemDefinitionID) > GameDataManager.PersonCount) {
				TweenColor tweenColor = m_Grid.transform.Find ("CostLabel").GetComponent<TweenColor> ();
				tweenColor.ResetToBeginning ();
				tweenColor.Play (true);
				NGUITools.PlaySound (m_FailPurchaseSound);
			} else if (!GameDataManager.InstallUpgrade (m_ItemDefinitionID, true)) {
				TweenColor tweenColor = m_Grid.transform.Find ("CostLabel").GetComponent<TweenColor> ();
				tweenColor.ResetToBeginning ();
				tweenColor.Play (true);
				tweenColor = m_Grid.transform.Find ("LevelRequirementLabel").GetComponent<TweenColor> ();
				tweenColor.ResetToBeginning ();
				tweenColor.Play (true);
				tweenColor = m_Grid.transform.Find ("LevelRequirementLabelValue").GetComponent<TweenColor> ();
				tweenColor.ResetToBeginning ();
				tweenColor.Play (true);
				NGUITools.PlaySound (m_FailPurchaseSound);
			} else {
				// On success the installed label replaces the button before OnCloseEvent is
				// raised.
				NGUITools.PlaySound (m_SuccessPurchaseSound);
				m_PanelObject.transform.Find ("InstalledLabel").gameObject.SetActive (true);
				m_PanelObject.transform.Find ("UpgradeButton").gameObject.SetActive (false);
				DispatchCloseEvent ();
			}
		}

		/// <summary>
		/// This property is write-only. The panel changes on the next Update, not in this setter.
		/// </summary>
		public int ItemDefinitionID {
			set {
				m_ItemDefinitionID = value;
				m_IsDefinitionIDUpdated = true;
			}
		}
	}
}
