/*
 * Builds a notification for a newly granted award, storing only the award's client id and
 * resolving its localized title when the body is built.
 */
namespace BRINOLIO.Managers {
using UnityEngine;
using UnityEngine.UI.Windows.Plugins.Localization;
using Notifications;
using BRINOLIO.Database;

public class NotificationAward : NotificationText, INotificationAward {

    public int awardClientId;

    public override string GetBody() {

        var awardInfo = AwardsManager.GetAwardByClientId(this.awardClientId);
        // The body key is formatted with the award's localized title; the award is looked up again
        // on each call.
        return LocalizationSystem.Get(new LocalizationKey(this.body), new System.Object[] { LocalizationSystem.Get(awardInfo.title) });

    }

    /// <summary>
    /// Fills fixed subject and body keys, a fresh id and the shown timing and priority values, and
    /// marks the notification as new.
    /// </summary>
    public static NotificationAward Create(AwardInfo awardInfo) {
        
        var item = new NotificationAward();
        item.id = NotificationsManager.GetNextId();
        item.timestamp = 1000;
        item.isNew = true;
        item.lifetime = -1;
        item.priority = NotificationPriority.Warning;
        
        item.subject = "Notifications|Awards|Subject";
        item.body = "Notifications|Awards|Body";
        item.awardClientId = awardInfo.clientId;
        
        return item;

    }

}
}
