/*
 * Declares what a platform notification backend must provide: scheduling or showing a notification
 * under an id, and cancelling one id or clearing them all, with pending and shown notifications
 * chosen separately.
 */
namespace UnifiedNotifications.Private
{
	public abstract class NotificationsServiceManagerBase
	{
		public abstract void ScheduleLocalNotification(string id, System.DateTime when, ILocalNotification notification, bool cancelPrevious);
		public abstract void PresentLocalNotificationNow(string id, ILocalNotification notification);
		public abstract void CancelLocalNotification(string id, bool cancelPending, bool cancelShown);
		public abstract void ClearLocalNotifications(bool cancelPending, bool cancelShown);
	}
}
