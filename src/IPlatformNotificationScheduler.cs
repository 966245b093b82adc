/*
 * Per-platform notification contract: initialise, schedule from data, and cancel either by unique
 * ID or all at once.
 */
using UnityEngine;

public interface IPlatformNotificationScheduler
{
    void Init();
    void Schedule(NotificationData data);
    void Cancel(NotificationUniqueID id);
    void CancelAll();
}
