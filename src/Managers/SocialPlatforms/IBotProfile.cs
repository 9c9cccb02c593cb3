/*
 * Describes a bot player: a profile that also satisfies Unity's IUserProfile and adds an AI
 * complexity setting.
 */
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.SocialPlatforms;
using BRINOLIO.ServerApi;
using BRINOLIO.UI;
using BRINOLIO.User;
using BRINOLIO.UI.Components;
using BRINOLIO.Database;
namespace BRINOLIO.Managers.SocialPlatforms {
    public interface IBotProfile : IProfile, IUserProfile {

        AIComplexity aiComplexity { get; }

    }

}
