/*
 * Holds one userId and does not derive from ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class SpectatorInviteTO
    {
        public long userId;
    }
}
