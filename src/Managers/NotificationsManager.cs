using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Managers.Notifications;
using BRINOLIO.ServerApi;
using UnityEngine;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// Keeps the notifications that the chat server, the social platforms and the game hand in,
    /// tells the subscribed screens of each new and removed one and of count changes, runs the
    /// accept and decline of requests, and drops a notification whose lifetime has run out.
    /// </summary>
    public class NotificationsManager : BaseManager<NotificationsManager>
    {
        private readonly List<INotification> items = new List<INotification>();
        private long lastId;

        private Action<INotification> onNew;
        private Action onCountChanged;
        private Action<INotification> onRemove;

        /// <summary>
        /// An id above every id in use, for notifications made on this client.
        /// </summary>
        public static long GetNextId()
        {
            var manager = instance;
            for (int i = 0; i < manager.items.Count; ++i)
            {
                manager.lastId = System.Math.Max(manager.lastId, manager.items[i].GetId());
            }

            return ++manager.lastId;
        }

        public static void AddNew(INotification notification)
        {
            var manager = instance;
            manager.items.Add(notification);

            if (manager.onNew != null) manager.onNew(notification);
            if (manager.onCountChanged != null) manager.onCountChanged();
        }

        public static void SubscribeForIncoming(Action<INotification> onNew, Action onCountChanged = null, Action<INotification> onRemove = null)
        {
            var manager = instance;
            manager.onNew += onNew;
            if (onCountChanged != null) manager.onCountChanged += onCountChanged;
            if (onRemove != null) manager.onRemove += onRemove;
        }

        public static void UnsubscribeForIncoming(Action<INotification> onNew, Action onCountChanged = null, Action<INotification> onRemove = null)
        {
            var manager = instance;
            manager.onNew -= onNew;
            if (onCountChanged != null) manager.onCountChanged -= onCountChanged;
            if (onRemove != null) manager.onRemove -= onRemove;
        }

        /// <summary>
        /// The held notifications in the order they came, with a filter or all.
        /// </summary>
        public static void GetList(Action<List<INotification>> callback, Func<INotification, bool> filter = null, Action onError = null)
        {
            GetList<INotification>(callback, filter, onError);
        }

        /// <summary>
        /// The held notifications of one kind, in the order they came.
        /// </summary>
        public static void GetList<T>(Action<List<T>> callback, Func<T, bool> filter = null, Action onError = null)
        {
            var list = instance.items.OfType<T>();
            if (filter != null) list = list.Where(filter);

            callback(list.ToList());
        }

        /// <summary>
        /// Gives the count of held notifications (with a filter, of those it passes) and how many
        /// of them are unread.
        /// </summary>
        public static void GetCounts(Action<int, int> callback, Func<INotification, bool> filter = null, Action onError = null)
        {
            IEnumerable<INotification> list = instance.items;
            if (filter != null) list = list.Where(filter);

            var current = list.Count();
            var unread = list.Count(x => x.IsNew());
            callback(current, unread);
        }

        public static void SetRead(INotification notification, Action onComplete, Action onError)
        {
            notification.SetRead();

            var manager = instance;
            if (manager.onCountChanged != null) manager.onCountChanged();
            if (onComplete != null) onComplete();
        }

        /// <summary>
        /// Marks the request accepted. A request that has been answered already fails.
        /// </summary>
        public static void Accept(INotificationAcceptable notification, Action onSuccess, Action onFailed)
        {
            if (IsAnswerable(notification) == false)
            {
                if (onFailed != null) onFailed();
                return;
            }

            notification.Accept();
            if (onSuccess != null) onSuccess();
        }

        /// <summary>
        /// Marks the request declined. A request that has been answered already fails.
        /// </summary>
        public static void Decline(INotificationAcceptable notification, Action onSuccess, Action onFailed)
        {
            if (IsAnswerable(notification) == false)
            {
                if (onFailed != null) onFailed();
                return;
            }

            notification.Decline();
            if (onSuccess != null) onSuccess();
        }

        private static bool IsAnswerable(INotificationAcceptable notification)
        {
            if (notification == null) return false;

            var status = notification.GetAcceptStatus();
            return status == NotificationAcceptStatus.None || status == NotificationAcceptStatus.NotAccept;
        }

        /// <summary>
        /// Carries out an accepted request: a friend request adds the friend, a game request joins
        /// the room, a profile merge merges on the server and keeps the returned secure link for the
        /// next sign-in. Other notifications have nothing to carry out. With raiseError a failure
        /// also goes to the game's error handler.
        /// </summary>
        public static void ApplyAccept(INotification notification, Action onSuccess, Action<IResponse> onFailed, bool raiseError)
        {
            var onError = GetOnError(onFailed, raiseError);

            if (notification is INotificationFriendRequest)
            {
                var request = notification as INotificationFriendRequest;
                FriendsManager.AcceptForRequest(request.GetSenderId(), onSuccess, onError);
            }
            else if (notification is INotificationGameRequest)
            {
                var request = notification as INotificationGameRequest;
                CustomGameManager.AcceptForRequest(request.GetSenderId(), request.GetRoomId(), request.GetClientType(), onSuccess, onError);
            }
            else if (notification is INotificationProfileMerge)
            {
                var merge = notification as INotificationProfileMerge;
                NetworkManager.AcceptProfileMerge(merge.GetSocialId(), SocialUtils.GetDeviceID(), merge.GetProfileId(), (response) =>
                {
                    if (response.WithError() == false)
                    {
                        if (response.data.secureLink != null) NetworkManager.SetSecureLink(response.data.secureLink);
                        if (onSuccess != null) onSuccess();
                    }
                    else
                    {
                        onError(response);
                    }
                });
            }
            else
            {
                if (onSuccess != null) onSuccess();
            }
        }

        /// <summary>
        /// Carries out a declined request: the friend request or the room invite is turned down.
        /// Other notifications, a profile merge among them, have nothing to tell the server.
        /// </summary>
        public static void ApplyDecline(INotification notification, Action onSuccess, Action<IResponse> onFailed, bool raiseError)
        {
            var onError = GetOnError(onFailed, raiseError);

            if (notification is INotificationFriendRequest)
            {
                var request = notification as INotificationFriendRequest;
                FriendsManager.DeclineForRequest(request.GetSenderId(), onSuccess, onError);
            }
            else if (notification is INotificationGameRequest)
            {
                var request = notification as INotificationGameRequest;
                CustomGameManager.DeclineForRequest(request.GetSenderId(), request.GetRoomId(), onSuccess, onError);
            }
            else
            {
                if (onSuccess != null) onSuccess();
            }
        }

        private static Action<IResponse> GetOnError(Action<IResponse> onFailed, bool raiseError)
        {
            return (response) =>
            {
                if (raiseError == true) GameManager.RaiseError(response);
                if (onFailed != null) onFailed(response);
            };
        }

        /// <summary>
        /// The callback runs also when the notification was gone already (run out or removed).
        /// </summary>
        public static void Remove(INotification notification, Action onComplete, Action onError = null)
        {
            instance.Remove_INTERNAL(notification);

            if (onComplete != null) onComplete();
        }

        private void Remove_INTERNAL(INotification notification)
        {
            if (this.items.Remove(notification) == false) return;

            if (this.onRemove != null) this.onRemove(notification);
            if (this.onCountChanged != null) this.onCountChanged();
        }

        /// <summary>
        /// Counts down the lifetimes in real time; a notification started with no lifetime stays.
        /// </summary>
        private void Update()
        {
            for (int i = this.items.Count - 1; i >= 0; --i)
            {
                if (i >= this.items.Count) continue;

                var item = this.items[i];
                if (item.GetLifetimeMax() <= 0f) continue;

                item.Update(Time.unscaledDeltaTime);
                if (item.GetLifetime() <= 0f)
                {
                    this.Remove_INTERNAL(item);
                }
            }
        }
    }
}
