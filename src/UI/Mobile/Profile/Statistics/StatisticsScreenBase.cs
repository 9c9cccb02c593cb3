/*
 * Profile container base for the statistics window.
 */
namespace BRINOLIO.UI.Mobile.Profile.Statistics
{
    public class StatisticsScreenBase : ProfileContainer
    {
    }
}
