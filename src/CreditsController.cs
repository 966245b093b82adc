/*
 * Hides the title animation, starts the camera and applies the game fog on start.
 */
using UnityEngine;

public class CreditsController : MonoBehaviour
{
	void Start()
	{
		LoadingManager.instance.HideTitleAnimation();

		CameraMovement.instance.StartGame();
		
		ColorManager.instance.SetFog(ColorManager.instance.gameFog);
	}
}
