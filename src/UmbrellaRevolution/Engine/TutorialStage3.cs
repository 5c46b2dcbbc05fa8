using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Third tutorial stage: one water purchase.
    /// </summary>
    public class TutorialStage3 : TutorialStage
    {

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
		public void BuyWater()
		{
			// Costs 100 people and adds 10 to the increase rate.
			this.RaiseModifyPersonCount(-100);
			this.RaiseModifyPersonIncrement(10);
			
			// tell the stage needs to go next stage
			this.ShowNextDialog();
		}
	}
}
