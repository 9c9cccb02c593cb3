/*
 * Profile container base for the replays window.
 */
namespace BRINOLIO.UI.Mobile.Profile.Replays
{
    public class ReplaysScreenBase : ProfileContainer
    {
    }
}
