using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one of several outline animations. A pass runs over duration: scale goes from startScale
/// to endScale, colour along colors and z rotation from 0 to zRotation. A stepTiming above 0 moves
/// in steps of that many seconds instead of every frame; stepDelay is the pause after each pass;
/// loop repeats passes until Reset.
/// </summary>
public class OutlineAnimation : MonoBehaviour
{
	public List<OutlineAnimationValues> animations;

	[Tooltip("Defaults to the Graphic on this object.")]
	public Graphic outline;

	int playingIndex = -1;

	bool hasBaseValues;
	Vector3 baseScale;
	Vector3 baseEulerAngles;
	Color baseColor;

	/// <summary>
	/// On an inactive object the animation starts when the object is shown.
	/// </summary>
	public void Show(int animationIndex)
	{
		Reset();
		playingIndex = animationIndex;

		if (isActiveAndEnabled)
		{
			StartCoroutine(PlayRoutine(animations[playingIndex]));
		}
	}

	/// <summary>
	/// Stops and puts the outline back as it was before the first Show.
	/// </summary>
	public void Reset()
	{
		StopAllCoroutines();
		playingIndex = -1;

		StoreBaseValues();

		Transform target = GetTargetTransform();
		target.localScale = baseScale;
		target.localEulerAngles = baseEulerAngles;

		if (outline)
		{
			outline.color = baseColor;
		}
	}

	void OnEnable()
	{
		if (playingIndex >= 0)
		{
			StartCoroutine(PlayRoutine(animations[playingIndex]));
		}
	}

	IEnumerator PlayRoutine(OutlineAnimationValues values)
	{
		StoreBaseValues();

		do
		{
			float time = 0f;

			while (time < values.duration)
			{
				Apply(values, time / values.duration);

				if (values.stepTiming > 0f)
				{
					yield return new WaitForSeconds(values.stepTiming);
					time += values.stepTiming;
				}
				else
				{
					yield return null;
					time += Time.deltaTime;
				}
			}

			Apply(values, 1f);

			if (values.stepDelay > 0f)
			{
				yield return new WaitForSeconds(values.stepDelay);
			}
			else if (values.loop)
			{
				// Keeps a zero-length looping pass from running forever within one frame.
				yield return null;
			}
		}
		while (values.loop);
	}

	void Apply(OutlineAnimationValues values, float t)
	{
		t = Mathf.Clamp01(t);

		Transform target = GetTargetTransform();
		target.localScale = values.startScale + (values.endScale - values.startScale) * t;
		target.localEulerAngles = new Vector3(baseEulerAngles.x, baseEulerAngles.y, baseEulerAngles.z + values.zRotation * t);

		if (outline && values.colors != null)
		{
			outline.color = values.colors.Evaluate(t);
		}
	}

	void StoreBaseValues()
	{
		if (hasBaseValues)
		{
			return;
		}

		if (!outline)
		{
			outline = GetComponent<Graphic>();
		}

		Transform target = GetTargetTransform();
		baseScale = target.localScale;
		baseEulerAngles = target.localEulerAngles;

		if (outline)
		{
			baseColor = outline.color;
		}

		hasBaseValues = true;
	}

	Transform GetTargetTransform()
	{
		return outline ? outline.transform : transform;
	}
}
