/*
 * Lists linked profiles, each with a userId, name, exp and rating. The nested ProfileTO is
 * distinct from the empty top-level ProfileTO.
 */
namespace BRINOLIO.ServerApi
{
    public class ProfileLinkResponseTO : ModelTO
    {
        public ProfileTO[] profiles;

        public class ProfileTO
        {
            public long userId;
            public string name;
            public int exp;
            public int rating;
        }
    }
}
