namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// What a figure on the spawn screen is.
    /// </summary>
    public enum PersonType
    {
        UNKNOWN,
        PERSON,
        MONSTER,
        SPECIAL_GUEST
    }
}
