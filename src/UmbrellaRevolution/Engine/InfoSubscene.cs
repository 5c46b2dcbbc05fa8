/*
 * Shows the statistics panel from GameDataManager values. Awake looks up the table and each label
 * by child name under Content/ScrollView/Table. OnEnable turns on per-frame refresh and rebuilds
 * the objective text, and OnDisable turns the refresh off, so the labels update only while the
 * panel is visible. Counts use the "#,##0" format, so 1234567 shows as 1,234,567.
 */
using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    public class InfoSubscene : Subscene
    {
        private UILabel m_HighestValueLabel;
        private UILabel m_GrandTotalLabel;
        private UILabel m_NumberOfSupportFromTapsValueLabel;
        private UILabel m_NumberOfTapsValueLabel;
        private UILabel m_MonsterKilledByHandValueLabel;
        private UILabel m_MonsterKilledByItemLabelValue;
        private UILabel m_MonsterKilledPersonLabelValue;
        private UILabel m_ObjectiveLabel;
        private UITable m_Table;

        /// <summary>
        /// Set by OnEnable and cleared by OnDisable; Update writes the labels only while it is
        /// true.
        /// </summary>
        private bool m_IsUpdateRequired;

        private void Awake()
        {
            Transform contentArea = GetChildGameObject("Content").transform;
            Transform statScrollView = contentArea.FindChild("ScrollView");
            Transform table = statScrollView.FindChild("Table");
            m_Table = table.gameObject.GetComponent<UITable>();
            
            m_GrandTotalLabel = table.Find("GrandTotalValueLabel").gameObject.GetComponent<UILabel>();
            m_HighestValueLabel = table.Find("HighestValueLabel").gameObject.GetComponent<UILabel>();

            m_NumberOfSupportFromTapsValueLabel = table.Find("NumberOfSupportFromTapsValueLabel").gameObject.GetComponent<UILabel>();
            m_NumberOfTapsValueLabel = table.Find("NumberOfTapsValueLabel").gameObject.GetComponent<UILabel>();

            m_MonsterKilledByHandValueLabel = table.Find("MonsterKilledByHandValueLabel").gameObject.GetComponent<UILabel>();
            m_MonsterKilledByItemLabelValue = table.Find("MonsterKilledByItemLabelValue").gameObject.GetComponent<UILabel>();
            m_MonsterKilledPersonLabelValue = table.Find("MonsterKilledPersonLabelValue").gameObject.GetComponent<UILabel>();

            m_ObjectiveLabel = table.Find("ObjectiveLabel").gameObject.GetComponent<UILabel>();
        }

        /// <summary>
        /// Builds the objective text only when the current stage has objectives and the first one's
        /// Level is nonzero; otherwise the label keeps whatever text it had. The text is a heading,
        /// one occupy line per available factory of the stage, then the localized level-up template
        /// filled with that Level. Reposition runs in every case so the table layout follows the
        /// label sizes.
        /// </summary>
        private void AssignObjectiveText()
        {
            System.Collections.ObjectModel.ReadOnlyCollection<Calnevan.UmbrellaRevolution.Data.Objective> objectiveList = DefinitionManager.GetStageObjectives(GameDataManager.CurrentStage);

            if (objectiveList != null && objectiveList.Count != 0 && objectiveList[0].Level != 0)
            {
                System.Collections.ObjectModel.ReadOnlyCollection<int> availableFactoryList = DefinitionManager.GetAvailableFactoryList(GameDataManager.CurrentStage);

                string text = Localization.Get("OBJECTIVE") + "\n";

                foreach (int factoryID in availableFactoryList)
                {
                    text += Localization.Get("OBJECTIVE_OCCUPY") + DefinitionManager.GetFactoryName(factoryID) + "\n";
                }

                text += string.Format(Localization.Get("OBJECTIVE_LEVEL_UP"), objectiveList[0].Level.ToString());

                m_ObjectiveLabel.text = text + "\n";
            }

            m_Table.Reposition();
        }

        private void OnEnable()
        {
            m_IsUpdateRequired = true;

            // Rebuilt on each enable, so the objective follows any stage advance made while the
            // panel was hidden.
            AssignObjectiveText();
        }

        private void OnDisable()
        {
            m_IsUpdateRequired = false;
        }

        private void Update()
        {
            if (m_IsUpdateRequired)
            {
                m_GrandTotalLabel.text = GameDataManager.GrandTotalGain.ToString("#,##0");
                m_HighestValueLabel.text = GameDataManager.HighestSaving.ToString("#,##0"); 
                m_NumberOfSupportFromTapsValueLabel.text = GameDataManager.TotalGainFromClicks.ToString("#,##0");
                m_NumberOfTapsValueLabel.text = GameDataManager.NumberOfClicks.ToString("#,##0");
                m_MonsterKilledByHandValueLabel.text = GameDataManager.MonsterKilledByHand.ToString("#,##0");
                m_MonsterKilledByItemLabelValue.text = GameDataManager.MonsterKilledByItem.ToString("#,##0");
                m_MonsterKilledPersonLabelValue.text = GameDataManager.PeopleKilledByMonster.ToString("#,##0"); 
            }
        }
    }
}
