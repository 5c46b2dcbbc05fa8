/*
 * Describes a factory upgrade item. The base UpgradeDefinition gets the shared fields with its
 * type fixed to FACTORY, and this class adds a target factory definition id and two multipliers.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    public class FactoryUpgradeItemDefinition : UpgradeDefinition
    {
        private int m_TargetFactoryDefinitionID;

        /// <summary>
        /// Comparable to
        /// FactoryDefinition.ProductionRateIncrementPerLevel
        /// </summary>
        private double m_ProductionUpgradeMultiplier;

        /// <summary>
        /// Kept as float, while the production multiplier is a double; both are stored unchanged.
        /// </summary>
        private float m_AutoFactoryIncreaseMultiplier;

        /// <summary>
        /// The argument order differs from the base constructor: levelRequirement comes after the
        /// multiplier here, and the type comes from this class, not from the caller.
        /// </summary>
        public FactoryUpgradeItemDefinition(int definitionID,
            string name, 
            double cost,            
            int prerequisiteUpgradeID,
            int targetFactoryDefinitionID, 
            double productionUpgradeMultiplier,
            int levelRequirement,
            float autoFactoryIncreaseMultiplier
            ): base(definitionID, UpgradeItemType.FACTORY, name, cost, prerequisiteUpgradeID, levelRequirement)
        {            
            m_TargetFactoryDefinitionID = targetFactoryDefinitionID;
            m_ProductionUpgradeMultiplier = productionUpgradeMultiplier;
            m_AutoFactoryIncreaseMultiplier = autoFactoryIncreaseMultiplier;
        }

        public int TargetFactoryDefinitionID
        {
            get { return m_TargetFactoryDefinitionID; }
        }

        public double ProductionUpgradeMultiplier
        {
            get { return m_ProductionUpgradeMultiplier; }
        }

        public float AutoFactoryIncreaseMultiplier
        {
            get { return m_AutoFactoryIncreaseMultiplier; }
        }
    }
}
