/*
 * Weapon upgrade definition that passes the shared fields to UpgradeDefinition with type WEAPON
 * and adds a slot count.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    public class WeaponUpgradeDefinition : UpgradeDefinition
    {
        private int m_NumberOfSlots;

        /// <summary>
        /// The parameter order puts numberOfSlots before levelRequirement, unlike the base
        /// constructor.
        /// </summary>
        public WeaponUpgradeDefinition(int definitionID,
            string name,
            double cost,
            int prerequisiteUpgradeID,
            int numberOfSlots,
            int levelRequirement
            )
            : base(definitionID, UpgradeItemType.WEAPON, name, cost, prerequisiteUpgradeID, levelRequirement)
        {
            m_NumberOfSlots = numberOfSlots;
        }

        public int NumberOfSlots
        {
            get { return m_NumberOfSlots; }
        }
    }
}
