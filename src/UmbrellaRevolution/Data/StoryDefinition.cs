/*
 * Story entry with a fixed id and a settable title, description, date and stage id; the strings
 * start empty and StageID starts at 0.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    public class StoryDefinition
    {
        private string m_Date = string.Empty;
        private string m_Description = string.Empty;
        private int m_ID;
        private int m_StageID;
        private string m_Title = string.Empty;

        /// <summary>
        /// Only the id is set here; StageDefinition.AddStory then fills Date and Description but
        /// not Title or StageID.
        /// </summary>
        public StoryDefinition(int id)
        {
            m_ID = id;
        }

        public int ID
        {
            get { return m_ID; }
        }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public string Date
        {
            get { return m_Date; }
            set { m_Date = value; }
        }

        public int StageID
        {
            get { return m_StageID; }
            set { m_StageID = value; }
        }
    }
}
