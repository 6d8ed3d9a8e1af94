/*
 * Runs the front-end flow from the game-type menu through team choice and arena choice to loading
 * a level, against either the computer or a networked opponent. Update drives a state machine over
 * TeamSelectionState and tweens the camera, menus, rings and selectors each frame. The tweens use
 * timers that StartState resets when a state begins. Arena hovers and presses on the home side go
 * out as RPC_SelectArena messages, while TeamChange, LockInTeam and SelectNewAreana are public
 * entry points that move rings, set readiness and pick the arena. Once bLoadingLevel is set, OnGUI
 * draws load progress and calls Application.LoadLevel when streaming, a two-second delay and, when
 * networked, both ready flags allow it.
 */
using UnityEngine;
using System.Collections.Generic;


public class TeamSelection : MonoBehaviour {
	/// <summary>
	/// Polled in the GameType state for Done and the chosen type, lifted out of view during the
	/// dollies, and later made the parent of waitingForOpponentObject.
	/// </summary>
	public GameTypeSelection gameTypeSelection;
	/// <summary>
	/// Set to this in Start and returned by TheTeamSelection, so the most recently started instance
	/// is the one other code reaches.
	/// </summary>
	private static TeamSelection staticTeamSelection = null;
	/// <summary>
	/// Arena index read by OnGUI: 0 loads "stadium", 1 "ArenaBeach", 2 "rooftop". It starts at 2,
	/// so rooftop is loaded if no arena index has been set before loading begins.
	/// </summary>
	private int selectedLevelIndex = 2;
	public GameObject waitingForOpponentObject;
	public GameObject locatingProgressObject;
	public GameObject ballObject;
	public TrailRenderer blueLocatingTrail;
	public TrailRenderer redLocatingTrail;
	public RotatingTeamRing homeTeamRing;
	public RotatingTeamRing	visitorTeamRing;
	public GameObject		versusText;
	private float			vsRotate = 0;
	
	/// <summary>
	/// While true, OnGUI draws the load bar and tries to load the level named by
	/// selectedLevelIndex.
	/// </summary>
	private bool			bLoadingLevel;
	public Texture2D		loadingbg;
	public Texture2D		seperatorBar;
	
	public Texture2D visitorArenaSelectTexture;
	public GameObject		hoopTroopLogo;
	public GameObject		loadingDropShadow; 
	public Countdown		countDown;
	/// <summary>
	/// Seconds counted on repaint events since loading began; every load path waits until this
	/// passes 2.
	/// </summary>
	private float		loadTimer = 0;
	/// <summary>
	/// Networked loading waits for both of these flags. NetworkStartArena clears them, and while
	/// the local side's flag is false OnGUI keeps sending RPC_LevelLoaded.
	/// </summary>
	public bool 		bNetworkHomeReady;
	public bool 		bNetworkVisitorReady;
	/// <summary>
	/// Lets Update send exactly one arena-0 preview RPC from the home side, on the first frame that
	/// side is known.
	/// </summary>
	private bool 		firstTeamSelection;
	
	public Texture colonTexture;
	
	/// <summary>
	/// Indexed by a single decimal digit in RenderCountdownClock, so it needs entries 0 through 9.
	/// </summary>
	public List<Texture> numberTextures = new List<Texture>();	
	/// <summary>
	/// Set to 30 when WaitingForOtherPlayer begins and counted down there. It is clamped at zero,
	/// so the clock reads 00:00 once it runs out.
	/// </summary>
	private float	countDownTimer;
	
	public Texture2D opponentHomeTexture;
	public Texture2D opponentVisitorTexture;

	/// <summary>
	/// Raised by SelectNewAreana when launch is '1'; the SelectArenaVersus state turns it into
	/// bLoadingLevel.
	/// </summary>
	public bool StartLevel;
	
	public enum TeamSelectionState {
		Initialize,
		DollyCameraToGameType,
		HACK_DollyToComputerTeamSelect,
		GameType,
		WaitingForOtherPlayer,
		DollyCameraToTeamComputerSelect,
		DollyCameraToTeamVersusSelect,
		DollyToPlayerTeamSelectForAutojoin,
		ComputerTeamSelect,
		VersusTeamSelect,
		PlayerWaitingToConnect,
		PlayerTeamSelect,
		SelectArenaComputer,
		SelectArenaVersus,
		StartGame,
	};
	
	/// <summary>
	/// Only StartState changes this after Start, so each state's entry work runs exactly when the
	/// state is entered.
	/// </summary>
	private TeamSelectionState		selectionState = TeamSelectionState.Initialize;
	
	public TeamSelectionState SelectionState {
		get { return selectionState; }
	}
	
	/// <summary>
	/// Write-only trigger: assigning true jumps straight to the autojoin dolly, and false is
	/// ignored.
	/// </summary>
	public bool AdvanceToMultiplayerTeamSelect {
		set {
			if(value) { StartState(TeamSelectionState.DollyToPlayerTeamSelectForAutojoin); }
		}
	}
	
	public static TeamSelection TheTeamSelection {
		get { return staticTeamSelection; }
	}
	
	/// <summary>
	/// Progress (0 to 1 and beyond) of the arena-selection layout tween. StartState never resets
	/// it, so it starts from 0 only once. It also keeps SelectNewAreana silent until the layout has
	/// finished moving.
	/// </summary>
	private float		homeRingTimer;
	private Vector3		homeRingStartPos;
	private Vector3		homeRingEndPos;
	private Vector3		visitorRingStartPos;
	private Vector3		visitorRingEndPos;
	
	public GameObject visSelector;
	public GameObject homeSelector;
	public InteractiveElement2D beachArena;
	public InteractiveElement2D stadiumArena;
	public InteractiveElement2D rooftopArena;
	public GameObject arenaGroup;
	/// <summary>
	/// Created in Start around arenaGroup; the arena-select states start its slide, and Update must
	/// call its Update each frame for the slide to advance.
	/// </summary>
	private SlidingObject arenaSlider;
	public GameObject arenaText;
	public GameObject arenaSelector;
	
	/// <summary>
	/// Half-period of the selector pulse: PingPong(t, 0.5) / 0.5 ramps 0 to 1 over 0.5 s and back,
	/// a 1-second cycle.
	/// </summary>
	private float selectedPulse = 0.5f;
	
	private Color brightRed = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color dullRed = new Color(1.0f,0.5f,0.5f,1.0f);
	private Color brightYellow = new Color(1.0f,1.0f,0.0f,1.0f);
	private Color dullYellow = new Color(0.5f,0.5f,0.0f,1.0f);
	public GameObject fadePlane;
	/// <summary>
	/// Poses captured in Start (scale in StartState) before any tween moves these objects, used as
	/// the fixed start points of later Lerps.
	/// </summary>
	private SerializableTransform homeSelectorTransform  = new SerializableTransform();
	private SerializableTransform visitorSelectorTransform = new SerializableTransform();
	
	private SerializableTransform versusTransform = new SerializableTransform();
	private SerializableTransform locateOppenentTransform = new SerializableTransform();
	private SerializableTransform locateOppenentProgressTransform = new SerializableTransform();
	
	/// <summary>
	/// Pixel size of one digit or colon drawn by DrawNumber.
	/// </summary>
	private Vector2 scoreSize = new Vector2(16.0f,24.0f);
	
	/// <summary>
	/// Each ring's chosen logo, taken off the ring and reparented onto its selector when arena
	/// selection begins.
	/// </summary>
	private RotatingTeamLogo homeSelectedLogo;
	private RotatingTeamLogo visitorSelectedLogo;
	
	/// <summary>
	/// Tween progress for the current state, reset to 0 by StartState for the dolly and waiting
	/// states; Lerp clamps it past 1.
	/// </summary>
	private float timer = 0.0f;
	/// <summary>
	/// Never reset, so the fade keeps its progress across states: alpha reaches 0.7 after one
	/// second and Lerp holds it there.
	/// </summary>
	private float fadePlaneTimer = 0.0f;
	
	private	RotatingTeamRing homeTeam;
	
	public GameObject readyHomeText;
	public GameObject readyVisitorText;
	
	
	/// <summary>
	/// Sets up the scene once. It registers arena listeners, parks the waiting and progress objects
	/// offscreen after recording their poses, and colours the rings. It then either resumes an
	/// autojoin or drops a leftover connection.
	/// </summary>
	void Start() {
		UISounds.PlaySound("MenuMusic", 0.5f, true);
		countDown.gameObject.SetActiveRecursively(false);
		
		staticTeamSelection = this;
		
		selectionState = TeamSelectionState.Initialize;
		
		timer = 0.0f;
		
		Vector3 tempV = new Vector3();
				
		// Beach shows frame 1 and rooftop frame 2 of their frame lists; stadium keeps whatever its
		// quad already shows.
		beachArena.quad.UV(new Point2D((int)beachArena.frames[1].x,(int)beachArena.frames[1].y));
		rooftopArena.quad.UV(new Point2D((int)rooftopArena.frames[2].x,(int)rooftopArena.frames[2].y));
		
		
		rooftopArena.AddEventListener("press", OnSelectArena);
		beachArena.AddEventListener("press", OnSelectArena);
		stadiumArena.AddEventListener("press", OnSelectArena);
		
		rooftopArena.AddEventListener("roll out", OnHoverOffArena);
		beachArena.AddEventListener("roll out", OnHoverOffArena);
		stadiumArena.AddEventListener("roll out", OnHoverOffArena);
		
		rooftopArena.AddEventListener("roll over", OnHoverOnArena);
		beachArena.AddEventListener("roll over", OnHoverOnArena);
		stadiumArena.AddEventListener("roll over", OnHoverOnArena);
		
		
		
		// The arena group starts 500 units below where it was placed; the arena-select states
		// later slide it up to its start position plus 500.
		arenaSlider = new SlidingObject(arenaGroup);
		tempV = arenaGroup.transform.position;
		tempV.y -= 500;
		arenaSlider.Slam(tempV);
		
		OnHoverOffArena(new Event2D("empty"));
		
		
		
		// These poses must be read before any tween runs, because the arena-select tweens Lerp
		// from them every frame.
		visitorSelectorTransform.rotation = visSelector.transform.rotation;
		homeSelectorTransform.rotation = homeSelector.transform.rotation;
		
		versusTransform.rotation = versusText.transform.rotation;
		
		visitorSelectorTransform.position = visSelector.transform.position;
		homeSelectorTransform.position = homeSelector.transform.position;
		
		versusTransform.position = versusText.transform.position;
		
		hoopTroopLogo.SetActiveRecursively(false);
		
		fadePlane.renderer.material.color = new Color(0.0f,0.0f,0.0f,0.0f);
		
		bLoadingLevel = false;
		
		// The recorded pose is where WaitingForOtherPlayer brings the object back to, from the
		// parked point set next.
		locateOppenentTransform.position = waitingForOpponentObject.transform.position;
		locateOppenentTransform.rotation = waitingForOpponentObject.transform.rotation;
		
		waitingForOpponentObject.transform.position = new Vector3(528.0f,175.0f,-328.0f);
		
		locateOppenentProgressTransform.position = locatingProgressObject.transform.position;
		// Lifted 800 units here, but WaitingForOtherPlayer Lerps from 500 above, so the object
		// jumps to that height on the first waiting frame.
		locatingProgressObject.transform.position = new Vector3(	locateOppenentProgressTransform.position.x,
																	locateOppenentProgressTransform.position.y + 800.0f,
																	locateOppenentProgressTransform.position.z);
																	
		blueLocatingTrail.gameObject.SetActiveRecursively(false);
		redLocatingTrail.gameObject.SetActiveRecursively(false);
		
		homeTeamRing.SetTeamColor(new Color(1.0f,0.25f,0.25f,1.0f),new Color(1.0f,0.45f,0.45f,1.0f));
		visitorTeamRing.SetTeamColor(new Color(0.25f,0.45f,1.0f,1.0f),new Color(0.55f,0.65f,1.0f,1.0f));
		
		firstTeamSelection = true;
		
		
		AdvanceToMultiplayerTeamSelect = false;
		
		// AutoJoinRoom is cleared so this path runs only once. TeamChange with up false sets each
		// ring's target to the team the front end remembered, then the dolly goes straight to team
		// selection.
		if((NetworkManager.Manager != null) && (NetworkManager.Manager.AutoJoinRoom != string.Empty)) {
			NetworkManager.Manager.AutoJoinRoom = string.Empty;
			TeamChange(TeamSide.TS_Home, false, (int)FrontEndScript.TheFrontEnd.homeTeam);
			TeamChange(TeamSide.TS_Visitor, false, (int)FrontEndScript.TheFrontEnd.visitorTeam);
			StartState(TeamSelectionState.DollyToPlayerTeamSelectForAutojoin);
		}
		else if (NetworkManager.Connected) {
			NetworkManager.Manager.Disconnect();
		}
	
		StartLevel = false;
	
	}
	

	/// <summary>
	/// Arena press handler. Offline it shows the loading screen, stores both teams and sets
	/// bLoadingLevel. On either path only the home side sends RPC_SelectArena with launch '1' and
	/// the pressed element's id minus 50 as the arena index.
	/// </summary>
	public void OnSelectArena(Event2D e) {
		InteractiveElement2D i = e.value as InteractiveElement2D;
		
		if(i != null) {
			
			// Single Player 
			if(!NetworkManager.Connected)
			{
				UISounds.PlaySound("ballbounce1", 1.0f, false);
				bLoadingLevel = true;
				
	
				FrontEndScript.TheFrontEnd.homeTeam = (NBATeams)homeTeamRing.SelectedTeam;
				FrontEndScript.TheFrontEnd.visitorTeam = (NBATeams)visitorTeamRing.SelectedTeam;
				
				// Same fixed camera position as SelectNewAreana and NetworkStartArena, where the
				// spinning logo and opaque drop shadow form the loading view.
				Camera.main.transform.position = new Vector3(-1400.0f,-384.0f,267.0f);
				hoopTroopLogo.SetActiveRecursively(true);
				
				loadingDropShadow.renderer.material.color = new Color(0.0f,0.0f,0.0f,1.0f);
				fadePlane.SetActiveRecursively(false);
				
				bNetworkHomeReady = true;
				bNetworkVisitorReady = true;
				
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) { // Launch the game 
					NetworkManager.SendRPC(RPCType.RPC_SelectArena, '1', i.id-50);
			    }
			}
			// Multiplayer 
			else
			{
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) { // Launch the game 
					NetworkManager.SendRPC(RPCType.RPC_SelectArena, '1', i.id-50);
			    }				
			}	
				
				
		}
	}
	
	public void OnHoverOffArena(Event2D e) {
	}
	
	// Option select
	public void OnHoverOnArena(Event2D e) {
		// Hover handler: the home side broadcasts a preview with launch '0', which moves the
		// selector without starting a load.
		InteractiveElement2D i = e.value as InteractiveElement2D;
		
		
		if(i != null) {
			// Preview the level 
			if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
				NetworkManager.SendRPC(RPCType.RPC_SelectArena, '0', i.id-50);
			}
		}
	}
	
	/// <summary>
	/// Applies an arena index. Launch '1' also switches to the loading view and raises StartLevel,
	/// while any other character only records the index and moves the selector.
	/// </summary>
	public void SelectNewAreana(int newArena,char launch) {
	
		if(launch == '1') {
			Camera.main.transform.position = new Vector3(-1400.0f,-384.0f,267.0f);
			hoopTroopLogo.SetActiveRecursively(true);
				
			loadingDropShadow.renderer.material.color = new Color(0.0f,0.0f,0.0f,1.0f);
			fadePlane.SetActiveRecursively(false);
			
			StartLevel = true;			
		}
		
		
		
		selectedLevelIndex = newArena;
		
		// move selector to selected location
		Vector3 selAreanaLoc = beachArena.gameObject.transform.position;
		
		// Index 0 selects stadium and 2 rooftop; 1 and any other value put the selector on beach.
		switch(newArena) {
			
		case 0 :
			selAreanaLoc = stadiumArena.transform.position; 
			break;
		case 2 :
			selAreanaLoc = rooftopArena.transform.position;
			break;
		default:
			selAreanaLoc = beachArena.transform.position; 
			break;	
		}
	
		// Moving only on a change keeps repeated messages from replaying the sound, and
		// homeRingTimer > 1 holds the sound back until the arena layout tween has finished.
		if(arenaSelector.transform.position != selAreanaLoc) {
			arenaSelector.transform.position = selAreanaLoc;

			// Play something so they can tell if it's me moving the selector 
			if(homeRingTimer > 1.0f)
			UISounds.PlaySound("push_missed", 1.0f, false);
		}
		
	}
	
	/// <summary>
	/// Shows the loading view, stores both teams and sets bLoadingLevel. It leaves
	/// selectedLevelIndex and the ready flags as they are.
	/// </summary>
	private void VisitorWaitingForGameToStart() {
		// START! ARENA!
			UISounds.PlaySound("ballbounce1", 1.0f, false);
			
			FrontEndScript.TheFrontEnd.homeTeam = (NBATeams)homeTeamRing.SelectedTeam;
			FrontEndScript.TheFrontEnd.visitorTeam = (NBATeams)visitorTeamRing.SelectedTeam;
			
			Camera.main.transform.position = new Vector3(-1400.0f,-384.0f,267.0f);
			hoopTroopLogo.SetActiveRecursively(true);
			
			loadingDropShadow.renderer.material.color = new Color(0.0f,0.0f,0.0f,1.0f);
			fadePlane.SetActiveRecursively(false);
			
			bLoadingLevel = true;
	}
	
	/// <summary>
	/// Records the arena, shows the loading view and clears both ready flags, so OnGUI's networked
	/// branch waits until both are true again before loading.
	/// </summary>
	private void NetworkStartArena(int newArena) {
			UISounds.PlaySound("ballbounce1", 1.0f, false);
			selectedLevelIndex = newArena;
			bLoadingLevel = true;
			
			FrontEndScript.TheFrontEnd.homeTeam = (NBATeams)homeTeamRing.SelectedTeam;
			FrontEndScript.TheFrontEnd.visitorTeam = (NBATeams)visitorTeamRing.SelectedTeam;
			
			Camera.main.transform.position = new Vector3(-1400.0f,-384.0f,267.0f);
			hoopTroopLogo.SetActiveRecursively(true);
			
			loadingDropShadow.renderer.material.color = new Color(0.0f,0.0f,0.0f,1.0f);
			fadePlane.SetActiveRecursively(false);
			
			bNetworkHomeReady = false;
			bNetworkVisitorReady = false;
	}
	
	void Update() {
		
		// See if the home player is connected over the network yet 
		
		if((NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) && firstTeamSelection) {
			NetworkManager.SendRPC(RPCType.RPC_SelectArena, '0', 0);
			firstTeamSelection = false;
		}
		
		// Spins and pulses below run in every state, before the state-specific work.
		hoopTroopLogo.transform.RotateAround(Vector3.up,Time.deltaTime);
		
		// Example: at Time.time 0.25 PingPong gives 0.25 and ratio 0.5; at 0.5 ratio is 1; at 0.75
		// it falls back to 0.5.
		float ratio = Mathf.PingPong(Time.time,selectedPulse) / selectedPulse;
		
		vsRotate += Time.deltaTime;
		
		versusText.transform.RotateAround(Vector3.up,Time.deltaTime);
		ballObject.transform.RotateAround(Vector3.up,Time.deltaTime);
		
		arenaSelector.renderer.material.color = Color.Lerp(brightYellow,dullYellow,ratio);
		
		// Period 0.4 s; the two selectors Lerp in opposite directions, so one brightens while the
		// other dims.
		float textPulse = Mathf.PingPong(Time.time,0.2f) / 0.2f;
		
		visSelector.renderer.material.color = Color.Lerp(new Color(0.7f,0.7f,0.7f,1.0f),new Color(1.0f,1.0f,1.0f,1.0f),textPulse);
		homeSelector.renderer.material.color = Color.Lerp(new Color(1.0f,1.0f,1.0f,1.0f),new Color(0.7f,0.7f,0.7f,1.0f),textPulse);
		


		
		switch (selectionState) {
			case TeamSelectionState.Initialize :
				// Holds the camera and ball at their opening spots for 2.5 seconds; Start reset
				// timer to 0.
				timer += Time.deltaTime;
		
				Camera.main.transform.position = new Vector3(512.0f,-384.0f,445.0f);
				
				ballObject.transform.position = new Vector3(622.0f,-484.0f,1500.0f);
				
				
				if(timer > 2.5f) {
					StartState(TeamSelectionState.DollyCameraToGameType);
				}
			break;
			
			case TeamSelectionState.DollyCameraToGameType:
				// Timer runs at half speed, so the dolly lasts 2 s while the fade reaches 0.7 in 1
				// s. After 1 s, timer is 0.5 and the camera z is halfway from 445 to -255, at 95.
				timer += (Time.deltaTime / 2.0f);
				
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
				
				Camera.main.transform.position = Vector3.Lerp(new Vector3(512.0f,-384.0f,445.0f),
																new Vector3(512.0f,-384.0f,-255.0f),timer);
				
				ballObject.transform.position = Vector3.Lerp(new Vector3(622.0f,-484.0f,1500.0f),
																new Vector3(811.0f,-261.0f,391.0f),timer);
																
				if(timer > 1.0f) {
					StartState(TeamSelectionState.GameType);
				} 
			break;
			
			case TeamSelectionState.HACK_DollyToComputerTeamSelect :
				// Same as the autojoin dolly below but ends in ComputerTeamSelect; StartState also
				// makes the visitor ring a computer player.
				timer += (Time.deltaTime / 2.0f);
				
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
				
				
				Camera.main.transform.position = Vector3.Lerp(new Vector3(512.0f,-384.0f,445.0f),
																new Vector3(512.0f,-384.0f,-794.0f),timer);
				
				ballObject.transform.position = Vector3.Lerp(new Vector3(622.0f,-484.0f,1500.0f),
																new Vector3(0.0f,1400.0f,313.0f),timer);
				if(timer > 1.0f) {
					StartState(TeamSelectionState.ComputerTeamSelect);
				} 
			break;
			
			case TeamSelectionState.DollyToPlayerTeamSelectForAutojoin:
				// Dollies from the opening camera spot straight to team selection (z -794),
				// skipping the game-type menu, then marks the game started and enters
				// VersusTeamSelect.
				timer += (Time.deltaTime / 2.0f);
				
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
				
				
				Camera.main.transform.position = Vector3.Lerp(new Vector3(512.0f,-384.0f,445.0f),
																new Vector3(512.0f,-384.0f,-794.0f),timer);
				
				ballObject.transform.position = Vector3.Lerp(new Vector3(622.0f,-484.0f,1500.0f),
																new Vector3(0.0f,1400.0f,313.0f),timer);
				if(timer > 1.0f) {
					NetworkManager.GameStarted = true;
					waitingForOpponentObject.transform.parent = gameTypeSelection.transform;
					StartState(TeamSelectionState.VersusTeamSelect);
				} 
			break;
			
			case TeamSelectionState.GameType :
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
				// Stays here until the menu reports Done with VersusComputer or VersusPlayer; any
				// other type leaves the state unchanged.
				if(gameTypeSelection.State == GameTypeSelection.GameTypeState.Done) {
					if( gameTypeSelection.GameType == GameTypeSelection.SelectedType.VersusComputer) {
						StartState(TeamSelectionState.DollyCameraToTeamComputerSelect);
					}
					else if( gameTypeSelection.GameType == GameTypeSelection.SelectedType.VersusPlayer) {
						Debug.Log("Versus Player");
						StartState(TeamSelectionState.WaitingForOtherPlayer);
					}
				}
			break;
			
			case TeamSelectionState.WaitingForOtherPlayer :
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
				// Timer at full speed: over one second the menu lifts 1400 units and the waiting
				// and progress objects slide into view.
				timer += Time.deltaTime;
				
				gameTypeSelection.transform.position = Vector3.Lerp(new Vector3(0.0f,0.0f,313.0f),
																	new Vector3(0,1400.0f,313.0f),timer);
																	
				// Reaching zero after the 30 seconds set in StartState raises a fatal network
				// error.
				countDownTimer -= Time.deltaTime;
				if(countDownTimer < 0.0f) {
					countDownTimer = 0.0f;
					NetworkManager.Fatal("Unable to locate another player.");
				}
				
				waitingForOpponentObject.transform.position = Vector3.Lerp(new Vector3(528.0f,175.0f,-328.0f),
																			locateOppenentTransform.position,timer);
																			
				locatingProgressObject.transform.position = Vector3.Lerp(new Vector3(	locateOppenentProgressTransform.position.x,
																	locateOppenentProgressTransform.position.y + 500.0f,
																	locateOppenentProgressTransform.position.z),
																	locateOppenentProgressTransform.position,timer);
																			
				float textPulse2 = Mathf.PingPong(Time.time,1.0f);
				
				if(timer > 1.0f) {
					blueLocatingTrail.gameObject.SetActiveRecursively(true);
					redLocatingTrail.gameObject.SetActiveRecursively(true);
				}
				// Spin the locating thingy
				locatingProgressObject.transform.rotation = Quaternion.Euler(new Vector3(	Time.time*100.0f,
																							Time.time*50.0f,
																							Time.time*77.0f));
				
				// The 2-second minimum lets the slide-in and trails show before the two-user check
				// moves on.
				if(timer > 2.0f) {
					if(NetworkManager.UserCount() == 2) {
						NetworkManager.GameStarted = true;
						// Unity's parent setter keeps world position, so the object stays put
						// while becoming a child of the menu.
						waitingForOpponentObject.transform.parent = gameTypeSelection.transform;
						StartState(TeamSelectionState.DollyCameraToTeamVersusSelect);
					}
				}
			break;
			
		case TeamSelectionState.DollyCameraToTeamComputerSelect:
		// Shared entry dolly for both team-select modes: the camera moves z -255 to -794 in one
		// second and the menu lifts away. The local side's ready text pulses, and the other side's
		// text gets the opponent texture. The state at timer > 1 picks the next one.
		case TeamSelectionState.DollyCameraToTeamVersusSelect :
				
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
				timer += Time.deltaTime;
				
				// StartState resets timer to 0 on entry, so this always runs 0 to 1 even after
				// WaitingForOtherPlayer left it above 2.
				Camera.main.transform.position = Vector3.Lerp(new Vector3(512.0f,-384.0f,-255.0f),
																new Vector3(512.0f,-384.0f,-794.0f),timer);
				
				gameTypeSelection.transform.position = Vector3.Lerp(new Vector3(0.0f,0.0f,313.0f),
																	new Vector3(0,1400.0f,313.0f),timer);
				waitingForOpponentObject.transform.position = Vector3.Lerp(locateOppenentTransform.position,
																			new Vector3(528.0f,175.0f,-328.0f),timer);
				
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
					readyHomeText.renderer.material.color = Color.Lerp(Color.white,Color.gray,ratio);
					readyVisitorText.renderer.material.mainTexture = opponentVisitorTexture;
				}
				else if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Visitor) {
					readyVisitorText.renderer.material.color = Color.Lerp(Color.white,Color.gray,ratio);
					readyHomeText.renderer.material.mainTexture = opponentHomeTexture;
				}
				if(timer > 1.0f) {
					if(selectionState == TeamSelectionState.DollyCameraToTeamComputerSelect)
						StartState(TeamSelectionState.ComputerTeamSelect);
					if(selectionState == TeamSelectionState.DollyCameraToTeamVersusSelect)
						StartState(TeamSelectionState.VersusTeamSelect);
				}
			break;
			
			
			case TeamSelectionState.ComputerTeamSelect :
				
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
					readyHomeText.renderer.material.color = Color.Lerp(Color.white,Color.gray,ratio);
					readyVisitorText.renderer.material.mainTexture = opponentVisitorTexture;
				}
				else if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Visitor) {
					readyVisitorText.renderer.material.color = Color.Lerp(Color.white,Color.gray,ratio);
					readyHomeText.renderer.material.mainTexture = opponentHomeTexture;
				}
				
				// Both rings must report ready, through LockInTeam or the rings themselves, before
				// arena selection begins.
				if(homeTeamRing.PlayerIsReady && visitorTeamRing.PlayerIsReady) {
					StartState(TeamSelectionState.SelectArenaComputer);
				}
			break;
			
			case TeamSelectionState.VersusTeamSelect :
			
				// Checked every frame, so losing the second user at any point in team selection
				// ends in a fatal error.
				if(NetworkManager.UserCount() != 2) {
					NetworkManager.Fatal("Opponent has stopped responding");
				}
				
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
					readyHomeText.renderer.material.color = Color.Lerp(Color.white,Color.gray,ratio);
				}
				else if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Visitor) {
					readyVisitorText.renderer.material.color = Color.Lerp(Color.white,Color.gray,ratio);
				}
				
				if(homeTeamRing.PlayerIsReady && visitorTeamRing.PlayerIsReady) {
					StartState(TeamSelectionState.SelectArenaVersus);
				}
			break;
			
			case TeamSelectionState.SelectArenaVersus:
		
				if(NetworkManager.UserCount() != 2) {
					NetworkManager.Fatal("Opponent has stopped responding");
				}
				
				fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
			
				// Without this call the arena group started by StartState would not slide.
				arenaSlider.Update();
				
				homeRingTimer +=  Time.deltaTime;
				
				
				// Move home 
				homeTeamRing.transform.position = Vector3.Lerp(  new Vector3(266,-380.0f,-411),
																 new Vector3(-324,-380.0f,-411),
																 homeRingTimer);
				// Move visitor
				visitorTeamRing.transform.position = Vector3.Lerp( new Vector3(766,-380.0f,-411),
																	new Vector3(2024,-380.0f,-411),
																	homeRingTimer);
				
				// Rotate the selectors
				
				visSelector.transform.rotation= Quaternion.Lerp(visitorSelectorTransform.rotation,
																Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f) ),
																homeRingTimer);
				homeSelector.transform.rotation= Quaternion.Lerp(homeSelectorTransform.rotation,
																Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f) ),
																homeRingTimer);															
				
				// Move & Scale the selectors 
				visSelector.transform.position = Vector3.Lerp(visitorSelectorTransform.position,new Vector3(685,-208.0f,-322.0f),homeRingTimer);
				homeSelector.transform.position = Vector3.Lerp(homeSelectorTransform.position,new Vector3(337,-208.0f,-322.0f),homeRingTimer);
				
				visSelector.transform.localScale = Vector3.Lerp(visitorSelectorTransform.scale,visitorSelectorTransform.scale*2.0f,homeRingTimer);
				homeSelector.transform.localScale = Vector3.Lerp(homeSelectorTransform.scale,homeSelectorTransform.scale*2.0f,homeRingTimer);
				
				// Move the versusText 
				versusText.transform.position = Vector3.Lerp(versusTransform.position,new Vector3(500.0f,-270.0f,-479.0f),homeRingTimer);
				
				// Ready messages 
				readyHomeText.transform.position = Vector3.Lerp(
													new Vector3(407.0f,-215.0f,-313.0f),
													new Vector3(407.0f,100.0f,-313.0f),homeRingTimer);
					
				readyVisitorText.transform.position = Vector3.Lerp(
													new Vector3(638.0f,-543.0f,-313.0f),
													new Vector3(638.0f,-900.0f,-313.0f),homeRingTimer);
											
				
				// Start the level if they're selected
				if(!bLoadingLevel && StartLevel) {
					bLoadingLevel = true;
					
				}
				
			break;
			
			case TeamSelectionState.SelectArenaComputer:
					// Same layout tween as SelectArenaVersus, without the user-count check or
					// StartLevel. Offline loading here begins when OnSelectArena sets
					// bLoadingLevel.
					fadePlaneTimer += Time.deltaTime;
				
				fadePlane.renderer.material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f),new Color(0.0f,0.0f,0.0f,0.7f),fadePlaneTimer);
			
				arenaSlider.Update();
				
				homeRingTimer +=  Time.deltaTime;
				
				
				// Move home 
				homeTeamRing.transform.position = Vector3.Lerp(  new Vector3(266,-380.0f,-411),
																 new Vector3(-324,-380.0f,-411),
																 homeRingTimer);
				// Move visitor
				visitorTeamRing.transform.position = Vector3.Lerp( new Vector3(766,-380.0f,-411),
																	new Vector3(2024,-380.0f,-411),
																	homeRingTimer);
				
				// Rotate the selectors
				
				visSelector.transform.rotation= Quaternion.Lerp(visitorSelectorTransform.rotation,
																Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f) ),
																homeRingTimer);
				homeSelector.transform.rotation= Quaternion.Lerp(homeSelectorTransform.rotation,
																Quaternion.Euler(new Vector3(0.0f,180.0f,0.0f) ),
																homeRingTimer);															
				
				// Move & Scale the selectors 
				visSelector.transform.position = Vector3.Lerp(visitorSelectorTransform.position,new Vector3(685,-208.0f,-322.0f),homeRingTimer);
				homeSelector.transform.position = Vector3.Lerp(homeSelectorTransform.position,new Vector3(337,-208.0f,-322.0f),homeRingTimer);
				
				visSelector.transform.localScale = Vector3.Lerp(visitorSelectorTransform.scale,visitorSelectorTransform.scale*2.0f,homeRingTimer);
				homeSelector.transform.localScale = Vector3.Lerp(homeSelectorTransform.scale,homeSelectorTransform.scale*2.0f,homeRingTimer);
				
				// Move the versusText 
				versusText.transform.position = Vector3.Lerp(versusTransform.position,new Vector3(500.0f,-270.0f,-479.0f),homeRingTimer);
				
				// Ready messages 
				readyHomeText.transform.position = Vector3.Lerp(
													new Vector3(407.0f,-215.0f,-313.0f),
													new Vector3(407.0f,100.0f,-313.0f),homeRingTimer);
					
				readyVisitorText.transform.position = Vector3.Lerp(
													new Vector3(638.0f,-543.0f,-313.0f),
													new Vector3(638.0f,-900.0f,-313.0f),homeRingTimer);
											
			break;
			
		}
		
	}
	
	public void SetTrailColor(TrailRenderer trail, Color color) {
		// Writes the tint into the trail's first material, so its shader needs a _TintColor
		// property.
		trail.materials[0].SetColor("_TintColor", color);
	}
	
	private void DrawNumber(float x,float y,Texture texture,bool dropShadow) {
		// The shadow is drawn first, black and offset by one pixel, then the texture on top;
		// GUI.color is restored so later draws are untouched.
		if(dropShadow) {
			Color oldColor = GUI.color;
			GUI.color = Color.black;
			GUI.DrawTexture(new Rect(x+1,y+1,scoreSize.x,scoreSize.y),texture);
			GUI.color = oldColor;
		}
		GUI.DrawTexture(new Rect(x,y,scoreSize.x,scoreSize.y),texture);
	}
	
	void RenderCountdownClock(float timeLeft)
	{
		// Shows timeLeft as MM:SS from four digit textures and a colon. Example: 75.9 truncates to
		// 75, giving 15 seconds and 1 minute, so digits 0,1,1,5 draw "01:15". Whole hours are
		// dropped.
		Color oldColor =GUI.color;
		
		// draw the background box
		GUI.color = Color.white;

		// draw the clock
		Vector2 pos = new Vector2();
		
		// Integer division of the screen size, then offsets that roughly centre the 86-pixel-wide
		// readout.
		pos.x = Screen.width/2-40;
		pos.y = Screen.height/2-50;
		
		int time =(int) timeLeft;
		int seconds = time%60;
		time /= 60;
		
		int minutes = time%60;
		time /= 60;
		
		int[] timeDigits = new int[4];
		timeDigits[3] = (seconds%10); seconds /= 10;
		timeDigits[2] = (seconds%10);
		timeDigits[1] = (minutes%10); minutes /= 10;
		timeDigits[0] = (minutes%10);
		
		DrawNumber(pos.x, pos.y, numberTextures[timeDigits[0]], false);
		// Spacing is 20 between digits and 15 either side of the colon; only the colon gets a drop
		// shadow.
		pos.x += 20;
		DrawNumber(pos.x, pos.y, numberTextures[timeDigits[1]], false);
		pos.x += 15;
		DrawNumber(pos.x, pos.y, colonTexture, true);
		pos.x += 15;
		DrawNumber(pos.x, pos.y, numberTextures[timeDigits[2]], false);
		pos.x += 20;
		DrawNumber(pos.x, pos.y, numberTextures[timeDigits[3]], false);
		
		GUI.color = oldColor;
	}
	
		
	// Code below this point handles wait for level load to be done.
	private Rect ScaleRect(Rect rect) {				
		// Maps a rectangle laid out for 1024x768 onto the current screen. On 1280x720,
		// (412,668,200,32) becomes left 515, right 765, top 626.25, bottom 656.25.
		float left = (rect.xMin/1024.0f)*Screen.width;
		float right = (rect.xMax/1024.0f)*Screen.width;
		float top =  (rect.yMin/768.0f)*Screen.height;
		float bottom = (rect.yMax/768.0f)*Screen.height;
		
		return Rect.MinMaxRect(left,top,right,bottom);
	}
	
	void OnGUI() {
		
		// The countdown clock is drawn only while waiting for the opponent.
		if(selectionState == TeamSelectionState.WaitingForOtherPlayer) {
			RenderCountdownClock(countDownTimer);
		}
	
		if(bLoadingLevel) {
			string arena = string.Empty;
			
			// Indices other than 0, 1 or 2 leave the arena name empty.
			switch(selectedLevelIndex) {

			case 0 :
				arena = "stadium"; 
				break;
			case 1 :
				arena = "ArenaBeach";
				break;
			case 2 :
				arena = "rooftop"; 
				break;	
			}
			
			GUI.DrawTexture(ScaleRect(new Rect(412,668,200,32)),loadingbg);
			// GetStreamProgressForLevel gives 0 to 1, scaled here to 0 to 100.
			float progress = Application.GetStreamProgressForLevel(arena)*100.0f;
			
			// Two design pixels per percent, so a full load spans the 200-pixel background bar;
			// 50% draws a 100-wide fill.
			int pWidth = 2;
			
			Color oldColor = GUI.color;
			GUI.color = new Color(1.0f,1.0f,1.0f,0.5f);
			GUI.DrawTexture(ScaleRect(new Rect(412.0f,668.0f,pWidth*progress,32)),seperatorBar);
			GUI.color = oldColor;
			
			// OnGUI runs for each event of a frame: count the frame's time once
			if(Event.current.type == EventType.Repaint)
				loadTimer +=Time.deltaTime;
		
		// Start level
		if(!NetworkManager.Connected) {	
			// Offline, the level loads once it can be streamed and two seconds of repaint have
			// passed. Disabling this component stops further Update and OnGUI calls, so LoadLevel
			// is requested only once.
			if( Application.CanStreamedLevelBeLoaded(arena) && loadTimer >2.0f ) {
				enabled = false;
				NetworkManager.GameStarted = true;
				Application.LoadLevel(arena);
			}
		}
		else {
			// Networked, the local side sends RPC_LevelLoaded with its side as a char on each
			// OnGUI call until its own ready flag becomes true.
			if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
				if(!bNetworkHomeReady) {
					if( Application.CanStreamedLevelBeLoaded(arena) && loadTimer >2.0f) {
						NetworkManager.SendRPC(RPCType.RPC_LevelLoaded,(char)NetworkManager.GetMyTeamSide(),1);
					}
				}
			}
			else {
				if(!bNetworkVisitorReady) {
					if( Application.CanStreamedLevelBeLoaded(arena) && loadTimer >2.0f) {
						NetworkManager.SendRPC(RPCType.RPC_LevelLoaded,(char)NetworkManager.GetMyTeamSide(),1);
					}
				}
			}
			
			// Both sides ready: the teams are stored again from the rings and the same arena is
			// loaded on this machine.
			if(bNetworkHomeReady && bNetworkVisitorReady) {
					enabled = false;
					FrontEndScript.TheFrontEnd.homeTeam = (NBATeams)homeTeamRing.SelectedTeam;
					FrontEndScript.TheFrontEnd.visitorTeam = (NBATeams)visitorTeamRing.SelectedTeam;
					NetworkManager.GameStarted = true;
					Application.LoadLevel(arena);
				}
		}
			
		} 
	}
	
	/// <summary>
	/// Records the new state and runs its one-time entry work: resetting timer, playing the whoosh,
	/// assigning ring player types and setting up arena selection. fadePlaneTimer and homeRingTimer
	/// are left alone.
	/// </summary>
	private void StartState(TeamSelectionState newState) {
		selectionState = newState;
		
		 
		switch(selectionState) {
			case TeamSelectionState.GameType :
			break;
			
			case TeamSelectionState.DollyCameraToGameType :
				timer = 0;
				UISounds.PlaySound("Whoosh-In2", 20.0f, false);
			break;
			
			case TeamSelectionState.HACK_DollyToComputerTeamSelect :
				timer = 0;
				gameTypeSelection.gameObject.SetActiveRecursively(false);
			UISounds.PlaySound("Whoosh-In2", 20.0f, false);
			
			homeTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.LocalPlayer;
			visitorTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.ComputerPlayer;
			waitingForOpponentObject.SetActiveRecursively(false);
			break;
			
		case TeamSelectionState.DollyToPlayerTeamSelectForAutojoin :
				timer = 0;
				gameTypeSelection.gameObject.SetActiveRecursively(false);
				
				waitingForOpponentObject.SetActiveRecursively(true);
			
			UISounds.PlaySound("Whoosh-In2", 20.0f, false);
			
			// The local side always controls its own ring; the other ring follows the remote
			// player.
			if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
				homeTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.LocalPlayer;
				visitorTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.RemotePlayer;
			}
			else {
				homeTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.RemotePlayer;
				visitorTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.LocalPlayer;
			}
				
			break;	
			
			case TeamSelectionState.DollyCameraToTeamComputerSelect :
			UISounds.PlaySound("Whoosh-In2", 20.0f, false);
			
			
			homeTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.LocalPlayer;
			visitorTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.ComputerPlayer;
			waitingForOpponentObject.SetActiveRecursively(false);
			timer = 0;
			
			break;
			
			case TeamSelectionState.DollyCameraToTeamVersusSelect :
			timer = 0;
			UISounds.PlaySound("Whoosh-In2", 20.0f, false);
			waitingForOpponentObject.SetActiveRecursively(true);
			if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
				homeTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.LocalPlayer;
				visitorTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.RemotePlayer;
			}
			else {
				homeTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.RemotePlayer;
				visitorTeamRing.ThePlayerType = RotatingTeamRing.PlayerType.LocalPlayer;
			}
			break;
							
			case TeamSelectionState.WaitingForOtherPlayer :
				timer = 0;
				// The waiting state allows 30 seconds before its fatal error.
				countDownTimer = 30.0f;
			break;
			
			case TeamSelectionState.ComputerTeamSelect :
			case TeamSelectionState.VersusTeamSelect :
				// Names come from NetworkManager by side, so the local user's name goes on
				// whichever ring is theirs.
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
					SetUserName(TeamSide.TS_Home,NetworkManager.GetUserName());
					SetUserName(TeamSide.TS_Visitor,NetworkManager.GetOpponentUserName());
				}
				else {
					SetUserName(TeamSide.TS_Visitor,NetworkManager.GetUserName());
					SetUserName(TeamSide.TS_Home,NetworkManager.GetOpponentUserName());
				}
			break;
			
			case TeamSelectionState.SelectArenaVersus :
				
				
				TurnOffNames();
				
				// The group slides to its start position plus 500, from wherever it is now, with 2
				// as the slide argument.
				Vector3 arenaY = arenaSlider.startPos;
				arenaY.y+= 500;
				arenaSlider.Slide(arenaSlider.myObject.transform.position,arenaY,2);
				
				// Detaching first lets the selectors be tweened in world space without their old
				// parents moving them.
				visSelector.transform.parent = null;
				homeSelector.transform.parent = null;
				// Read after detaching, so the recorded scale is the size the layout tween then
				// doubles.
				visitorSelectorTransform.scale = visSelector.transform.localScale;
				homeSelectorTransform.scale = homeSelector.transform.localScale;
				
				// Each ring's chosen logo moves onto its selector at a fixed local offset, so the
				// logos travel with the selectors.
				visitorSelectedLogo = visitorTeamRing.GetSelectedLogo();
				visitorSelectedLogo.gameObject.transform.parent = null;
				visitorSelectedLogo.transform.parent = visSelector.transform;
				visitorSelectedLogo.transform.localPosition = new Vector3(-31.0f,3.0f,-2.0f);
				
				homeSelectedLogo = homeTeamRing.GetSelectedLogo();
				homeSelectedLogo.gameObject.transform.parent = null;
				homeSelectedLogo.transform.parent = homeSelector.transform;
				homeSelectedLogo.transform.localPosition = new Vector3(31.0f,-2.0f,-2.0f);
				
				
				UISounds.PlaySound("Whoosh-In2", 20.0f, false);
				// Ring updates are disabled so the rings no longer react while they slide away.
				visitorTeamRing.DisableUpdates(true);
				homeTeamRing.DisableUpdates(true);
				
				// Turn on arena Intructions.
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
					arenaText.SetActiveRecursively(true);
				}
				else {
					arenaText.SetActiveRecursively(true);
					// The visitor sees a different instruction texture, since only the home side's
					// hover and press messages are sent.
					arenaText.renderer.material.mainTexture = visitorArenaSelectTexture;
				}
				
			break;
			
			case TeamSelectionState.SelectArenaComputer :
				TurnOffNames();
				
				// Same entry work as SelectArenaVersus, except every player sees the same
				// instruction texture.
				Vector3 arenaY2 = arenaSlider.startPos;
				arenaY2.y+= 500;
				arenaSlider.Slide(arenaSlider.myObject.transform.position,arenaY2,2);
				
				visSelector.transform.parent = null;
				homeSelector.transform.parent = null;
				visitorSelectorTransform.scale = visSelector.transform.localScale;
				homeSelectorTransform.scale = homeSelector.transform.localScale;
				
				visitorSelectedLogo = visitorTeamRing.GetSelectedLogo();
				visitorSelectedLogo.gameObject.transform.parent = null;
				visitorSelectedLogo.transform.parent = visSelector.transform;
				visitorSelectedLogo.transform.localPosition = new Vector3(-31.0f,3.0f,-2.0f);
				
				homeSelectedLogo = homeTeamRing.GetSelectedLogo();
				homeSelectedLogo.gameObject.transform.parent = null;
				homeSelectedLogo.transform.parent = homeSelector.transform;
				homeSelectedLogo.transform.localPosition = new Vector3(31.0f,-2.0f,-2.0f);
				
				
				
				UISounds.PlaySound("Whoosh-In2", 20.0f, false);
				visitorTeamRing.DisableUpdates(true);
				homeTeamRing.DisableUpdates(true);
				
				// Turn on arena Intructions.
				if(NetworkManager.GetMyTeamSide() == TeamSide.TS_Home) {
					arenaText.SetActiveRecursively(true);
				}
				else {
					arenaText.SetActiveRecursively(true);
				}
			break;
		}
	}
	
	private void TurnOffNames() {
	}
	
	private void SetUserName(TeamSide side, string playerName) {
	}
	
	
	// We got started in our 2D problemspace.
	private void OnOpen() {
		// Starts the game-type menu sliding in and throws the ball through its rigidbody with
		// velocity (500, 500, 500).
		gameTypeSelection.StartSlideOn();
		ballObject.rigidbody.velocity = new Vector3(500.0f,500.0f,500.0f);
	}
	
	private void OnClose() {
	}
	
	public void TeamChange(TeamSide side,bool up, int selectedTeam) {
		// Any side other than home drives the visitor ring. With up true the ring only speeds up
		// and selectedTeam is ignored; otherwise selectedTeam becomes the ring's target.
		if(side == TeamSide.TS_Home) {
			if(up) {
				homeTeamRing.SpeedUp();
			}
			else {
				homeTeamRing.TargetTeam = selectedTeam;
			}
		}
		else {
			if(up) {
				visitorTeamRing.SpeedUp();
			}
			else {
				visitorTeamRing.TargetTeam = selectedTeam;
			}
		}
	}
	
	public void LockInTeam(TeamSide side, bool check, int selectedTeam) {
		// Sets the PlayerIsReady values that ComputerTeamSelect and VersusTeamSelect poll; check
		// false un-readies the side, and the team is stored either way.
		if(side == TeamSide.TS_Home) {
			homeTeamRing.PlayerIsReady = check;
			homeTeamRing.SelectedTeam = selectedTeam;
		}
		else {
			visitorTeamRing.PlayerIsReady = check;
			visitorTeamRing.SelectedTeam = selectedTeam;
		}
	}
}
