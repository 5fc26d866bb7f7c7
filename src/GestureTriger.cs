/*
 * While SystemControl exists and is in GameState.Normal, forwards the phases of the first touch
 * and the left mouse button to the shared Gesture every frame. Input is dropped in any other
 * state.
 */
using UnityEngine;

public class GestureTriger : MonoBehaviour
{
	public Gesture IManager;
	
	// Use this for initialization
	void Start ()
	{
		IManager = Gesture.GetInstance();
	}
	
	bool isPressed = false;
	
	// Update is called once per frame
	void Update ()
	{
		SystemControl control = SystemControl.Instance;
		if(control == null)
			return;
		
		if(control.CurrentState != GameState.Normal)
			return;
		
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			
			switch(touch.phase)
			{
				case TouchPhase.Began:
			        IManager.TouchBegan(touch.position);
					break;
				case TouchPhase.Moved:
					IManager.TouchMoved(touch.position);
					break;
				case TouchPhase.Ended:
					IManager.TouchEnded(touch.position);
					break;
				// A cancelled touch is treated as a release.
				case TouchPhase.Canceled:
					IManager.TouchEnded(touch.position);
					break;
				default:
					break;
			}
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			IManager.TouchBegan(Input.mousePosition);
			
			isPressed = true;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			IManager.TouchEnded(Input.mousePosition);
			
			isPressed = false;
		}
		else
		{
			// The mouse has no move phase, so every frame with the button held counts as a move,
			// even if the mouse stays still. Gesture ignores these moves until they pass its
			// minimum distance.
			if(isPressed)
			{
				IManager.TouchMoved(Input.mousePosition);
			}
		}
	}
}
