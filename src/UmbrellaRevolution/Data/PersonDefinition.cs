/*
 * Immutable pair of a definition id and a resource id, used as the base for MonsterDefinition and,
 * through it, SpecialGuestDefinition.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    public class PersonDefinition
    {
        private int m_DefinitionID;
        private int m_ResourceID;

        public PersonDefinition(int definitionID, int resourceID)
        {
            m_DefinitionID = definitionID;
            m_ResourceID = resourceID;
        }

        public int DefinitionID { get { return m_DefinitionID; } }

        public int ResourceID { get { return m_ResourceID; } }
    }
}
