/*
 * Game Center side of the social layer. AppleSocialPlatform signs the player in through its own
 * GameCenterPlatform, copies identity, friends and avatar into the local profile, then
 * authenticates with the game server and may offer a profile merge when ids differ. The
 * game-session methods wrap UnityGameSession and store session data as JSON from
 * GameSession.CustomData; all of them except ShowInviteUI check config.gameSessionSupported, which
 * this config sets to false, so they report failure or do nothing. Recording and broadcasting pass
 * straight to ReplayKit, showing and hiding a camera preview around them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using BRINOLIO.iOS.ReplayKit;
using UnityEngine.iOS.GameKit;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;

namespace BRINOLIO.Managers.SocialPlatforms
{
    /// <summary>
    /// Options for ReplayKit capture; cameraRect is passed as x, y, width and height to
    /// ShowCameraPreviewAt when the camera is enabled.
    /// </summary>
    public class RecordingParameters : IRecordingParameters
    {
        public bool enableMicrophone;
        public bool enableCamera;
        public Rect cameraRect;
    }

    public class BroadcastingParameters : RecordingParameters
    {
        /// <summary>
        /// Called with ReplayKit's start result and error text after the broadcast start attempt,
        /// once the camera preview has been tried.
        /// </summary>
        public Action<bool, string> onStart;
    }

    /// <summary>
    /// Session snapshot built by LoadSession; customData holds the JSON text that SetData writes
    /// and GetData parses back.
    /// </summary>
    public class GameSession : IGameSession
    {
        public string id { get; set; }
        public string customData { get; set; }
        public IProfile owner { get; set; }
        public IUserProfile[] players { get; set; }

        /// <summary>
        /// Payload serialized into a session's custom data when BeginGameSession creates the
        /// session.
        /// </summary>
        public class CustomData
        {
            public long roomId;
            public long senderId;
            public string senderName;
        }

        public void SetData(CustomData data)
        {
            customData = JSON.Serialize(data);
        }

        public CustomData GetData()
        {
            return JSON.Deserialize<CustomData>(customData);
        }
    }

    public class AppleSocialPlatform : BaseSocialPlatform
    {
        /// <summary>
        /// The same settings as the Android config plus push notification support;
        /// gameSessionSupported being false turns the session methods below into immediate failures
        /// or no-ops.
        /// </summary>
        public class PlatformConfig : BaseSocialPlatform.PlatformConfigBase
        {
            public override bool canChangePlayer { get { return false; } }
            public override bool nameSaveByDefault { get { return false; } }
            public override bool nameSaveByDefaultSilent { get { return false; } }
            public override bool guestLoginOnFail { get { return true; } }
            public override bool required { get { return false; } }
            public override bool fallbackToEmailPassword { get { return false; } }
            public override bool gameSessionSupported { get { return false; } }
            public override float authTimeout { get { return 10f; } }
            public override bool settingsShowLanguage { get { return true; } }
            public override bool pushNotificationsSupported { get { return true; } }
        }

        private PlatformConfig _config = new PlatformConfig();

        /// <summary>
        /// Unity's Game Center platform, used directly for sign-in, friends and user lookups while
        /// this class is the active Social platform; it is also the tween target for the sign-in
        /// timeout.
        /// </summary>
        private GameCenterPlatform gameCenterPlatform = new GameCenterPlatform();

        public override BaseSocialPlatform.PlatformConfigBase config { get { return _config; } }

        public override int platformIndex { get { return -1; } }

        /// <summary>
        /// The platform id comes from the appleId field.
        /// </summary>
        public override void SetupPlatformId(ServerApi.UserInfoSocialBaseTO data)
        {
            data.platformId = data.appleId;
        }

        public override void EndAllGameSessions()
        {
            if (config.gameSessionSupported)
            {
                UnityGameSession.RemoveAllSessions();
            }
        }

        public override void LoadSession(string sessionId, Action<bool, IGameSession> callback)
        {
            if (config.gameSessionSupported)
            {
                // The loaded session's title is kept as its custom data, and the owner string
                // serves as both the id and the name of the owner profile.
                UnityGameSession.LoadSession(sessionId, (success, sessId, title, playerIds, playerNames, owner, maxConnected) =>
                {
                    if (!success)
                    {
                        callback(false, null);
                        return;
                    }

                    var ownerInfo = new Profile();
                    ownerInfo.SetUserID(owner);
                    ownerInfo.SetUserName(owner);

                    // playerNames is read with playerIds' bounds, so it must have at least as many
                    // entries as playerIds.
                    var users = new Profile[playerIds.Length];
                    for (int i = 0, imax = playerIds.Length; i < imax; i++)
                    {
                        users[i] = new Profile();
                        users[i].SetUserID(playerIds[i]);
                        users[i].SetUserName(playerNames[i]);
                    }

                    var session = new GameSession
                    {
                        id = sessionId,
                        customData = title,
                        owner = ownerInfo,
                        players = users
                    };

                    // The loaded session becomes the current one before the caller hears of it.
                    SetCurrentGameSession(session);
                    callback(success, session);
                });
            }
            else
            {
                callback(false, null);
            }
        }

        /// <summary>
        /// Session ids and titles come back as parallel arrays; both are null when sessions are
        /// unsupported.
        /// </summary>
        public override void GetActiveGameSessions(Action<bool, string[], string[]> callback)
        {
            if (config.gameSessionSupported)
            {
                UnityGameSession.LoadSessions(
                    (success, sessionIds, titles) =>
                    {
                        callback(success, sessionIds, titles);
                    });
            }
            else
            {
                callback(false, null, null);
            }
        }

        public override void ShowInviteUI(string sessionId, Action<bool, IProfile> callback, string customMessageText = null, Texture2D customMessageImage = null)
        {
            // No config check is made here. The optional image travels as a Base64-encoded PNG,
            // and the sharing URL is fetched before the invite is sent.
            string base64Image = null;
            if (customMessageImage != null)
            {
                base64Image = Convert.ToBase64String(customMessageImage.EncodeToPNG());
            }

            UnityGameSession.GetCurrentGameSessionSharingUrl((result, url) =>
            {
                if (result)
                {
                    // For url u and text Join, the message becomes u, a line break, then Join; a
                    // null text leaves u followed by a line break.
                    customMessageText = string.Format("{0}\n{1}", url, customMessageText);

                    UnityGameSession.InviteToCurrentGameSession(customMessageText, base64Image, (success, recipients) =>
                    {
                        // The profile passed back is built from the session id, which serves as
                        // both its id and its name.
                        var profile = new Profile();
                        profile.SetUserID(sessionId);
                        profile.SetUserName(sessionId);

                        callback(success, profile);
                    });
                }
                else
                {
                    callback(false, null);
                }
            });
        }

        public override void BeginGameSession(GameSession.CustomData customData, Action<bool, string> callback)
        {
            if (config.gameSessionSupported)
            {
                var json = JSON.Serialize(customData);

                // On success the returned content is the new session id, which is loaded and made
                // current before the caller receives it; on failure content is passed to the
                // caller unchanged.
                UnityGameSession.CreateGameSession(json, 4, (success, content) =>
                {
                    if (success)
                    {
                        var sessionId = content;
                        LoadSession(sessionId, (result, session) =>
                        {
                            SetCurrentGameSession(session);
                            callback(result, sessionId);
                        });
                    }
                    else
                    {
                        callback(success, content);
                    }
                });
            }
            else
            {
                callback(false, null);
            }
        }

        /// <summary>
        /// The current session is cleared before it is removed from UnityGameSession.
        /// </summary>
        public override void EndGameSession(string sessionId)
        {
            if (config.gameSessionSupported)
            {
                SetCurrentGameSession(null);
                UnityGameSession.RemoveSession(sessionId);
            }
        }

        public override void Invite(IProfile profile, string userData = null)
        {
            base.Invite(profile, userData);
        }

        public override bool IsInvited(IProfile profile)
        {
            return base.IsInvited(profile);
        }

        public override void DropInvite(IProfile profile)
        {
            base.DropInvite(profile);
        }

        /// <summary>
        /// Friends from other sources are gathered under the Apple friends list type.
        /// </summary>
        public override void AddOtherFriends(List<IProfile> list)
        {
            AddOtherFriends(FriendsListType.Apple, list);
        }

        /// <summary>
        /// The loaded friends are stored locally first, then their ids are pushed to the server;
        /// the callback runs when the push replies.
        /// </summary>
        public override void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            // Friends are read from gameCenterPlatform.localUser, not from the passed user, which
            // only serves as the LocalProfile they are stored in.
            var userInfo = user as LocalProfile;

            ((ISocialPlatform)gameCenterPlatform).LoadFriends(gameCenterPlatform.localUser, (result) =>
            {
                if (result)
                {
                    userInfo.SetFriends(gameCenterPlatform.localUser.friends);
                    FriendsManager.Push(userInfo.GetFriendsArrayIDs(), FriendsListType.Apple, (resp) =>
                    {
                        if (callback != null) callback(result);
                    });
                }
                else if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Forwards lookups to Game Center unchanged.
        /// </summary>
        public override void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            ((ISocialPlatform)gameCenterPlatform).LoadUsers(userIDs, callback);
        }

        public override void Authenticate(ILocalUser user, Action<bool> callbackResult)
        {
            var userInfo = user as LocalProfile;

            // In offline mode Game Center is skipped entirely: the profile is marked
            // unauthenticated, yet the caller receives true.
            TrySetDefaultLanguage();
            if (offlineMode)
            {
                userInfo.SetAuthenticated(false);
                if (callbackResult != null) callbackResult(true);
                return;
            }

            // A negative authTimeout disables the timer. Otherwise any earlier timer on
            // gameCenterPlatform is removed and a new one fires after authTimeout seconds. The
            // timer lambda captures the callbackResult parameter itself, so whichever comes first,
            // timeout or Game Center reply, nulls it and the other finds nothing to call.
            if (this.authTimeout >= 0f)
            {
                TweenerGlobal.instance.removeTweens(this.gameCenterPlatform);
                TweenerGlobal.instance.addTween(this.gameCenterPlatform, this.authTimeout, 0f, 0f).onComplete(delegate
                {
                    if (callbackResult != null)
                    {
                        Debug.Log("GameCenter auth failed by timeout: " + this.authTimeout);
                        callbackResult(false);
                    }
                    callbackResult = null;
                });
            }

            ((ISocialPlatform)gameCenterPlatform).Authenticate(gameCenterPlatform.localUser, (result) =>
            {
                if (result)
                {
                    // Taking and clearing the shared callback here stops the timeout from
                    // reporting false after a success.
                    var callback = callbackResult;
                    callbackResult = null;

                    // Read before the profile fields below change, so it can be compared with the
                    // id Game Center now reports.
                    var lastGameCenterId = SocialUtils.GetActive().GetLocalProfile().id;

                    var info = gameCenterPlatform.localUser;
                    var gameCenterId = info.id;
                    userInfo.SetFriends(info.friends);
                    userInfo.SetUnderage(info.underage);
                    userInfo.SetUserID(gameCenterId);
                    userInfo.SetPlatformAvatar(this, info.image);
                    userInfo.SetAuthenticated(info.authenticated);

                    Debug.Log(string.Format("GameCenter auth result true: {0}, {1}", userInfo.id, userInfo.userName));

                    // When the timeout has already answered, there is no caller to tell: server
                    // sign-in is skipped, and only a changed Game Center id triggers a link
                    // attempt.
                    if (callback == null)
                    {
                        if (lastGameCenterId != gameCenterId)
                        {
                            TryToLink(gameCenterId, () =>
                            {
                                Debug.Log("No-Link");
                            });
                        }
                        return;
                    }

                    // Signs in to the game server with the Game Center id. A new account takes the
                    // Game Center display name, and the profile is marked authenticated on any
                    // successful reply.
                    NetworkManager.AuthApple(userInfo.id, response =>
                    {
                        if (!response.WithError())
                        {
                            if (response.data.isNew)
                            {
                                userInfo.SetUserName(info.userName);
                            }
                            userInfo.SetAuthenticated(true);
                            // The server's stored Game Center id differs from the one just signed
                            // in, so a link is attempted before the caller is answered.
                            if (response.data.gameCenterId != userInfo.id)
                            {
                                Debug.Log(response.data.gameCenterId + " != " + userInfo.id);

                                // TryToLink invokes this only when no merge is offered; when it
                                // queues a merge notification instead, the caller's callback is
                                // not called from here.
                                TryToLink(userInfo.id, () =>
                                {
                                    Debug.Log("No-Link");
                                    if (callback != null) callback(true);
                                    callback = null;
                                });
                            }
                            else
                            {
                                if (callback != null) callback(true);
                                callback = null;
                            }
                        }
                        else
                        {
                            // A server that is unavailable or rejects the request switches the
                            // game into offline mode, with automatic offline checks turned off,
                            // and still reports success; any other error reports failure.
                            if (response.error.code == ErrorCode.NOT_AVAILABLE ||
                                response.error.code == ErrorCode.BAD_REQUEST)
                            {
                                Debug.Log("Auth offline");
                                OfflineManager.TurnOffOfflineModeCheck();
                                OfflineManager.SetOfflineMode(true);
                                userInfo.SetAuthenticated(false);
                                if (callback != null) callback(true);
                                callback = null;
                            }
                            else
                            {
                                Debug.LogWarning("Auth Error");
                                if (callback != null) callback(false);
                                callback = null;
                            }
                        }
                    });
                }
                else
                {
                    // Game Center refused the sign-in: failure is reported unless the timeout has
                    // already done so.
                    Debug.Log("GameCenter auth result false: " + user.id);
                    if (callbackResult != null) callbackResult(false);
                    callbackResult = null;
                }
            });
        }

        /// <summary>
        /// Returns null, so TryToLink sends a null device id whenever this platform is the active
        /// one.
        /// </summary>
        public override string GetDeviceID()
        {
            return null;
        }

        private void TryToLink(string gameCenterId, Action callback)
        {
            // Asks the server to link the Game Center id with the active platform's device id. The
            // first returned profile whose userId differs from the local server user id is offered
            // as a merge, through a warning notification that carries the whole response, that
            // profile's index and the Game Center id; for profiles [self, other] the index is 1.
            // If no such profile exists, the profiles array is null or the request fails, the
            // callback runs instead.
            NetworkManager.LinkGameCenter(gameCenterId, SocialUtils.GetDeviceID(), linkResult =>
            {
                if (!linkResult.WithError())
                {
                    if (linkResult.data.profiles != null)
                    {
                        Debug.Log("Profiles Count: " + linkResult.data.profiles.Length);
                        var profileIndex = 0;
                        var serverUserId = SocialUtils.GetActive().GetLocalProfile().serverUserId;
                        ProfileLinkResponseTO.ProfileTO serverProfile = null;
                        for (int i = 0; i < linkResult.data.profiles.Length; i++)
                        {
                            if (linkResult.data.profiles[i].userId != serverUserId)
                            {
                                serverProfile = linkResult.data.profiles[i];
                                profileIndex = i;
                                break;
                            }
                        }

                        if (serverProfile != null)
                        {
                            var notification = new NotificationProfileMerge();
                            notification.id = NotificationsManager.GetNextId();
                            notification.data = linkResult.data;
                            notification.profileIndex = profileIndex;
                            notification.socialId = gameCenterId;

                            notification.subject = "Profile|Merge|Subject";
                            notification.body = "Profile|Merge|Body";
                            notification.isNew = true;
                            notification.priority = NotificationPriority.Warning;
                            notification.status = NotificationAcceptStatus.None;

                            NotificationsManager.AddNew(notification);
                        }
                        else
                        {
                            callback();
                        }
                    }
                    else
                    {
                        callback();
                    }
                }
                else
                {
                    callback();
                }
            });
        }

        public override bool IsReadyForRecording()
        {
            bool result = true;
            // Recording needs only the general ReplayKit API.
            return ReplayKit.APIAvailable == result;
        }

        public override bool IsReadyForBroadcasting()
        {
            bool result = true;
            // == binds tighter than &&, so this needs both the general API and the broadcasting
            // API to be available.
            return ReplayKit.APIAvailable && ReplayKit.broadcastingAPIAvailable == result;
        }

        public override bool IsRecordingPreviewAvailable()
        {
            bool result = true;
            return ReplayKit.recordingAvailable == result;
        }

        public override bool IsRecording()
        {
            return ReplayKit.isRecording;
        }

        public override bool IsBroadcasting()
        {
            return ReplayKit.isBroadcasting;
        }

        /// <summary>
        /// The camera preview is placed at cameraRect only when recording actually started with the
        /// camera on; the preview call's result does not affect the return value.
        /// </summary>
        public override bool StartRecording(RecordingParameters parameters)
        {
            bool result = ReplayKit.StartRecording(parameters.enableMicrophone, parameters.enableCamera);
            if (result && parameters.enableCamera)
            {
                ReplayKit.ShowCameraPreviewAt(
                    parameters.cameraRect.x, parameters.cameraRect.y,
                    parameters.cameraRect.width, parameters.cameraRect.height);
            }
            return result;
        }

        public override bool StopRecording()
        {
            // The preview is hidden before stopping, whether or not one was shown.
            ReplayKit.HideCameraPreview();
            return ReplayKit.StopRecording();
        }

        public override bool ShowRecordingPreview()
        {
            return ReplayKit.Preview();
        }

        public override bool DiscardLastRecord()
        {
            return ReplayKit.Discard();
        }

        public override void StartBroadcasting(BroadcastingParameters parameters)
        {
            // The camera preview is attempted when the start callback arrives, whatever the start
            // result, and a failed preview is only logged; onStart runs after that.
            ReplayKit.StartBroadcasting((result, err) =>
            {
                Debug.Log(string.Format("StartBroadcasting Result: {0}, {1}", result, err));
                if (parameters.enableCamera && !ReplayKit.ShowCameraPreviewAt(
                    parameters.cameraRect.x, parameters.cameraRect.y,
                    parameters.cameraRect.width, parameters.cameraRect.height))
                {
                    Debug.LogError("ShowCameraPreviewAt failed: " + ReplayKit.lastError);
                }
                if (parameters.onStart != null)
                {
                    parameters.onStart(result, err);
                }
            }, parameters.enableMicrophone, parameters.enableCamera);
        }

        public override void StopBroadcasting()
        {
            ReplayKit.StopBroadcasting();
            ReplayKit.HideCameraPreview();
        }
    }
}
