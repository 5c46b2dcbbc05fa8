namespace Calnevan.Ui
{
    /// <summary>
    /// A modal's lifecycle: HIDDEN until shown, SHOW while shown, HIDE while its hide effect runs.
    /// </summary>
    public enum DisplayState
    {
        HIDDEN,
        SHOW,
        HIDE
    }
}
