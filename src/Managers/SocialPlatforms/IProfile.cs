/*
 * Contract for any player profile, extending Unity's IUserProfile with avatar, level and
 * experience, current and best league standing, skins, friend-list membership, heroes, statistics,
 * things and socials. Change notification is keyed by CallbackEventType. Listeners register with
 * AddCallback and unregister with RemoveCallback, RaiseCallback names the event type to fire, and
 * each callback receives the profile itself.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.ServerApi;
using Steamworks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using BRINOLIO.Database;
namespace BRINOLIO.Managers.SocialPlatforms {

    public interface IProfile : IUserProfile {

        int avatarIndex { get; }
        int avatarBorderIndex { get; }

        long serverUserId { get; }
        
        int level { get; }
        int experience { get; }
        /// <summary>
        /// experiencePreviousValue and leaguePreviousIndex keep an earlier value beside the current
        /// one, so both the old and new values can be read.
        /// </summary>
        int experiencePreviousValue { get; }
        
        int leagueIndex { get; }
        int leaguePreviousIndex { get; }
        int leaguePlace { get; }
        int leagueRating { get; }

        int bestLeagueIndex { get; }
        int bestLeaguePlace { get; }
        int bestLeagueRating { get; }

        int skinIndex { get; }
        int skinBuildingIndex { get; }
        
        FriendsListType listType { get; }

        /// <summary>
        /// The direction of the friendship as a FriendConnection, with isFriendToMe and
        /// isMeToFriend giving each direction as a separate boolean.
        /// </summary>
        FriendConnection friendConnectionType { get; }
        bool isFriendToMe { get; }
        bool isMeToFriend { get; }
        
        int heroClientId { get; }
        
        List<ProfileHero> heroes { get; }
        
        ProfileStatistic stat { get; }

        ProfileThings things { get; }

        ProfileSocials socials { get; }
        
        Dictionary<int, Texture2D> GetAvatars();
        
        void AddCallback(CallbackEventType eventType, Action<IProfile> callback);
        void RemoveCallback(CallbackEventType eventType, Action<IProfile> callback);
        void RaiseCallback(CallbackEventType eventType);

        /// <summary>
        /// Skin indices can be looked up for any hero client id, in addition to skinIndex and
        /// skinBuildingIndex.
        /// </summary>
        int GetSkinIndex(int heroClientId);
        int GetSkinBuildingIndex(int heroClientId);
        
        /// <summary>
        /// Three overloads look up a hero entry: with no argument, by HeroInfo, or by hero id.
        /// </summary>
        ProfileHero GetHeroItem();
        ProfileHero GetHeroItem(HeroInfo info);
        ProfileHero GetHeroItem(int heroId);
        HeroInfo GetHeroInfo();
        int GetHeroesUpgradeAvailableCount();
        int GetHeroesOpenedCount();

        /// <summary>
        /// These take a FriendsListType, whose values are single bits from Common 0x01 to Bots
        /// 0x80.
        /// </summary>
        void RemoveFromFriendList(FriendsListType listType);
        void AddToFriendList(FriendsListType listType);
        bool IsInList(FriendsListType listType);
        bool IsNotInList(FriendsListType listType);

        bool IsReadyToPlay();

    } // IProfile

}
