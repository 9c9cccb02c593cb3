/*
 * Tracks the player's friends and their online state for the rest of the game. Friend lists come
 * from the server through NetworkManager and are merged into a cache of reused profile objects,
 * with optional bot profiles built from the local database. The merged list is then pushed to the
 * active social platform. Presence updates from ChatManager are stored per server user id and
 * fanned out to per-user subscriber delegates. Initialize must run before the state dictionaries
 * receive batched updates.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Managers;
using BRINOLIO.Managers.SocialPlatforms;
using BRINOLIO.ServerApi;
using UnityEngine.SocialPlatforms;

#endregion

namespace BRINOLIO.Managers
{
    public class FriendsManager : BaseManager<FriendsManager>
    {
        #region Variables

        /// <summary>
        /// Bot profiles built lazily by GetBots from the database and reused; they are rebuilt
        /// whenever the list is null or empty.
        /// </summary>
        private List<IBotProfile> bots;
        /// <summary>
        /// Profiles from the server, one per serverUserId, reused across fetches so holders of a
        /// profile see its updated info; entries leave only through Remove.
        /// </summary>
        private List<IProfile> friendsCache = new List<IProfile>();
        /// <summary>
        /// Records whether the last GetFriends call included bots, so Remove can rebuild the
        /// platform list in the same shape.
        /// </summary>
        private bool botsInFriendsList;
        /// <summary>
        /// Last known state per server user id; ids not present read as Offline through GetState.
        /// </summary>
        public Dictionary<long, UserState> userStates = new Dictionary<long, UserState>();
        /// <summary>
        /// Per-user delegate chains. Delegates are immutable, so every change is written back into
        /// the dictionary.
        /// </summary>
        public Dictionary<long, Action<UserState>> userStateEvents = new Dictionary<long, Action<UserState>>();

        #endregion

        #region Methods

        #region Override -

        public override System.Collections.IEnumerator Initialize(Action callback)
        {
            // Subscribes to batched state lists before base initialization completes, so updates
            // arriving afterwards reach userStates.
            ChatManager.instance.RegisterOnStateList(OnStateListPerItem);
            return base.Initialize(callback);
        }

        #endregion

        #region Private -

        private void OnStateListPerItem(ServerApi.Chat.ChatOnStateList msg)
        {
            foreach (var item in msg.list)
            {
                OnStatePerItem(item);
            }
        }

        /// <summary>
        /// Stores the new state, overwriting any earlier one for the same sender, then notifies
        /// that sender's subscribers.
        /// </summary>
        private void OnStatePerItem(ServerApi.Chat.ChatOnStateList.Item item)
        {
            if (userStates.TryGetValue(item.senderId, out var lastState))
            {
                userStates[item.senderId] = (UserState) item.state;
            }
            else
            {
                userStates.Add(item.senderId, (UserState) item.state);
            }

            RaiseStateChanged(item.senderId, (UserState) item.state);
        }

        #endregion

        /// <summary>
        /// Does nothing when no one has registered for this user; the stored state is still
        /// available through GetState.
        /// </summary>
        public static void RaiseStateChanged(long serverUserId, UserState state)
        {
            if (instance.userStateEvents.TryGetValue(serverUserId, out var action))
            {
                action?.Invoke(state);
            }
        }

        /// <summary>
        /// Ids of zero or below are reported Online at once and are never subscribed. Any other id
        /// gets a ChatManager subscription and a callback added to its chain. The callback is then
        /// invoked immediately with the current state, so the caller does not wait for the first
        /// update.
        /// </summary>
        public static void RegisterStateChanged(long serverUserId, Action<UserState> onStateChanged)
        {
            if (serverUserId <= 0)
            {
                onStateChanged(UserState.Online);
                return;
            }

            // This runs on every registration, so several callers for one user register the
            // handler several times with ChatManager.
            ChatManager.instance.RegisterOnStateChanged(serverUserId, instance.OnStatePerItem);

            if (instance.userStateEvents.TryGetValue(serverUserId, out var action))
            {
                action += onStateChanged;
                instance.userStateEvents[serverUserId] = action;
            }
            else
            {
                // The chain is seeded with a no-op, so it stays non-null after every real
                // subscriber has been removed.
                action = s => { };
                action += onStateChanged;
                instance.userStateEvents.Add(serverUserId, action);
            }

            onStateChanged(GetState(serverUserId));
        }

        /// <summary>
        /// Removes the callback from the chain but keeps the dictionary entry, and the stored
        /// state, for the user.
        /// </summary>
        public static void UnregisterStateChanged(long serverUserId, Action<UserState> onStateChanged)
        {
            ChatManager.instance.UnregisterOnStateChanged(serverUserId, instance.OnStatePerItem);

            if (instance.userStateEvents.TryGetValue(serverUserId, out var action))
            {
                action -= onStateChanged;
                instance.userStateEvents[serverUserId] = action;
            }
        }

        public static UserState GetState(long serverUserId)
        {
            // Mirrors RegisterStateChanged: non-positive ids always read as Online.
            if (serverUserId <= 0) return UserState.Online;
            if (instance.userStates.TryGetValue(serverUserId, out var result))
            {
                return result;
            }

            return UserState.Offline;
        }

        /// <summary>
        /// Counts only cached server friends; bots are not included.
        /// </summary>
        public static int GetCount()
        {
            return instance.friendsCache.Count;
        }

        public static bool IsMyFriend(long userId)
        {
            return instance.friendsCache.Any(x => x.serverUserId == userId);
        }

        /// <summary>
        /// Fetches the server list, then builds a pooled list with bots first, followed by server
        /// friends. The list is pushed to the platform and passed to callback as an array copy,
        /// because the pooled list is released right after. On error only onError runs, and the
        /// cache and platform are left untouched.
        /// </summary>
        public static void GetFriends(Action<IProfile[]> callback, Action<IResponse> onError = null,
            bool generateBots = false)
        {
            NetworkManager.FriendGetAll(resp =>
            {
                if (resp.WithError())
                {
                    UnityEngine.Debug.LogError("Response Error: " + resp.error.code);
                    if (onError != null) onError(resp);
                    return;
                }

                var data = resp.GetData();

                var result = ME.ListPool<IProfile>.Get();

                if (generateBots)
                {
                    result.AddRange(GetBots());
                }

                foreach (var item in data.list)
                {
                    var friend = instance.ValidateInfo(item);
                    result.Add(friend);
                }

                // Is set even when generateBots is false, so a plain fetch, such as the one inside
                // Add, clears the flag.
                instance.botsInFriendsList = generateBots;
                instance.UpdateFriendsList(result);

                callback(result.ToArray());

                ME.ListPool<IProfile>.Release(result);
            });
        }

        /// <summary>
        /// Replaces the platform's whole friend list rather than merging into it.
        /// </summary>
        private void UpdateFriendsList(List<IProfile> friends)
        {
            var platform = SocialUtils.GetActive();
            platform.ClearOtherFriends();
            platform.AddOtherFriends(friends);
        }

        /// <summary>
        /// Returns the cached profile for this user id, or creates one and adds it to the cache,
        /// then overwrites its info with the server item.
        /// </summary>
        private IProfile ValidateInfo(ServerApi.FriendListTO.FriendItem fi)
        {
            Profile profile = null;
            if (friendsCache.Any(x => x.serverUserId == fi.userId))
            {
                profile = friendsCache.FirstOrDefault(x => x.serverUserId == fi.userId) as Profile;
            }
            else
            {
                profile = new Profile();
                friendsCache.Add(profile);
            }

            var state = profile.state;
            profile.SetInfo(fi);
            return profile;
        }

        /// <summary>
        /// Returns a cast view over the shared cached list, so every caller gets the same bot
        /// instances. Each bot is marked as a mutual friend and placed in both the Common and Bots
        /// lists.
        /// </summary>
        public static IEnumerable<IProfile> GetBots()
        {
            var list = instance.bots;
            if (list == null || list.Count == 0)
            {
                list = new List<IBotProfile>();

                var botsData = DatabaseManager.GetFiltered<BotFriendInfo>();
                for (var i = 0; i < botsData.Length; i++)
                {
                    var profile = new BotProfile();
                    profile.SetAIComplexity(botsData[i].aiComplexity);
                    profile.SetInfo(botsData[i].data);
                    profile.SetIsFriend(FriendConnection.Both);
                    profile.AddToFriendList(FriendsListType.Common);
                    profile.AddToFriendList(FriendsListType.Bots);

                    list.Add(profile);
                }

                instance.bots = list;
            }

            return list.Cast<IProfile>();
        }

        /// <summary>
        /// Sends the same FriendAdd request as Add, but does not refresh the friend list
        /// afterwards.
        /// </summary>
        public static void AcceptForRequest(long userId, Action onSuccess = null, Action<IResponse> onFailed = null)
        {
            NetworkManager.FriendAdd(userId, resp =>
            {
                if (!resp.WithError())
                {
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    if (onFailed != null) onFailed(resp);
                }
            });
        }

        public static void DeclineForRequest(long userId, Action onSuccess = null, Action<IResponse> onFailed = null)
        {
            if (onSuccess != null) onSuccess();
        }

        public static void Add(long userId, Action onSuccess = null, Action<IResponse> onFailed = null)
        {
            // On success the full list is fetched again, without bots, before onSuccess runs. A
            // failure of that fetch is reported through onFailed, the same as a failed add.
            NetworkManager.FriendAdd(userId, resp =>
            {
                if (!resp.WithError())
                {
                    GetFriends(
                        friends =>
                        {
                            if (onSuccess != null) onSuccess();
                        },
                        friendsErr =>
                        {
                            if (onFailed != null) onFailed(friendsErr);
                        }
                    );
                }
                else
                {
                    if (onFailed != null) onFailed(resp);
                }
            });
        }

        /// <summary>
        /// Drops the user from the cache locally instead of fetching the list again, then pushes
        /// the cache to the platform, with bots when the last fetched list had them.
        /// </summary>
        public static void Remove(long userId, Action onSuccess = null, Action<IResponse> onFailed = null)
        {
            NetworkManager.FriendRemove(userId, resp =>
            {
                if (!resp.WithError())
                {
                    instance.friendsCache.RemoveAll(x => x.serverUserId == userId);
                    var friends = new List<IProfile>();
                    if (instance.botsInFriendsList) friends.AddRange(GetBots());
                    friends.AddRange(instance.friendsCache);
                    instance.UpdateFriendsList(friends);
                    if (onSuccess != null) onSuccess();
                }
                else
                {
                    if (onFailed != null) onFailed(resp);
                }
            });
        }

        /// <summary>
        /// Forwards the social ids and list type to the server and passes the raw response through,
        /// whether it failed or not.
        /// </summary>
        public static void Push(string[] socialUserUids, FriendsListType listType, Action<IResponse> callback)
        {
            NetworkManager.FriendPush(socialUserUids, listType, resp => { callback(resp); });
        }

        #endregion
    }
}
