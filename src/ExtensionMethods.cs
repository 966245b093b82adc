using UnityEngine;

public static class ExtensionMethods
{
	/// <summary>
	/// Destroys every child. Destroy happens at the end of the frame, so they are still counted
	/// until then.
	/// </summary>
	public static void KillTheChildren(this Transform parent)
	{
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(parent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Visible and taking input.
	/// </summary>
	public static void Show(this CanvasGroup group)
	{
		group.alpha = 1;
		group.interactable = true;
		group.blocksRaycasts = true;
	}

	public static void Hide(this CanvasGroup group)
	{
		group.alpha = 0;
		group.interactable = false;
		group.blocksRaycasts = false;
	}
}
