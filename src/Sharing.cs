using UnityEngine;

/// <summary>
/// The end-of-run postcard. CaptureScreenshot switches sharingCam on and notes the score as the run
/// ends; GeneratePostcard then logs the share text with that score, once per capture.
/// </summary>
public class Sharing : MonoBehaviour
{
	public Camera sharingCam;

	bool screenshotTaken;
	int screenshotScore;

	/// <summary>
	/// The camera stays on for the shot; Player switches it off when the run is reset.
	/// </summary>
	public void CaptureScreenshot()
	{
		if (sharingCam)
		{
			sharingCam.enabled = true;
		}

		screenshotScore = PersistentUI.instance.score;
		screenshotTaken = true;
	}

	public void GeneratePostcard()
	{
		if (!screenshotTaken)
		{
			return;
		}

		string postcardText = LanguageController.instance.shareString[(int)LanguageController.language] + " " + screenshotScore;
		Debug.Log("Postcard: " + postcardText);

		screenshotTaken = false;
	}
}
