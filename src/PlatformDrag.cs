/*
 * Turns drags on a full-screen image into character-select controls. The first drag delta locks
 * the gesture as horizontal, which rotates the platform, or vertical, which drags the camera. On
 * release, a fast final movement agreeing with the overall drag switches character or platform;
 * any other release snaps to the nearest platform. The controls stay hidden until the tutorial is
 * complete.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An Image is required so UI raycasts reach this object and it receives drag events.
/// </summary>
[RequireComponent(typeof(Image))]
public class PlatformDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public CharacterPlatformHolder platformHolder;
	CharacterPlatformHolder.PlatformMovementType movementType;

	static float swipeSpeed;
	Vector2 startPos;

	public bool isDragging = false;
	
	public CanvasGroup controlsGroup;

	void Start()
	{
		// The swipe threshold is 0.5% of screen width per event delta, e.g. 5.4 pixels on a
		// 1080-wide screen.
		swipeSpeed = Screen.width * 0.005f;

		if (SaveManager.instance.saveData.tutorialStep != TutorialStep.Complete)
			SetInteractable(false);
	}

	public void SetInteractable(bool state)
	{
		// Alpha, interactability and raycast blocking switch together, so hidden controls also
		// stop capturing drags.
		controlsGroup.alpha = (state ? 1 : 0);
		controlsGroup.interactable = state;
		controlsGroup.blocksRaycasts = state;
	}

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		startPos = eventData.position;
		isDragging = true;
	}
	
	void IDragHandler.OnDrag(PointerEventData eventData)
	{
		// Drags are ignored while spinning is disabled, as the purchase popup does, or while the
		// platform is snapping.
		if(CharacterPlatformHolder.canSpin && !platformHolder.isSnapping)
		{
			//Determine the drag movement type, horizontal or vertical
			if(movementType == CharacterPlatformHolder.PlatformMovementType.none)
			{
				// Deltas are compared as screen fractions, and ties count as vertical. Delta
				// (10,10) on 1080x1920 gives 0.0093 against 0.0052, so the gesture is horizontal.
				if(Mathf.Abs(eventData.delta.x / Screen.width) > Mathf.Abs(eventData.delta.y / Screen.height))
				{
					movementType = CharacterPlatformHolder.PlatformMovementType.Horizontal;
				}
				else
				{
					movementType = CharacterPlatformHolder.PlatformMovementType.Vertical;
				}
			}
			
			//Depending on movement type, call the appropriate functions on click drag
			//Horizontal - Swivels the platform
			//Vertical - Moves the camera
			switch(movementType)
			{
			case CharacterPlatformHolder.PlatformMovementType.Horizontal:
				platformHolder.RotatePlatform(eventData.delta);
				break;
			case CharacterPlatformHolder.PlatformMovementType.Vertical:
				platformHolder.DragCamera(eventData.delta);
				break;
			}
		}	
	}   
	
	
	
	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		bool swiped = false;
		int resultSwipeSign = 0;
		int confirmSign = 0;
		if(movementType == CharacterPlatformHolder.PlatformMovementType.Horizontal)
		{
			if(eventData.delta.x != 0)
			{
				if(Mathf.Abs(eventData.delta.x) > swipeSpeed)
				{
					// The last frame's direction must match the total displacement. Dragging right
					// 300 px, then flicking left 20 px, gives -1 against +1, so there is no swipe
					// and the platform snaps.
					resultSwipeSign = System.Math.Sign(eventData.delta.x);
					confirmSign = System.Math.Sign(eventData.position.x - startPos.x);
					
					if(resultSwipeSign == confirmSign)
					{
						// A leftward swipe selects the next character; a rightward swipe selects
						// the previous one.
						if(resultSwipeSign < 0)
							platformHolder.NextCharacter();
						else
							platformHolder.PreviousCharacter();
						
						swiped = true;
					}
				}
			}
		}
		else if(movementType == CharacterPlatformHolder.PlatformMovementType.Vertical)
		{
			if(eventData.delta.y != 0)
			{
				if(Mathf.Abs(eventData.delta.y) > swipeSpeed)
				{
					// A downward swipe (negative y) calls UpPlatform; an upward swipe calls
					// DownPlatform.
					resultSwipeSign = (int)Mathf.Sign(eventData.delta.y);
					confirmSign = System.Math.Sign(eventData.position.y - startPos.y);
					
					if(resultSwipeSign == confirmSign)
					{
						if(resultSwipeSign < 0)
							platformHolder.UpPlatform();
						else
							platformHolder.DownPlatform();
						
						swiped = true;
					}
				}
			}
		}
		
		//If it did not end up in a swipe, snap to the nearest character platform
		if(!swiped)
			platformHolder.CalculateSnapTo();
		
		// Resets the axis so the next drag chooses its direction afresh.
		movementType = CharacterPlatformHolder.PlatformMovementType.none;
		isDragging = false;
	}
}
