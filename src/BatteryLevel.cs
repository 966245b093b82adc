using UnityEngine;

/// <summary>
/// The phone's battery, read through SystemInfo, and the band it falls in.
/// </summary>
public static class BatteryLevel
{
	/// <summary>
	/// 0 to 1. The engine gives -1 when the level is unknown (no battery); that reads as full.
	/// </summary>
	public static float GetBatteryLevel()
	{
		float level = SystemInfo.batteryLevel;

		if (level < 0f)
		{
			return 1f;
		}

		return level;
	}

	public static BatteryState GetBatteryState()
	{
		return GetBatteryState(GetBatteryLevel());
	}

	/// <summary>
	/// Above two thirds is green, above one third yellow, the rest red.
	/// </summary>
	public static BatteryState GetBatteryState(float batteryLevel)
	{
		if (batteryLevel > 2f / 3f)
		{
			return BatteryState.GreenBattery;
		}
		else if (batteryLevel > 1f / 3f)
		{
			return BatteryState.YellowBattery;
		}
		else
		{
			return BatteryState.RedBattery;
		}
	}
}
