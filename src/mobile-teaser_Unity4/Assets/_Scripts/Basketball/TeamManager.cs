/*
 * Runs a two-on-two match. Start builds each slot's character data from the bootstrap players,
 * RegisterCharacter collects the four character objects, then it creates their controllers and
 * marks this side ready. SetGameState and SetOffense send state and offense requests, and only the
 * home side forwards them to NetworkManager; the changes apply when ClientSetGameState and
 * ClientSetOffense are called, and ClientSetGameState ignores calls until IntroDone is set. Once
 * both sides are ready, Update drives the controllers each frame, moves the ball-carrier marker,
 * and times the pregame and tipoff phases. The instance is published statically through
 * GetTeamManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamManager : MonoBehaviour
{
    public GameObject character_1_1;
    public GameObject character_1_2;
    public GameObject character_2_1;
    public GameObject character_2_2;

    /// <summary>
    /// Found by name once all four characters register; Update places it under the carrier and
    /// hides it when nobody holds the ball.
    /// </summary>
    private GameObject ballCarrierMarker;

    /// <summary>
    /// The carrier at the end of a play; it keeps its old value when a later play ends with no
    /// carrier, and it decides the next possession.
    /// </summary>
    public GameObject mLastPossessionBy;
    public Transform ballPoofPrefab;
    private GameObject ballPoof;
    /// <summary>
    /// Team of the first character Update sees holding the ball; EndOfPeriod bases possession on
    /// it.
    /// </summary>
    private TeamSide mFirstPossession = TeamSide.TS_None;
    /// <summary>
    /// Four entries read by slot through GetCharacterData. On the server they follow bootstrap
    /// players 0 to 3; on the client players 2 and 3 come first, then 0 and 1.
    /// </summary>
    private List<CharacterData> m_characterData = new List<CharacterData>();
    /// <summary>
    /// Index 0 is home and 1 is visitor; both are added in Start, so HomeStats and VisitorStats
    /// fail before Start runs.
    /// </summary>
    public List<TeamStatistic> stats = new List<TeamStatistic>();
    /// <summary>
    /// One controller per character, filled by CreateControllers and updated in order by Update.
    /// </summary>
    public List<ControlInterface> controlList = new List<ControlInterface>();

    public string teamname1;
    public string teamname2;

    private bool bCreated;
    /// <summary>
    /// Ready gate for Update; only AllReady sets it, and clearing either readiness flag resets it.
    /// </summary>
    private bool bReady;

    /// <summary>
    /// Readiness handshake; whichever setter makes both flags true calls AllReady.
    /// </summary>
    private bool m_bIAmReady;
    private bool m_bOtherPlayerReady;
    private bool introDone = false;

    public bool IntroDone
    {
        get
        {
            return introDone;
        }
        // Any assignment, true or false, restarts the pregame countdown at 0.25 s, nudges a nearly
        // still ball upward and returns everyone to the tipoff spots.
        set
        {
            introDone = value;
            mPreGameTimer = 0.25f;

            //if the ball isn't moving, give it some love
            if (BasketballScript.GetBasketballScript().rigidbody.velocity.magnitude < 1.0f)
            {
                BasketballScript.GetBasketballScript().rigidbody.AddForce(0, 385, 0);
            }
            EveryOneToTipoffSpots();
        }
    }

    public bool IAmReady
    {
        get
        {
            return m_bIAmReady;
        }

        set
        {
            m_bIAmReady = value;
            // Online, the peer is told this side's readiness over RPC. Offline there is no peer,
            // so the other side counts as ready at once and setting true here goes straight to
            // AllReady.
            if (NetworkManager.Connected)
            {
                NetworkManager.SendRPC(RPCType.RPC_PlayerReady, '\0', (int)NetworkManager.GetMyTeamSide(), 0f);
            }
            else
            {
                m_bOtherPlayerReady = true;
            }

            if (m_bIAmReady == true && m_bOtherPlayerReady == true)
            {
                AllReady();
            }
            else
            {
                // Dropping Ready stops Update from driving the match until both flags are true
                // again.
                bReady = false;
            }
        }
    }

    public bool OtherPlayerReady
    {
        get
        {
            return m_bOtherPlayerReady;
        }

        set
        { 
            // The same check as IAmReady, so the handshake completes whichever flag arrives
            // second.
            m_bOtherPlayerReady = value;
            if (m_bIAmReady == true && m_bOtherPlayerReady == true)
            {
                AllReady();
            }
            else
            {
                bReady = false;
            }
        }
    }

    public bool Created
    {
        get
        {
            return bCreated;
        }
    }

    public bool Ready
    {
        get
        {
            return bReady;
        }
    }

    public TeamStatistic HomeStats
    {
        get
        {
            return stats[0];
        }
    }

    public TeamStatistic VisitorStats
    {
        get
        {
            return stats[1];
        }
    }

    void OnGUI()
    {
        if (MainGUI.TheGUI.State != MainGUI.GUIState.GS_Normal)
            return;
    }

    /// <summary>
    /// Each stat value is wrapped as '@' plus a red color string before it and '@!' after it, the
    /// markup passed to AdvanceLabel; e.g. a Score of 12 gives "PTS:@&lt;red&gt;12@!".
    /// </summary>
    void DisplayPlayerStats(int posY, PlayerStatistics theStats, string name)
    {
        string playerClr = HalfTimeReport.BuildColorString(1.0f, 0.0f, 0.0f, 1.0f);
        string outString = "'" + name + "' PTS:@" + playerClr + theStats.Score + "@! PAS:@" + playerClr + theStats.Passes + "@! ATM:@" + playerClr + theStats.Attempts + "@! BLK:@" + playerClr + theStats.Blocks + "@! RBD:@" + playerClr + theStats.Rebounds + "@! STL:@" + playerClr + theStats.Steals + "@! 3PT:@" + playerClr + theStats.ThreePoints;
        MainGUI.TheGUI.AdvanceLabel(new Rect(3, posY, Screen.width, 30), outString, TextAlignment.Left, 1);
    }

	void Start ()
    {
        teamname1 = "player01";

        // The server fills slots from bootstrap players 0 to 3 in order, and the client uses the
        // order 2, 3, 0, 1, so the same slot names map to different players on each machine.
        if (BootStrap.TheBootstrap.iAmServer)
        {
            // An id of -1 means a custom avatar, so its avatarData is used instead of an NBA
            // roster entry; players 1 and 3 are looked up by id with no such check.
            if (BootStrap.TheBootstrap.GetPlayer(0).id != -1)
            {
                m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(0).id));
            }
            else
            {
                m_characterData.Add(BootStrap.TheBootstrap.GetPlayer(0).avatarData);
            }

            m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(1).id));

            if (BootStrap.TheBootstrap.GetPlayer(2).id != -1)
            {
                m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(2).id));
            }
            else
            {
                m_characterData.Add(BootStrap.TheBootstrap.GetPlayer(2).avatarData);
            }

            m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(3).id));

            // On the server, only NBA characters get team colors. Slots 0 and 1 use homeTeam*2 and
            // slots 2 and 3 use visitorTeam*2+1, e.g. visitorTeam 3 gives 7. Without a front end,
            // both shirt and pants stay at 0.
            for (int i = 0; i < m_characterData.Count; i++)
            {
                NBACharacterData nbaCharacterData = m_characterData[i] as NBACharacterData;
                if (nbaCharacterData != null)
                {
                    int colorIndex = 0;
                    if (FrontEndScript.TheFrontEnd != null)
                    {
                        colorIndex = (int)FrontEndScript.TheFrontEnd.homeTeam * 2;
                        if (i > 1)
                        {
                            colorIndex = (int)FrontEndScript.TheFrontEnd.visitorTeam * 2;
                            colorIndex++;
                        }
                    }
                    nbaCharacterData.shirt = colorIndex;
                    nbaCharacterData.pants = colorIndex;
                }
            }
        }
        else
        {
            if (BootStrap.TheBootstrap.GetPlayer(2).id != -1)
            {
                m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(2).id));
            }
            else
            {
                m_characterData.Add(BootStrap.TheBootstrap.GetPlayer(2).avatarData);
            }

            m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(3).id));

            if (BootStrap.TheBootstrap.GetPlayer(0).id != -1)
            {
                m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(0).id));
            }
            else
            {
                m_characterData.Add(BootStrap.TheBootstrap.GetPlayer(0).avatarData);
            }

            m_characterData.Add(NBAPlayers.GetNBAPlayer(BootStrap.TheBootstrap.GetPlayer(1).id));
        }

        teamname2 = "player02";

        stats.Add(new TeamStatistic());
        stats.Add(new TeamStatistic());

        // Published only after the data and stats are built, so GetTeamManager returns null until
        // Start finishes.
        gTeamManager = this;

        bCreated = true;

        // The match begins in pregame with no offense, but Update does nothing until Ready is set.
        mGameState = EGameState.GS_PreGame;
        mPendingGameState = mGameState;
        mOffense = TeamSide.TS_None;
	}

    public void RegisterCharacter( GameObject characterObject )
    {
        // The slot is chosen by exact object name; an unknown name is only logged, and a repeated
        // name replaces the earlier object.
        if( characterObject.name == "character1_1" )
        {
            character_1_1 = characterObject;
        }
        else if( characterObject.name == "character1_2" )
        {
            character_1_2 = characterObject;
        }
        else if( characterObject.name == "character2_1" )
        {
            character_2_1 = characterObject;
        }
        else if( characterObject.name == "character2_2" )
        {
            character_2_2 = characterObject;
        }
        else
        {
            Debug.Log( "Unknown Character being registered" );
        }

        // Runs on each registration made while all four slots are filled. Controllers are created
        // and readiness is announced, and the marker is looked up here because Update uses it as
        // soon as Ready.
        if (character_1_1 && character_1_2 && character_2_1 && character_2_2)
        {
            CreateControllers();
            IAmReady = true;

            ballCarrierMarker = GameObject.Find("3DMarker_Ballcarrier");
        }
    }

    /// <summary>
    /// Requests the intro camera state, which only the home side sends, and switches the GUI to
    /// normal play.
    /// </summary>
    private void AllReady()
    {
        bReady = true;

        SetGameState(EGameState.GS_IntroCamera, 0);

        MainGUI.TheGUI.ChangeGameState(MainGUI.GUIState.GS_Normal);
    }

    /// <summary>
    /// Uses Unity's object truth test, so a destroyed or missing character isn't counted.
    /// </summary>
    public int CharactersLoadedCount()
    {
        int count = 0;
        if (character_1_1)
        {
            count++;
        }
        if (character_1_2)
        {
            count++;
        }
        if (character_2_1)
        {
            count++;
        }
        if (character_2_2)
        {
            count++;
        }

        return count;
    }

    /// <summary>
    /// An unknown name falls back to slot 1's data.
    /// </summary>
    public CharacterData GetCharacterData(string characterName)
    {
        if (characterName == "character1_1")
        {
            return m_characterData[0];
        }
        else if (characterName == "character1_2")
        {
            return m_characterData[1];
        }
        else if (characterName == "character2_1")
        {
            return m_characterData[2];
        }
        else if (characterName == "character2_2")
        {
            return m_characterData[3];
        }
        return m_characterData[1];
    }

    /// <summary>
    /// Ids 0 to 3 follow slot order; any other id gives character_1_1, as
    /// GetControlIDFromObjectName gives 0 for unknown names.
    /// </summary>
    public GameObject GetObjectByControlID( int controlId)
    {
        if (controlId == 0)
        {
            return character_1_1;
        }
        else if (controlId == 1)
        {
            return character_1_2;
        }
        else if (controlId == 2)
        {
            return character_2_1;
        }
        else if (controlId == 3)
        {
            return character_2_2;
        }
        return character_1_1;
    }

    public int GetControlIDFromObjectName(GameObject obj)
    {
        if (obj.name == "character1_1")
        {
            return 0;
        }
        else if (obj.name == "character1_2")
        {
            return 1;
        }
        else if (obj.name == "character2_1")
        {
            return 2;
        }
        else if (obj.name == "character2_2")
        {
            return 3;
        }
        return 0;
    }


    static private TeamManager gTeamManager = null;
    public static TeamManager GetTeamManager()
    {
        return gTeamManager;
    }

    /// <summary>
    /// The applied state; changed in Start and in ClientSetGameState.
    /// </summary>
    EGameState mGameState;
    public EGameState GetGameState()
    {
        return mGameState;
    }

    /// <summary>
    /// The most recently requested state. The home side sets it in SetGameState before the change
    /// is applied, and ClientSetGameState brings it back in line with mGameState.
    /// </summary>
    EGameState mPendingGameState;
    public EGameState GetPendingGameState()
    {
        return mPendingGameState;
    }

    void CreateControllers()
    {
        // Online, the local side's first character is player-driven, its teammate is AI with the
        // flag true, and both opponents are remote. Offline, or with no team side, the player
        // drives character1_1 and the other three are AI, with the flag true only for the
        // teammate.
        if (NetworkManager.Connected)
        {
            if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Home)
            {
                controlList.Add(new PlayerControl(character_1_1));
                controlList.Add(new AIControl(character_1_2,true));

                controlList.Add(new RemoteControl(character_2_1));
                controlList.Add(new RemoteControl(character_2_2));
                return;
            }
            else if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Visitor)
            {
                controlList.Add(new PlayerControl(character_2_1));
                controlList.Add(new AIControl(character_2_2, true));

                controlList.Add(new RemoteControl(character_1_1));
                controlList.Add(new RemoteControl(character_1_2));
                return;
            }
        }
        controlList.Add(new PlayerControl(character_1_1));
        controlList.Add(new AIControl(character_1_2,true));
        controlList.Add(new AIControl(character_2_1,false));
        controlList.Add(new AIControl(character_2_2,false));
    }

    public void SwapControl(GameObject firstObject, GameObject secondObject)
    {
        // Both objects need a CharacterStateController. Controllers and offscreen indicators are
        // exchanged, and each controller's Owner is pointed at its new object so the links agree
        // both ways.
        CharacterStateController sc1 = firstObject.GetComponent<CharacterStateController>();
        CharacterStateController sc2 = secondObject.GetComponent<CharacterStateController>();

        ControlInterface tempControl1 = sc1.Control;
        ControlInterface tempControl2 = sc2.Control;

        GameObject offscreenObject1 = sc1.OffscreenIndicator;
        GameObject offscreenObject2 = sc2.OffscreenIndicator;

        sc1.Control = tempControl2;
        tempControl1.Owner = secondObject;

        sc2.Control = tempControl1;
        tempControl2.Owner = firstObject;

        sc1.OffscreenIndicator = offscreenObject2;
        sc2.OffscreenIndicator = offscreenObject1;
    }

    public GameObject GetTeammate(GameObject me)
    {
        if (me == character_1_1)
        {
            return character_1_2;
        }
        else if (me == character_1_2)
        {
            return character_1_1;
        }
        else if (me == character_2_1)
        {
            return character_2_2;
        }
        else if (me == character_2_2)
        {
            return character_2_1;
        }

        return null;
    }

    /// <summary>
    /// For any slot this returns the first character of the other team, and GetOpponent2 returns
    /// the second; anything else gives null.
    /// </summary>
    public GameObject GetOpponent1(GameObject me)
    {
        if (me == character_1_1)
        {
            return character_2_1;
        }
        else if (me == character_1_2)
        {
            return character_2_1;
        }
        else if (me == character_2_1)
        {
            return character_1_1;
        }
        else if (me == character_2_2)
        {
            return character_1_1;
        }

        return null;
    }

    public GameObject GetOpponent2(GameObject me)
    {
        if (me == character_1_1)
        {
            return character_2_2;
        }
        else if (me == character_1_2)
        {
            return character_2_2;
        }
        else if (me == character_2_1)
        {
            return character_1_2;
        }
        else if (me == character_2_2)
        {
            return character_1_2;
        }

        return null;
    }

    /// <summary>
    /// Checks slots in order and returns the first one holding the ball, or null; all four
    /// characters must be registered.
    /// </summary>
    public GameObject GetBallCarrier()
    {
        if (character_1_1.GetComponent<CharacterStateController>().HasBall)
        {
            return character_1_1;
        }
        else if (character_1_2.GetComponent<CharacterStateController>().HasBall)
        {
            return character_1_2;
        }
        else if (character_2_1.GetComponent<CharacterStateController>().HasBall)
        {
            return character_2_1;
        }
        else if (character_2_2.GetComponent<CharacterStateController>().HasBall)
        {
            return character_2_2;
        }

        return null;
    }

    /// <summary>
    /// The team currently on offense; it changes only in ClientSetOffense.
    /// </summary>
    TeamSide mOffense;
    public TeamSide GetTeam(GameObject me)
    {
        if (me == character_1_1)
        {
            return TeamSide.TS_Home;
        }
        else if (me == character_1_2)
        {
            return TeamSide.TS_Home;
        }
        else if (me == character_2_1)
        {
            return TeamSide.TS_Visitor;
        }
        else if (me == character_2_2)
        {
            return TeamSide.TS_Visitor;
        }
        return TeamSide.TS_None;
    }
    public void SetOffense(GameObject me)
    {
        SetOffense(GetTeam(me));
    }

    public void ClientSetOffense(TeamSide ts)
    {
        // Only an actual change restarts the shot clock and tells all four controllers that
        // offense and defense swapped.
        if (mOffense != ts)
        {
            mOffense = ts;
            MainGUI.TheGUI.SetShotClockState(MainGUI.ShotClockState.Start);
            character_1_1.GetComponent<CharacterStateController>().Control.ChangedOffenseDefense();
            character_1_2.GetComponent<CharacterStateController>().Control.ChangedOffenseDefense();
            character_2_1.GetComponent<CharacterStateController>().Control.ChangedOffenseDefense();
            character_2_2.GetComponent<CharacterStateController>().Control.ChangedOffenseDefense();
        }
    }

    public void SetOffense(TeamSide ts)
    {
        // Only the home side forwards the request; on the visitor side this does nothing, and
        // offense changes only when ClientSetOffense runs.
        if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Home)
        {
            NetworkManager.SetTeamOffense(ts);
        }
    }

    public void EndOfPeriod()
    {
        // When currentPeriod is 3, the first-possession team gets the ball; otherwise the other
        // team does. E.g. if home had first possession, visitor gets it unless currentPeriod is 3.
        // With no first possession recorded, home gets it in the else branch.
        if (MainGUI.TheGUI.currentPeriod == 3)
        {
            SetOffense(mFirstPossession);
        }
        else
        {
            TeamSide ts;
            if (mFirstPossession == TeamSide.TS_Home)
            {
                ts = TeamSide.TS_Visitor;
            }
            else
            {
                ts = TeamSide.TS_Home;
            }
            SetOffense(ts);
        }
    }

    public void ShotClockTimeUp()
    {
        if (GetGameState() == EGameState.GS_BallInPlay)
        {
            // Requests post-play with buzzer flag 1 and applies it locally at once; the later
            // ClientSetGameState with the same state then does nothing because it matches.
            SetGameState(EGameState.GS_PostPlay, 1);
            ClientSetGameState( EGameState.GS_PostPlay );
        }
    }

    public TeamSide GetOffense()
    {
        return mOffense;
    }

    public Vector3 GetGoalPos(GameObject me)
    {
        // Home characters aim at the right backboard's rim; visitors and unknown objects aim at
        // the left one.
        if (GetTeam(me) == TeamSide.TS_Home)
        {
            GameObject rim = GameObject.Find("/backboard_right/rim03");
            return rim.transform.position;
        }
        else
        {
            GameObject rim = GameObject.Find("/backboard_left/rim03");
            return rim.transform.position;
        }
    }

    public Vector3 GetBallInPos(GameObject me)
    {
        if (GetTeam(me) == TeamSide.TS_Home)
        {
            GameObject rim = GameObject.Find("/backboard_right/rim03");
            // The offset is 2 units in x, negative for the right rim and positive for the left,
            // e.g. a right rim at x 12 gives x 10.
            return rim.transform.position - new Vector3(2, 0, 0);
        }
        else
        {
            GameObject rim = GameObject.Find("/backboard_left/rim03");
            return rim.transform.position + new Vector3(2, 0, 0);
        }
    }

    public Vector3 GetShotPercentPos(GameObject me)
    {
        if (GetTeam(me) == TeamSide.TS_Home)
        {
            GameObject rim = GameObject.Find("/backboard_right/rim03");
            // 2 units above the rim and half a unit along x, mirrored between the two rims.
            return rim.transform.position + new Vector3(-.5f, 2f, 0);
        }
        else
        {
            GameObject rim = GameObject.Find("/backboard_left/rim03");
            return rim.transform.position + new Vector3(.5f, 2f, 0);
        }
    }

    public void SetGameState(EGameState gs, int shotclockBuzzer = 0)
    {
        // Only the home side records the pending state and sends it; shotclockBuzzer is passed
        // straight to NetworkManager.
        if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Home)
        {
            mPendingGameState = gs;
            NetworkManager.SetGameState(gs,shotclockBuzzer);
        }
    }

    public void ClientSetGameState(EGameState gs)
    {
        // Ignored before the intro ends. A repeat of the current state also does nothing, so each
        // case below runs once per transition.
        if (IntroDone == false)
        {
            return;
        }

        if (gs != mGameState)
        {
            mGameState = gs;
            mPendingGameState = gs;

            switch (mGameState)
            {
                case EGameState.GS_PreGame:
                    {
                        EveryOneToTipoffSpots();
                        // Update counts this 0.5 s timer down only while all four characters stand
                        // still.
                        mPreGameTimer = .5f;
                    }
                    break;
                case EGameState.GS_TipOff:
                    {
                        mTipoffTimer = 0.5f;
                    }
                    break;
                case EGameState.GS_BallInPlay:
                    {
                        // Entering ball-in-play starts the game clock over RPC.
                        NetworkManager.SendRPC(RPCType.RPC_StartClock, '\0', 0, 0f);
                    }
                    break;
                case EGameState.GS_PostPlay:
                    {
                        // The current carrier drops the ball and is remembered. The home side then
                        // gives offense to that carrier's opponents, keeps using the previous
                        // remembered carrier if nobody holds the ball now, and gives it to home
                        // only if there has never been one.
                        GameObject ballcarrier = GetBallCarrier();

                        if (ballcarrier)
                        {
                            mLastPossessionBy = ballcarrier;
                            CharacterStateController csc = ballcarrier.GetComponentInChildren<CharacterStateController>();

                            if (csc)
                            {
                                csc.DetachBall();
                            }
                        }

                        NetworkManager.SendRPC(RPCType.RPC_StopClock, '\0', 0, 0f);

                        if (NetworkManager.GetMyTeamSide() == TeamSide.TS_Home)
                        {
                            if (mLastPossessionBy)
                            {
                                // GetOpponent1 always belongs to the other team, so this flips
                                // possession away from the last carrier.
                                SetOffense(GetTeam(GetOpponent1(mLastPossessionBy)));
                            }
                            else
                            {
                                SetOffense(TeamSide.TS_Home);
                            }
                        }
        
                    }
                    break;
                case EGameState.GS_EndOfGame:
                    {
                        DoPostGame();
                    }
                    break;
                case EGameState.GS_HalfTime:
                    {
                        EveryOneToTipoffSpots();
                    }
                    break;
                default:
                    break;
            }
        }
    }


    public void DoPostGame()
    {
        // Both comparisons include equality, so a tie puts all four characters into the win state.
        bool homewin = (HomeStats.Score >= VisitorStats.Score);
        bool visitorwin = (HomeStats.Score <= VisitorStats.Score);

        character_1_1.GetComponent<CharacterStateController>().ChangeStateIgnoreSameState(homewin ? CharacterState.GS_PostGameWin : CharacterState.GS_PostGameLose);
        character_1_2.GetComponent<CharacterStateController>().ChangeStateIgnoreSameState(homewin ? CharacterState.GS_PostGameWin : CharacterState.GS_PostGameLose);
        character_2_1.GetComponent<CharacterStateController>().ChangeStateIgnoreSameState(visitorwin ? CharacterState.GS_PostGameWin : CharacterState.GS_PostGameLose);
        character_2_2.GetComponent<CharacterStateController>().ChangeStateIgnoreSameState(visitorwin ? CharacterState.GS_PostGameWin : CharacterState.GS_PostGameLose);

        // Everyone faces the same way in a row: home at x 4 and 2, visitors at -2 and -4.
        Quaternion q = Quaternion.Euler(0, 0, 0);
        character_1_1.transform.position = new Vector3(4, 0, 2);
        character_1_1.transform.rotation = q;

        character_1_2.transform.position = new Vector3(2, 0, 4);
        character_1_2.transform.rotation = q;

        character_2_1.transform.position = new Vector3(-2, 0, 4);
        character_2_1.transform.rotation = q;

        character_2_2.transform.position = new Vector3(-4, 0, 2);
        character_2_2.transform.rotation = q;
    }

    public void EveryOneToTipoffSpots()
    {
        Debug.Log("EveryoneToTipoffSpots()");
        // Positions are set directly, and idle is forced even on characters that are already idle.
        character_1_1.transform.position = GetTipoffPos(character_1_1);
        character_1_2.transform.position = GetTipoffPos(character_1_2);
        character_2_1.transform.position = GetTipoffPos(character_2_1);
        character_2_2.transform.position = GetTipoffPos(character_2_2);


        character_1_1.GetComponentInChildren<CharacterStateController>().ChangeStateIgnoreSameState(CharacterState.DF_Idle);
        character_1_2.GetComponentInChildren<CharacterStateController>().ChangeStateIgnoreSameState(CharacterState.DF_Idle);
        character_2_1.GetComponentInChildren<CharacterStateController>().ChangeStateIgnoreSameState(CharacterState.DF_Idle);
        character_2_2.GetComponentInChildren<CharacterStateController>().ChangeStateIgnoreSameState(CharacterState.DF_Idle);
    }

    public Vector3 GetTipoffPos(GameObject me)
    {
        // The two first characters face off at x ±1.7 for the tipoff; the second characters stand
        // at x ±8 with mirrored z. Any other object gets the origin.
        if (me == character_1_1)
        {
            return new Vector3(1.7f, 0, 0);
        }
        else if (me == character_1_2)
        {
            return new Vector3(8.0f, 0, -2.5f);
        }
        else if (me == character_2_1)
        {
            return new Vector3(-1.7f,0, 0);
        }
        else if (me == character_2_2)
        {
            return new Vector3(-8.0f,0, 2.5f);
        }

        return Vector3.zero;
    }

    private float mTipoffTimer;
    private float mPreGameTimer;

	void Update ()
    {
        // Nothing runs until both sides are ready or while the intro camera plays.
        if (!Ready)
            return;

        if (mGameState == EGameState.GS_IntroCamera)
            return;

        foreach (ControlInterface ui in controlList)
            ui.UpdateControl();

        if (GetBallCarrier())
        {
            // The marker sits at height 0.07 on the carrier's x and z. The first carrier seen
            // fixes mFirstPossession for the rest of the match.
            ballCarrierMarker.transform.position = new Vector3(GetBallCarrier().transform.position.x,0.07f,GetBallCarrier().transform.position.z);
            ballCarrierMarker.renderer.enabled = true;
            if (mFirstPossession == TeamSide.TS_None)
            {
                mFirstPossession = GetTeam(GetBallCarrier());
            }
        }
        else
        {
            ballCarrierMarker.renderer.enabled = false;
        }

        switch (mGameState)
        {
            case EGameState.GS_IntroCamera:
                break;
            case EGameState.GS_PreGame:
                {
                    // The countdown runs only while all four velocities are exactly zero. Once it
                    // drops below zero, a poof is spawned under the ball (only if none exists yet)
                    // and tipoff is applied locally; e.g. 0.5 s at 60 fps takes about 30 still
                    // frames.
                    if (character_1_1.GetComponent<CharacterStateController>().Velocity.magnitude == 0)
                    {
                        if (character_1_2.GetComponent<CharacterStateController>().Velocity.magnitude == 0)
                        {
                            if (character_2_1.GetComponent<CharacterStateController>().Velocity.magnitude == 0)
                            {
                                if (character_2_2.GetComponent<CharacterStateController>().Velocity.magnitude == 0)
                                {
                                    if (mPreGameTimer > 0)
                                    {
                                        mPreGameTimer -= Time.deltaTime;
                                        if (mPreGameTimer < 0)
                                        {
                                            if (ballPoof == null)
								            {
                                                Vector3 ballPos = BasketballScript.GetBasketballScript().transform.position;
                                                ballPos.y = 0.0f;
								                Transform t2 = Instantiate(ballPoofPrefab, ballPos, Quaternion.identity) as Transform;
                                                ballPoof = t2.gameObject;
                                            }
                                            ClientSetGameState( EGameState.GS_TipOff );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case EGameState.GS_TipOff:
                {
                    // After 0.5 s, ball-in-play is requested on every frame until the applied
                    // state leaves tipoff.
                    mTipoffTimer -= Time.deltaTime;
                    if (mTipoffTimer < 0)
                    {
                        SetGameState(EGameState.GS_BallInPlay, 0);
                    }
                }
                break;
            case EGameState.GS_BallInPlay:
                {
                }
                break;
            case EGameState.GS_PostPlay:
                {
                }
                break;
            case EGameState.GS_EndOfGame:
                {
                }
                break;
            case EGameState.GS_HalfTime:
                {
                }
                break;
            default:
                break;
        }
    }
}
