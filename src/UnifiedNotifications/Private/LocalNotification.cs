/*
 * Holds the platform-neutral title, message and sound settings of one local notification. It also
 * holds platform extensions, which GetExtension finds or creates on request.
 */
using System.Collections.Generic;
using UnifiedNotifications.Extensions;
using UnityEngine.Events;

namespace UnifiedNotifications.Private
{
	public sealed class LocalNotification : ILocalNotification
	{
        /// <summary>
        /// The capacity of 4 only reserves room; the list grows as extensions are added.
        /// </summary>
        private List<INotificationExtension> extensions = new List<INotificationExtension>(4);

        public LocalNotification()
        {
        }

        /// <summary>
        /// Returns the first stored extension that is an ExtensionT. With createIfNotExists, only
        /// the Android and iOS interfaces are built and stored, so later calls find them. Any other
        /// type, or false with no match, gives default(ExtensionT), which is null for interface
        /// types.
        /// </summary>
        public ExtensionT GetExtension<ExtensionT>(bool createIfNotExists) where ExtensionT : INotificationExtension
        {
			for (int i = 0; i < extensions.Count; i++)
				if (extensions[i] is ExtensionT)
					return ((ExtensionT)extensions[i]);

            if (createIfNotExists)
            {
                if (typeof(ExtensionT) == typeof(UnifiedNotifications.Extensions.Android.INotificationExtensionAndroid))
                {
					INotificationExtension extension = new Extensions.NotificationExtensionAndroid();
					extensions.Add(extension);
					return ((ExtensionT)extension);
                }

                if (typeof(ExtensionT) == typeof(UnifiedNotifications.Extensions.iOS.INotificationExtensionIOS))
                {
					INotificationExtension extension = new Extensions.NotificationExtensionIOS();
					extensions.Add(extension);
					return ((ExtensionT)extension);
                }
            }

            return (default(ExtensionT));
        }

        public string               title           { get; set; }
        public string               message         { get; set; }
		public bool					useSound		{ get; set; }
		public string				customSoundName	{ get; set; }
	}
}
