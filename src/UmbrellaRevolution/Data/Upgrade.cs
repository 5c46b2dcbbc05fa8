/*
 * Saved record for one upgrade: a fixed definition id and a settable lock flag.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// Represents saved upgrade
    /// </summary>
    public class Upgrade
    {
        private int m_DefinitionID;
        /// <summary>
        /// Starts locked, since Constants.DEFAULT_IS_UPGRADE_LOCKED is true, until a caller sets
        /// IsLocked.
        /// </summary>
        private bool m_IsLocked = Constants.DEFAULT_IS_UPGRADE_LOCKED;

        public Upgrade(int definitionID)
        {
            m_DefinitionID = definitionID;
        }

        public int DefinitionID { get { return m_DefinitionID; } }

        public bool IsLocked
        {
            get { return m_IsLocked; }
            set { m_IsLocked = value; }
        }
    }
}
