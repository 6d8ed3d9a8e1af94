/*
 * Runs the in-game heads-up display and the flow of a basketball match. It keeps the period clock
 * and the shot clock, draws the score bar, clocks, help overlays and end screens with Unity's
 * immediate-mode GUI, and switches cameras and music as play moves between loading, play, halftime
 * and game over. Update calls countDown during GS_Normal; on the home side that decrements both
 * timers and, when they run out, calls TeamManager and sends the next-period RPC. NextPeriod later
 * parks the flow in GS_WaitForPlayToEnd, and Update waits there until no shot is in flight before
 * it resets the ball and opens the report screen. Other scripts reach the single instance through
 * TheGUI, which stays null until Start has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainGUI : MonoBehaviour
{
	/// <summary>
	/// Flow states read by Update and OnGUI; ChangeGameState applies the side effects of entering
	/// each one.
	/// </summary>
	public enum GUIState
	{
		GS_WaitForAllCharactersToLoad,
		GS_Normal,
		GS_HalfTimeReport,
		GS_GameOver,
		GS_WaitForPlayToEnd
	}

    /// <summary>
    /// Camera_None is only the starting value, so the first ActivateCamera call always gets past
    /// its same-camera check.
    /// </summary>
    public enum GUICameraType
    {
        Camera_None,
        Camera_GUI,
        Camera_Game,
        Camera_Halftime
    }

	public Texture 				colonTexture;
	public Texture 				percentTexture;
	public Texture2D			seperatorBar;

	public GUISkin 				skin;

	/// <summary>
	/// Set by StartClock and cleared by StopClock; in countDown it gates only the game clock, not
	/// the shot clock.
	/// </summary>
	bool						m_clockActive;
	/// <summary>
	/// Seconds left in the current period; Start sets it to periodTime, and countDown clamps it at
	/// zero and reloads it when a period ends.
	/// </summary>
	public float 				m_timeLeft;
	public float 				m_shotClockTimeLeft;

	/// <summary>
	/// Percentage drawn above the current shooter; OnGUI draws it only while it is greater than
	/// zero.
	/// </summary>
	public int					mShotProbability;
	float						mShotProbTimer;
	int							mShotProbValue;
	Vector3						mShotProbPos;
	
	TeamManager					    teamManager;

	public Texture2D 				loadingLogoTexture    = null;
	public Texture2D 				loadingbg             = null;
	public Texture2D 				uiBar                 = null;
	public Texture2D 				uiBarFlip             = null;
	public Texture2D 				homeScoreBar          = null;
	public Texture2D 				visitorScoreBar       = null;
	public Texture2D				shotClockBackground   = null;
	public Texture2D				periodOn              = null;
	public Texture2D				periodOff             = null;
	public Texture2D				homePossesion         = null;
	public Texture2D				visitorPossesion      = null;
	public Texture2D				offenseHelp			  = null;
	public Texture2D				defenseHelp			  = null;

	public AudioClip				shotClockInSound;
    public AudioClip				shotClockOutSound;
    public AudioClip				shotClockTickSound;
    public AudioClip				shotClockViolationSound;
    public AudioClip				endOfPeriodSound;


	public HalfTimeReport							halfTimeReport;

	public GUIStyle					m_style;

	public Font						m_normalFont;
	public Font						m_italicFont;
	public Font						m_boldFont;
	public Font						m_largeFont;

	public Font						m_italicFont_LowRes;
	public Font						m_largeFont_LowRes;

	/// <summary>
	/// Indexed directly by digit value, so it needs entries 0 through 9 or the digit drawing code
	/// goes out of range.
	/// </summary>
	public List<Texture>			numberTextures = new List<Texture>();
	/// <summary>
	/// Ones digit of the shot clock that last played a tick, so each change of displayed second
	/// sounds once.
	/// </summary>
	int								prevShotClockTick;

	/// <summary>
	/// Zero-based index of the current period: NextPeriod's test for 2 marks halftime and its test
	/// for more than 3 marks the end of a fourth period.
	/// </summary>
	public int 						currentPeriod;

	/// <summary>
	/// Team on offense, seen from the local player; RenderKeyboardHelp updates it after drawing, so
	/// each GUI pass draws from the value left by the previous pass.
	/// </summary>
	private TeamSide				lastSide = TeamSide.TS_None;
	/// <summary>
	/// Screen position of the 64x64 shot clock; it slides between the hidden corner (-64,-64) and
	/// the shown spot (24,30).
	/// </summary>
	private Vector2					shotClockPosition = new Vector2( 0,0 );
	private Vector2					shotClockTargetPosition = new Vector2( 0,0 );

	// loading character progress percentages
	private Dictionary<string,float> loadedProgress = new Dictionary<string,float>();

	// Master GUIState variables
	public GUIState m_currentGameState = GUIState.GS_Normal;

	public float flyonSpeed = 120;
	private Vector2 m_startPosition = new Vector2( 0,0 );
	private Vector2 m_targetPosition = new Vector2( 0,0 );

	/// <summary>
	/// Single instance, set in Start and read through TheGUI.
	/// </summary>
	static MainGUI					gMainGui;
    public bool                     m_bAreYouSure = false;
	/// <summary>
	/// Draw sizes in pixels: DrawNumber uses scoreSize and DrawTime uses timeSize.
	/// </summary>
	Vector2 scoreSize				= new Vector2( 16.0f, 24.0f );
	Vector2 timeSize				= new Vector2( 32.0f, 48.0f );

    public AudioClip				gameMusic;
	public AudioClip				halftimeMusic;

    private GameObject				musicObject;

	/// <summary>
	/// Shot clock length in seconds, reloaded on Start, Stop and at period end.
	/// </summary>
	public float					shotClockTime = 10.0f;
	public float					periodTime = 300.0f;

	/// <summary>
	/// Seconds the help overlay has been on screen; it drives the fade and is capped at 12.
	/// </summary>
	float							helpTimer = 0.0f;

	public ShotClockState 			currentShotClockState = ShotClockState.Off;
	
	/// <summary>
	/// Shot clock animation states; SetShotClockState chains Start into Running, BeginSlide into
	/// SlidingOn and Stop into SlidingOff, and RenderShotClock moves SlidingOn into On.
	/// </summary>
	public enum ShotClockState
	{
		Off		   = 0,
		Start      = 1,
		Running    = 2,
		BeginSlide = 3,
		SlidingOn  = 4,
		On         = 5,
		Stop       = 6,
		SlidingOff = 7
	};

	public Camera					guiCamera = null;
	public Camera					gameCamera = null;
	public Camera					halftimeCamera = null;

    private GUICameraType           m_CurrentCamera = GUICameraType.Camera_None;

	float 							m_startStateTime;

	/// <summary>
	/// Gives false when there is no instance yet, for example before Start has run.
	/// </summary>
	public static bool ClockActive
	{
		get
		{
			if( MainGUI.TheGUI != null )
				return MainGUI.TheGUI.m_clockActive;

			return false;
		}
	}

	/// <summary>
	/// Keeps one progress value per character name; a repeated name overwrites the earlier value.
	/// </summary>
	public void SetLoadProgress( string charname, float percent )
	{
		if( loadedProgress.ContainsKey( charname ) )
		{
			loadedProgress[ charname ] = percent;
		}
		else
		{
			loadedProgress.Add( charname, percent );
		}
	}
	
	public static MainGUI TheGUI
	{
		get { return gMainGui; }
	}

	/// <summary>
	/// The shot clock never starts longer than the game clock: with shotClockTime 10 and 6.5
	/// seconds left in the period, it starts at 6.5.
	/// </summary>
	public void StartClock()
	{
		m_clockActive = true;
		m_shotClockTimeLeft = Mathf.Min( shotClockTime, m_timeLeft );
		currentShotClockState = ShotClockState.Running;
	}

	public void StopClock()
	{
		m_clockActive = false;
	}

	public GUIState State
	{
		get { return m_currentGameState; }
	}

	/// <summary>
	/// Plays a clip on a temporary object, which is destroyed once the clip's length in seconds has
	/// passed, so overlapping sounds each get their own source.
	/// </summary>
	public void PlaySound(AudioClip clip, float volume, float pitch)
	{
		GameObject gameObject = new GameObject();
		gameObject.transform.position = Vector3.zero;
		AudioSource source = gameObject.AddComponent("AudioSource") as AudioSource;
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
		Destroy (gameObject, source.clip.length);
	}

	/// <summary>
	/// Registers the singleton, loads the full period time, blacks out the screen until characters
	/// load and shows the GUI camera.
	/// </summary>
	void Start()
	{
		gMainGui = this;
		m_clockActive = false;

        m_timeLeft = periodTime;

		ChangeGameState(GUIState.GS_WaitForAllCharactersToLoad);
        ActivateCamera( GUICameraType.Camera_GUI );
	}

	/// <summary>
	/// Replaces both timers with the given values. Because countDown decrements only on the home
	/// side, these calls are how the other side's timers change; the slide-in check repeats
	/// countDown's so both sides show the shot clock below five seconds.
	/// </summary>
	public void ClientSetClockInfo(float a_clock, float a_shotClock)
	{
		m_timeLeft = a_clock;
		m_shotClockTimeLeft = a_shotClock;
		
		if(m_shotClockTimeLeft <= 5.0f && currentShotClockState == ShotClockState.Running)
		{
			SetShotClockState(ShotClockState.BeginSlide);
		}
	}

	/// <summary>
	/// Only periods 2 and above 3 lead anywhere: 2 starts the halftime wait and 4 or more starts
	/// the game-over wait, and Update finishes both once no shot is in flight.
	/// </summary>
	public void NextPeriod()
	{
		PlaySound(endOfPeriodSound, 1.0f, 1.0f);
		currentPeriod += 1;

        currentShotClockState = ShotClockState.Off;
        if( currentPeriod == 2 )
        {
            ChangeGameState( GUIState.GS_WaitForPlayToEnd  );
        }
        else if( currentPeriod > 3 )
        {
            ChangeGameState( GUIState.GS_WaitForPlayToEnd  );
        }
	}

	/// <summary>
	/// Runs only on the home side. It decrements the game clock while m_clockActive is set and the
	/// shot clock on every call, and raises period end and shot clock expiry through TeamManager.
	/// </summary>
	void countDown()
	{
		if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Home)
		{
    			if ( m_clockActive && m_timeLeft >= 0.0f)
    			{
    				m_timeLeft -= Time.deltaTime;
    
    				if( m_timeLeft < 0 )
    					m_timeLeft = 0;
    
    				// The clamp above makes exact zero reachable. If nobody holds the ball while
    				// an offense is set, nothing happens here and the same test repeats every
    				// frame until the condition holds.
    				if( m_timeLeft == 0 )
    				{
    					if( TeamManager.GetTeamManager().GetBallCarrier() || TeamManager.GetTeamManager().GetOffense() == TeamSide.TS_None)
    					{
                            m_shotClockTimeLeft = shotClockTime;
                            m_timeLeft = periodTime;
    						currentShotClockState = ShotClockState.Off;
							// Announces the new period over the network before the local
							// TeamManager handles shot clock expiry and end of period.
							NetworkManager.SendRPC(RPCType.RPC_NextPeriod, (char)0, 0, 0.0f);
							
							TeamManager tm = TeamManager.GetTeamManager();
							tm.ShotClockTimeUp();
							tm.EndOfPeriod();
    					}
    				}
    			}
    
    			// Counts down even while m_clockActive is false, and keeps going below zero until
    			// something reloads it.
    			m_shotClockTimeLeft -= Time.deltaTime;
    			if( m_shotClockTimeLeft <= 0.0f )
    			{
    				// Expiry only counts while the clock is shown or running, and repeats each
    				// frame until the state changes or the timer is reloaded.
    				if( currentShotClockState == ShotClockState.Running || currentShotClockState == ShotClockState.On || currentShotClockState == ShotClockState.SlidingOn )
    				{
						if( TeamManager.GetTeamManager().GetBallCarrier() || TeamManager.GetTeamManager().GetOffense() == TeamSide.TS_None )
						{
							TeamManager tm = TeamManager.GetTeamManager();
							tm.ShotClockTimeUp();
						}
    				}
    			}
                
    			// Below five seconds the running clock starts its slide-in: BeginSlide plays the
    			// sound and moves straight on to SlidingOn.
    			if( m_shotClockTimeLeft <= 5.0f && currentShotClockState == ShotClockState.Running )
    			{
    				SetShotClockState( ShotClockState.BeginSlide );
    			}
    	}
    }

	void Awake(){}


	/// <summary>
	/// The same-state guard stops the chained recursive calls below from repeating, so each
	/// transition runs its side effects once.
	/// </summary>
	public void SetShotClockState(ShotClockState newState)
	{
		if(newState == currentShotClockState)
			return;
		
		currentShotClockState = newState;
		switch(newState)
		{
		case ShotClockState.Off:
			break;
		// Parks the clock off screen and reloads the full time, then moves directly to Running.
		case ShotClockState.Start:
			shotClockPosition.x = -64;
			shotClockPosition.y = -64;
			m_shotClockTimeLeft = shotClockTime;
			SetShotClockState(ShotClockState.Running);
			break;
		case ShotClockState.Running:
			break;
		case ShotClockState.BeginSlide:
			PlaySound(shotClockInSound, 1.0f, 1.0f);
			SetShotClockState(ShotClockState.SlidingOn);
			break;
		// Only the target is set; the slide begins from wherever shotClockPosition already is, and
		// RenderShotClock does the motion.
		case ShotClockState.SlidingOn:
			shotClockTargetPosition.x = 24;
			shotClockTargetPosition.y = 30;
			break;
		case ShotClockState.On:
			break;
		// Reloads the time before sliding off, so the next start shows a full clock.
		case ShotClockState.Stop:
			PlaySound(shotClockOutSound, 1.0f, 1.0f);
			m_shotClockTimeLeft = shotClockTime;
			SetShotClockState(ShotClockState.SlidingOff);
			break;
		// Snaps to the shown spot first, so the slide-off always starts from (24,30).
		case ShotClockState.SlidingOff:
			shotClockPosition.x = 24;
			shotClockPosition.y = 30;
			shotClockTargetPosition.x = -64;
			shotClockTargetPosition.y = -64;
			break;
		}
	}

	/// <summary>
	/// Drives the timers during play and finishes a half or the game once the last shot has
	/// resolved.
	/// </summary>
	void Update()
	{
		if( m_currentGameState == GUIState.GS_Normal )
			countDown();


		mShotProbTimer -= Time.deltaTime;

        // GS_WaitForPlayToEnd is left here only when the ball has no shooter, so a shot already in
        // the air can finish after time runs out.
        if( m_currentGameState == GUIState.GS_WaitForPlayToEnd && BasketballScript.GetBasketballScript().GetShooter() == null )
        {
            if( currentPeriod == 2 )
            {
				// Detaches the ball, stops its path and places it at center court with zero
				// velocity, ready for the second-half tip-off.
				BasketballScript.GetBasketballScript().transform.parent = null;
                BasketballScript.GetBasketballScript().transform.position = new Vector3( 0,0.202288f,0 );
				BasketballScript.GetBasketballScript().DisablePath();

				BasketballScript.GetBasketballScript().rigidbody.position = new Vector3(0.0f, 0.202288f, 0.0f);
				BasketballScript.GetBasketballScript().rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
								
                // ChangeGameState below sets GS_HalfTime on the team manager after this call, so
                // that is the state the team manager holds during the report.
                TeamManager.GetTeamManager().SetGameState( EGameState.GS_TipOff );

                ChangeGameState( GUIState.GS_HalfTimeReport );
            }
            if( currentPeriod > 3 )
            {
				BasketballScript.GetBasketballScript().transform.parent = null;
                BasketballScript.GetBasketballScript().transform.position = new Vector3( 0,0.202288f,0 );
				BasketballScript.GetBasketballScript().DisablePath();

				BasketballScript.GetBasketballScript().rigidbody.position = new Vector3(0.0f, 0.202288f, 0.0f);
				BasketballScript.GetBasketballScript().rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);

                // EndOfGame is set after ChangeGameState so it takes the place of the GS_HalfTime
                // that ChangeGameState sets.
                ChangeGameState( GUIState.GS_HalfTimeReport );
                TeamManager.GetTeamManager().SetGameState( EGameState.GS_EndOfGame );
            }
        }
	}


    /// <summary>
    /// Keeps exactly one of the three cameras active. All three fields must be assigned, because
    /// each branch touches the other two.
    /// </summary>
    private void ActivateCamera( GUICameraType type )
    {
        if( type == m_CurrentCamera )
            return;

        if( guiCamera && !gameCamera )
        {

        }

        if( type == GUICameraType.Camera_GUI )
        {
            guiCamera.gameObject.active = true;
            gameCamera.gameObject.active = false;
            halftimeCamera.gameObject.active = false;
        }
        else if( type == GUICameraType.Camera_Game )
        {
            gameCamera.gameObject.active = true;
            guiCamera.gameObject.active = false;
            halftimeCamera.gameObject.active = false;
        }
        else if( type == GUICameraType.Camera_Halftime )
        {
            halftimeCamera.gameObject.active = true;
            guiCamera.gameObject.active = false;
            gameCamera.gameObject.active = false;
            // The halftime camera starts its spline motion forward when a mover is found among its
            // children.
            SplineCameraMover mover = halftimeCamera.GetComponentInChildren<SplineCameraMover>();

            if( mover )
            {
                mover.Activate( true, SplineCameraMover.SplineCameraDirection.Forward );
            }
            else
            {

            }
        }
        m_CurrentCamera = type;
    }

	/// <summary>
	/// Applies the side effects of entering a state (ball freeze, camera, music, report screen),
	/// then records the state.
	/// </summary>
	public void ChangeGameState( GUIState newState )
	{
        // Looks up the ball by object name on every call; if no object of that name exists, the
        // call fails before the state is recorded.
        GameObject basketball = GameObject.Find( "BasketballPrefab" );
        BasketballScript ball = basketball.GetComponentInChildren<BasketballScript>();

		switch ( newState )
		{
		case GUIState.GS_WaitForAllCharactersToLoad:
			ball.FreezeBall( true );
			break;

		case GUIState.GS_Normal:
            ball.FreezeBall( false );
            ActivateCamera( GUICameraType.Camera_Game );
            StartGameMusic();
			break;

		// The same report screen serves halftime (period 2) and game over (any other period).
		case GUIState.GS_HalfTimeReport:
            ActivateCamera( GUICameraType.Camera_Halftime );
            ball.FreezeBall( true );

            TeamManager.GetTeamManager().SetGameState( EGameState.GS_HalfTime );
            if( currentPeriod == 2 )
            {
                halfTimeReport.StartHalftime();
            }
            else
            {
                halfTimeReport.StartGameOver();            
            }
            StartHalftimeMusic();
			break;

        case GUIState.GS_GameOver:
            ball.FreezeBall( true );
            break;

		case GUIState.GS_WaitForPlayToEnd:
			break;

		default:
			break;
		}

        m_currentGameState = newState;
	}

    /// <summary>
    /// Keeps at most one music object. A track already playing under the same name keeps playing;
    /// any other track is destroyed at once before the new looping source starts at 0.7 volume.
    /// </summary>
    private void StartGameMusic()
    {
        if (musicObject != null)
        {
            if (musicObject.name == "GameMusic")
            {
                return;
            }
            else
            {
                //If there is an object already assigned, destroy it first. 
                DestroyImmediate(musicObject);
            }
        }
        musicObject = new GameObject("GameMusic");
        musicObject.transform.position = Vector3.zero;
        AudioSource audio = musicObject.AddComponent("AudioSource") as AudioSource;
        audio.clip = gameMusic;
        audio.volume = 0.7f;
        audio.loop = true;
        audio.Play();
    }

	/// <summary>
	/// Same as StartGameMusic but for the halftime track, so switching between the two replaces the
	/// other.
	/// </summary>
	private void StartHalftimeMusic()
	{
		if (musicObject != null)
		{
			if (musicObject.name == "HalftimeMusic")
			{
				return;
			}
			else
			{
				//If there is an object already assigned, destroy it first. 
				DestroyImmediate(musicObject);
			}
		}
		musicObject = new GameObject("HalftimeMusic");
		musicObject.transform.position = Vector3.zero;

		AudioSource audio = musicObject.AddComponent("AudioSource") as AudioSource;
		audio.clip = halftimeMusic;
		audio.volume = 0.7f;
		audio.loop = true;
		audio.Play();
	}

	/// <summary>
	/// Builds a 2x2 texture filled with one color, for solid fills drawn stretched with
	/// GUI.DrawTexture.
	/// </summary>
	private Texture2D CreateTexture( float r, float g, float b, float a )
	{
		Texture2D texture = new Texture2D( 2, 2, TextureFormat.ARGB32, false );
		texture.SetPixel( 0, 0, new Color( r, g, b, a ) );
		texture.SetPixel( 0, 1, new Color( r, g, b, a ) );
		texture.SetPixel( 1, 0, new Color( r, g, b, a ) );
		texture.SetPixel( 1, 1, new Color( r, g, b, a ) );
		texture.Apply();

		return texture;
	}

    /// <summary>
    /// Tints the texture by GUI.color for this single draw and then restores the previous color.
    /// </summary>
    private void RenderTexture( Rect rect, Texture2D texture, Color color )
    {
        Color originalColor = GUI.color;
        GUI.color = color;
        GUI.DrawTexture( rect, texture );
        GUI.color = originalColor;
    }

	/// <summary>
	/// Scales around the rect's top-left corner, draws an optional black copy offset by one pixel
	/// as a shadow, then restores the GUI matrix and color.
	/// </summary>
	private void RenderText( Rect rect, string text, Color color, float scale, bool drawShadow )
	{
		Matrix4x4 originalMatrix = GUI.matrix;
		Color originalColor = GUI.color;

		GUIUtility.ScaleAroundPivot( new Vector2( scale, scale ), new Vector2( rect.x, rect.y ) );

        if( drawShadow )
        {
            rect.x += 1;
            rect.y += 1;
        	GUI.color = Color.black;
        	GUI.Label( rect, text );
            rect.x -= 1;
            rect.y -= 1;
       	}

        GUI.color = color;
        GUI.Label( rect, text );


		GUI.matrix = originalMatrix;
		GUI.color = originalColor;

	}

    private void UpdateCamera()
    {
    }

	/// <summary>
	/// Adds the frame time to m_startStateTime on each call; the per-state branches do nothing
	/// else.
	/// </summary>
	private void UpdateGUIState()
	{
        m_startStateTime += Time.deltaTime;

        switch ( m_currentGameState )
        {
        case GUIState.GS_WaitForAllCharactersToLoad:
		    break;

        case GUIState.GS_Normal:
            break;

        default:
            break;
        }
	}

	/// <summary>
	/// Draws nothing while the network reports an error. Otherwise it draws the shot percentage
	/// over any shooter, then the screen for the current flow state.
	/// </summary>
	void OnGUI()
	{
		if( !NetworkManager.Error )
		{
			if( BasketballScript.GetBasketballScript() != null )
			{
				GameObject ball_shooter = BasketballScript.GetBasketballScript().GetShooter();
		
				// The percentage is drawn only when the shooter has a CharacterStateController and
				// the value is positive.
				if( ball_shooter != null )
				{
					CharacterStateController csc = ball_shooter.GetComponent<CharacterStateController>();
					if( csc != null && mShotProbability > 0 )
					{
						RenderShotProbabilityOnPlayer( ball_shooter, mShotProbability );
					}
				}
			}

			UpdateGUIState();


			switch (m_currentGameState)
			{
		        case GUIState.GS_Normal:
					RenderUIBar();
					RenderGameClock();
					RenderShotClock();

					TeamManager tm = TeamManager.GetTeamManager();
					// When not connected and the front end is quitting, time is frozen by zeroing
					// both the time scale and the fixed step.
					if( NetworkManager.Connected )
					{
					}
					else if( ( FrontEndScript.TheFrontEnd && FrontEndScript.TheFrontEnd.Quitting ) || NetworkManager.Error )
					{
						Time.timeScale = 0;
						Time.fixedDeltaTime = 0;
					}
					else
					{
					}
					RenderKeyboardHelp();
					break;

				case GUIState.GS_WaitForAllCharactersToLoad:
				{
					// A black texture is built and destroyed on every GUI call to cover the screen
					// while characters load.
					Texture2D black = new Texture2D( 2,2, TextureFormat.ARGB32, false );
					black.SetPixel( 0,0, Color.black );
					black.SetPixel( 0,1, Color.black );
					black.SetPixel( 1,0, Color.black );
					black.SetPixel( 1,1, Color.black );
					black.Apply();
				    GUI.DrawTexture( new Rect( 0,0, Screen.width, Screen.height ), black );
					Destroy( black );
					break;
				}

				case GUIState.GS_GameOver:
					DrawGameOverScreen();
					break;
					
			        case GUIState.GS_HalfTimeReport:
				        DrawHalftimeScreen();
					break;
				case GUIState.GS_WaitForPlayToEnd:
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Sets the public confirmation flag and hands the quit to the front end.
	/// </summary>
	public void QuitGame()
	{
		m_bAreYouSure = true;
		FrontEndScript.TheFrontEnd.HandleQuitGame(true);
	}

	/// <summary>
	/// Maps a rect from a 1024x768 layout to the current screen: on a 1920-wide screen, x 512
	/// becomes 960.
	/// </summary>
	Rect ScaleRect( Rect rect )
	{
	    float xMin = (rect.xMin / 1024 ) * Screen.width;
	    float xMax = (rect.xMax / 1024 ) * Screen.width;
	    float yMin = (rect.yMin / 768) * Screen.height;
	    float yMax = (rect.yMax / 768) * Screen.height;

	    return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
	}

	/// <summary>
	/// Draws the offense or defense help strip centred at the bottom of the screen, based on which
	/// side the local player's team is on.
	/// </summary>
	void RenderKeyboardHelp()
	{
		float texWidth = 0.5f * Screen.width;
		float texHeight = 0.125f * Screen.width;

		texWidth *= 1.2f;
		texHeight *= 1.2f;

		// The strip is 0.6 x 0.15 of screen width until the width passes 512, which happens above
		// roughly 853 pixels of screen width; from there it is fixed at 512x128.
		if( texWidth > 512 )
		{
			texWidth = 512;
			texHeight = 128;
		}
		int left = Screen.width/2 - (int)texWidth/2;
		int top = Screen.height - (int)texHeight;

		Color white = Color.white;
		// After 10 seconds the strip fades from full alpha to 0.6 over two seconds; at 11 seconds
		// the factor is 0.5, giving alpha 0.8.
		if( lastSide != TeamSide.TS_None )
		{
			helpTimer += Time.deltaTime;
			if( helpTimer > 10 )
			{
				if( helpTimer > 12 )
					helpTimer = 12;
				white = Color.Lerp( Color.white, new Color(1,1,1,0.6f), (helpTimer - 10.0f)/2.0f );
			}
		}
		// Nothing is drawn until an offense has been seen once, because lastSide starts at
		// TS_None.
		if( lastSide == TeamSide.TS_Home )
		{
			RenderTexture( new Rect( left, top, texWidth, texHeight ), offenseHelp, white );
		}
		else if( lastSide == TeamSide.TS_Visitor )
		{
			RenderTexture( new Rect( left, top, texWidth, texHeight ), defenseHelp, white );
		}


		if( TeamManager.GetTeamManager().GetOffense() != TeamSide.TS_None )
		{
			lastSide = TeamManager.GetTeamManager().GetOffense();
			
			// For the visitor the sides are swapped, so TS_Home always means the local team has
			// the ball and picks offenseHelp.
			if ( NetworkManager.GetMyTeamSide() == TeamSide.TS_Visitor )
			{
				if( lastSide == TeamSide.TS_Home )
			    	lastSide = TeamSide.TS_Visitor;
				else if( lastSide == TeamSide.TS_Visitor )
					lastSide = TeamSide.TS_Home;
			}
		}
	}

	Rect RectToResolution( Rect rect )
	{

		return new Rect();
	}

    /// <summary>
    /// White full-screen fill, the centred 488x137 logo, and a black GAME OVER label 50 pixels
    /// above the bottom edge.
    /// </summary>
    private void DrawGameOverScreen()
    {
        Texture2D filler = new Texture2D( 2,2, TextureFormat.ARGB32, false );
        filler.SetPixel( 0,0, Color.white );
        filler.SetPixel( 0,1, Color.white );
        filler.SetPixel( 1,0, Color.white );
        filler.SetPixel( 1,1, Color.white );
        filler.Apply();
        GUI.DrawTexture( new Rect( 0,0, Screen.width, Screen.height ), filler );
        Destroy( filler );

        GUI.DrawTexture( new Rect( Screen.width/2 - 244, Screen.height/2 - 68, 488, 137 ), loadingLogoTexture );

        Color previousColor = GUI.color;

        GUI.color = Color.black;
        GUI.Label( new Rect( Screen.width/2 - 244, Screen.height - 50, 488, 32 ), " GAME OVER" );

        GUI.color = previousColor;
    }

    private void DrawHalftimeScreen()
    {
	}

	/// <summary>
	/// Draws the shot clock as a colon and two digits, and plays a tick or violation sound whenever
	/// the shown ones digit changes.
	/// </summary>
	void RenderShotClockTime()
	{
		Color originalColor = GUI.color;
		GUI.color = Color.white;

        // Adding 0.8 before truncating shows the next whole second once the fraction is 0.2 or
        // more: 4.3 shows 5, 4.1 shows 4, and 0.1 shows 0.
        int allSeconds = (int) (m_shotClockTimeLeft + 0.8f);
        if( allSeconds < 0 )
            allSeconds = 0;

		int _seconds = allSeconds % 60;
		int _seconds1 = _seconds % 10;
		_seconds /= 10;
		int _seconds10 = _seconds % 10;

        // Sliding off is silent. Reaching zero plays the violation sound and any other change
        // plays a softer tick; the first pass after startup can also sound, since
        // prevShotClockTick starts at 0.
        if( prevShotClockTick != _seconds1 && currentShotClockState != ShotClockState.SlidingOff )
        {
			if (allSeconds <= 0) {
                PlaySound(shotClockViolationSound, 1.0f, 1.0f);
			} else {
				PlaySound(shotClockTickSound, 0.7f, 1.0f);
			}
            prevShotClockTick = _seconds1;
        }

        // Digits sit at fixed offsets inside the 64x64 background, so they move with
        // shotClockPosition.
        DrawNumber( shotClockPosition.x + 5, shotClockPosition.y + 14, colonTexture, true );
		DrawNumber( shotClockPosition.x + 20, shotClockPosition.y + 14, numberTextures[_seconds10], true );
		DrawNumber( shotClockPosition.x + 40, shotClockPosition.y + 14, numberTextures[_seconds1], true );

		GUI.color = originalColor;
	}

	public void PlayShotclockViolation()
	{
		PlaySound(shotClockViolationSound, 1.0f, 1.0f);
	}

	/// <summary>
	/// Draws and animates the shot clock; in Off, Start, Running and BeginSlide nothing is drawn.
	/// </summary>
	void RenderShotClock()
	{
		switch ( currentShotClockState )
		{
        case ShotClockState.Off:
            break;

		case ShotClockState.SlidingOn:

			// Each call moves halfway to the target, so the gap of 88 pixels from -64 to 24
			// becomes 44, then 22, and so on. OnGUI can run more than once per frame, so steps are
			// counted per GUI event.
			shotClockPosition.x = Mathf.Lerp ( shotClockPosition.x, shotClockTargetPosition.x, .5f );
			shotClockPosition.y = Mathf.Lerp ( shotClockPosition.y, shotClockTargetPosition.y, .5f );

            GUI.DrawTexture( new Rect( shotClockPosition.x, shotClockPosition.y, 64,64), shotClockBackground );
			RenderShotClockTime();

			// The clock settles into On only when both coordinates equal the target exactly.
			if( shotClockPosition.x == shotClockTargetPosition.x && shotClockPosition.y == shotClockTargetPosition.y )
			{
				SetShotClockState( ShotClockState.On );
			}
			break;

		case ShotClockState.On:
			GUI.DrawTexture( new Rect( shotClockPosition.x, shotClockPosition.y, 64,64), shotClockBackground );
			RenderShotClockTime();
			break;

		case ShotClockState.SlidingOff:

			shotClockPosition.x = Mathf.Lerp ( shotClockPosition.x, shotClockTargetPosition.x, .5f );
			shotClockPosition.y = Mathf.Lerp ( shotClockPosition.y, shotClockTargetPosition.y, .5f );
			GUI.DrawTexture( new Rect( shotClockPosition.x, shotClockPosition.y, 64,64), shotClockBackground );
			RenderShotClockTime();
			break;

		default:
			break;
		}

	}

	/// <summary>
	/// Reads a hex string of either case, starting from the last character with weights 1, 16, 256
	/// and so on: "5C" gives 12 + 5*16 = 92. An empty string gives 0.
	/// </summary>
	int HexStringToInt( string hexString )
	{
	   	int ret = 0;
		int iMult = 1;

	   	hexString = hexString.ToUpper();

	   	char[] chHex = hexString.ToCharArray( 0, hexString.Length );

	   	for (int i = hexString.Length - 1; i >= 0; i--) 
	   	{
			int iVal = 0;

			if (chHex[i] >= '0' && chHex[i] <= '9') 
			{
				iVal = chHex[i] - 48;
			}
			else if (chHex[i] >= 'A' && chHex[i] <= 'F')
			{
				iVal = (chHex[i] - 65) + 10;
			}
			else
			{
				// Any character outside 0-9 and A-F makes the whole result -1, which callers test
				// for.
				return -1;
			}

			ret += iVal * iMult;
			iMult *= 16;
		}

		return ret;
	}

    /// <summary>
    /// Draws markup text in rect; a non-zero dropShadowSize first draws a black copy offset by that
    /// many pixels.
    /// </summary>
    public void AdvanceLabel( Rect rect, string text, TextAlignment alignment, int dropShadowSize )
    {
        if( dropShadowSize != 0 )
        {
            Rect shadowRect = rect;
            shadowRect.x += dropShadowSize;
            shadowRect.y += dropShadowSize;
            __InternalAdvanceLabel( shadowRect, text, alignment, true );
        }

        __InternalAdvanceLabel( rect, text, alignment, false );
    }

    private void __InternalAdvanceLabel( Rect rect, string text, TextAlignment alignment, bool bDoingDropShadow )
    {
		int end = 0;
		int start = 0;
		bool done = false;
		bool newline = false;
		Color origCol = GUI.contentColor;
		Color curCol = new Color( origCol.r, origCol.g, origCol.b, origCol.a );
		Font origFont = GUI.skin.font;
		Font curFont = null;


		// Works on a copy so the font and color changes below leave m_style unchanged.
		GUIStyle style = new GUIStyle( m_style );
		if( m_normalFont != null )
		{
			style.font = m_normalFont;
			
		}
		else
		{
			style.font = origFont;
		}

		style.padding.bottom = -5;




		// Each row is a horizontal group as wide as rect; flexible spaces on one or both sides
		// give left, center or right alignment.
		GUILayout.BeginArea( rect );

		GUILayout.BeginVertical( 
                GUILayout.ExpandHeight( true ), 
                GUILayout.Width(rect.width),
                GUILayout.MinWidth(rect.width) );

		GUILayout.BeginHorizontal( 
                GUILayout.ExpandWidth( true ), 
                GUILayout.Width(rect.width),
                GUILayout.MinWidth(rect.width) );

        if( alignment == TextAlignment.Center || alignment == TextAlignment.Right )
			GUILayout.FlexibleSpace();

		while ( !done )
		{
			int highlightSize = 0;

			//calc break position
			int breakPosition = text.IndexOf( "@", start );
			int newlinePosition = text.IndexOf( "\n", start );
			// The run ends at whichever of '@' or newline comes first.
			if ( breakPosition != -1 )
			{
				if ( newlinePosition == -1 || breakPosition < newlinePosition )
				{
					end = breakPosition;
				}
				else
				{
					end = newlinePosition;
				}
			}
			else
			{
				end = newlinePosition;
			}
			// With no markup left, the rest of the string is the last run.
			if ( end == -1 )
			{
				end = text.Length - 1;
				done = true;
			}
			{

				if(bDoingDropShadow)
				{
					style.normal.textColor = Color.black;
				}
				else
				{
					style.normal.textColor = curCol;
				}

	            // A font picked by the previous code is applied to this run and then cleared, so
	            // it stays on the style until another code changes it.
	            if( curFont != null )
	            {
	                style.font = curFont;
	                curFont = null;
	            }

				if ( !done )
				{ 
					if ( text.Substring( end, 1 ) == "@" )
					{
						// Here end stays on the first '@', so that character is printed at the end
						// of this run and highlightSize 2 skips the second one.
						if ( text.Length - end >= 2 && text.Substring( end+1, 1 ) == "@" )
						{
							highlightSize = 2;
						}
						else if ( text.Length - end >= 2 && text.Substring( end+1, 1 ) == "!" )
						{
							// A color code only changes curCol, which the next run uses; this run
							// has already taken its color above.
							curCol = new Color( origCol.r, origCol.g, origCol.b, origCol.a );
							// Stepping end back drops the '@' from this run; with highlightSize 3
							// the next start lands just past the two-character code.
							end--;
							highlightSize = 3;
						}
						else if ( text.Length - end >= 2 && text.Substring( end+1, 1 ) == "n" )
						{
							if( m_normalFont != null )
							{
								curFont = m_normalFont;
							}
							else
							{
								curFont = origFont;
							}
							end--;
							highlightSize = 3;
						}
						else if ( text.Length - end >= 2 && text.Substring( end+1, 1 ) == "x" )
						{
							if( m_boldFont != null )
							{
								curFont = m_boldFont;
							}
							else
							{
								curFont = origFont;
							}
							end--;
							highlightSize = 3;
						}
						else if ( text.Length - end >= 2 && text.Substring( end+1, 1 ) == "i" )
						{
							if( m_italicFont != null )
							{
								curFont = m_italicFont;
							}
							else
							{
								curFont = origFont;
							}
							end--;
							highlightSize = 3;
						}
						else if ( text.Length - end >= 2 && text.Substring( end+1, 1 ) == "l" )
						{
							if( m_largeFont != null )
							{
								curFont = m_largeFont;
							}
							else
							{
								curFont = origFont;
							}
							end--;
							highlightSize = 3;
						}
						else if ( text.Length - end >= 10 )
						{
							// Needs '@' plus eight hex digits. Each channel pair becomes 0-1 by
							// dividing by 255, and a bad pair falls back to white.
							string rStr = text.Substring( end+1, 2 );
							string gStr = text.Substring( end+3, 2 );
							string bStr = text.Substring( end+5, 2 );
							string aStr = text.Substring( end+7, 2 );
							float r = HexStringToInt( rStr ) / 255.0f;
							float g = HexStringToInt( gStr ) / 255.0f;
							float b = HexStringToInt( bStr ) / 255.0f;
							float a = HexStringToInt( aStr ) / 255.0f;

							if ( r < 0 || g < 0 || b < 0 || a < 0 )
								curCol = Color.white;
							else
								curCol = new Color( r, g, b, a );

							// With end stepped back, start moves on by 9: past the '@' and the
							// eight digits.
							highlightSize = 2 + 4 * 2;
							end--;
						}
						else
						{
							// An '@' with too few characters after it ends drawing at once,
							// skipping the closing layout calls below.
							return;
						}
					}
					else if ( text.Length - end >= 1 && text.Substring( end, 1 ) == "\n" )
					{
						// The newline itself is not printed; after this run the code closes the
						// current row and opens a new one.
						newline = true;
						end--;
						highlightSize = 2;
					}
					else
					{
						return;
					}
				}

				// end is inclusive, so the run has end - start + 1 characters; an empty run still
				// draws an empty label.
				string substr = text.Substring( start, end - start + 1 );
				GUILayout.Label( substr, style );
				
				// Each trailing space of the run adds 5 pixels of gap before the next run.
				int numSpaces = substr.Length - substr.TrimEnd( ' ' ).Length;
				GUILayout.Space( numSpaces * 5 );

				if ( newline )
				{
                    if( alignment == TextAlignment.Left || alignment == TextAlignment.Center )
                        GUILayout.FlexibleSpace();
             
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal( 
                            GUILayout.ExpandWidth( true ), 
                            GUILayout.Width(rect.width),
                            GUILayout.MinWidth(rect.width) );

                    if( alignment == TextAlignment.Right || alignment == TextAlignment.Center )
                        GUILayout.FlexibleSpace();
               
					newline = false;
				}
			}
			// Moves past the run and its code, using the skip lengths set above.
			start = end + highlightSize;
		}

        if( alignment == TextAlignment.Left || alignment == TextAlignment.Center )
            GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();

		GUILayout.EndVertical();

		GUILayout.EndArea();
	}

	/// <summary>
	/// Draws the half-transparent top bar, the centre overlay and both team labels through
	/// AdvanceLabel markup.
	/// </summary>
	void RenderUIBar()
	{
		TeamManager tm = TeamManager.GetTeamManager();

		Color originalColor = GUI.color;

        GUI.color = new Color(1,1,1,0.5f);
		GUI.DrawTexture( new Rect( 0, 0, Screen.width, 44), uiBar );

        GUI.color = new Color(1,1,1,1);
		GUI.DrawTexture( new Rect( Screen.width/2 - 129, 0, 257, uiBarFlip.height), uiBarFlip );

        GUI.color = originalColor;

		// Each string switches color and italic font between the score and the team name; the
		// visitor label goes right of centre and the home label left of it.
		string animatedTeamScoreGreen = "@5ce56dff@i" + tm.VisitorStats.Score + " - " + "@ffffffff@i" + BootStrap.TheBootstrap.GetTeamName( 1 );
		string animatedTeamScoreWhite = "@ffffffff@i" + BootStrap.TheBootstrap.GetTeamName( 0 ) + "  -  " + "@5ce56dff@i" + tm.HomeStats.Score;
		
		AdvanceLabel( new Rect(Screen.width/2 + 100, 0, Screen.width/2 - 128, 44), animatedTeamScoreGreen, TextAlignment.Center, 2 );
		AdvanceLabel( new Rect(0, 0, Screen.width/2 - 100, 44), animatedTeamScoreWhite, TextAlignment.Center, 2 );
	}

	void RenderGameClock()
	{

		Color originalColor = GUI.color;
		GUI.color = Color.white;

		Vector2 cursor = new Vector2( Screen.width/2 - 40, 10 );

		//convert seconds to board input
		int allSeconds = (int)m_timeLeft;
		// Splits whole seconds into minutes and seconds: 125.7 gives 2 minutes and 5 seconds,
		// drawn as 02:05.
		int _seconds = allSeconds % 60;
		allSeconds /= 60;

		int _minutes = allSeconds % 60;
		allSeconds /= 60;

		int _hours = allSeconds % 60;
		allSeconds /= 60;
		
		// val holds the digits left to right: minute tens, minute ones, second tens, second ones.
		int[] val = new int[4];

		val[3] = _seconds % 10;
		_seconds /= 10;
		
		val[2] = _seconds % 10;
		val[1] = _minutes % 10;
		_minutes /= 10;

		val[0] = _minutes % 10;

		DrawNumber( cursor.x, cursor.y, numberTextures[val[0]], false );
		cursor.x += 20;
		
		DrawNumber( cursor.x, cursor.y, numberTextures[val[1]], false );
		cursor.x += 15;
		
		DrawNumber( cursor.x, cursor.y, colonTexture, true );
		cursor.x += 15;

		DrawNumber( cursor.x, cursor.y, numberTextures[val[2]], false );
		cursor.x += 20;

		DrawNumber( cursor.x, cursor.y, numberTextures[val[3]], false );

		GUI.color = originalColor;

		cursor.x = Screen.width/2 - 50;
		cursor.y += 38;

		// Four period lights under the clock; lights up to and including currentPeriod are on, so
		// period 0 shows one.
		for (int i=0; i < 4; i++)
		{
			if ( i > currentPeriod )
			{
				RenderTexture( new Rect(cursor.x+5, cursor.y, 24, 24), periodOff, Color.white );
			}
			else
			{
				RenderTexture( new Rect(cursor.x+5, cursor.y, 24, 24), periodOn, Color.white );
			}

			cursor.x += 25;
		}

		// The possession marker swings up to 10 pixels either way, using real time so it keeps
		// moving while the time scale is zero.
		float offset = Mathf.Sin(Time.realtimeSinceStartup * 10.0f) * 10.0f;

		if( TeamManager.GetTeamManager().GetOffense() == TeamSide.TS_Home )
		{
			RenderTexture ( new Rect( Screen.width/2 - (130.0f + offset), 4, 32, 32), homePossesion, Color.white );
		}
		else if( TeamManager.GetTeamManager().GetOffense() == TeamSide.TS_Visitor )
		{
			RenderTexture ( new Rect( Screen.width/2 + (100.0f + offset), 4, 32, 32), visitorPossesion, Color.white );
		}

	}

    /// <summary>
    /// Large 32x48 digit drawing, with an optional black copy one pixel down-right as a shadow.
    /// </summary>
    private void DrawTime( float x, float y, Texture texture, bool dropShadow )
    {
        if( dropShadow )
        {
            Color curColor = GUI.color;
            GUI.color = Color.black;
            GUI.DrawTexture( new Rect( x+1, y+1, timeSize.x, timeSize.y ), texture );
            GUI.color = curColor;
        }
        GUI.DrawTexture( new Rect( x, y, timeSize.x, timeSize.y ), texture );

    }

	/// <summary>
	/// Small 16x24 digit drawing with the same one-pixel shadow.
	/// </summary>
	private void DrawNumber( float x, float y, Texture texture, bool dropShadow )
    {
        if( dropShadow )
        {
            Color curColor = GUI.color;
            GUI.color = Color.black;
            GUI.DrawTexture( new Rect( x+1, y+1, scoreSize.x, scoreSize.y ), texture );
            GUI.color = curColor;
        }
        GUI.DrawTexture( new Rect( x, y, scoreSize.x, scoreSize.y ), texture );
    }

	/// <summary>
	/// Draws the shot percentage in a small box above the shooter; negative values and any main
	/// camera not named CameraGame draw nothing.
	/// </summary>
	void RenderShotProbabilityOnPlayer( GameObject shooter, int percent )
	{
		if( percent <= -1 )
			return;

		if( Camera.main.name == "CameraGame" )
		{
			Color originalColor = GUI.color;
			GUI.color = Color.white;

			Vector3 pos = shooter.transform.position;
			pos.y += 3.0f;

			// The box sits 3 units above the shooter and one unit toward +x for the home team or
			// -x for the visitor.
			if( TeamManager.GetTeamManager().GetTeam(shooter) == TeamSide.TS_Home )
			{
				pos.x += 1.0f;
			}
			else
			{
				pos.x -= 1.0f;
			}

			// Screen y is flipped because screen points count from the bottom and GUI rects count
			// from the top.
			Vector3 v3 = Camera.main.WorldToScreenPoint( pos );
			Vector2 stackPos = new Vector2( v3.x, Screen.height - v3.y );

			stackPos.x -= 32.0f;
			GUI.DrawTexture( new Rect( stackPos.x, stackPos.y, 64, 50 ), shotClockBackground );

			int value = percent;
			int[] val = new int[2];
			// Leading zeros are hidden: 7 draws "7%", 45 draws "45%", and 100 draws a hundreds
			// digit 17 pixels left of the tens.
			val[1] = ( value / 1 ) % 10;
			val[0] = ( value / 10 ) % 10;

			stackPos.x += 10.0f;
			stackPos.y += 10.0f;

			if( value >= 100 )
				DrawNumber( stackPos.x - 17.0f, stackPos.y, numberTextures[ ( value / 100 ) % 10 ], true );
			if( val[0] != 0 || value >= 100 )
			{
				DrawNumber( stackPos.x, stackPos.y, numberTextures[ val[0] ], true );
			}
			stackPos.x += 17.0f ;
			DrawNumber( stackPos.x, stackPos.y, numberTextures[ val[1] ], true );

			stackPos.x += 17.0f;
			DrawNumber( stackPos.x, stackPos.y, percentTexture, true );

			GUI.color = originalColor;
		}
	}

	/// <summary>
	/// Shows up to 99 seconds as colon, tens and ones in large digits, with the same +0.8 rounding
	/// as the shot clock.
	/// </summary>
	public void RenderTime(int posX, int posY, float timeToDisplay)
	{
		Color originalColor = GUI.color;
		GUI.color = Color.white;
		
		int allSeconds = (int) (timeToDisplay + 0.8f);
		if( allSeconds < 0 )
			allSeconds = 0;
			
		int _seconds = allSeconds % 60;
		int _seconds1 = _seconds % 10;
		_seconds /= 10;
		
		int _seconds10 = _seconds % 10;
		
		DrawTime( posX, posY, colonTexture, true );
		DrawTime( posX + 20, posY, numberTextures[_seconds10], true );
		DrawTime( posX + 20 + 32 + 5, posY, numberTextures[_seconds1], true );

		
		GUI.color = originalColor;
	}
	
	/// <summary>
	/// Draws a score of up to three digits; scores outside 0-999 draw nothing.
	/// </summary>
	void RenderScore( float xPos, TeamSide side, int score )
	{
		Vector2 cursor = new Vector2( 190, 4 );

		if ( side == TeamSide.TS_Home )
		{
			cursor.x = xPos + 90;
		}
		else if ( side == TeamSide.TS_Visitor )
		{
			cursor.x = xPos + 90;
		}

		// A single digit moves one place right so it lines up with the ones column of two-digit
		// scores.
		if( score >= 0 && score <= 9 )
		{
			cursor.x += scoreSize.x + 2;
			DrawNumber( cursor.x, cursor.y, numberTextures[score], true );
		}
		else if( score >= 10 && score <= 99 )
		{
			int allpoints = score;
			int _ones = allpoints % 10;
			allpoints /= 10;
			
			int _tens = allpoints % 10;
			allpoints /= 10;
			
			DrawNumber( cursor.x, cursor.y, numberTextures[_tens], true );
			cursor.x += scoreSize.x + 2;
			DrawNumber( cursor.x, cursor.y, numberTextures[_ones], true );
		}
		else if( score >= 100 && score <= 999 )
		{
			// Three-digit scores start 6 pixels further left to make room for the extra digit.
			cursor.x -= 6;
			
			int allpoints = score;
			int _ones = allpoints % 10;
			allpoints /= 10;
			
			int _tens = allpoints % 10;
			allpoints /= 10;
	
			int _hundreds = allpoints % 10;
			allpoints /= 10;
			
			DrawNumber( cursor.x, cursor.y, numberTextures[_hundreds], true );
			cursor.x += scoreSize.x + 2;
			DrawNumber( cursor.x, cursor.y, numberTextures[_tens], true );
			cursor.x += scoreSize.x + 2;
			DrawNumber( cursor.x, cursor.y, numberTextures[_ones], true );
		}
	}
}
