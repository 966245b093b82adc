/*
 * Keeps one persistent instance that, when Escape is released, invokes the onClick of the last
 * button given to SetButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonHandler : MonoBehaviour {

	public static BackButtonHandler instance;
	
	Button currentBackButton = null;

	void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy (gameObject);
		}
	}
	
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape) && currentBackButton != null)
		{
			Button.ButtonClickedEvent clickEvent = currentBackButton.onClick;
			// Cleared before invoking, so a listener that calls SetButton again keeps its new
			// button.
			currentBackButton = null;
			clickEvent.Invoke();
		}
	}

	public void SetButton(Button _button)
	{
		currentBackButton = _button;
	}
}
