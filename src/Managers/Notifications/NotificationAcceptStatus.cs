namespace BRINOLIO.Managers.Notifications {
    /// <summary>
    /// Answer state of a request: None or NotAccept while unanswered, then Accepted or Declined.
    /// </summary>
    public enum NotificationAcceptStatus {
        None,
        NotAccept,
        Accepted,
        Declined,
    }
}
