/*
 * Holds one stage's data: available factory ids, per-factory level objectives and story entries.
 * Each is filled by an Add method and read back through read-only views. The Objective class pairs
 * a factory id with a level, and GetLevelObjective finds one by factory id.
 */
using System.Collections.Generic;

namespace Calnevan.UmbrellaRevolution.Data
{
    public class Objective
    {
        public Objective()
        {

        }

        public int FactoryID
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }
    }

    public class StageDefinition
    {
        private string m_Date = string.Empty;
        private int m_ID;

        private List<int> m_AvailableFactoryList = new List<int>();
        private List<Objective> m_LevelObjectiveList = new List<Objective>();
        private List<StoryDefinition> m_StoryList = new List<StoryDefinition>();

        public StageDefinition(int id)
        {
            m_ID = id;            
        }

        public int ID
        {
            get { return m_ID; }
        }

        /// <summary>
        /// Stories built here get only an id, a date and a description; Title stays empty and
        /// StageID stays 0, which equals Constants.INVALID_ID.
        /// </summary>
        public void AddStory(int id, string date, string story)
        {
            StoryDefinition storyDefinition = new StoryDefinition(id);
            storyDefinition.Date = date;
            storyDefinition.Description = story;
            m_StoryList.Add(storyDefinition);
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<StoryDefinition> Stories
        {
            get { return m_StoryList.AsReadOnly(); }
        }

        /// <summary>
        /// Duplicate factory ids are accepted, but GetLevelObjective returns only the first one
        /// added for a factory.
        /// </summary>
        public void AddLevelObjective(int factoryID, int level)
        {
            Objective objective = new Objective();
            objective.FactoryID = factoryID;
            objective.Level = level;
            m_LevelObjectiveList.Add(objective);
        }

        /// <summary>
        /// Unlike FactoryDefinition.AddUpgradeItemID, this does not skip ids already in the list.
        /// </summary>
        public void AddAvailableFactory(int factoryID)
        {
            m_AvailableFactoryList.Add(factoryID);
        }

        /// <summary>
        /// A linear scan that returns the first objective with the given factory id, or null when
        /// the stage has none for it.
        /// </summary>
        public Objective GetLevelObjective(int factoryID)
        {
            Objective objective = null;
            foreach (Objective obj in m_LevelObjectiveList)
            {
                if (obj.FactoryID == factoryID)
                {
                    objective = obj;
                    break;
                }
            }

            return objective;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Objective> LevelObjectives
        {
            get { return m_LevelObjectiveList.AsReadOnly(); }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<int> AvailableFactoryList
        {
            get { return m_AvailableFactoryList.AsReadOnly(); }
        }

        public string Description
        {
            // Built on each read from a localization key, so stage 3 looks up DESCRIPTION_STAGE_3.
            get { return Localization.Get("DESCRIPTION_STAGE_" + m_ID); }
        }

        public string Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }
    }
}
