using UnityEngine;
using Calnevan.UmbrellaRevolution.Data;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Sixth tutorial stage: only shows its substages and dialogs.
    /// </summary>
    public class TutorialStage6 : TutorialStage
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
    }
}
