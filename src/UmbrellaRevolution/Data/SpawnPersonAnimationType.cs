namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// How a figure comes onto the spawn screen.
    /// </summary>
    public enum SpawnPersonAnimationType
    {
        INIT_SCENE,
        PERSON_REENTER,
        CLICK_SPAWN,
        AUTO_SPAWN
    }
}
