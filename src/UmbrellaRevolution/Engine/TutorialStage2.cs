using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Second tutorial stage: unlocks a factory, then scripts nine upgrades whose labels imitate
    /// the real upgrade screen.
    /// </summary>
    public class TutorialStage2 : TutorialStage
    {
        public UILabel m_LevelLabel;
        public UILabel m_ProductionRateLabel;
        public UILabel m_QuantitityLabel;
        public UILabel m_CostLabel;
        public UIGrid m_Grid;

        private int m_UpgradeFactoryClickCount;
        
        // Use this for initialization
        void Start()
        {
            InitTutorialStage();
        }

        // Update is called once per frame
        void Update()
        {
        }

        // when dialog is finished, call this method
        public void UnlockFirstFactoryClicked()
        {
            // Unlocking costs 1 person and adds 1 to the increase rate.
            this.RaiseModifyPersonCount(-1);
            this.RaiseModifyPersonIncrement(1);

            // tell the stage needs to go next stage
            this.ShowNextSubStage();
        }

        public void UpgradeFactoryClicked()
        {
            // Nine upgrades are allowed; the cost rises by one each time, so the nine cost 1+2+…+9
            // = 45 in total.
            if (m_UpgradeFactoryClickCount < 9)
            {
                // Charges the cost before the counter increments, so the first upgrade costs 1 and
                // the ninth costs 9.
                this.RaiseModifyPersonCount(-(m_UpgradeFactoryClickCount + 1));
                this.RaiseModifyPersonIncrement(1);

                m_UpgradeFactoryClickCount++;

                // update the upgradeFactory scene
                m_LevelLabel.text = Localization.Get("FACTORY_LEVEL") + (m_UpgradeFactoryClickCount + 1);
                m_ProductionRateLabel.text = (m_UpgradeFactoryClickCount + 1).ToString("#,##0") +
                    Localization.Get("PRODUCTION_RATE_UNIT");
                m_QuantitityLabel.text = string.Format(Localization.Get("INCREASE_FACTORY_AMOUNT_LABEL"),
                    m_UpgradeFactoryClickCount + 1, m_UpgradeFactoryClickCount + 2);
                m_CostLabel.text = (m_UpgradeFactoryClickCount + 1).ToString();

                // search for the resource
                GameObject factoryPrefabTemplate = Resources.Load<GameObject>("Prefab/FactoryLevel/FactoryLevel3");

                // create a factory and set the scale to target size
                if (factoryPrefabTemplate != null)
                {
                    // reduce the scale of it
                    float curScale = Mathf.Pow(0.9f, 1);

                    GameObject factory = NGUITools.AddChild(m_Grid.gameObject, factoryPrefabTemplate);
                    factory.transform.localScale = new Vector3(curScale, curScale);
                    // Reposition lays the new child out in the grid at once.
                    m_Grid.Reposition();
                }

                if (m_UpgradeFactoryClickCount >= 9)
                {
                    // tell the stage needs to go next stage
                    this.ShowNextDialog();
                }
            }
        }
    }
}
