using UnityEngine;

/// <summary>
/// Drifts the arrow from its resting local position along direction and back, looping for good.
/// </summary>
public class PlatformArrowAnimator : MonoBehaviour
{
	public Vector3 direction;
	public float animationDistance;
	public float timing;
	public float delayTiming;
	public LeanTweenType easing;
	
	Vector3 startPos;
	Vector3 targetPos;
	
	
	int animId = -1;
	// Use this for initialization
	public void Awake ()
	{
		startPos = transform.localPosition;
		targetPos = startPos + (direction * animationDistance);
	}

	public void OnEnable ()
	{
		// animId is never reset, so only the first enable starts the loop and later enables add no
		// second tween.
		if(animId == -1)
		{
			Animate();
		}
	}

	public void OnDisable ()
	{
	}


	void Animate()
	{
		// Change starting pos to end pos each time the animation cycle ends
		animId = LeanTween.moveLocal(gameObject, targetPos, timing).setLoopType(LeanTweenType.pingPong).setEase(easing).setDelay(delayTiming).id;
	}
}
