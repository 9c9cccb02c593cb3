/*
 * Wraps a list of items, each pairing an integer networkId with an account string.
 */
namespace BRINOLIO.ServerApi
{
    using System.Collections.Generic;

    public class ProfileSocialsItemTO : ModelTO
    {
        public int networkId;
        public string account;
    }

    public class ProfileSocialsTO : ModelTO
    {
        public List<ProfileSocialsItemTO> items;
    }
}
