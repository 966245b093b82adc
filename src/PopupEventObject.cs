using UnityEngine;

/// <summary>
/// Marks a child of the popup window as the panel for one event; PopupManager shows the matching
/// one.
/// </summary>
public class PopupEventObject : MonoBehaviour
{
	/// <summary>
	/// Names are used as PlayerPrefs keys, so do not rename them once released.
	/// </summary>
	public enum PopupEventTypes
	{
		FacebookLogin,
		RateUs
	}

	public PopupEventTypes eventType;
}
