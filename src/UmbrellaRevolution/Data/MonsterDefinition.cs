/*
 * Extends PersonDefinition's two ids with a name and with damage and reward ratios, all fixed at
 * construction and exposed read-only.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    public class MonsterDefinition : PersonDefinition
    {
        private string m_Name;
        private float m_DamageRatio;
        private float m_RewardRatio;

        /// <summary>
        /// The ids go to the base constructor; the three remaining values are stored unchanged,
        /// with no range check on the ratios.
        /// </summary>
        public MonsterDefinition(int definitionID, int resourceID, string name, float damageRatio, float rewardRatio) :
            base(definitionID, resourceID)
        {
            m_Name = name;
            m_DamageRatio = damageRatio;
            m_RewardRatio = rewardRatio;            
        }

        public string Name
        {
            get { return m_Name; }
        }

        public float DamageRatio
        {
            get { return m_DamageRatio; }
        }

        public float RewardRatio
        {
            get { return m_RewardRatio; }
        }
    }
}
