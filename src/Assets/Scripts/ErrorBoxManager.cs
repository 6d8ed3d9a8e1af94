/*
 * Queues error messages and shows them one at a time as a modal window over a full-screen
 * backdrop. Game time is frozen while a message is up or while pauseGame is set. Fatal and Message
 * reach the instance through the static set in Start, so they need a started ErrorBoxManager in
 * the scene. Update advances the current message's time, pulls the next queued message when none
 * is shown, and then sets the time scale; OnGUI draws the window.
 */
using System.Collections.Generic;
using UnityEngine;

class ErrorMessage	{
	public string message;
	public ErrorBoxStyle style;
	public float duration;
	
	public ErrorMessage(string a_message, ErrorBoxStyle a_style, float a_dur)	{
		message = a_message;
		style = a_style;
		duration = a_dur;
	}
}

public class ErrorBoxManager: MonoBehaviour
{
	private List<ErrorMessage> messageList = new List<ErrorMessage>();
	private ErrorMessage m_currentMessage;
	private float m_currentMessageTime;
	private Rect windowRect;
	private Texture2D backgroundTexture;
	public float timeScale;
	private static ErrorBoxManager gErrorManager;
	public static bool pauseGame;

	private static ErrorBoxManager Manager
	{
		get { return gErrorManager; }
	}
	
	void Start()
	{
		gErrorManager = this;
		m_currentMessage = null;
		
		int x = Screen.width / 2 - 150;
		int y = Screen.height / 2 - 100;
		windowRect = new Rect(x, y, 300, 100);
		backgroundTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
		backgroundTexture.SetPixel(0, 0, Color.black); backgroundTexture.SetPixel(0, 1, Color.white);
		backgroundTexture.SetPixel(1, 0, Color.black); backgroundTexture.SetPixel(1, 1, Color.white);
		backgroundTexture.Apply();
		
		// Captured once here; Update restores this scale whenever nothing is showing and the game
		// is not paused.
		timeScale = NetworkManager.TimeScale;
		
		pauseGame = false;
	}
	
	public static void PauseGame(bool shouldPause)
	{
		pauseGame = shouldPause;
	}
	
	void Update()
	{
		if (m_currentMessage != null)	{
			m_currentMessageTime += Time.deltaTime;
			// A duration of -1 means no timeout, so such a message stays until its OK button
			// clears it.
			if (m_currentMessage.duration != -1f && m_currentMessageTime > m_currentMessage.duration)
				m_currentMessage = null;
		}
		
		if ((m_currentMessage == null) && (messageList.Count > 0))	{
			m_currentMessage = messageList[0];
			messageList.Remove(m_currentMessage);
		}
		
		if ((m_currentMessage == null) && !pauseGame)
		{
			Time.timeScale = timeScale;
			// The fixed step is kept proportional to the time scale, e.g. a scale of 0.5 gives
			// 0.01.
			Time.fixedDeltaTime = 0.02f * Time.timeScale;
		}
		else
		{
			Time.timeScale = 0;
			Time.fixedDeltaTime = 0;
		}
	}
	
	void OnGUI()
	{
		if (m_currentMessage != null)	{

			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgroundTexture);
			windowRect = GUILayout.Window(0, windowRect, MakeWindow, "Error");

		}
	}
		
	void MakeWindow(int id)
	{
		GUILayout.Label(m_currentMessage.message);
		
		if (m_currentMessage.style == ErrorBoxStyle.EB_OK)
		{
			if (GUILayout.Button("OK"))
			{
				m_currentMessage = null;
			}
		}
	}
	
	/// <summary>
	/// Fatal messages have no OK button and no timeout, so once shown they stay up and game time
	/// stays frozen.
	/// </summary>
	public static void Fatal(string msg)	{
		Manager.messageList.Add(new ErrorMessage(msg, ErrorBoxStyle.EB_MESSAGE, -1f));
	}
	
	public static int Message(string msg)	{
		Manager.messageList.Add(new ErrorMessage(msg, ErrorBoxStyle.EB_OK, -1f));
		
		return 0;
	}

}
