using UnityEngine;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Fifth tutorial stage: a single cake purchase.
    /// </summary>
    public class TutorialStage5 : TutorialStage
    {
        public UILabel m_NumberOfSongsLabel;

        // Use this for initialization
        void Start()
        {
            InitTutorialStage();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void BuyCake()
        {
            // Sets the label directly to show the first of five songs.
            this.m_NumberOfSongsLabel.text = "1 / 5";
            // Costs 100 people and adds nothing to the increase rate.
            this.RaiseModifyPersonCount(-100);

            // tell the stage needs to go next stage
            this.ShowNextDialog();
        }
    }
}
