using System;

/// <summary>
/// One local notification, shown delay after it is scheduled. A struct, so each copy of
/// NotificationManager's template can take its own id and delay.
/// </summary>
public struct NotificationData
{
	public NotificationUniqueID uniqueId;
	public string title;
	public string body;
	public TimeSpan delay;

	public NotificationData(NotificationUniqueID uniqueId, string title, string body, TimeSpan delay)
	{
		this.uniqueId = uniqueId;
		this.title = title;
		this.body = body;
		this.delay = delay;
	}
}
