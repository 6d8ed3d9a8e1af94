/*
 * Launches the screen manager on Start and logs transitions. When a screen closes, it opens the
 * queued one, which completes the hand-off that MainMenu.OnPress begins.
 */
using UnityEngine;

public class MenuManager : Screen2DManager {
	
	// Use this for initialization
	void Start () {
		Launch();
	}
	
	public override void TransitionDidBegin() {
		Debug.Log("TransitionBegin");
	}
	
	public override void TransitionDidEnd() {
		Debug.Log("TransitionEnd");
	}	

	
	public override void ScreenDidClose(Screen2D screen) {
		Debug.Log("ScreenDidClose");
		OpenQueuedScreen();
	}
	
	public override void ScreenDidOpen(Screen2D screen) {
		Debug.Log("ScreenDidOpen");
	}	
}
