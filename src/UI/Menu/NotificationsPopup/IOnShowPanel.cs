namespace BRINOLIO.UI.Menu.NotificationsPopup {

    /// <summary>
    /// Manual event kind sent by the notifications popup when its panel opens; components tell it
    /// apart with an is-check in OnManualEvent.
    /// </summary>
    public interface IOnShowPanel { }

}
