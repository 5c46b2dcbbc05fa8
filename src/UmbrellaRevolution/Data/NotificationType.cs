namespace Calnevan.UmbrellaRevolution.Data
{
    /// <summary>
    /// Ids of the local notifications.
    /// </summary>
    public enum NotificationType
    {
        NOTIFICATION_USE_ALL_CAKE = Constants.NOTIFICATION_ID_USE_ALL_CAKE
    }
}
