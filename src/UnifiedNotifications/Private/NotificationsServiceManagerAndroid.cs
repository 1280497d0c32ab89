/*
 * Turns a platform-neutral notification into Android notification data and hands it to the Android
 * LocalNotifications plugin, picking a repeating or one-shot send. The present-now, cancel and
 * clear calls forward to the same plugin.
 */
using Color = UnityEngine.Color;
using UnifiedNotifications.Extensions.Android;

namespace UnifiedNotifications.Private
{
	public class NotificationsServiceManagerAndroid : NotificationsServiceManagerBase
	{
        public NotificationsServiceManagerAndroid()
        {
        }
        
		/// <summary>
		/// Builds the data from the title, message and sound, then overlays the Android extension
		/// if one exists, then sends. Without an extension, scheduleMode stays None and the
		/// interval stays zero, so a one-shot send follows.
		/// </summary>
		public override void ScheduleLocalNotification(string id, System.DateTime when, ILocalNotification notification, bool cancelPrevious)
        {
            ScheduleMode scheduleMode = ScheduleMode.None;
            System.TimeSpan repeatInterval = System.TimeSpan.Zero;

            var data = new global::Android.LocalNotifications.NotificationData(notification.title, notification.message);
            data.SetUseSound(notification.useSound);
            data.SetCustomSoundName(notification.customSoundName);
            // "app_icon" and a clear colour, unless an Android extension below sets its own.
            data.SetLargeIconResource("app_icon");
            data.SetColor(UnityEngine.Color.clear);

            {
            	// Passing false reads an existing extension without adding one to the
            	// notification.
            	var notificationExtension = notification.GetExtension<UnifiedNotifications.Extensions.Android.INotificationExtensionAndroid>(false);
            	if (notificationExtension != null)
            	{
            		scheduleMode		= notificationExtension.scheduleMode;
            		repeatInterval		= notificationExtension.repeatInterval;

            		data.SetTicker(notificationExtension.ticker);
            		data.SetSubText(notificationExtension.subText);
					data.SetProgressMax(notificationExtension.progressMax);
					data.SetProgress(notificationExtension.progress);
					data.SetProgressIndeterminate(notificationExtension.progressIndeterminate);
					data.SetGroup(notificationExtension.group);
					data.SetIsGroupSummary(notificationExtension.isGroupSummary);
					// The cast is by number: NotificationCategory.None goes across as -1, Alarm as
					// 0, and so on.
					data.SetCategory((global::Android.LocalNotifications.NotificationData.Category)notificationExtension.category);
					data.SetAutoCancel(notificationExtension.autoCancel);
					data.SetLocalOnly(notificationExtension.localOnly);
					data.SetOngoing(notificationExtension.ongoing);
					data.SetOnlyAlertOnce(notificationExtension.onlyAlertOnce);
					data.SetPriority((global::Android.LocalNotifications.NotificationData.Priority)notificationExtension.priority);
					data.SetShowWhen(notificationExtension.showWhen);
					data.SetWhenIsChronometer(notificationExtension.whenIsChronometer);
					data.SetChronometerCountdown(notificationExtension.chronometerCountdown);
					data.SetCustomWhenDate(notificationExtension.customWhenDate);
					data.SetCustomWhenChronometer(notificationExtension.customWhenChronometer);
					data.SetColor(notificationExtension.color);
					data.SetUseVibration(notificationExtension.useVibration);
					data.SetVibrationPattern(notificationExtension.vibrationPattern);
					data.SetUseLights(notificationExtension.useLights);
					data.SetLightsColor(notificationExtension.lightsColor);
					data.SetLightsOn(notificationExtension.lightsOn);
					data.SetLightsOff(notificationExtension.lightsOff);
					data.SetSmallIconResource(notificationExtension.smallIconResource);
					data.SetLargeIconResource(notificationExtension.largeIconResource);
					data.SetPerson(notificationExtension.person);
            	}
            }

            // A positive interval takes the repeating overload: TimeSpan.FromHours(24) repeats
            // daily from when. Zero or negative sends once.
            if (repeatInterval > System.TimeSpan.Zero)
            	global::Android.LocalNotifications.LocalNotification.SendNotification(id, when, repeatInterval, data, cancelPrevious, scheduleMode);
			else global::Android.LocalNotifications.LocalNotification.SendNotification(id, when, data, cancelPrevious, scheduleMode);
        }
		
		public override void PresentLocalNotificationNow(string id, ILocalNotification notification)
        {
            // Schedules for the current UTC time and always cancels an earlier notification with
            // the same id.
            ScheduleLocalNotification(id, System.DateTime.UtcNow, notification, true);
        }
		
		public override void CancelLocalNotification(string id, bool cancelPending, bool cancelShown)
		{
			global::Android.LocalNotifications.LocalNotification.CancelNotification(id, cancelPending, cancelShown);
		}

		/// <summary>
		/// Only shown notifications are cleared. cancelPending has no effect here, and with
		/// cancelShown false nothing happens.
		/// </summary>
		public override void ClearLocalNotifications(bool cancelPending, bool cancelShown)
        {
            if (cancelShown)
				global::Android.LocalNotifications.LocalNotification.CancelAllShownNotifications();
        }
	}
}
