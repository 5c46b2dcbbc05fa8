using UnityEngine;
using System.Collections.Generic;

namespace Calnevan.UmbrellaRevolution.Engine
{
    /// <summary>
    /// Base for the tutorial stages: child objects whose names contain "substage" are shown in
    /// turn, each showing children "dialog1", "dialog2" and so on in order.
    /// </summary>
    public class TutorialStage : MonoBehaviour
    {
		// use for GameManager to figure out which child of data stage need to be created
        public int StageID; 

        // delegation for the stage to resolve
        public delegate void GoNextStageHandler();
        public delegate void ModifyPersonCountHandler(float amount);
        public delegate void ModifyPersonIncrementHandler(float amount);

        // tell the event connection to the parent.
        public event GoNextStageHandler GoNextStage;
        public event ModifyPersonCountHandler ModifyPersonCount;
        public event ModifyPersonIncrementHandler ModifyPersonIncrement;

        // first dialog to show up is always dialog 1, as ShowNextDialog will be call first
        protected int m_CurrentDialogID;

        // reference to the current dialog
        protected GameObject m_CurrentDialog;

        // The substage and dialog should label in order without skipping number
        protected int m_CurrentSubStageID;

        // reference to the current substage
        protected GameObject m_CurrentSubStage;

        // reference to all substages
        protected Dictionary<int, GameObject> m_SubstageDictionary;

        // will only be call when the root level instance initiate
        protected void InitTutorialStage()
        {
            // init variables
            m_SubstageDictionary = new Dictionary<int, GameObject>();

            // find all substage inside the stage
            foreach (Transform child in transform)
            {
                // Only the last character of the name is parsed as the ID, so substages run 1 to
                // 9; "substage10" would be read as 0.
                if (child.name.Contains("substage") == true)
                {
                    // store the substage to dictionary
                    string curID = child.name.Substring(child.name.Length - 1, 1);
                    int key = int.Parse(curID);
                    // Two children ending in the same digit make Add throw.
                    m_SubstageDictionary.Add(key, child.gameObject);
                }
            }

            // set up the first substage
            GoToSubstage(1);
        }

        // to go next readable substage
        // if ID + 1 not exist, then go to next stage
        protected void GoToSubstage(int id)
        {
            // IDs are compared with the count, so they must run from 1 with no gaps; with 3
            // substages, ID 4 ends the stage.
            if (id <= m_SubstageDictionary.Count)
            {
                // deactive the old substage
                if (m_CurrentSubStage != null)
                {
                    // Only the previous substage is hidden; its dialog object is left as it was.
                    m_CurrentSubStage.SetActive(false);
                }

                // fetch the new substage from dictionary & reset current id
                m_CurrentSubStage = m_SubstageDictionary[id];
                m_CurrentSubStage.SetActive(true);
                m_CurrentSubStageID = id;

                // show the first dialog in new stage
                ShowNextDialog();
            }
            else
            {
                // tell the parent it is time to move on to next stage
                GoNextStage();
            }
        }

        // the package function for modify person count
        protected void RaiseModifyPersonCount(int amount)
        {
			// Raising the event with no subscriber throws, so the parent must subscribe before any
			// tutorial action.
			ModifyPersonCount(amount);
        }

        // the package function for modify person increment
        protected void RaiseModifyPersonIncrement(int amount)
        {
			ModifyPersonIncrement(amount);
        }

        // to show the readable next dialog within current stage
        public void ShowNextDialog()
        {
            // increment the dialogID
            m_CurrentDialogID++;

            // if current dialog is active, deactive it
            if (m_CurrentDialog != null)
            {
                // m_CurrentDialogID was already incremented, so a missing "dialogN" child makes
                // FindChild return null and the next line throw.
                m_CurrentDialog.SetActive(false);
            }

            // active next dialog
            m_CurrentDialog = m_CurrentSubStage.transform.FindChild("dialog" + m_CurrentDialogID).gameObject;
            m_CurrentDialog.SetActive(true);
        }

        // to show the readable next substage
        public void ShowNextSubStage()
        {
            // reset dialog ID
            m_CurrentDialogID = 0;

            // invoke next substage
            int nextSubStageID = m_CurrentSubStageID + 1;
            // Moving past the last substage raises GoNextStage, which throws if no parent has
            // subscribed.
            GoToSubstage(nextSubStageID);
        }
    }
}
