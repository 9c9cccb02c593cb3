/*
 * Provides the shared state and fallback behaviour for social-platform backends. It keeps a single
 * local profile, fills it from a server profile response, and then ticks that profile's timers
 * from real elapsed time on each Update. It also tracks sent invitations, the current game
 * session, sessions found by CheckSessions, and a per-user avatar cache. Most other members are
 * defaults that report nothing or failure (false, null, no-op, or an immediate failing callback)
 * for subclasses to override. The configuration flag properties read the config property, which is
 * null here, so they need a subclass that returns a real config object.
 */
using JetBrains.Annotations;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.ServerApi;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI.Windows.Plugins.Localization;
using UnityEngine.UI.Windows.UserInfo;

namespace BRINOLIO.Managers.SocialPlatforms
{
    public abstract class BaseSocialPlatform : ISocialPlatform, IPlatform
    {
        private IGameSession currentGameSession;
        /// <summary>
        /// Starts with exactly one LocalProfile, so index 0 is the only valid index. localUser,
        /// SetLocalProfile, Update and the friend helpers all work on that entry.
        /// </summary>
        private readonly List<ILocalProfile> localProfiles = new List<ILocalProfile>(){ new LocalProfile() };
        /// <summary>
        /// Holds sessions from other senders found by CheckSessions, so that EndGameSession(long)
        /// can find them again by room id.
        /// </summary>
        private List<IGameSession> lastSessions = new List<IGameSession>();
        /// <summary>
        /// Server user ids of invited profiles; Invite checks Contains first, so each id appears at
        /// most once.
        /// </summary>
        private List<long> invitationsSent = new List<long>();
        /// <summary>
        /// Keyed by platform user id; AddAvatarToCache overwrites, so the last texture stored for
        /// an id wins.
        /// </summary>
        private Dictionary<string, Texture2D> avatarsCache = new Dictionary<string, Texture2D>();
        
        /// <summary>
        /// Changed only through SetOfflineMode; nothing in this class reads it.
        /// </summary>
        public bool offlineMode { get; private set; }
        private bool isReady;

        public MonoBehaviour mono;

        /// <summary>
        /// The two-argument Authenticate overload further down wraps this one.
        /// </summary>
        public abstract void Authenticate(ILocalUser user, System.Action<bool> callback);

        /// <summary>
        /// GetAvatar compares avatar indexes against this value. With the default 0, avatar index 0
        /// means the platform's own picture, and database avatars are numbered from 1.
        /// </summary>
        public virtual int platformIndex
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Always entry 0 of localProfiles; SetLocalProfile casts it to LocalProfile before writing
        /// into it.
        /// </summary>
        public virtual ILocalUser localUser
        {
            get
            {
                return this.GetLocalProfile(0);
            }
        }
        /// <summary>
        /// Null in the base class, so every flag property below would throw until a subclass
        /// overrides this.
        /// </summary>
        public virtual PlatformConfigBase config
        {
            get
            {
                return null;
            }
        }

        public bool fallbackToEmailPassword
        {
            get
            {
                return this.config.fallbackToEmailPassword;
            }
        }

        public bool canChangePlayer
        {
            get
            {
                return this.config.canChangePlayer;
            }
        }

        public bool nameSaveByDefault
        {
            get
            {
                return this.config.nameSaveByDefault;
            }
        }

        public bool nameSaveByDefaultSilent
        {
            get
            {
                return this.config.nameSaveByDefaultSilent;
            }
        }

        public bool guestLoginOnFail
        {
            get
            {
                return this.config.guestLoginOnFail;
            }
        }

        public bool required
        {
            get
            {
                return this.config.required;
            }
        }

        /// <summary>
        /// Reads the gameSessionSupported flag; there is no separate config flag for the custom
        /// invite UI.
        /// </summary>
        public bool showCustomInviteUI
        {
            get
            {
                return this.config.gameSessionSupported;
            }
        }
        
        /// <summary>
        /// The base config returns -1 here.
        /// </summary>
        public float authTimeout
        {
            get
            {
                return this.config.authTimeout;
            }
        }
        
        /// <summary>
        /// First lets the active platform rewrite data.platformId through SetupPlatformId (the base
        /// version sets it to null), so the id stored next is already platform-adjusted. Then it
        /// copies every field of the response into profile 0, which must be a LocalProfile because
        /// the as-cast gives null otherwise.
        /// </summary>
        public void SetLocalProfile(ProfileResponseTO data)
        {
            SocialUtils.GetActive().SetupPlatformId(data);

            var localProfile = this.localUser as LocalProfile;
            localProfile.SetUserID(data.platformId);
            localProfile.SetServerUserId(data.userId);
            localProfile.SetUserName(data.name);
            localProfile.SetLeagueIndex(data.leagueIndex);
            localProfile.SetLeaguePlace(data.leaguePlace);
            localProfile.SetLeagueRating(data.leagueRating);
            localProfile.SetBestLeagueIndex(data.bestLeagueIndex);
            localProfile.SetBestLeaguePlace(data.bestLeaguePlace);
            localProfile.SetBestLeagueRating(data.bestLeagueRating);
            localProfile.SetExperience(data.exp);
            localProfile.SetAvatarIndex(data.avatarIndex);
            localProfile.SetAvatarBorderIndex(data.avatarBorderIndex);
            localProfile.SetAvailableAvatars(data.availableAvatars);
            localProfile.SetAvailableAvatarBorders(data.availableAvatarBorders);
            localProfile.SetHeroClientId(data.heroClientId);
            localProfile.SetStatistic(data.stat);
            localProfile.SetThings(data.things);
            localProfile.SetSocials(data.socials);
            localProfile.SetHeroes(data.heroes);
            localProfile.SetResources(data.gold, data.gems);
            localProfile.SetChests(data.chests);
            localProfile.SetNameIsDefault(data.nameIsDefault);
            localProfile.SetFlags(data.flags);
            localProfile.SetBinData(data.data);
            localProfile.SetEnergy(data.energy, data.energyMax, data.energySec, data.energyChargeSec);
            localProfile.SetTestVariant(data.testVariant);
            
            // Mirrors the server user id, and the test variant as a string, into the UI windows
            // user-info singleton.
            var userInfo = UnityEngine.UI.Windows.UserInfo.User.instance;
            userInfo.id = data.userId;
            userInfo.customParameter = data.testVariant.ToString();

            // Resets the clock before marking the profile as received. Without this, the first
            // Update would measure from the default DateTime (year 1) and subtract an enormous
            // span from every timer.
            this.lastUpdateDateTime = DateTime.UtcNow;
            this.localProfileReceived = true;

            LeaguesManager.RefreshMyLeaguePlace();
        }

        private bool localProfileReceived;
        private DateTime lastUpdateDateTime;
        /// <summary>
        /// Does nothing until SetLocalProfile has run. Each call measures real UTC time since the
        /// previous call and passes that many seconds to the energy, hero-charge and chest timers
        /// and to the purchases manager. It uses DateTime, not Unity's frame time, so the delta
        /// ignores time scale. Example: calls 0.25 s apart subtract 0.25 s from each timer.
        /// </summary>
        public void Update()
        {
            if (this.localProfileReceived == false) return;

            DateTime now = DateTime.UtcNow;
            TimeSpan deltaTime = now - this.lastUpdateDateTime;

            // Stored before the ticks so the next call counts only the time after this one.
            this.lastUpdateDateTime = now;

            float delta = (float)deltaTime.TotalSeconds;
            LocalProfile profile = this.GetLocalProfileForEdit(0);
            profile.SubtractEnergyTime(delta);
            profile.TickHeroesCharge(delta);
            profile.SubtractChests(delta);

            BaseManager<PurchasesManager>.instance.UpdateTime(delta);
        }

        /// <summary>
        /// The as-cast returns null if the entry is not a LocalProfile. The List indexer throws for
        /// any index other than 0, because only one profile exists.
        /// </summary>
        public LocalProfile GetLocalProfileForEdit(int index = 0)
        {

            return this.GetLocalProfile(index) as LocalProfile;

        }

        public ILocalProfile GetLocalProfile(int index = 0)
        {

            return this.localProfiles[index];

        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made by callers also change
        /// what localUser returns.
        /// </summary>
        public List<ILocalProfile> GetLocalProfiles()
        {

            return this.localProfiles;

        }

        public virtual string GetDeviceID()
        {

            return SystemInfo.deviceUniqueIdentifier;

        }

        /// <summary>
        /// The flag is only stored and returned here; SetReady is the only thing that changes it.
        /// </summary>
        public virtual bool IsReady()
        {

            return this.isReady;

        }

        public virtual void SetReady(bool state)
        {

            this.isReady = state;

        }

        public void SetOfflineMode(bool state)
        {

            this.offlineMode = state;

        }

        /// <summary>
        /// The base default clears the platform id; platforms that have one override this to fill
        /// it in.
        /// </summary>
        public virtual void SetupPlatformId(UserInfoSocialBaseTO data)
        {

            data.platformId = null;

        }

        public virtual void ClearOtherFriends()
        {

            // Replaces the friends with an empty array rather than null, so later friend lookups
            // still have an array to search.
            GetLocalProfileForEdit().SetFriends(new IUserProfile[0]);

        }

        public virtual void AddOtherFriends(List<IProfile> list)
        {

        }

        /// <summary>
        /// Merges profile 0's friends into list and tags each one with listType. A friend whose id
        /// is already in list only has the existing entry tagged; otherwise the friend is tagged
        /// and appended. Example: list [A] and friends [A, B] give [A, B], both tagged. Appended
        /// friends take part in later lookups, so a repeated id is added only once.
        /// </summary>
        public void AddOtherFriends(FriendsListType listType, List<IProfile> list)
        {
            var friends = GetLocalProfile().friends;
            if (friends != null)
            {
                for (int i = 0; i < friends.Length; ++i)
                {
                    var friend = friends[i] as IProfile;

                    var entry = list.FirstOrDefault((x) => x.id == friend.id);
                    if (entry == null)
                    {
                        friend.AddToFriendList(listType);
                        list.Add(friend);
                    }
                    else
                    {
                        entry.AddToFriendList(listType);
                    }
                }
            }
        }

        [CanBeNull]
        public IUserProfile GetFriend(string platformUserId)
        {
            // Returns the first friend whose platform id matches, or null.
            return this.localUser.friends.FirstOrDefault(x => x.id == platformUserId);
        }

        public virtual void Invite(IProfile profile, string userData = null)
        {
            // IsInvited sees only ids recorded here, so an override that skips this base call
            // leaves IsInvited false.
            if (this.invitationsSent.Contains(profile.serverUserId) == false) this.invitationsSent.Add(profile.serverUserId);
        }

        public virtual bool IsInvited(IProfile profile)
        {

            return this.invitationsSent.Contains(profile.serverUserId);

        }

        public virtual bool CanBeInvited(IProfile profile)
        {

            // A null profile or any state other than Online gives false.
            return profile != null && profile.state == UserState.Online;

        }

        public virtual void DropInvite(IProfile profile)
        {

            // Removing an id that was never added does nothing.
            this.invitationsSent.Remove(profile.serverUserId);

        }

        public virtual IGameSession GetCurrentGameSession()
        {

            return this.currentGameSession;

        }

        protected void SetCurrentGameSession(IGameSession currentGameSession)
        {

            this.currentGameSession = currentGameSession;

        }

        public virtual void EndCurrentGameSession()
        {

            // With no current session this passes a null id; the base EndGameSession ignores the
            // id anyway.
            this.EndGameSession(this.GetCurrentGameSessionId());

        }

        [CanBeNull]
        public virtual string GetCurrentGameSessionId()
        {

            return this.currentGameSession == null ? null : this.currentGameSession.id;

        }

        public virtual void EndAllGameSessions()
        {

        }

        /// <summary>
        /// The base platform has no sessions, so these session members answer failure at once and
        /// synchronously.
        /// </summary>
        public virtual void LoadSession(string sessionId, System.Action<bool, IGameSession> callback)
        {

            callback.Invoke(false, null);

        }

        public virtual void GetActiveGameSessions(System.Action<bool, string[], string[]> callback)
        {

            callback.Invoke(false, null, null);

        }

        public virtual void ShowInviteUI(string sessionId, System.Action<bool, IProfile> callback, string customMessageText = null, Texture2D customMessageImage = null)
        {

            callback.Invoke(false, null);

        }

        public virtual void BeginGameSession(GameSession.CustomData customData, System.Action<bool, string> callback)
        {

            // The failure reports an empty string, not null, as the session id.
            callback.Invoke(false, string.Empty);

        }

        public virtual void EndGameSession(string sessionId)
        {

            // The base version only clears the current session, whatever id is passed.
            this.SetCurrentGameSession(null);

        }

        /// <summary>
        /// Searches lastSessions for the first session whose data has this room id. It ends that
        /// session by its string id and removes it. If no session matches, nothing happens.
        /// </summary>
        public virtual void EndGameSession(long roomId)
        {
            for (int i = 0; i < this.lastSessions.Count; ++i)
            {
                var session = this.lastSessions[i];
                var data = session.GetData();
                if (data.roomId == roomId)
                {

                    this.EndGameSession(session.id);
                    // RemoveAt inside the loop is safe only because the break exits right after,
                    // before the shifted indexes are used.
                    this.lastSessions.RemoveAt(i);

                    break;

                }
            }
        }

        /// <summary>
        /// Fetches the active session ids, loads each one, and turns every session sent by someone
        /// else into a game-request notification. Those sessions are also kept in lastSessions for
        /// ending by room id later.
        /// </summary>
        public virtual void CheckSessions(System.Action<bool> callback = null)
        {

            this.GetActiveGameSessions(
                (result, sessionIds, titles) =>
                {

                    // The old list is cleared only on a successful, non-empty result; a failure or
                    // an empty list keeps the previous sessions.
                    if (result == true && sessionIds.Length > 0)
                    {

                        this.lastSessions.Clear();
                        for (int i = 0; i < sessionIds.Length; ++i)
                        {

                            var sessionId = sessionIds[i];
                            // Each load completes on its own. If loading is asynchronous, the
                            // final callback can run before any notification is added.
                            this.LoadSession(sessionId, (r, session) =>
                            {

                                if (r == true)
                                {

                                    var data = session.GetData();
                                    // Skips sessions whose sender is the local player, compared by
                                    // server user id from the active platform's profile 0, so
                                    // players are not notified of their own requests.
                                    if (data != null && data.senderId != SocialUtils.GetActive().GetLocalProfile(0).serverUserId)
                                    {

                                        // Subject and body are localization keys, not display
                                        // text.
                                        var notification = new NotificationGameRequest()
                                        {
                                            id = NotificationsManager.GetNextId(),
                                            timestamp = 0L,
                                            isNew = true,
                                            lifetime = 30f,
                                            priority = NotificationPriority.Warning,
                                            subject = "Notifications|GameRequest|Subject",
                                            body = "Notifications|GameRequest|Body",
                                            status = NotificationAcceptStatus.None,

                                            senderId = data.senderId,
                                            senderName = data.senderName,
                                            roomId = data.roomId,
                                        };

                                        NotificationsManager.AddNew(notification);
                                        // Remembered only after a notification was raised, so only
                                        // sessions from other senders can be ended through
                                        // EndGameSession(long).
                                        this.lastSessions.Add(session);

                                    }

                                }

                            });

                        }

                    }

                    // Reports the result of fetching the session list, not the outcome of each
                    // load.
                    if (callback != null) callback(result);

                });

        }

        /// <summary>
        /// Runs at most once per PlayerPrefs store. Returns true whenever the attempt ran, even if
        /// no language matched, and false on every later call.
        /// </summary>
        public bool TrySetDefaultLanguage()
        {

            var done = PlayerPrefs.GetInt("User.Language.Default", 0) == 1; // Check if default setup was done before
            if (done == false)
            {

                SystemLanguage systemLanguage = Application.systemLanguage;
                // Both Chinese variants are folded into Chinese, so the lookup compares against
                // "chinese".
                if (systemLanguage == SystemLanguage.ChineseSimplified ||
                   systemLanguage == SystemLanguage.ChineseTraditional)
                    systemLanguage = SystemLanguage.Chinese;

                var langString = systemLanguage.ToString();
                // Compares trimmed, lower-cased list entries with the lower-cased enum name.
                // Example: system language English becomes "english", and its position in the
                // language list is the index that gets set. With no match, the language is left
                // unchanged.
                var rootIdx = Array.IndexOf(UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.GetLanguagesListString().Select(x => x.Trim().ToLower()).ToArray(), langString.ToLower());
                if (rootIdx >= 0)
                {

                    Debug.LogWarning("Set Lang index: " + rootIdx);
                    UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.SetLanguageIndex(rootIdx);

                }
                
                // Set even when nothing matched, so a later call never retries the detection.
                PlayerPrefs.SetInt("User.Language.Default", 1); // Remember that it was done
                return true;

            }

            return false;

        }

        /// <summary>
        /// Adapts the boolean-only callback to the two-argument form, always passing an empty
        /// message.
        /// </summary>
        public virtual void Authenticate(ILocalUser user, System.Action<bool, string> callback)
        {

            this.Authenticate(user, result =>
            {

                callback(result, string.Empty);

            });

        }

        /// <summary>
        /// The achievement, leaderboard and score members in this block return null or false, or do
        /// nothing and never call their callbacks.
        /// </summary>
        public virtual IAchievement CreateAchievement()
        {

            return null;

        }

        public virtual ILeaderboard CreateLeaderboard()
        {

            return null;

        }

        public virtual bool GetLoading(ILeaderboard board)
        {

            return false;

        }

        public virtual void LoadAchievementDescriptions(System.Action<IAchievementDescription[]> callback)
        {

        }

        public virtual void LoadAchievements(System.Action<IAchievement[]> callback)
        {

        }

        public virtual void LoadScores(ILeaderboard board, System.Action<bool> callback)
        {

        }

        public virtual void LoadScores(string leaderboardID, System.Action<IScore[]> callback)
        {

        }

        public virtual void ReportProgress(string achievementID, double progress, System.Action<bool> callback)
        {

        }

        public virtual void ReportScore(long score, string board, System.Action<bool> callback)
        {

        }

        public virtual void ShowAchievementsUI()
        {

        }

        public virtual void ShowLeaderboardUI()
        {

        }

        public virtual void LoadFriends(ILocalUser user, System.Action<bool> callback)
        {

        }

        /// <summary>
        /// Calls back at once with an empty array, never null.
        /// </summary>
        public virtual void LoadUsers(string[] userIDs, System.Action<IUserProfile[]> callback)
        {

            callback(new UserProfile[0]);

        }

        /// <summary>
        /// If the two arrays differ in length, nothing is cached at all. Example: 3 ids with 2
        /// textures add nothing.
        /// </summary>
        public void AddAvatarsToCache(string[] userIDs, Texture2D[] avatars)
        {
            
            if (userIDs.Length != avatars.Length) return;

            for (int i = 0; i < userIDs.Length; i++)
            {

                this.AddAvatarToCache(userIDs[i], avatars[i]);

            }
        }

        /// <summary>
        /// Inserts or overwrites; a null id throws, as Dictionary keys cannot be null.
        /// </summary>
        public void AddAvatarToCache(string userID, Texture2D avatar)
        {

            if (!this.avatarsCache.ContainsKey(userID))
            {

                this.avatarsCache.Add(userID, avatar);

            }
            else
            {

                this.avatarsCache[userID] = avatar;

            }
        }

        /// <summary>
        /// When avatarIndex equals platformIndex, it returns the platform picture for userId, or
        /// null if userId is null. Otherwise it returns database avatar number avatarIndex, counted
        /// from 1. Example: index 3 returns avatars[2]. The loop acts as a bounds check, so 0 (when
        /// not the platform index), negatives or values past the array length give null.
        /// </summary>
        public virtual Texture2D GetAvatar(int avatarIndex, string userId)
        {

            if (avatarIndex == this.platformIndex)
            {

                if (userId == null)
                    return null;

                return this.GetAvatar(userId);

            }
            else
            {

                var avatars = DatabaseManager.GetSource(db => db.avatars);

                for (int j = 0; j < avatars.Length; ++j)
                {

                    var avatar = avatars[j];
                    var testAvatarIndex = j + 1;
                    
                    if (testAvatarIndex == avatarIndex)
                    {

                        return avatar;

                    }

                }

            }
            

            return null;

        }

        /// <summary>
        /// Checks Unity's active Social.localUser first, not this instance's localUser, then that
        /// user's friends, then the cache. If a friend matches, its image is returned even when
        /// null, and the cache is not consulted.
        /// </summary>
        public virtual Texture2D GetAvatar(string userId)
        {

            if (Social.localUser.id == userId)
                return Social.localUser.image;

            var user = Social.localUser.friends.FirstOrDefault(x => x.id == userId);
            if (user != null)
            {

                return user.image;

            }
            else
            {

                Texture2D avatar;
                if (this.avatarsCache.TryGetValue(userId, out avatar)) return avatar;

            }

            return null;

        }

        /// <summary>
        /// The base platform supports no recording or broadcasting, so the members here return
        /// false or do nothing.
        /// </summary>
        public virtual bool IsReadyForRecording()
        {

            return false;

        }

        public virtual bool IsRecordingPreviewAvailable()
        {

            return false;

        }

        public virtual bool IsReadyForBroadcasting()
        {

            return false;

        }

        public virtual bool IsRecording()
        {

            return false;

        }

        public virtual bool IsBroadcasting()
        {

            return false;

        }

        public virtual bool StartRecording(RecordingParameters parameters)
        {

            return false;

        }

        public virtual bool StopRecording()
        {

            return false;

        }

        public virtual bool ShowRecordingPreview()
        {

            return false;

        }

        public virtual bool DiscardLastRecord()
        {

            return false;

        }

        public virtual void StartBroadcasting(BroadcastingParameters parameters)
        {

        }

        public virtual void StopBroadcasting()
        {

        }

        /// <summary>
        /// The push-notification members are no-ops in the base platform.
        /// </summary>
        public virtual void ClearAllLocalPushNotifications()
        {

        }

        public virtual void RegisterLocalPushNotification(int secondsFromNow, LocalizationKey keyHeader, LocalizationKey keyBody)
        {

        }

        /// <summary>
        /// Default configuration: most features are off. Email/password fallback and the language
        /// setting are on, and the auth timeout is -1. Subclasses override only the values that
        /// differ.
        /// </summary>
        public abstract class PlatformConfigBase
        {

            public virtual bool canChangePlayer
            {
                get
                {
                    return false;
                }
            }

            public virtual bool nameSaveByDefault
            {
                get
                {
                    return false;
                }
            }

            public virtual bool nameSaveByDefaultSilent
            {
                get
                {
                    return false;
                }
            }

            public virtual bool guestLoginOnFail
            {
                get
                {
                    return false;
                }
            }

            public virtual bool required
            {
                get
                {
                    return false;
                }
            }

            public virtual bool gameSessionSupported
            {
                get
                {
                    return false;
                }
            }

            public virtual bool fallbackToEmailPassword
            {
                get
                {
                    return true;
                }
            }

            public virtual float authTimeout
            {
                get
                {
                    return -1f;
                }
            }

            public virtual bool settingsShowLanguage
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Not read anywhere in this class.
            /// </summary>
            public virtual bool pushNotificationsSupported
            {

                get
                {
                    return false;
                }

            }

        }

    }

}
