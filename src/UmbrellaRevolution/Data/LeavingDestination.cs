namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// The edge a leaving figure heads for; the first three are picked at random by number.
    /// </summary>
    public enum LeavingDestination
    {
        LEFT,
        RIGHT,
        DOWN,
        UNKNOWN
    }
}
