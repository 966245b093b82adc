using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, cycles a Graphic's colour along a gradient; menus switch it on while open.
/// </summary>
public class GradientColor : MonoBehaviour
{
	public Gradient gradient;
	[Tooltip("Defaults to the Graphic on this object.")]
	public Graphic target;
	public float cycleTime = 4f;

	float time;

	void Start()
	{
		if (!target)
		{
			target = GetComponent<Graphic>();
		}
	}

	void Update()
	{
		if (gradient == null || !target || cycleTime <= 0f)
		{
			return;
		}

		time = (time + Time.deltaTime) % cycleTime;
		target.color = gradient.Evaluate(time / cycleTime);
	}
}
