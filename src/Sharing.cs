using UnityEngine;

/// <summary>
/// The end-of-run postcard. On a phone, CaptureScreenshot renders the moment the run ends through
/// sharingCam and GeneratePostcard puts the shot and the share text on the share sheet. This build
/// draws nothing, so the shot is only noted and the postcard text is logged.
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
