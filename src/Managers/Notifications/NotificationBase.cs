/*
 * Defines the notification class hierarchy used with INotification and its related interfaces. The
 * base class holds the id, timestamp, read flag, a countdown lifetime and close callbacks. The
 * text layer treats subject and body as localization keys. The acceptable layer adds an accept or
 * decline status. Concrete types add sender, profile-merge or game-invite data and pass it as
 * format arguments to the localized body. All data sits in public fields that the code creating a
 * notification fills in.
 */
using BRINOLIO.Managers.Multiplayer;
using BRINOLIO.ServerApi;
using BRINOLIO.UI;
using System;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace BRINOLIO.Managers.Notifications {
    public abstract class NotificationBase : INotification {
        public long id;
        public long timestamp;
        public bool isNew = false;
        float _lifetime = 0;
        public float lifetimeMax;
        public NotificationPriority priority = NotificationPriority.HIGHT;
        Action<INotification> onCloseEvent;
        /// <summary>
        /// Write-only: setting it resets both the maximum and the remaining time. Example: after
        /// lifetime = 5 and two Update(2) calls, GetLifetime returns 1 and GetLifetimeMax stays 5.
        /// Nothing here clamps the value at zero or closes the notification.
        /// </summary>
        public float lifetime {
            set {
                lifetimeMax = value;
                _lifetime = value;
            }
        }
        public long GetId() {
            return id;
        }
        public NotificationPriority GetPriority() {
            return priority;
        }
        public float GetLifetimeMax() {
            return lifetimeMax;
        }
        public float GetLifetime() {
            return _lifetime;
        }
        public void Update(float deltaTime) {
            _lifetime -= deltaTime;
        }
        public long GetTimestamp() {
            return timestamp;
        }
        public bool IsNew() {
            return isNew;
        }
        public void SetRead() {
            isNew = false;
        }
        /// <summary>
        /// Callbacks are added with +=, so registering the same one twice makes it run twice, and
        /// this class offers no way to remove one.
        /// </summary>
        public void SetOnCloseCallback(Action<INotification> callback) {
            onCloseEvent += callback;
        }
        public void RaiseOnCloseCallback() {
            if (onCloseEvent != null) {
                onCloseEvent(this);
            }
        }
    }

    public class NotificationConsoleAction : NotificationBase, INotificationConsoleAction {
        /// <summary>
        /// GetAction returns this default unless the field is overwritten.
        /// </summary>
        public string action = "uiwindowslocalization pull";

        public string GetAction() {
            return action;
        }
    }

    public abstract class NotificationText : NotificationBase, INotificationText {
        public string subject;
        public string body;

        public virtual string GetSubject() {
            // subject and body hold localization keys, not display text.
            return LocalizationSystem.Get(new LocalizationKey(subject));
        }

        public virtual string GetBody() {
            return LocalizationSystem.Get(new LocalizationKey(body));
        }
    }

    public abstract class NotificationAcceptable : NotificationText, INotificationAcceptable {
        /// <summary>
        /// Accept and Decline overwrite each other, so the last call decides the status.
        /// </summary>
        public NotificationAcceptStatus status = NotificationAcceptStatus.NotAccept;
        public NotificationAcceptStatus GetAcceptStatus() {
            return this.status;
        }

        public void Accept() {
            this.status = NotificationAcceptStatus.Accepted;
        }

        public void Decline() {
            this.status = NotificationAcceptStatus.Declined;
        }
    }

    public class NotificationSystem : NotificationText {

    }

    /// <summary>
    /// This class and NotificationFriendBaseAcceptable derive from different text bases, so each
    /// repeats the sender fields and accessors instead of sharing them.
    /// </summary>
    public abstract class NotificationFriendBase : NotificationText, INotificationSender {
        // sender data
        public long senderId;
        public string senderName;

        public long GetSenderId() {
            return senderId;
        }
        public string GetSenderName() {
            return senderName;
        }

        public override string GetSubject() {
            return LocalizationSystem.Get(new LocalizationKey(subject));
        }

        public override string GetBody() {
            // The sender name is passed as a format argument to the localized body.
            return LocalizationSystem.Get(new LocalizationKey(body), GetSenderName());
        }
    }

    public abstract class NotificationFriendBaseAcceptable : NotificationAcceptable {
        // sender data
        public long senderId;
        public string senderName;

        public long GetSenderId() {
            return senderId;
        }
        public string GetSenderName() {
            return senderName;
        }

        public override string GetSubject() {
            return LocalizationSystem.Get(new LocalizationKey(subject));
        }

        public override string GetBody() {
            return LocalizationSystem.Get(new LocalizationKey(body), GetSenderName());
        }
    }

    /// <summary>
    /// Combines sender data with the accept or decline status, unlike NotificationFriendAccept and
    /// NotificationFriendDecline, which have no status.
    /// </summary>
    public class NotificationFriendRequest : NotificationFriendBaseAcceptable, INotificationFriendRequest {

    }

    public class NotificationFriendAccept : NotificationFriendBase {
    }

    public class NotificationFriendDecline : NotificationFriendBase {
    }

    public class NotificationProfileMerge : NotificationAcceptable, INotificationProfileMerge {
        public ProfileLinkResponseTO data;
        public int profileIndex;
        public string socialId;

        public string GetSocialId() {
            return this.socialId;
        }
        public int GetProfileIndex() {
            return this.profileIndex;
        }
        public long GetProfileId() {
            // profileIndex must be a valid index into data.profiles, or the array access throws.
            return this.data.profiles[this.profileIndex].userId;
        }

        public override string GetSubject() {
            return LocalizationSystem.Get(new LocalizationKey(subject));
        }

        public override string GetBody() {
            var profile = this.data.profiles[this.profileIndex];
            // The body is formatted with the profile's name, the level computed from its
            // experience, and its rating, in that order.
            return LocalizationSystem.Get(new LocalizationKey(body), profile.name, Math.GetLevelFromExperience(profile.exp), profile.rating);
        }
    }

    public class NotificationGameRequest : NotificationAcceptable, INotificationGameRequest {
        public long senderId;
        public string senderName;

        public long roomId;
        /// <summary>
        /// Stored and returned unchanged so the receiver of the invite knows which client type the
        /// room uses.
        /// </summary>
        public BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType clientType;

        public BRINOLIO.UI.Menu.MultiplayerCustomTab.ClientType GetClientType() {
            return this.clientType;
        }

        public long GetSenderId() {
            return this.senderId;
        }

        public string GetSenderName() {
            return this.senderName;
        }

        public long GetRoomId() {
            return this.roomId;
        }

        public override string GetSubject() {
            return LocalizationSystem.Get(new LocalizationKey(subject));
        }

        public override string GetBody() {
            return LocalizationSystem.Get(new LocalizationKey(body), GetSenderName());
        }
    }
}
