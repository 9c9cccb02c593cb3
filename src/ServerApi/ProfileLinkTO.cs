/*
 * Holds a uid, a duid and a numeric userId as three fields.
 */
namespace BRINOLIO.ServerApi
{
    using UnityEngine;

    public class ProfileLinkTO : ModelTO
    {
        public string uid;
        public long userId;
        public string duid;
    }
}
