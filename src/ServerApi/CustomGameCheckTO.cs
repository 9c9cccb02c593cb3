/*
 * Pairs a room id with a customInvitedUserId string in one ModelTO.
 */
namespace BRINOLIO.ServerApi
{
    public class CustomGameCheckTO : ModelTO
    {
        public long roomId;
        public string customInvitedUserId;
    }
}
