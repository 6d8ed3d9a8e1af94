/*
 * Runs one side's team picker: a vertical ring of team logos scrolled by up and down buttons, plus
 * a ready check box. Initialize builds the logos and buttons once, Open shows seven logos and the
 * buttons, and Update then polls button state, advances scrolling and pulses the selection
 * highlight. AutoSelect makes the ring step backwards on its own until it reaches a random team
 * and then ticks the check box. SlideOffReady ends selection: it hides the check box, removes the
 * button listeners and starts a fade that DoFade advances each frame. Team indexes wrap within 0
 * to 29.
 */
using UnityEngine;
using System.Collections.Generic;


public class TeamSelectorRing : MonoBehaviour {
	public Transform teamLogoPrefab;
	public Transform teamSelectButtonPrefab;
	public Transform teamSelectButtonBackgroundPrefab;
	
	/// <summary>
	/// Subtracts 30 from any index above 30, so 33 reads as 3, while 0 to 30 pass through
	/// unchanged.
	/// </summary>
	public int SelectedTeam {
		get {
			int team = currentSelectedIndex;
			if (team > 30) {
				team = team - 30;
			}
			
			return team;
		}
	}
	
	private List<TeamLogo> teamLogoList = new List<TeamLogo>();
	private TeamButton upButton;
	private TeamButton downButton;
	public GameObject selectionObject;
	Element2D selectionSprite;
	
	private float pulseTimer;
	private int currentSelectedIndex;
	private bool bScrolling;
	/// <summary>
	/// Interval in seconds between button polls, so a held button steps at most once per 0.05 s.
	/// </summary>
	private float lastButtonTimer = 0.05f;
	private float buttonCheckTimer;
	public AudioClip selectionPulseSound;
	public AudioClip scrollWoosh;
	bool computerPlayer;
	
	public InteractiveElement2D checkBoxSprite;
	bool playerIsReady;
	public Element2D readySprite;
	
	/// <summary>
	/// Index the computer is steering towards; -1 means no automatic selection is running.
	/// </summary>
	private int selectRandomTeam = -1;
	
	
	
	public bool PlayerIsReady {
		get {
			// Stays false while logos are still moving, even if the box is ticked.
			return (playerIsReady && !bScrolling);
		}
	}
	
	void Start () {
	}

	private bool bReady;
	
	/// <summary>
	/// Logos are found again by name right after they are made, so each Team_side_i name must be
	/// unique in the scene; side 0 passes 100 and any other side 920 to each TeamLogo.
	/// </summary>
	public void Initialize(int side) {

		currentSelectedIndex = 10;
		bScrolling = false;

		for (int i = 0; i < 10; i++) {
			string name = string.Format("Team_{0}_{1}", side, i);
			Instantiate(teamLogoPrefab, new Vector3(-300, 0, 0), Quaternion.LookRotation(Vector3.forward)).name = name;
			
			GameObject newTeam = GameObject.Find(name);
			
			newTeam.transform.parent = transform;
			newTeam.active = false;
						
			TeamLogoSprite2D se = newTeam.GetComponent<TeamLogoSprite2D>();
						
			if (side == 0) {
				teamLogoList.Add(new TeamLogo(newTeam, se, 100));
			} else {
				teamLogoList.Add(new TeamLogo(newTeam, se, 920));
			}
		}
		
		int xOffset = 0;
		if (side == 0) {
			// With a 1024-pixel-wide screen this gives 92 for side 0 and 912 for the other side.
			xOffset = ((Screen.width / 2) - 510) + 90;
		} else {
			xOffset = ((Screen.width / 2) + 510) - 110;
		}
		
		int yOffset = (Screen.height / 2) - (Screen.height / 4);

		if (side == 0) {
			upButton = CreateButton("HomeUp", 90, xOffset-25, -110, false);
		} else {
			upButton = CreateButton("VisitorUp", 92, xOffset-25, -90, false);			
		}
		
		if (side == 0) {
			downButton = CreateButton("HomeDown", 91, xOffset-25, -(Screen.height-65), true);
		} else {
			downButton = CreateButton("VisitorDown", 93, xOffset-25,  -(Screen.height-45), true);
		}
		
		// Update does nothing until this is set.
		bReady = true;
		
		selectionSprite = selectionObject.GetComponent<Element2D>();
		selectionObject.active = false;
		
		checkBoxSprite.AddEventListener("press", OnCheckPress);
		
		selectionSprite.renderer.material.color = new Color(1,1,1,1);
		mSide = side;
	}

	public void OnCheckPress (MouseEvent2D e) {
		InteractiveElement2D button = e.value as InteractiveElement2D;
		if (button != null)
		{
			// Clicks are ignored for a computer player, so its box is ticked only through Update.
			if (!computerPlayer) {
				ToggleCheck();
			}
		}
	}
	
	public void OnGUI() {
	}
	
	void ToggleCheck() {
		playerIsReady = !playerIsReady;
		
		int newFrame = 0;
		// Frame 0 of the check box is the unticked image and frame 1 the ticked one.
		if (playerIsReady) newFrame = 1;
		
		checkBoxSprite.quad.UV(new Point2D((int)checkBoxSprite.frames[newFrame].x, (int)checkBoxSprite.frames[newFrame].y));
	}
	
	public void AutoSelect() {
		// The integer overload excludes the upper bound, so the target is 0 to 29.
		selectRandomTeam = Random.Range(0, 30);
		computerPlayer = true;
	}
	
	void PlaySound(AudioClip clip, float volume, float pitch)
	{
	    var soundGameObject = new GameObject();
	    soundGameObject.transform.position = Vector3.zero; // The position to play the clip
	    var audioSource = soundGameObject.AddComponent("AudioSource") as AudioSource; // Has to be called AudioSource for unity to know its an AudioSource component
	    audioSource.clip = clip;
	    audioSource.volume = volume;
	    audioSource.pitch = pitch;
	    audioSource.Play();
	    // The clip plays slower at lower pitch, so the lifetime is divided by it: a 1 s clip at
	    // pitch 0.5 is kept for 2 s.
	    Destroy(soundGameObject, audioSource.clip.length / pitch); //Destroy the object after it has finished playing
	}
	
	/// <summary>
	/// The button and its background are located by name after instantiating, so names must be
	/// unique; the id is what OnPress and OnRelease compare to tell the buttons apart.
	/// </summary>
	TeamButton CreateButton(string name, int id, int sx, int sy, bool flipY) {
		Instantiate(teamSelectButtonPrefab, new Vector3(sx, sy, -60), Quaternion.LookRotation(Vector3.forward)).name = name;
		Instantiate(teamSelectButtonBackgroundPrefab, new Vector3(sx, sy, -55), Quaternion.LookRotation(Vector3.forward)).name = name + "bk";
		GameObject butt = GameObject.Find(name);
		GameObject butbkg = GameObject.Find(name + "bk");
		butt.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		butbkg.transform.localScale = new Vector3(2, 2, 1);
		butbkg.transform.parent = butt.transform;
		butt.transform.parent = transform;
		Button2D tsb = butt.GetComponent<Button2D>();
		tsb.id = id;
		tsb.AddEventListener("press", OnPress);
		tsb.AddEventListener("release", OnRelease);
		if (flipY) {
			// Rotating 180 degrees about X and Y turns the down button's arrow to face the other
			// way.
			butt.transform.rotation = Quaternion.Euler(new Vector3(180, 180, 0));
		}
		butt.active = false;
		return new TeamButton(butt, tsb, butbkg);
	}
	
	// Update is called once per frame
	void Update () {
		if (!bReady) return;
		
		if (bScrolling) {
			DoScroll();
		}
		
		buttonCheckTimer -= Time.deltaTime;
		if (buttonCheckTimer < 0) {
			HandleButtons();
			buttonCheckTimer = lastButtonTimer;
		}
					
		if (pulseTimer > 0) {
			pulseTimer -= Time.deltaTime;
			selectionObject.renderer.material.color = Color.Lerp(Color.white, Color.gray, pulseTimer * 4);
		}
		
		// Steps back one team per finished scroll, the same way the up button does; while a step
		// is still moving, the active logos are sped up instead.
		if (selectRandomTeam != -1) {
			if (currentSelectedIndex == selectRandomTeam) {
				
			}else {
				if (!bScrolling) {
					int nxt = GetPrevious(currentSelectedIndex, 1);
					ScrollTeams(nxt, 1);
					AddLogo(ClampTeam(nxt-3), 0);
					bScrolling = true;
					currentSelectedIndex = nxt;
				} else {
					foreach (TeamLogo teamLogo in teamLogoList) {
						if (teamLogo.Active) {
							teamLogo.SpeedUp();	
						}
					}
				}
			}
		}
		
		if (computerPlayer) {
			// Ticks the box only once the ring has come to rest on the target team.
			if (!playerIsReady && selectRandomTeam == currentSelectedIndex && !bScrolling) {
				ToggleCheck();
			}
		}
		
		if (fadeOut) {
			DoFade();	
		}
		
	}
	
	public void OnPress(MouseEvent2D e) {
		// A press on either arrow cancels any automatic selection in progress.
		if (selectRandomTeam != -1) {
			selectRandomTeam = -1;	
		}
		Button2D butt = e.value as Button2D;
		if (butt != null) {
			if (butt.id == upButton.myButton.id) {
				upButton.Pressed = true;
			}
			if (butt.id == downButton.myButton.id) {
				downButton.Pressed = true;	
			}	
		}
	}
	
	public void OnRelease(MouseEvent2D e) {
		Button2D butt = e.value as Button2D;
		if (butt != null) {
			if (butt.id == upButton.myButton.id) {
				upButton.Pressed = false;
			}
			if (butt.id == downButton.myButton.id) {
				downButton.Pressed = false;	
			}	
		}
	}
	
	int GetPrevious(int team, int amount) {
		int nxt = team-amount;
		// Wraps once, so 0 minus 1 gives 29.
		if (nxt < 0) nxt = nxt + 30;
		return nxt;
	}
	
	int GetNext(int team, int amount) {
		int nxt = team+amount;
		// Wraps once, so 29 plus 1 gives 0.
		if (nxt >= 30) nxt = nxt - 30;
		return nxt;
	}
	
	/// <summary>
	/// Wraps by a single step of 30, so it handles -30 to 59; the callers pass values at most three
	/// outside the range.
	/// </summary>
	int ClampTeam(int team) {
		if (team >= 30) {
			team -= 30;
		} else {
			if (team < 0) {
				team += 30;
			}
		}
		return team;	
	}
	
	
	
	/*
	 * Finds an unused logo in the list
	 * returns null if all are in use
	 */
	TeamLogo GetUnusedLogo() {
		// Scans only the first seven entries, matching the seven visible positions.
		for (int i = 0; i < 7; i++) {
			if (teamLogoList[i].Active == false) {
				return teamLogoList[i];	
			}
		}
		return null;
	}
	
	void AddLogo(int team, int offset) {
		TeamLogo unused = GetUnusedLogo();
		if (unused != null) {
			unused.Active = true;
			unused.SetPosition(offset);
			unused.Team = team;
			unused.ForceToTarget();
		}
	}
	
	/// <summary>
	/// Places teams 0 to 6 at positions 0 to 6 and selects 3, the team at the middle position.
	/// </summary>
	void SetInitialTeamLogoPositions(bool instant) {
		AddLogo(0, 0);
		AddLogo(1, 1);
		AddLogo(2, 2);
		AddLogo(3, 3);
		AddLogo(4, 4);
		AddLogo(5, 5);
		AddLogo(6, 6);
		currentSelectedIndex = 3;
		bScrolling = false;
	}
	
	void ScrollTeams(int index, int direction) {
		PlaySound(scrollWoosh, 1.0f, 0.5f);
		foreach (TeamLogo teamLogo in teamLogoList) {
			if (teamLogo.Active) {
				teamLogo.SetScrollTarget(direction);
			}
		}
	}
	
	void DoScroll() {
		bool scrollDone = true;
		foreach (TeamLogo teamLogo in teamLogoList) {
			if (teamLogo.Active) {
				if (!teamLogo.UpdateScroll()) {
					scrollDone = false;
				}
			}
		}	
		
		// Scrolling ends only when every active logo reports it has arrived; the 0.25 s pulse then
		// lerps the highlight from gray back to white.
		if (scrollDone) {
			bScrolling = false;
			pulseTimer = 0.25f;
			PlaySound(selectionPulseSound, 0.5f, 0.5f);
		}
	}
	
	/// <summary>
	/// Up takes priority when both are held. Up from 3 selects 2 and adds team ClampTeam(-1) = 29
	/// at the top position 0; down from 3 selects 4 and adds team 7 at the bottom position 6. A
	/// press during a scroll speeds the current scroll up rather than queuing another step.
	/// </summary>
	void HandleButtons() {
		if (upButton.Pressed) {
			if (!bScrolling) {
				int nxt = GetPrevious(currentSelectedIndex, 1);
				ScrollTeams(nxt, 1);
				AddLogo(ClampTeam(nxt-3), 0);
				bScrolling = true;
				currentSelectedIndex = nxt;
			} else {
				foreach (TeamLogo teamLogo in teamLogoList) {
					if (teamLogo.Active) {
						teamLogo.SpeedUp();	
					}
				}
			}
		} else if (downButton.Pressed) {
			if (!bScrolling) {
				int nxt = GetNext(currentSelectedIndex, 1);
				ScrollTeams(nxt, -1);
				AddLogo(ClampTeam(nxt+3), 6);
				bScrolling = true;
				currentSelectedIndex = nxt;
			} else {
				foreach (TeamLogo teamLogo in teamLogoList) {
					if (teamLogo.Active) {
						teamLogo.SpeedUp();	
					}
				}
			}
		}
	}
	
	public void Open() {
		SetInitialTeamLogoPositions(true);
		upButton.Active = true;
		downButton.Active = true;
		selectionObject.active = true;
	}
	
	public void Close() {
		foreach (TeamLogo teamLogo in teamLogoList) {
			teamLogo.Active = false;
		}
		upButton.Active = false;
		downButton.Active = false;
		selectionObject.active = false;
	}

	
	internal void HideButtons() {
		
	}
	
	internal void SlideOffReady() {
		this.readySprite.gameObject.active = false;
		this.checkBoxSprite.gameObject.active = false;
		
		FadeOutUnused();
	}
	
	int mSide;
	
	internal void FadeOutUnused() {
		fadeOut = true;
		
		foreach (TeamLogo teamLogo in teamLogoList) {
			if (teamLogo.Active) {
				// Logos scaled down to half size or less are hidden at once.
				if (teamLogo.myObject.transform.localScale.x <= 0.5f) {
					teamLogo.Active = false;
				}
			}
		}
		
		// Detaching and disabling both buttons stops any further scrolling after the choice is
		// final.
		upButton.myButton.RemoveEventListener("press", OnPress);
		upButton.myButton.RemoveEventListener("release", OnRelease);
		downButton.myButton.RemoveEventListener("press", OnPress);
		downButton.myButton.RemoveEventListener("release", OnRelease);
		upButton.myButton.Disable();
		downButton.myButton.Disable();

	}
	
	Color fadedOutColor = new Color(0, 0, 0, 0);
	bool fadeOut;
	float fadeOutTimer;
	void DoFade() {
		// The timer grows by one per second, so the lerp reaches fully transparent after about a
		// second.
		fadeOutTimer += (Time.deltaTime * 1.0f);
		// The stop test reads the tint from the previous frame, so one more frame is written after
		// it reaches the faded color.
		if (upButton.myButton.Tint == fadedOutColor) {
			fadeOut = false;
		}
		Color newColor = Color.Lerp(Color.white, fadedOutColor, fadeOutTimer);
		
		foreach (TeamLogo teamLogo in teamLogoList) {
			if (teamLogo.Active) {
				
				// Logos scaled above 1.1 keep their tint and stay visible.
				if (teamLogo.myObject.transform.localScale.x <= 1.1f) {
					teamLogo.mySprite.Tint = newColor;
				}
			}
		}
		
		
		upButton.myButton.Tint = newColor;
		downButton.myButton.Tint = newColor;
		upButton.backGround.renderer.material.color = newColor;
		downButton.backGround.renderer.material.color = newColor;
	}
}
