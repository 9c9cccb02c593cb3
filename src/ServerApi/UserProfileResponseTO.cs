/*
 * Carries a subset of ProfileResponseTO's fields on the same base type, reusing its HeroClientTO
 * and StatisticTO types.
 */
namespace BRINOLIO.ServerApi
{
    using System.Collections.Generic;

    public class UserProfileResponseTO : UserInfoSocialBaseTO
    {
        public int heroClientId;
        public List<ProfileResponseTO.HeroClientTO> heroes;
        public ProfileResponseTO.StatisticTO stat;
        public ThingsTO things;
        public ProfileSocialsTO socials;
    }
}
