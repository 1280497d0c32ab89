/*
 * Declares iOS-only notification options and two name-holder types, CalendarIdentifier and
 * RepeatInterval, whose static properties each hand out one shared instance per name. Each
 * instance is built on the first read of its property and kept in a private static field, so later
 * reads return the same object. NotificationExtensionIOS stores the options, and LocalNotification
 * creates it when asked for INotificationExtensionIOS.
 */
using UnityEngine;

namespace UnifiedNotifications.Extensions.iOS
{
	/// <summary>
	/// Wraps a calendar name. The constructor is public, so names beyond the two shown can also be
	/// built.
	/// </summary>
	public class CalendarIdentifier
	{
		public readonly string name;

		public CalendarIdentifier(string name)
		{
			this.name = name;
		}

		private static CalendarIdentifier _gregorian;
		private static CalendarIdentifier _buddhist;
		/// <summary>
		/// The first read builds the instance with "gregorian"; later reads return the cached
		/// object.
		/// </summary>
		public static CalendarIdentifier Gregorian
		{
			get 
			{
				if (_gregorian == null)
					_gregorian = new CalendarIdentifier("gregorian");
				return _gregorian;
			}
		}
		
		public static CalendarIdentifier Buddhist
		{
			get 
			{
				if (_buddhist == null)
					_buddhist = new CalendarIdentifier("buddhist");
				return _buddhist;
			}
		}
	}

	/// <summary>
	/// Uses the same pattern as CalendarIdentifier, for repeat units from minute to year.
	/// </summary>
	public class RepeatInterval
	{
		public readonly  string name;

		public RepeatInterval(string name)
		{
			this.name = name;
		}

		private static RepeatInterval _minute;
		private static RepeatInterval _hour;
		private static RepeatInterval _day;
		private static RepeatInterval _weekday;
		private static RepeatInterval _week;
		private static RepeatInterval _month;
		private static RepeatInterval _year;
        /// <summary>
        /// Equality is by reference, so new RepeatInterval("minute") is not ==
        /// RepeatInterval.Minute even though the names match.
        /// </summary>
        public static RepeatInterval Minute
        {
            get
            {
                if (_minute == null)
                    _minute = new RepeatInterval("minute");
                return _minute;
            }
        }
        public static RepeatInterval Hour
        {
            get
            {
                if (_hour == null)
                    _hour = new RepeatInterval("hour");
                return _hour;
            }
        }
        public static RepeatInterval Day
        {
            get
            {
                if (_day == null)
                    _day = new RepeatInterval("day");
                return _day;
            }
        }
        public static RepeatInterval Weekday
        {
            get
            {
                if (_weekday == null)
                    _weekday = new RepeatInterval("weekday");
                return _weekday;
            }
        }
        public static RepeatInterval Week
        {
            get
            {
                if (_week == null)
                    _week = new RepeatInterval("week");
                return _week;
            }
        }
        public static RepeatInterval Month
        {
            get
            {
                if (_month == null)
                    _month = new RepeatInterval("month");
                return _month;
            }
        }
        public static RepeatInterval Year
        {
            get
            {
                if (_year == null)
                    _year = new RepeatInterval("year");
                return _year;
            }
        }
    }

    /// <summary>
    /// repeatCalendar and repeatInterval are object references and stay null until they are set.
    /// </summary>
    public interface INotificationExtensionIOS : INotificationExtension
    {
        bool                hasAction                   { get; set; }
        int 				applicationIconBadgeNumber 	{ get; set; }
        string				soundName 					{ get; set; }
        CalendarIdentifier	repeatCalendar				{ get; set; }
        RepeatInterval		repeatInterval				{ get; set; }
    }
}

namespace UnifiedNotifications.Private.Extensions
{
	public class NotificationExtensionIOS : UnifiedNotifications.Extensions.iOS.INotificationExtensionIOS
	{
        /// <summary>
        /// Nothing is set here, so hasAction is false, the badge number is 0, and soundName,
        /// repeatCalendar and repeatInterval are null.
        /// </summary>
        public NotificationExtensionIOS()
        {
        }

        public bool                 hasAction                   { get; set; }
        public int 					applicationIconBadgeNumber 	{ get; set; }
        public string				soundName 					{ get; set; }
        public UnifiedNotifications.Extensions.iOS.CalendarIdentifier	repeatCalendar				{ get; set; }
        public UnifiedNotifications.Extensions.iOS.RepeatInterval	repeatInterval				{ get; set; }
    }
}
