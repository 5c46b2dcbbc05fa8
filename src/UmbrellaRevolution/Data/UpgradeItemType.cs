namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// Kinds of upgrade; definition.xml gives them by number.
    /// </summary>
    public enum UpgradeItemType
    {
        UNKNOWN,
        FACTORY,
        WEAPON
    }
}
