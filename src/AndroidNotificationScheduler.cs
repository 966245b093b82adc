using System;
using Notifications;

/// <summary>
/// Schedules local notifications with the phone's notification service, by NotificationUniqueID.
/// Times are moved into the hours NotificationManager allows; the service replaces a notification
/// scheduled again under the same id.
/// </summary>
public class AndroidNotificationScheduler : IPlatformNotificationScheduler
{
	public void Init()
	{
		// The service needs no setup here.
	}

	public void Schedule(NotificationData data)
	{
		DateTime fireTime = NotificationManager.GetDateInNotificationHourRange(DateTime.Now + data.delay);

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
