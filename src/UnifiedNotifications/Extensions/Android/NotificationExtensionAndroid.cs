/*
 * Declares the Android options a local notification can carry, and the class that stores them. The
 * Android service manager reads these properties and copies them onto the platform notification
 * data before it sends. Each enum starts at None = -1 and counts up from 0. The service manager
 * casts category and priority to the plugin's enums by number, so reordering members changes what
 * is sent.
 */
using System.Net.Mime;
using UnityEngine;
using UnifiedNotifications.Extensions.Android;

namespace UnifiedNotifications.Extensions.Android
{
	/// <summary>
	/// These settings are read only when a notification carries this extension. A repeatInterval
	/// above zero makes the send repeat; zero or less sends once.
	/// </summary>
	public interface INotificationExtensionAndroid : INotificationExtension
	{
		ScheduleMode		scheduleMode			{ get; set; }
		System.TimeSpan		repeatInterval			{ get; set; }
		int 				number					{ get; set; }
		string				ticker 					{ get; set; }
		string				subText 				{ get; set; }
		int					progressMax 			{ get; set; }
		int 				progress 				{ get; set; }
		bool				progressIndeterminate 	{ get; set; }
		string 				group 					{ get; set; }
		bool 				isGroupSummary 			{ get; set; }
		NotificationCategory category 				{ get; set; }
		/// <summary>
		/// visibility is an int rather than NotificationVisibility; its default -1 matches
		/// NotificationVisibility.None.
		/// </summary>
		int 				visibility 				{ get; set; }
		bool 				autoCancel 				{ get; set; }
		bool 				localOnly 				{ get; set; }
		bool 				ongoing 				{ get; set; }
		bool 				onlyAlertOnce 			{ get; set; }
		NotificationPriority priority				{ get; set; }
		bool 				showWhen 				{ get; set; }
		bool 				whenIsChronometer 		{ get; set; }
		bool				chronometerCountdown	{ get; set; }
		System.DateTime? 	customWhenDate 			{ get; set; }
		System.TimeSpan? 	customWhenChronometer 	{ get; set; }
		Color 				color	 				{ get; set; }
		bool				useVibration			{ get; set; }
		long[]				vibrationPattern		{ get; set; }
		bool				useLights 				{ get; set; }
		Color 				lightsColor 			{ get; set; }
		int 				lightsOn				{ get; set; }
        int					lightsOff				{ get; set; }
        string				smallIconResource		{ get; set; }
        string				largeIconResource		{ get; set; }
        string              person                  { get; set; }
    }

    public enum NotificationCategory
    {
        None = -1,
        Alarm,
        Call,
        Email,
        Error,
        Event,
        Message,
        Progress,
        Promo,
        Recommendation,
        Reminder,
        Service,
        Social,
        Status,
        System,
        Transport
    }

    public enum NotificationVisibility
    {
        None = -1,
        Public,
        Private,
        Secret
    }

    public enum NotificationPriority
    {
        None = -1,
        Minimum,
        Low,
        Default,
        High,
        Maximum
    }

    public enum ScheduleMode
    {
        None = -1,
        ExactAndAllowWhileIdle,
        Exact,
        InexactAndAllowWhileIdle,
        Inexact
    }
}

namespace UnifiedNotifications.Private.Extensions
{
	/// <summary>
	/// LocalNotification.GetExtension creates this class when asked for
	/// INotificationExtensionAndroid with createIfNotExists set.
	/// </summary>
	public class NotificationExtensionAndroid : UnifiedNotifications.Extensions.Android.INotificationExtensionAndroid
	{
		/// <summary>
		/// progress and number start at -1, category, visibility and scheduleMode at None, priority
		/// at Default, both colours clear and the flags off. Properties not set here keep their
		/// type defaults: repeatInterval is TimeSpan.Zero, so a fresh extension sends once, ticker,
		/// subText, person and vibrationPattern are null, and lightsOn and lightsOff are 0.
		/// </summary>
		public NotificationExtensionAndroid()
		{
			category				= NotificationCategory.None;
			visibility				= -1;
			priority				= NotificationPriority.Default;
			scheduleMode			= ScheduleMode.None;
			progressMax				= 100;
			color 					= Color.clear;
			lightsColor 			= Color.clear;
			number 					= -1;
			progress 				= -1;
			chronometerCountdown 	= false;
			autoCancel 				= false;
			localOnly 				= false;
			ongoing 				= false;
			useLights 				= false;
			onlyAlertOnce 			= false;
			showWhen 				= false;
			whenIsChronometer 		= false;
			isGroupSummary 			= false;
			customWhenDate			= null;
			customWhenChronometer	= null;
			// This later assignment wins, so progressMax starts at 0, not 100.
			progressMax 			= 0;
			group 					= "";
			// Resource names, not file paths.
			smallIconResource 		= "android_logo";
			largeIconResource 		= "app_icon";
		}

		public System.TimeSpan		repeatInterval				{ get; set; }
		public ScheduleMode			scheduleMode				{ get; set; }
		public int					number						{ get; set; }
		public string				ticker 						{ get; set; }
		public string				subText 					{ get; set; }
		public int					progressMax 				{ get; set; }
		public int 					progress 					{ get; set; }
		public bool					progressIndeterminate 		{ get; set; }
		public string 				group 						{ get; set; }
		public bool 				isGroupSummary 				{ get; set; }
		public NotificationCategory category 					{ get; set; }
		public int 					visibility 					{ get; set; }
		public bool 				autoCancel 					{ get; set; }
		public bool 				localOnly 					{ get; set; }
		public bool 				ongoing 					{ get; set; }
		public bool 				onlyAlertOnce 				{ get; set; }
		public NotificationPriority priority					{ get; set; }
		public bool 				showWhen 					{ get; set; }
		public bool 				whenIsChronometer 			{ get; set; }
		public bool					chronometerCountdown		{ get; set; }
		public System.DateTime? 	customWhenDate 				{ get; set; }
		public System.TimeSpan? 	customWhenChronometer 		{ get; set; }
		public Color 				color	 					{ get; set; }
		public bool					useVibration				{ get; set; }
		public long[]				vibrationPattern			{ get; set; }
		public bool					useLights 					{ get; set; }
		public Color 				lightsColor 				{ get; set; }
		public int 					lightsOn					{ get; set; }
		public int					lightsOff					{ get; set; }
		public string				smallIconResource			{ get; set; }
        public string				largeIconResource			{ get; set; }
        public string               person                      { get; set; }
	}
}
