/*
 * Opening screen: pressing its test button queues screen 1 and closes this screen.
 */
using UnityEngine;

public class MainMenu : Screen2D {
	public Button2D testButton;
	
	
	
	protected override void Init()
	{
		testButton.AddEventListener("press", OnPress);
	}
	
	
	public void OnPress(MouseEvent2D e)
	{
		Debug.Log("Pressed");
		manager.QueueScreen(1);
		Close();
		
	}
}
