/*
 * Profile container base for the items window.
 */
namespace BRINOLIO.UI.Mobile.Profile.Things
{
    public class ThingsScreenBase : ProfileContainer
    {
    }
}
