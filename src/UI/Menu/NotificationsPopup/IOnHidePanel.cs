namespace BRINOLIO.UI.Menu.NotificationsPopup {

    /// <summary>
    /// Manual event kind sent by the notifications popup when its panel closes.
    /// </summary>
    public interface IOnHidePanel { }

}
