/*
 * Builds the story timeline, one entry per stage with a title, the stage description and its dated
 * stories; an entry is locked while its stage is beyond the current stage. Start creates the
 * entries once under Content/ScrollView/Table and keeps them in a list. STAGE_ADVANCED then only
 * rechecks each entry's lock. Registration in Start is paired with unregistration in OnDestroy.
 */
using Calnevan.UmbrellaRevolution.Data;
using UnityEngine;
using System.Collections.Generic;
using Calnevan.UmbrellaRevolution.UI;
using System.Collections.ObjectModel;
using Calnevan.Ui;
using Calnevan.Events;
using System;


namespace Calnevan.UmbrellaRevolution.Engine
{
    public class TimelineSubscene : Subscene, IEventListener
    {
        private List<TimelineEntry> m_TimelineEntryList = new List<TimelineEntry>();

        void Start()
        {
            RegisterEvents();
            GameObject uitable = GetChildGameObject("Content")
                .transform.Find("ScrollView")
                .transform.Find("Table").gameObject;
            GameObject timeLineEntryPrefab = Resources.Load<GameObject>("Prefab/TimelineEntry");
            // Stage IDs are 1-based and run up to NumberOfStages inclusive.
            int maxStageID = DefinitionManager.NumberOfStages;
            for (int stageID = 1; stageID <= maxStageID; stageID++)
            {
                ReadOnlyCollection<StoryDefinition> StoryCollection = DefinitionManager.GetStories(stageID);
                string stageDesc = DefinitionManager.GetStageDescription(stageID);
                // The title is the stage number followed by the first line of the description, or
                // the whole description when it has no newline.
                int titleLength = stageDesc.IndexOf("\n");
                string title = stageID + " " + stageDesc.Substring(0, titleLength < 0 ? stageDesc.Length : titleLength);
                string content = string.Empty;
                // The content is a blank line, the full description, then each story's date and
                // description, each followed by a blank line.
                content += "\n" + stageDesc + "\n\n";
                foreach (StoryDefinition story in StoryCollection)
                {
                    content += story.Date + "\n\n";
                    content += story.Description + "\n\n";
                }
                GameObject go = NGUITools.AddChild(uitable, timeLineEntryPrefab);
                TimelineEntry comp = go.GetComponent<TimelineEntry>();
                comp.SetText(title, content);
                // With current stage 3, entries 4 and later are locked.
                comp.IsLocked = stageID > GameDataManager.CurrentStage;
                comp.StageID = stageID;
                m_TimelineEntryList.Add(comp);
            }
        }

        void OnDestroy()
        {
            UnregisterEvents();
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {

        }

        void RegisterEvents()
        {
            EventHub.RegisterEvent("STAGE_ADVANCED", this);
        }

        void UnregisterEvents()
        {
            EventHub.UnregisterEvent("STAGE_ADVANCED", this);
        }

        public void HandleEvent(object sender, string key, EventArgs args)
        {
            switch (key)
            {
                case "STAGE_ADVANCED":
                    foreach (TimelineEntry entry in m_TimelineEntryList)
                    {
                        // Uses the same rule as Start, so entries unlock as the stage advances and
                        // no entries need to be rebuilt.
                        entry.IsLocked = entry.StageID > GameDataManager.CurrentStage;
                    }
                    break;
            }
        }
    }
}
