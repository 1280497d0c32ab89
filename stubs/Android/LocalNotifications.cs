// Stand-in for the Android local notifications plugin (Android.LocalNotifications): a device that keeps scheduled and shown notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Android.LocalNotifications
{
    public class NotificationData
    {
        public enum Category { None = -1, Alarm, Call, Email, Error, Event, Message, Progress, Promo, Recommendation, Reminder, Service, Social, Status, System, Transport }
        public enum Priority { None = -1, Minimum, Low, Default, High, Maximum }

        public string title, message, customSoundName, ticker, subText, group, smallIconResource, largeIconResource, person;
        public bool useSound, useVibration, progressIndeterminate, isGroupSummary, autoCancel, localOnly, ongoing, onlyAlertOnce, showWhen, whenIsChronometer, chronometerCountdown, useLights;
        public int progressMax, progress, lightsOn, lightsOff;
        public Category category = Category.None;
        public Priority priority = Priority.Default;
        public DateTime? customWhenDate;
        public TimeSpan? customWhenChronometer;
        public Color color, lightsColor;
        public long[] vibrationPattern;

        public NotificationData(string title, string message) { this.title = title; this.message = message; }

        public void SetUseSound(bool v) => useSound = v;
        public void SetCustomSoundName(string v) => customSoundName = v;
        public void SetTicker(string v) => ticker = v;
        public void SetSubText(string v) => subText = v;
        public void SetProgressMax(int v) => progressMax = v;
        public void SetProgress(int v) => progress = v;
        public void SetProgressIndeterminate(bool v) => progressIndeterminate = v;
        public void SetGroup(string v) => group = v;
        public void SetIsGroupSummary(bool v) => isGroupSummary = v;
        public void SetCategory(Category v) => category = v;
        public void SetAutoCancel(bool v) => autoCancel = v;
        public void SetLocalOnly(bool v) => localOnly = v;
        public void SetOngoing(bool v) => ongoing = v;
        public void SetOnlyAlertOnce(bool v) => onlyAlertOnce = v;
        public void SetPriority(Priority v) => priority = v;
        public void SetShowWhen(bool v) => showWhen = v;
        public void SetWhenIsChronometer(bool v) => whenIsChronometer = v;
        public void SetChronometerCountdown(bool v) => chronometerCountdown = v;
        public void SetCustomWhenDate(DateTime? v) => customWhenDate = v;
        public void SetCustomWhenChronometer(TimeSpan? v) => customWhenChronometer = v;
        public void SetColor(Color v) => color = v;
        public void SetUseVibration(bool v) => useVibration = v;
        public void SetVibrationPattern(long[] v) => vibrationPattern = v;
        public void SetUseLights(bool v) => useLights = v;
        public void SetLightsColor(Color v) => lightsColor = v;
        public void SetLightsOn(int v) => lightsOn = v;
        public void SetLightsOff(int v) => lightsOff = v;
        public void SetSmallIconResource(string v) => smallIconResource = v;
        public void SetLargeIconResource(string v) => largeIconResource = v;
        public void SetPerson(string v) => person = v;
    }

    public static class LocalNotification
    {
        public class Sent { public string id; public DateTime when; public TimeSpan repeatInterval; public NotificationData data; public Enum scheduleMode; }

        /// <summary>
        /// Entries stay in Scheduled after their time has passed, because nothing here posts them,
        /// whereas on a device a scheduled notification is shown at its time.
        /// </summary>
        public static readonly List<Sent> Scheduled = new List<Sent>(), Shown = new List<Sent>();

        public static void Clear() { Scheduled.Clear(); Shown.Clear(); }

        public static void SendNotification(string id, DateTime when, NotificationData data, bool cancelPrevious, Enum scheduleMode)
            => SendNotification(id, when, TimeSpan.Zero, data, cancelPrevious, scheduleMode);

        public static void SendNotification(string id, DateTime when, TimeSpan repeatInterval, NotificationData data, bool cancelPrevious, Enum scheduleMode)
        {
            if (cancelPrevious) CancelNotification(id, true, false);
            bool now = when.ToUniversalTime() <= DateTime.UtcNow;
            (now ? Shown : Scheduled).Add(new Sent { id = id, when = when, repeatInterval = repeatInterval, data = data, scheduleMode = scheduleMode });
            Host.Log("Notification: " + (now ? "show " : "schedule ") + id + (now ? "" : " at " + when.ToUniversalTime().ToString("u")) + (repeatInterval > TimeSpan.Zero ? " every " + repeatInterval : "") + " \"" + data.title + "\" \"" + data.message + "\"");
        }

        public static void CancelNotification(string id, bool cancelPending, bool cancelShown)
        {
            if (cancelPending) Scheduled.RemoveAll(n => n.id == id);
            if (cancelShown) Shown.RemoveAll(n => n.id == id);
        }

        public static void CancelAllShownNotifications()
        {
            Shown.Clear();
            Host.Log("Notification: shown notifications cleared");
        }
    }
}
