/*
 * Holds the daily bonus notification template and one Android scheduler, both created once in the
 * static constructor. It also clamps a target time into the allowed notification hours.
 */
using System;

public static class NotificationManager
{
    public const int EARLIEST_NOTIFICATION_HOUR = 10;
    public const int LATEST_NOTIFICATION_HOUR = 20;

    public static readonly NotificationData dailyBonusTemplate;

    public static IPlatformNotificationScheduler scheduler;

    static NotificationManager()
    {
        dailyBonusTemplate = new NotificationData(NotificationUniqueID.DailyBonus24,
            "Battery Boy", "Daily prize reward available!", new TimeSpan());
        scheduler = new AndroidNotificationScheduler();
        scheduler.Init();
    }

    public static DateTime GetDateInNotificationHourRange(DateTime target)
    {
        // The range is inclusive, so any time from 10:00 up to 20:59 is returned unchanged.
        if (target.Hour >= EARLIEST_NOTIFICATION_HOUR && target.Hour <= LATEST_NOTIFICATION_HOUR)
        {
            return target;
        }
        else
        {
            if (target.Hour > LATEST_NOTIFICATION_HOUR)
            {
                // A time after 20:59 moves to the next day first. For example, 22:30 moves to the
                // next day, and then AddHours(10 - 22) gives 10:30.
                target = target.AddDays(1);
            }
            // A time before 10:00 stays on the same day. For example, 07:15 plus 3 hours gives
            // 10:15. The minutes and seconds are always kept.
            target = target.AddHours(EARLIEST_NOTIFICATION_HOUR - target.Hour);
            return target;
        }
    }
}
