using UnifiedNotifications.Private;

namespace UnifiedNotifications
{
	public interface ILocalNotification
	{
		string		title			{ get; set; }
		string		message			{ get; set; }
		bool		useSound		{ get; set; }
		string		customSoundName	{ get; set; }

		ExtensionT GetExtension<ExtensionT>(bool createIfNotExists) where ExtensionT : Extensions.INotificationExtension;
	}

	/// <summary>
	/// The game's entry to local notifications; on this Android build every call goes to
	/// NotificationsServiceManagerAndroid.
	/// </summary>
	public static class UnifiedNotificationsService
	{
		static NotificationsServiceManagerBase manager = new NotificationsServiceManagerAndroid();

		public static ILocalNotification CreateLocalNotification()
		{
			return new LocalNotification();
		}

		public static void ScheduleLocalNotification(string id, System.DateTime when, ILocalNotification notification, bool cancelPrevious = true)
		{
			manager.ScheduleLocalNotification(id, when, notification, cancelPrevious);
		}

		public static void ClearLocalNotifications(bool cancelPending, bool cancelShown)
		{
			manager.ClearLocalNotifications(cancelPending, cancelShown);
		}
	}
}

namespace UnifiedNotifications.Extensions
{
	/// <summary>
	/// Marks per-platform options that a notification can carry (see GetExtension).
	/// </summary>
	public interface INotificationExtension
	{
	}
}
