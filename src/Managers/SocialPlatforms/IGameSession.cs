/*
 * Describes a multiplayer game session: its id, owning profile and players, plus a custom-data
 * string and a typed GameSession.CustomData written with SetData and read with GetData.
 */
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace BRINOLIO.Managers.SocialPlatforms {
    public interface IGameSession {

        string id { get; }

        string customData { get; }

        IProfile owner { get; }

        IUserProfile[] players { get; }

        void SetData(GameSession.CustomData data);

        GameSession.CustomData GetData();

    } // IGameSession

}
