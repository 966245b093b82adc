/*
 * Moves a UI element between two reference RectTransforms, shown and hidden. It copies their
 * scale, rotation, position and size either at once or through parallel LeanTween tweens that
 * share one duration, delay and ease.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedUIMovement : MonoBehaviour
{
	public RectTransform shown;

	public RectTransform hidden;

	public float delay;

	public RectTransform rectTransform;

	public Image icon;

	public Text text;

	public float time = 0.25f;

	public LeanTweenType ease = LeanTweenType.easeOutSine;

	public void Show(bool _instant = false)
	{
		// Cancelling first stops an earlier show or hide tween from fighting the new one.
		LeanTween.cancel(rectTransform.gameObject);
		if (_instant)
		{
			RectTransformTo(shown, 0f, 0f, ease);
		}
		else
		{
			RectTransformTo(shown, time, delay, ease);
		}
	}

	public void Hide(bool _instant = false)
	{
		LeanTween.cancel(rectTransform.gameObject);
		if (_instant)
		{
			RectTransformTo(hidden, 0f, 0f, ease);
		}
		else
		{
			// Hiding never waits; only Show applies the delay.
			RectTransformTo(hidden, time, 0f, ease);
		}
	}

	public void RectTransformTo(RectTransform _target, float _time, float _delay, LeanTweenType _ease = LeanTweenType.easeInSine)
	{
		// A time of zero or less sets every property immediately instead of tweening.
		if (_time > 0f)
		{
			LeanTween.scale(rectTransform.gameObject, _target.localScale, _time).setDelay(_delay).setEase(_ease);
			LeanTween.rotateLocal(rectTransform.gameObject, _target.localEulerAngles, _time).setDelay(_delay).setEase(_ease);
			LeanTween.move(rectTransform.gameObject, _target.position, _time).setDelay(_delay).setEase(_ease);
			LeanTween.size(rectTransform, _target.sizeDelta, _time).setDelay(_delay).setEase(_ease);
		}
		else
		{
			rectTransform.transform.localScale = _target.localScale;
			rectTransform.transform.localEulerAngles = _target.localEulerAngles;
			rectTransform.localPosition = _target.localPosition;
			rectTransform.sizeDelta = _target.sizeDelta;
		}
	}
}
