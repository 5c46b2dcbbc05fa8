/*
 * A separate type for special guests that forwards all five constructor arguments unchanged to
 * MonsterDefinition and adds no members.
 */
namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// Currently, SpecialGuestDefinition is same as MonsterDefinition
    /// </summary>
    public class SpecialGuestDefinition : MonsterDefinition
    {
        public SpecialGuestDefinition(int definitionID, int resourceID, string name, float damageRatio, float rewardRatio) :
            base (definitionID, resourceID, name, damageRatio, rewardRatio)
        {
        }
    }
}
