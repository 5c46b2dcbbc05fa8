namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// A factory's state for the player; a new factory is HIDDEN. Saved by number.
    /// </summary>
    public enum FactoryState
    {
        HIDDEN,
        LOCKED,
        OPERATIONAL,
        UNKNOWN
    }
}
