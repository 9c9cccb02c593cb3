/*
 * Contract for a social platform backend that extends Unity's ISocialPlatform with device
 * identity, recording and broadcasting, local push notifications, multiplayer game sessions,
 * invites, avatar caching and local profiles. A server ProfileResponseTO is stored with
 * SetLocalProfile and read back by index through GetLocalProfile. GetLocalProfileForEdit returns
 * the same kind of entry as the concrete LocalProfile type. Boolean properties such as
 * guestLoginOnFail, required and fallbackToEmailPassword expose per-platform behaviour switches.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.ServerApi;
using BRINOLIO.UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;
using BRINOLIO.User;

namespace BRINOLIO.Managers.SocialPlatforms {

    public interface IPlatform : ISocialPlatform {

        int platformIndex { get; }

        bool offlineMode { get; }
        
        BaseSocialPlatform.PlatformConfigBase config { get; }
        
        bool nameSaveByDefault { get; }
        bool nameSaveByDefaultSilent { get; }
        bool guestLoginOnFail { get; }
        bool required { get; }
        bool canChangePlayer { get; }
        bool showCustomInviteUI { get; }
        bool fallbackToEmailPassword { get; }

        string GetDeviceID();

        bool IsReadyForRecording();
        bool IsRecordingPreviewAvailable();

        bool IsReadyForBroadcasting();
        bool IsRecording();
        bool IsBroadcasting();

        /// <summary>
        /// Starting and stopping a recording report success as a bool, unlike StartBroadcasting and
        /// StopBroadcasting, which return nothing.
        /// </summary>
        bool StartRecording(RecordingParameters parameters);
        bool StopRecording();

        bool ShowRecordingPreview();

        bool DiscardLastRecord();

        // Broadcasting
        void StartBroadcasting(BroadcastingParameters parameters);
        void StopBroadcasting();
        
        void ClearAllLocalPushNotifications();
        /// <summary>
        /// secondsFromNow counts from the moment of the call. The header and body are passed as
        /// localization keys, not as finished text.
        /// </summary>
        void RegisterLocalPushNotification(int secondsFromNow, LocalizationKey keyHeader, LocalizationKey keyBody);

        #region Multiplayer

        // Get game session id
        string GetCurrentGameSessionId();
        IGameSession GetCurrentGameSession();
        void EndCurrentGameSession();
        void EndAllGameSessions();

        // Game Session invitation
        // Load a session
        void LoadSession(string sessionId, System.Action<bool, IGameSession> callback);

        // Returns a list we have been invited to
        void GetActiveGameSessions(System.Action<bool, string[], string[]> callback);

        // Returns the person we invited
        void ShowInviteUI(string sessionId, System.Action<bool, IProfile> callback, string customMessageText = null, Texture2D customMessageImage = null);

        // Create a new game session
        void BeginGameSession(GameSession.CustomData customData, System.Action<bool, string> callback);

        // End existing game session
        void EndGameSession(string sessionId);
        /// <summary>
        /// This overload ends a session by its numeric room id instead of the string session id
        /// taken by the other overload.
        /// </summary>
        void EndGameSession(long roomId);

        /// <summary>
        /// The callback is optional and defaults to null, so a caller may trigger the check without
        /// waiting for its bool result.
        /// </summary>
        void CheckSessions(System.Action<bool> callback = null);
        
        #endregion
        
        // Social API

        bool IsReady();
        void SetOfflineMode(bool state);
        Texture2D GetAvatar(string userId);
        Texture2D GetAvatar(int avatarIndex, string userId);
        
        // Add custom list of non-platform friends
        void AddOtherFriends(List<IProfile> list);
        // Clear it
        void ClearOtherFriends();

        // Set local profile
        void SetLocalProfile(ProfileResponseTO data);

        /// <summary>
        /// Index 0 is the default, which selects the first local profile when a platform holds
        /// several; GetLocalProfiles returns them all as a list.
        /// </summary>
        LocalProfile GetLocalProfileForEdit(int index = 0);
        ILocalProfile GetLocalProfile(int index = 0);
        List<ILocalProfile> GetLocalProfiles();

        void Invite(IProfile profile, string userData = null);
        bool IsInvited(IProfile profile);
        bool CanBeInvited(IProfile profile);
        void DropInvite(IProfile profile);
        /// <summary>
        /// The arrays are parallel: each user id pairs with the avatar at the same index.
        /// </summary>
        void AddAvatarsToCache(string[] userIDs, Texture2D[] avatars);
        void AddAvatarToCache(string userID, Texture2D avatar);
        void Update();
        void SetupPlatformId(UserInfoSocialBaseTO data);
    }
}
