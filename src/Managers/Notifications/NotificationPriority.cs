namespace BRINOLIO.Managers.Notifications {
    /// <summary>
    /// How a notification is shown: Warning ones pop up in the receiver's list, Default ones (the
    /// server's console actions) are only run, HIGHT is a notification's own default.
    /// </summary>
    public enum NotificationPriority {
        Default,
        Warning,
        HIGHT,
    }
}
