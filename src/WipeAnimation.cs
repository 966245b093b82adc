using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text panel that opens sideways from zero width (Wipe) and closes again (Unwipe). It starts
/// closed; the text is switched off while closed.
/// </summary>
public class WipeAnimation : MonoBehaviour
{
	public Text text;
	public float wipeTime = 0.25f;

	float openAmount;
	bool moved;

	// Starts closed unless Wipe or Unwipe ran first (even while the object was inactive).
	void Start()
	{
		if (!moved)
		{
			SetOpen(0f);
		}
	}

	public void Wipe(float delay)
	{
		MoveTo(1f, delay);
	}

	public void Unwipe()
	{
		MoveTo(0f, 0f);
	}

	/// <summary>
	/// Shows the given text (already in the current language), opening the panel.
	/// </summary>
	public void ChangeText(string newText)
	{
		text.text = newText;
		Wipe(0f);
	}

	void MoveTo(float target, float delay)
	{
		moved = true;
		StopAllCoroutines();

		// Coroutines cannot run on an inactive object, so it jumps to the end.
		if (!isActiveAndEnabled)
		{
			SetOpen(target);
			return;
		}

		StartCoroutine(MoveRoutine(target, delay));
	}

	IEnumerator MoveRoutine(float target, float delay)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		float start = openAmount;
		float time = 0f;

		while (time < wipeTime)
		{
			time += Time.deltaTime;
			SetOpen(Mathf.Lerp(start, target, Mathf.Clamp01(time / wipeTime)));
			yield return null;
		}

		SetOpen(target);
	}

	void SetOpen(float amount)
	{
		openAmount = amount;

		Vector3 scale = transform.localScale;
		scale.x = amount;
		transform.localScale = scale;

		if (text)
		{
			text.enabled = amount > 0f;
		}
	}
}
