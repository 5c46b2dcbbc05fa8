namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// The bottom sub-screens. DEFAULT is the spawn screen, the one shown first.
    /// </summary>
    public enum SubsceneID
    {
        UNKNOWN,
        SPAWN,
        FACTORY,
        ITEM,
        INFO,
        TIMELINE,
        SETTING,
        DEFAULT = SPAWN
    }
}
