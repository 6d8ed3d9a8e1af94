/*
 * Handles the main-menu choice between playing the computer and another player. While State is
 * Normal, Update raycasts from the mouse, marks which of the two buttons is hovered and pulses its
 * scale. A click records GameType and sets State to Done, after which Update does nothing more.
 * Choosing a player also starts NetworkManager.FindGame.
 */
using UnityEngine;

public class GameTypeSelection : MonoBehaviour {
	public GameTypeSelectionObject vsPlayer;
    public GameTypeSelectionObject vsComputer;
	
	public enum GameTypeState
	{
		SlideOn,
		Normal,
		SlideOff,
		Done
	}
	
	public enum SelectedType
	{
		VersusComputer,
		VersusPlayer
	}
	
	private SelectedType selectionType;
	
	private GameTypeState state;
	
	public GameTypeState State {
		get { return state; }	
	}
	
	public int GameCode {
		// Always 0.
		get { return 0; }
	}
	
	public SelectedType GameType {
		get { return selectionType; }
	}
	
	
	
	// Use this for initialization
	void Start () {
		vsPlayer.SetEventTime(.4f);
		vsComputer.SetEventTime(1.0f);
		
		state = GameTypeState.Normal;
	}
	
	/// <summary>
	/// Records the choice only in Normal state and leaves State unchanged.
	/// </summary>
	public void ComputerOnPress(MouseEvent2D e) 
	{
		if (state == GameTypeState.Normal) 
		{
			selectionType = SelectedType.VersusComputer;
		}
	}
	
	
	public void OnRollOver(MouseEvent2D e) {}	
	
	public void OnRollOut(MouseEvent2D e) {}
	
	private void UpdateSlideOn() {
		state = GameTypeState.Normal;
	}
	
	private void UpdateSlideOff() {
		
	}
	
	void Update() {
		if (state == GameTypeState.Normal) {
			
			RaycastHit hitInfo;
	        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			bool vsComputerHover = false;
			bool vsPlayerHover = false;
			
	        if (Physics.Raycast(ray, out hitInfo))
	        {
	            GameTypeSelectionObject obj = hitInfo.collider.GetComponent<GameTypeSelectionObject>();
	            if (obj != null)
	            {
					if (obj == vsComputer) {
						vsComputerHover = true;
						// GetMouseButton is true while the button is held, so moving onto this
						// button with the mouse already down also selects it. The player button
						// needs a fresh press.
						if (Input.GetMouseButton(0)) {
							SlideObjectOff(vsComputer, 1.0f);
							
							state = GameTypeState.Done;
							selectionType = SelectedType.VersusComputer;
							UISounds.PlaySound("ballbounce1");
						}
					} else if (obj == vsPlayer) {
						vsPlayerHover = true;
                        if (Input.GetMouseButtonDown(0))
                        {
                            Debug.Log("Try To Connect");
                            NetworkManager.FindGame();
                            state = GameTypeState.Done;
							selectionType = SelectedType.VersusPlayer;
							UISounds.PlaySound("ballbounce1");
                        }
							
					}
			
	            }
	        }
			
			
			UpdateButton(vsComputer, vsComputerHover);
			UpdateButton(vsPlayer, vsPlayerHover);
			
		}	
	}
	
	
	
	/// <summary>
	/// Base scale is 8x6x2. While hovered, PingPong over 0.6 seconds gives a 0..1..0 wave scaled by
	/// 0.9: at Timer 0.3 it adds 0.45, giving 8.45x6.45. Leaving resets Timer so the pulse
	/// restarts. The rollover sound plays only on entering hover.
	/// </summary>
	private void UpdateButton(GameTypeSelectionObject button, bool hover) {
 		float startWidth = 8f;
		float startHeight = 6f;
		float scaleFactor = 2f;
		
		if (hover && !button.Hovering) {
			UISounds.PlaySound("rollover");	
		}
		
		button.Hovering = hover;
		if (button.Hovering)
		{
			button.Timer += Time.deltaTime;
			float amt = Mathf.PingPong(button.Timer, .6f)/.6f;
			amt *= .9f;
	        startWidth += amt;
			startHeight += amt;
		}
		else
		{
			button.Timer = 0;
		}
        button.gameObject.transform.localScale = new Vector3(startWidth,
                startHeight, scaleFactor);
    }
	
	
	private void SlideObjectOn(GameTypeSelectionObject obj, float etime)
	{
	}
	
	private void SlideObjectOff(GameTypeSelectionObject obj, float etime)
	{
		Vector3 currentPos = obj.gameObject.transform.position;
		// Passes the current position as both start and end, with zero time.
		obj.SlideOn(currentPos, currentPos, 0);
	}
	
	private void StartSlidingVsComputer()
	{
	}
	
	public void StartSlideOn()
	{
	}
}
