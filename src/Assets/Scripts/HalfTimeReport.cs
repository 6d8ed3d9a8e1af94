using UnityEngine;

// The halftime and game-over screens, drawn while MainGUI is in GS_HalfTimeReport.
// Halftime: the score and every player's numbers; "Continue" (or the end of the countdown) says this side is ready
// (RPC_PlayerHalftimeReady); once both sides are ready the second half starts with a tip-off.
// Game over: the final score, the winner and the numbers; "Rematch" (RPC_Rechallenge) goes back to the team selection,
// "Done" hands the results to the web page.
public class HalfTimeReport : MonoBehaviour
{
	public float halftimeLength = 30.0f;

	bool m_showHalftime = false;
	bool m_showGameOver = false;
	bool m_iAmReady = false;
	bool m_otherReady = false;
	float m_timeLeft = 0.0f;

	// the colour of the numbers, as AdvanceLabel takes it
	static readonly string kNumberColor = "@" + BuildColorString( 1.0f, 0.85f, 0.0f, 1.0f );

	public static string BuildColorString( float r, float g, float b, float a )
	{
		return HexByte( r ) + HexByte( g ) + HexByte( b ) + HexByte( a );
	}

	static string HexByte( float value )
	{
		return ( (int)( Mathf.Clamp01( value ) * 255.0f + 0.5f ) ).ToString( "x2" );
	}

	// player 0, 1 home, 2, 3 visitor
	static PlayerStatistics PlayerStats( int player )
	{
		return TeamManager.GetTeamManager().stats[ player / 2 ].GetPlayerStats( player % 2 );
	}

	// The results handed to ExternalCall( "closeAndReturn" ); finished is false when the user quits before the end.
	public static string CreateGameResults( bool finished )
	{
		TeamManager tm = TeamManager.GetTeamManager();
		BootStrap bs = BootStrap.TheBootstrap;

		string results = "<GameResults><gameId>" + bs.gameId + "</gameId><finished>" + ( finished ? 1 : 0 ) + "</finished>";
		results += "<mySide>" + ( NetworkManager.GetMyTeamSide() == TeamSide.TS_Home ? "home" : "visitor" ) + "</mySide>";
		results += "<homeTeam>" + bs.GetTeamName( 0 ) + "</homeTeam><homeScore>" + tm.HomeStats.Score + "</homeScore>";
		results += "<visitorTeam>" + bs.GetTeamName( 1 ) + "</visitorTeam><visitorScore>" + tm.VisitorStats.Score + "</visitorScore>";
		for( int i = 0; i < 4; i++ )
		{
			PlayerStatistics s = PlayerStats( i );
			results += "<player id=\"" + bs.GetPlayer( i ).id + "\" points=\"" + s.Score + "\" attempts=\"" + s.Attempts +
				"\" blocks=\"" + s.Blocks + "\" passes=\"" + s.Passes + "\" steals=\"" + s.Steals +
				"\" rebounds=\"" + s.Rebounds + "\" threePoints=\"" + s.ThreePoints + "\"/>";
		}
		return results + "</GameResults>";
	}

	public void StartHalftime()
	{
		m_showHalftime = true;
		m_showGameOver = false;
		m_iAmReady = false;
		m_timeLeft = halftimeLength;
	}

	public void StartGameOver()
	{
		m_showHalftime = false;
		m_showGameOver = true;
	}

	// RPC_PlayerHalftimeReady from either side (this one's own message comes back here too)
	public void PlayerHalftimeReady( TeamSide side )
	{
		if( side == NetworkManager.GetMyTeamSide() )
			m_iAmReady = true;
		else
			m_otherReady = true;
		CheckAllReady();
	}

	// RPC_Rechallenge from either side: both go back to the team selection, in the same room when connected
	public void Rechallenge()
	{
		if( NetworkManager.Connected )
			NetworkManager.Manager.AutoJoinRoom = NetworkManager.Manager.Interface.GetCurrentRoom();
		Application.LoadLevel( 0 );
	}

	// applied here too, through PlayerHalftimeReady
	void Continue()
	{
		NetworkManager.SendRPC( RPCType.RPC_PlayerHalftimeReady, (char)NetworkManager.GetMyTeamSide(), 0 );
	}

	void CheckAllReady()
	{
		// the computer is always ready
		if( !m_showHalftime || !m_iAmReady || ( NetworkManager.Connected && !m_otherReady ) )
			return;

		m_showHalftime = false;
		m_iAmReady = false;
		m_otherReady = false;

		MainGUI.TheGUI.ChangeGameState( MainGUI.GUIState.GS_Normal );
		TeamManager.GetTeamManager().IntroDone = true;
		TeamManager.GetTeamManager().SetGameState( EGameState.GS_PreGame );
	}

	void Update()
	{
		if( m_showHalftime && !m_iAmReady && MainGUI.TheGUI.State == MainGUI.GUIState.GS_HalfTimeReport )
		{
			m_timeLeft -= Time.deltaTime;
			if( m_timeLeft <= 0.0f )
				Continue();
		}
	}

	string PlayerLine( int player )
	{
		PlayerStatistics s = PlayerStats( player );
		string name = ( player % 2 == 0 ) ? BootStrap.TheBootstrap.GetPlayer( player ).avatarData.characterName : "Teammate";
		string clr = kNumberColor;
		return name + "  PTS:" + clr + s.Score + "@! PAS:" + clr + s.Passes + "@! ATM:" + clr + s.Attempts + "@! BLK:" + clr + s.Blocks +
			"@! RBD:" + clr + s.Rebounds + "@! STL:" + clr + s.Steals + "@! 3PT:" + clr + s.ThreePoints;
	}

	void OnGUI()
	{
		MainGUI gui = MainGUI.TheGUI;
		if( ( !m_showHalftime && !m_showGameOver ) || gui == null || gui.State != MainGUI.GUIState.GS_HalfTimeReport )
			return;

		TeamManager tm = TeamManager.GetTeamManager();
		BootStrap bs = BootStrap.TheBootstrap;
		string clr = kNumberColor;
		int home = tm.HomeStats.Score;
		int visitor = tm.VisitorStats.Score;
		int y = 40;

		gui.AdvanceLabel( new Rect( 0, y, Screen.width, 40 ), "@l" + ( m_showGameOver ? "FINAL SCORE" : "HALFTIME" ), TextAlignment.Center, 2 );
		y += 50;
		gui.AdvanceLabel( new Rect( 0, y, Screen.width, 40 ), bs.GetTeamName( 0 ) + "  " + clr + home + "@!  -  " + clr + visitor + "@!  " + bs.GetTeamName( 1 ), TextAlignment.Center, 2 );
		y += 40;
		if( m_showGameOver )
		{
			string result = ( home == visitor ) ? "TIE GAME" : ( bs.GetTeamName( home > visitor ? 0 : 1 ) + " WIN" );
			gui.AdvanceLabel( new Rect( 0, y, Screen.width, 40 ), result, TextAlignment.Center, 2 );
			y += 40;
		}

		for( int team = 0; team < 2; team++ )
		{
			y += 10;
			gui.AdvanceLabel( new Rect( 40, y, Screen.width - 80, 30 ), clr + bs.GetTeamName( team ), TextAlignment.Left, 1 );
			y += 30;
			gui.AdvanceLabel( new Rect( 60, y, Screen.width - 100, 30 ), PlayerLine( team * 2 ), TextAlignment.Left, 1 );
			y += 30;
			gui.AdvanceLabel( new Rect( 60, y, Screen.width - 100, 30 ), PlayerLine( team * 2 + 1 ), TextAlignment.Left, 1 );
			y += 30;
		}
		y += 20;

		if( m_showHalftime )
		{
			gui.AdvanceLabel( new Rect( 0, y, Screen.width, 30 ), "SECOND HALF IN", TextAlignment.Center, 1 );
			gui.RenderTime( Screen.width / 2 - 45, y + 30, m_timeLeft );
			y += 90;
			if( !m_iAmReady )
			{
				if( GUI.Button( new Rect( Screen.width / 2 - 60, y, 120, 40 ), "Continue" ) )
					Continue();
			}
			else
			{
				gui.AdvanceLabel( new Rect( 0, y, Screen.width, 30 ), "Waiting for the other player", TextAlignment.Center, 1 );
			}
		}
		else
		{
			if( GUI.Button( new Rect( Screen.width / 2 - 130, y, 120, 40 ), "Rematch" ) )
				NetworkManager.SendRPC( RPCType.RPC_Rechallenge, (char)NetworkManager.GetMyTeamSide(), 0 );
			if( GUI.Button( new Rect( Screen.width / 2 + 10, y, 120, 40 ), "Done" ) )
				Application.ExternalCall( "closeAndReturn", CreateGameResults( true ) );
		}
	}
}
