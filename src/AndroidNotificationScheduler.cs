using System;
using Notifications;

/// <summary>
/// Schedules local notifications with the phone's notification service. Times are moved into the
/// hours NotificationManager allows; scheduling an id again replaces the earlier one.
/// </summary>
public class AndroidNotificationScheduler : IPlatformNotificationScheduler
{
	public void Init()
	{
	}

	public void Schedule(NotificationData data)
	{
		DateTime fireTime = NotificationManager.GetDateInNotificationHourRange(DateTime.Now + data.delay);

		PhoneNotifications.Cancel((int)data.uniqueId);
		PhoneNotifications.Schedule((int)data.uniqueId, data.title, data.body, fireTime);
	}

	public void Cancel(NotificationUniqueID id)
	{
		PhoneNotifications.Cancel((int)id);
	}

	public void CancelAll()
	{
		PhoneNotifications.CancelAll();
	}
}
