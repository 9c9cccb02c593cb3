/*
 * Extends a profile with what only the local player has: unlocked avatars and borders, user flags,
 * test variant, binary data, resources, chests, shop and energy state. Buying a hero reports its
 * result through success and failure callbacks.
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using BRINOLIO.ServerApi;
using BRINOLIO.Database;
using BRINOLIO.Gameplay;
using BRINOLIO.Managers;
using BRINOLIO.UI;
using BRINOLIO.User;
using BRINOLIO.UI.Other;
namespace BRINOLIO.Managers.SocialPlatforms {
    public interface ILocalProfile : IProfile, ILocalUser {
        
        int[] availableAvatars { get; }
        int[] availableAvatarBorders { get; }
        bool nameIsDefault { get; }
        UserFlags flags { get; }
        TestVariant testVariant { get; }
        
        IBinData binData { get; }

        CostResources resources { get; }
        IProfileChests chests { get; }
        IProfileShop shop { get; }

        int energy { get; }
        int maxEnergy { get; }
        float energySec { get; }
        int energyChargeTime { get; }
        
        /// <summary>
        /// Only onSuccess is required, and a caller that omits onFail passes null, so an
        /// implementation cannot assume a failure handler exists.
        /// </summary>
        void BuyHero(HeroInfo info, Action onSuccess, Action<Error> onFail = null);
        
        bool HasFlag(UserFlags flag);

    } // ILocalProfile

}
