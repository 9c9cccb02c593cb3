namespace BRINOLIO.UI.Mobile.FirstScreen {
    /// <summary>
    /// Base type that places the first-run screen inside the mobile container hierarchy.
    /// </summary>
    public class FirstScreenScreenBase : MobileContainer {}
}
