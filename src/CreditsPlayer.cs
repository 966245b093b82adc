/*
 * Drives the player in the credits scene: each frame a touch moves it sideways and speeds it up,
 * releasing slows it, and it banks with its x offset. Portals switch the game camera and count as
 * specials, and game over loads the Main scene.
 */
using UnityEngine;
using System.Collections;

public class CreditsPlayer : Player 
{
	public override void StartGame()
	{
		gameStarted = true;

		SetBankAxis();
	}
	
	protected override IEnumerator GameOver()
	{
		yield return null;
		
		LoadingManager.instance.LoadScene("Main", true, false);
	}
	
	protected override void Update()
	{
		HoldUpdate();
		
		// Bank is proportional to x / xBound, so at x = xBound the tilt is maxBank along bankAxis,
		// and at x = 0 there is none.
		transform.localEulerAngles = bankAxis * maxBank * transform.position.x / xBound;
	}

	protected override void HoldUpdate()
	{
		if(!gameOver && gameObject.activeInHierarchy)
		{
			bool tap = false;
			Vector3 touchPosition = Vector3.zero;
			
			Vector3 position = transform.position;
			
			if(Input.touchCount > 0)
			{
				tap = true;
				touchPosition = Input.GetTouch(0).position;
				
			}

			if(tap && !startedMoving && gameStarted)
			{
				startedMoving = true;
			} //Beginning of first touch
			
			if(!stopMovement && startedMoving && gameStarted)
			{
				if(tap)
				{
					// The cap is 2.25 + 0.15 per special. With 0 specials, speed climbs at 16/s
					// until 1.125, stays put between 1.125 and 2.25, and drops back to 1.125 if
					// above 2.25.
					if(speed < (2.25f + specialsPassed * 0.15f)/2f)
					{
						speed += Time.deltaTime * 16f;
					}
					else if(speed > 2.25f + specialsPassed * 0.15f)
					{
						speed = (2.25f + specialsPassed * 0.15f)/2f;
					}
					

					// Maps the touch to world x around 0; on a 9:16 screen width/height * 16/9 is
					// 1, so the right edge gives xBound.
					float x = ((touchPosition.x / Screen.width) - .5F) * xBound * 2F * Screen.width / Screen.height * 16f / 9f;
					
					position = new Vector3(x, transform.position.y, transform.position.z);
				}
				else
				{
					// Without a touch, speed falls at 8/s down to about -cap/4 (-0.5625 with 0
					// specials), so the player drifts down.
					if(speed > -(2.25f + specialsPassed * 0.15f)/4f)
						speed -= Time.deltaTime * 8f;
				}
				
				transform.position = position + (Vector3.up * Time.deltaTime * 3 * speed);
				CameraMovement.instance.MoveWithCharacter();
			}
			
		}
	}
	
	protected override void OnTriggerEnter (Collider other)
	{
		if(!stopMovement)
		{
			if(other.gameObject.CompareTag("Portal"))
			{
				CameraMovement.instance.SwitchGameCamera();
				
				SpecialPassed();

				// Deactivating the portal keeps it from firing again.
				other.gameObject.SetActive(false);
			}
		}
		
		
	}
}
