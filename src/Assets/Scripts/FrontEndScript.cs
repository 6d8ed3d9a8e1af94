/*
 * Persistent front-end overlay that draws screen-corner buttons with immediate-mode GUI and keeps
 * the network session alive. OnGUI draws the fullscreen/windowed toggle, then either the quit
 * button or its confirmation dialog, then a cancel button during team selection. The private
 * quitGame flag decides which quit view is shown and is shared with QuitTheGame, HandleQuitGame
 * and Quitting. Start stores the instance in TheFrontEnd and keeps it across level loads, so other
 * scripts reach it through that static field.
 */
using UnityEngine;

public class FrontEndScript : MonoBehaviour
{
    public static int avatarId = 1000;
	
    public bool showMenu = true;
	
	public Texture splashScreen;
	
	private bool quitGame;
	private Rect errorRect;
	
	public GameObject theBlocker;
	
	public GUISkin skin;

    public NBATeams homeTeam;
    public NBATeams visitorTeam;
	
	
	
	
	public Texture2D windowTexture;
	public Texture2D fullscreenTexture;
	public Texture2D quitTexture;
	
	public Texture2D windowTextureText;
	public Texture2D fullscreenTextureText;
	public Texture2D quitTextureText;
	
	public Texture2D yesButtonTexture;
	public Texture2D noButtonTexture;
	public Texture2D areyousureyouwishtoquitTexture;
	
	
	private Rect windowRect = new Rect(0, 0, 400, 200);
	
		
	public Texture2D stopLocatingTexture;
	
	
    void OnApplicationQuit()
    {
        

    }

    public static FrontEndScript TheFrontEnd;
    public static FrontEndScript DestroyMe;
    /// <summary>
    /// TheFrontEnd stays null until Start has run. DontDestroyOnLoad lets the overlay survive the
    /// Application.LoadLevel(0) that the cancel button triggers.
    /// </summary>
    void Start()
    {
        QuadUI.Instance.cam = Camera.mainCamera;
       TheFrontEnd = this;

        quitGame = false;

        DontDestroyOnLoad(this);
    }

	/// <summary>
	/// Counts down in seconds. It starts at 0, so the first Update sends a ping at once and reloads
	/// it to 1.
	/// </summary>
	private float keepAliveTimer;
    void Update() {
		
		// With timeScale 0, Time.deltaTime is also 0, so keepAliveTimer stops counting down and
		// pings stop as well.
		if (NetworkManager.Error) {
			Time.timeScale = 0;			
		}
		
		keepAliveTimer -= Time.deltaTime;
		if (keepAliveTimer < 0f) {
			keepAliveTimer = 1f;
			if (NetworkManager.Connected) {
				NetworkManager.SendRPC(RPCType.RPC_Ping, '\0', 0, 0);
			}
		}
	}
	
	
	/// <summary>
	/// Destroys only the FrontEndScript component, not its GameObject, and does so at once rather
	/// than at the end of the frame.
	/// </summary>
	public static void DestroyThis() {
		DestroyImmediate(TheFrontEnd);
	}
	
	
    void OnGUI()
    {
		HandleFullscreen();
		
		HandleQuit();
		
		// The cancel button is skipped while team selection is choosing the game type or moving
		// the camera to it.
		if (TeamSelection.TheTeamSelection != null && TeamSelection.TheTeamSelection.SelectionState != TeamSelection.TeamSelectionState.GameType
			&& TeamSelection.TheTeamSelection.SelectionState != TeamSelection.TeamSelectionState.DollyCameraToGameType)
		{
			HandleWaitingForPlayerCancel();			
		}
		
		MainGameWindow();
	}
	
	
	private void HandleWaitingForPlayerCancel()
	{
		Rect stopRect = ScaleRect2(new Rect(5, 5, 45, 15));
		int xMousePos = (int)Input.mousePosition.x;
		// Input.mousePosition counts from the bottom-left, while GUI rects count from the
		// top-left. On a 600-pixel screen, a cursor at y=590 maps to GUI y=10, inside the 5..20
		// band.
		int yMousePos = Screen.height - (int)Input.mousePosition.y;
		
		if (xMousePos > stopRect.xMin && xMousePos < stopRect.xMax &&
			yMousePos > stopRect.yMin && yMousePos < stopRect.yMax)
		{
			RenderTexture(stopRect, stopLocatingTexture, Color.white);
			
			// Logs out only when connected, but resets NetworkManager in every case, then reloads
			// scene 0.
			if(Input.GetMouseButtonDown(0)) {
                if (NetworkManager.Connected) {
					NetworkManager.Manager.Logout();
				}
				NetworkManager.Reset();
				Application.LoadLevel(0);
			}
		} else {
			RenderTexture(stopRect, stopLocatingTexture, new Color(.8f, .8f, .8f));
		}
	}
	
	
	/// <summary>
	/// Returns the rectangle unchanged, so all button layout is in raw screen pixels.
	/// </summary>
	private Rect ScaleRect2(Rect rect)
	{
		return rect;
	}
	
	
	
	/// <summary>
	/// Hidden while the quit dialog is up. The icon sits 10 pixels in from the bottom-right corner:
	/// white with a caption above it when hovered, grey otherwise.
	/// </summary>
	private void HandleFullscreen()
	{
		if (!quitGame)
		{
			
			if (Screen.fullScreen == false) {
				Rect fullscreenRect = ScaleRect2(new Rect(Screen.width - fullscreenTexture.width - 10, Screen.height - fullscreenTexture.height - 10, fullscreenTexture.width, fullscreenTexture.height));

				int xMousePos = (int)Input.mousePosition.x;
				int yMousePos = Screen.height - (int)Input.mousePosition.y;
				
				if (xMousePos > fullscreenRect.xMin && xMousePos < fullscreenRect.xMax &&
					yMousePos > fullscreenRect.yMin && yMousePos < fullscreenRect.yMax)
				{
					RenderTexture(fullscreenRect, fullscreenTexture, Color.white);

					
					if(Input.GetMouseButtonDown(0)) {
						Screen.SetResolution(9000, 9000, true);
						Debug.Log("Toggle To FullScreen");
					}					
					
					
					// The caption's bottom edge sits the icon height plus 10 pixels above the
					// screen bottom.
					Rect textureRect = ScaleRect2(new Rect(Screen.width - fullscreenTextureText.width - 5, Screen.height - fullscreenTextureText.height - (fullscreenTexture.height + 10), fullscreenTextureText.width, fullscreenTextureText.height));
					RenderTexture(textureRect, fullscreenTextureText, Color.white);
					
				} else {
					RenderTexture(fullscreenRect, fullscreenTexture, Color.gray);
				}
			} else {
				Rect windowRect = ScaleRect2(new Rect(Screen.width - windowTexture.width - 10, Screen.height - fullscreenTexture.height - 10, windowTexture.width, windowTexture.height));

				int xMousePos = (int)Input.mousePosition.x;
				int yMousePos = Screen.height - (int)Input.mousePosition.y;
				
				if (xMousePos > windowRect.xMin && xMousePos < windowRect.xMax &&
					yMousePos > windowRect.yMin && yMousePos < windowRect.yMax)
				{
					RenderTexture(windowRect, windowTexture, Color.white);

					
					if(Input.GetMouseButtonDown(0)) {
                        Screen.fullScreen = false;
						Debug.Log("Toggle To Windowed");
					}					
					
					
					Rect windowTextRect = ScaleRect2(new Rect(Screen.width - windowTextureText.width - 5, Screen.height - windowTextureText.height - (windowTexture.height + 10), windowTextureText.width, windowTextureText.height));
					RenderTexture(windowTextRect, windowTextureText, Color.white);
					
				} else {
					RenderTexture(windowRect, windowTexture, Color.gray);
				}
			}
		}
	}
	
	/// <summary>
	/// Outside a match (no MainGUI), a click opens the dialog directly. In a match, it sends a
	/// pause RPC with 1 and leaves the rest to MainGUI.QuitGame.
	/// </summary>
	private void HandleQuit()
	{
		if (!quitGame)
		{
			if (theBlocker != null)
			{
				theBlocker.SetActiveRecursively(false);	
			}
			Rect quitRect = ScaleRect2(new Rect(10, Screen.height - quitTexture.height - 10, quitTexture.width, quitTexture.height));

			int xMousePos = (int)Input.mousePosition.x;
			int yMousePos = Screen.height - (int)Input.mousePosition.y;
			
			if (xMousePos > quitRect.xMin && xMousePos < quitRect.xMax &&
				yMousePos > quitRect.yMin && yMousePos < quitRect.yMax)
			{
				RenderTexture(quitRect, quitTexture, Color.white);

				
				if(Input.GetMouseButtonDown(0)) {
					if (MainGUI.TheGUI == null) {
						QuitTheGame();	
					} else {
						NetworkManager.SendRPC(RPCType.RPC_Pause, '\0', 1, 0);
						MainGUI.TheGUI.QuitGame();
					}
					
				}					
				
				
				Rect textureRect = ScaleRect2(new Rect(10, Screen.height - quitTextureText.height - (quitTexture.height + 10), quitTextureText.width, quitTextureText.height));
				RenderTexture(textureRect, quitTextureText, Color.white);
				
			} else {
				RenderTexture(quitRect, quitTexture, Color.gray);
			}
		} else {
			// The dialog uses the assigned skin, which is restored at the end so later OnGUI code
			// keeps its own skin.
			GUISkin oldSkin = GUI.skin;
			GUI.skin = skin;
			
			if (theBlocker != null)
			{
				theBlocker.SetActiveRecursively(true);
				// Black at 80% opacity dims the scene behind the dialog.
				theBlocker.renderer.material.color = new Color(0f, 0f, 0f, .8f);
			}
			
			int centerX = Screen.width / 2;
			int centerY = Screen.height / 2;
			
			
			// The box spans centerX-180 to centerX+220. On an 800x600 screen that is x 220..620, y
			// 200..300.
			GUI.Box(new Rect(centerX - 180, centerY - 100, 400, 100), areyousureyouwishtoquitTexture);

			if (GUI.Button(new Rect(centerX - 80, centerY - 55, 80, 40), yesButtonTexture)) {
				
				// Game results are only built when a match GUI exists. Application.ExternalCall
				// invokes the named JavaScript function in the page that hosts the player.
				string gameResults = string.Empty;
				if (MainGUI.TheGUI != null)
				{
					gameResults = HalfTimeReport.CreateGameResults(false);
				}
				Application.ExternalCall ("closeAndReturn", gameResults);
			}
			
			
			if (GUI.Button(new Rect(centerX + 50, centerY - 55, 80, 40), noButtonTexture)) {
				// Sends the pause RPC with 0 and returns to the normal buttons.
				NetworkManager.SendRPC(RPCType.RPC_Pause, '\0', 0, 0);
				quitGame = false;
			}
			GUI.skin = oldSkin;
		}
	}
	
	public void HandleQuitGame(bool shouldQuit)
	{
		quitGame = shouldQuit;	
	}
	
	public bool Quitting
	{
		get { return quitGame; }	
	}
	
	private void QuitTheGame()
	{
		quitGame = true;
		
		// On an 800x600 screen, the 300x100 rect starts at (250, 200).
		int startX = Screen.width/2 - (300 / 2);
		int startY = Screen.height/2 - 100;
		errorRect = new Rect(startX, startY, 300, 100);
	}
	
	
	
	
	
	
	
	private void RenderTexture(Rect rect, Texture2D texture, Color color)
	{
		// The tint applies only to this draw because GUI.color is restored afterwards.
		Color oldColor = GUI.color;
		GUI.color = color;
		GUI.DrawTexture(rect, texture); 
		GUI.color = oldColor;
	}
	
	
	private void MainGameWindow()
	{
	}
	
	
	
	
	
	void FixedUpdate () 
	{
	}
	
	
	internal void JoinRoom(string AutoJoinRoom) {
        
        // With exactly two users, flags the object named "Team Selection" to advance to
        // multiplayer team select. Nothing happens if that object or its component is missing.
        if (NetworkManager.Manager.Interface.UserCount() == 2)
        {
            GameObject ts = GameObject.Find("Team Selection");
            if (ts != null)
            {
                TeamSelection tsScript = ts.GetComponent<TeamSelection>();
                if (tsScript != null)
                {
                    tsScript.AdvanceToMultiplayerTeamSelect = true;
                }
            }
        }
        
	}	
}
