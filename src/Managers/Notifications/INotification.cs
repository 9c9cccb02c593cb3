using BRINOLIO.UI.Menu.MultiplayerCustomTab;
using System;

namespace BRINOLIO.Managers.Notifications {
    /// <summary>
    /// A notification the NotificationsManager keeps: an id, a priority, a read flag and a lifetime
    /// that counts down (a lifetime of zero or less at the start means it never runs out).
    /// </summary>
    public interface INotification {
        long GetId();
        NotificationPriority GetPriority();
        float GetLifetime();
        float GetLifetimeMax();
        long GetTimestamp();
        bool IsNew();
        void SetRead();
        void Update(float deltaTime);
        void SetOnCloseCallback(Action<INotification> callback);
        void RaiseOnCloseCallback();
    }

    public interface INotificationText {
        string GetSubject();
        string GetBody();
    }

    /// <summary>
    /// A request the player answers with yes or no.
    /// </summary>
    public interface INotificationAcceptable {
        NotificationAcceptStatus GetAcceptStatus();
        void Accept();
        void Decline();
    }

    /// <summary>
    /// Carries a console line that is run when the notification arrives.
    /// </summary>
    public interface INotificationConsoleAction {
        string GetAction();
    }

    public interface INotificationSender {
        long GetSenderId();
        string GetSenderName();
    }

    public interface INotificationFriendRequest {
        long GetSenderId();
        string GetSenderName();
    }

    public interface INotificationGameRequest {
        long GetSenderId();
        string GetSenderName();
        long GetRoomId();
        ClientType GetClientType();
    }

    public interface INotificationProfileMerge {
        string GetSocialId();
        int GetProfileIndex();
        long GetProfileId();
    }

    public interface INotificationAward {
    }
}
