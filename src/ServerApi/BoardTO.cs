/*
 * Leaderboard data: shared user-profile base classes, and a board with winner, attacker and
 * defender plus two score lists. It also holds a helper that prefers the local profile's name.
 */
using BRINOLIO.Managers.SocialPlatforms;
using System;
using System.Collections.Generic;

namespace BRINOLIO.ServerApi
{
    public class UserInfoBaseTO : ModelTO
    {
        public long userId;

        public string name;

        public int exp;

        public int leagueIndex;
        public int leaguePlace;
        public int leagueRating;

        public int bestLeagueIndex;
        public int bestLeaguePlace;
        public int bestLeagueRating;
    }

    public class UserInfoSocialBaseTO : UserInfoBaseTO
    {
        public string platformId;
        public string steamId;
        public string appleId;
        public string androidId;
        public string facebookId;

        public int avatarIndex;
        public int avatarBorderIndex;
    }

    public class BoardTO : ModelTO
    {
        [Serializable]
        public class UserScore : UserInfoSocialBaseTO
        {
            public int position;

            public int score;
            public int games;
            public int wins;
            public int defeats;
        }

        public UserInfoBaseTO winner;
        public UserInfoBaseTO attacker;
        public UserInfoBaseTO defender;

        public List<UserScore> list;
        public List<UserScore> myList;
    }

    public static class BoardUtils
    {
        /// <summary>
        /// Returns the local profile's userName when the entry's userId equals the local
        /// serverUserId, so the player sees their current name instead of the board's copy; other
        /// entries keep their own name.
        /// </summary>
        public static string GetName(this BoardTO.UserScore userInfo)
        {
            var profile = BRINOLIO.Managers.SocialUtils.GetActive().GetLocalProfile(0);
            if (userInfo.userId == profile.serverUserId)
            {
                return profile.userName;
            }

            return userInfo.name;
        }
    }
}
