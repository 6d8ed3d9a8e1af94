/*
 * Holds a match's startup configuration and loads the arena scene once it is known. The
 * configuration arrives as a flat XML string that attributeCallback walks element by element. It
 * writes network settings, team ids, the arena name and four PlayerInfo slots: slots 0 and 2 are
 * the main avatars of sides a and b, and slots 1 and 3 are their teammates. Start and the lazy
 * TheBootstrap accessor both parse a built-in default string. Once parsing sets Initialized,
 * Update polls until the chosen arena scene can be streamed and loads it a single time, guarded by
 * Done.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;

public class BootStrap : MonoBehaviour
{
    /// <summary>
    /// Overwritten from the avatarName and otherAvatarName tags; after parsing, a server puts
    /// avatarName1 on slot 0 and a client puts it on slot 2.
    /// </summary>
    public string avatarName1 = "playername";
    public string avatarName2 = "playername";
	
	//SetupNetwork
	public string serverAddress = "192.168.2.0";
	public int serverPort = 9899;
	public string loginName = "test123";
	public string password = "test123";
	
	//JoinOrCreateGame
	public int gameId = 1;
	
	//SendAttributes
	public int avatarId;
	
	//JoinGame
	public int opponentId;
	
	//Setup game
	public int teamId1;
	public int teamId2 = 1;
	/// <summary>
	/// Empty until an arena element is parsed. Update only loads a scene for Stadium, Beach or
	/// Roof, so any other value leaves the component polling without loading anything.
	/// </summary>
	public string arenaName = string.Empty;
	
	public string teamName1 = "NoName1";
	public string teamName2 = "NoName2";
	
	/// <summary>
	/// Set only when the server element's text is exactly 1; it decides which side's avatar name
	/// lands in slot 0.
	/// </summary>
	public bool iAmServer = false;

    /// <summary>
    /// Bootstrap custom skills of the Players.
    /// </summary>
    public class PlayerInfo
    {       
        /// <summary>
        /// Filled by ParseSkill and ParseTeammateSkill from the tags skill_1 to skill_5, in the
        /// order these fields are declared.
        /// </summary>
        public int skill_BallHandling;
        public int skill_Dunking;
        public int skill_Shooting;
        public int skill_Speed;
        public int skill_Ups;
        public PlayerCharacterData avatarData;
        public string playerName = "playername";
        /// <summary>
        /// Stays -1 until a nbaid or teammate_id tag sets it, or until TheBootstrap forces it to
        /// the slot index.
        /// </summary>
        public int id = -1;
		
        public PlayerInfo(string a_playerName)
        {
            playerName = a_playerName;
            // Appearance starts as all zeros; ParseAvatar overwrites single parts as their tags
            // are read.
            avatarData = new PlayerCharacterData(playerName, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        }
    }
	/// <summary>
	/// Valid indexes are 0 to 3; other indexes throw IndexOutOfRangeException, and before Awake
	/// every slot is null.
	/// </summary>
	public PlayerInfo GetPlayer(int playerIndex)
	{
        return playerInfo[playerIndex];
	}
	
    /// <summary>
    /// Filled in Awake. Every parse helper indexes it directly, so it must be populated before any
    /// XML is parsed.
    /// </summary>
    private PlayerInfo[] playerInfo = new PlayerInfo[4];
    private bool	bLocalGame = true;
    public bool  LocalGame {
        get { return bLocalGame; }
        set { bLocalGame = value; }
    }

    private bool bDone = false;
    public bool Done
    {
        get { return bDone; }
    }

    private bool bInitialized = false;
    public bool Initialized
    {
        get { return bInitialized; }
    }

    /// <summary>
    /// Returns true for any non-editor build, since it only inverts Application.isEditor.
    /// </summary>
    public static bool RunningWebPlayer()
    {
        if(Application.isEditor)
            return false;
        else
            return true;
    }

    private void Awake()
    {
        // Keeps the component, and the settings it parsed, alive across the arena scene load that
        // Update triggers.
        DontDestroyOnLoad(this);

        playerInfo[0] = new PlayerInfo("character1_1");
        playerInfo[1] = new PlayerInfo("character1_2");
        playerInfo[2] = new PlayerInfo("character2_1");
        playerInfo[3] = new PlayerInfo("character2_2");
	}

    private static BootStrap gBootStrap = null;
    public static BootStrap TheBootstrap
    {
        get
        {
            if (gBootStrap == null)
            {
				// AddComponent runs Awake right away on an active object, so playerInfo exists
				// before the defaults are parsed on the next line.
				gBootStrap = NetworkManager.Manager.gameObject.AddComponent("BootStrap") as BootStrap;
	            gBootStrap.attributeCallback(localPlayerDefaultData);
                // Ids are forced to the slot indexes after parsing, replacing any id read from the
                // nbaid or teammate_id tags.
                gBootStrap.playerInfo[0].id = 0;
                gBootStrap.playerInfo[1].id = 1;
                gBootStrap.playerInfo[2].id = 2;
                gBootStrap.playerInfo[3].id = 3;
			}
            return gBootStrap;
        }
    }

    void Start()
    {
        // Parses the built-in defaults first, so the fields hold a full configuration before the
        // external call below.
        attributeCallback(localPlayerDefaultData);
        // Application.ExternalCall invokes a script function of this name on the hosting web page.
        Application.ExternalCall("sendConfigurationAttributes");
        
        // Registers this instance, so a later TheBootstrap access returns it instead of adding a
        // second component.
        gBootStrap = this;
    }

    /// <summary>
    /// One root element whose children attributeCallback matches by name. Tags with the a_ and b_
    /// prefixes fill slots 0 and 2, and the a_teammate and b_teammate tags fill slots 1 and 3.
    /// </summary>
    private static string localPlayerDefaultData = "<GameData><avatarId>1000</avatarId> <numPlayers>1</numPlayers> <arena>Beach</arena> <avatarName>testuser1</avatarName> <otherAvatarName>testUser2</otherAvatarName> <serverAddress>192.168.2.43</serverAddress> <serverPort>9899</serverPort><loginName>testuser1</loginName> <loginPassword>test1231</loginPassword> <opponentAvatarIds>1001</opponentAvatarIds><gameId>44</gameId> <server>1</server> " +
    		"	<a_skill_1>5</a_skill_1> " +
    		"	<a_skill_2>5</a_skill_2> " +
    		"	<a_skill_3>5</a_skill_3> " +
    		"	<a_skill_4>5</a_skill_4> " +
    		"	<a_skill_5>5</a_skill_5> " +
            "<avatar_a_nbaid>0</avatar_a_nbaid> " +
    		"	<avatar_a_0>0</avatar_a_0> " +
    		"	<avatar_a_1>0</avatar_a_1> " +
    		"	<avatar_a_2>0</avatar_a_2> " +
    		"	<avatar_a_3>0</avatar_a_3> " +
    		"	<avatar_a_4>0</avatar_a_4> " +
    		"	<avatar_a_5>0</avatar_a_5> " +
    		"	<avatar_a_6>0</avatar_a_6> " +
    		"	<avatar_a_7>0</avatar_a_7> " +
    		"	<b_skill_1>7</b_skill_1> " +
    		"	<b_skill_2>3</b_skill_2> " +
    		"	<b_skill_3>3</b_skill_3> " +
    		"	<b_skill_4>3</b_skill_4> " +
    		"	<b_skill_5>3</b_skill_5> " +
    		"	<avatar_b_0>1</avatar_b_0> " +
            "<avatar_b_nbaid>1</avatar_b_nbaid>" +
            "	<avatar_b_1>0</avatar_b_1> " +
    		"	<avatar_b_2>0</avatar_b_2> " +
    		"	<avatar_b_3>1</avatar_b_3> " +
    		"	<avatar_b_4>2</avatar_b_4> " +
    		"	<avatar_b_5>0</avatar_b_5>" +
            "	<avatar_b_6>0</avatar_b_6> " +
    		"	<avatar_b_7>0</avatar_b_7> " +
            "	<a_teammate_id>1</a_teammate_id> " +
    		"	<a_teammate_skill_1>5</a_teammate_skill_1> " +
    		"	<a_teammate_skill_2>5</a_teammate_skill_2> " +
    		"	<a_teammate_skill_3>5</a_teammate_skill_3> " +
    		"	<a_teammate_skill_4>5</a_teammate_skill_4> " +
    		"	<a_teammate_skill_5>5</a_teammate_skill_5> " +
    		"	<b_teammate_id>3</b_teammate_id> " +
    		"	<b_teammate_skill_1>3</b_teammate_skill_1> " +
    		"	<b_teammate_skill_2>3</b_teammate_skill_2>" +
            "	<b_teammate_skill_3>3</b_teammate_skill_3> " +
    		"	<b_teammate_skill_4>3</b_teammate_skill_4> " +
    		"	<b_teammate_skill_5>3</b_teammate_skill_5> " +
            "	<teamid_1>9876</teamid_1>" +
            "	<teamid_2>1234</teamid_2>" +
            "</GameData>";

    // Update is called once per frame
    void Update()
	{
        // Runs only between a finished parse and the first scene load. bDone is set before
        // LoadLevel, so the load is requested once.
        if (bInitialized && !bDone)
        {
            if (arenaName == "Stadium")
            {
                // If the streamed level cannot be loaded yet, nothing happens this frame and the
                // check repeats on the next frame.
                if (Application.CanStreamedLevelBeLoaded("stadium")) {
                    bDone = true;
                    Application.LoadLevel("stadium");
                }
            }
            else if (arenaName == "Beach")
            {
                if (Application.CanStreamedLevelBeLoaded("ArenaBeach")) {
                    bDone = true;
                    Application.LoadLevel("ArenaBeach");
                }
            }
            else if (arenaName == "Roof")
            {
                if (Application.CanStreamedLevelBeLoaded("rooftop")) {
                    bDone = true;
                    Application.LoadLevel("rooftop");
                }
            }
        }
    }
	
    /// <summary>
    /// Draws a 500 by 20 label and returns posY moved down 18 pixels, so chained calls stack lines;
    /// for example, posY 10 returns 28 for the next line.
    /// </summary>
    private int DisplayText(int posX, int posY, string text)
    {
        GUI.Label(new Rect(posX, posY, 500, 20), text);
        posY += 18;
        return posY;
    }
	
    void OnGUI()
    {
    }	
        
    /// <summary>
    /// Reads every node of the XML and dispatches on the element name, with ReadString taking that
    /// element's text. Convert.ToInt32 throws FormatException on non-numeric text, which stops the
    /// parse before Initialized is set.
    /// </summary>
    void attributeCallback(string playerXmlData)
	{        
        System.IO.StringReader stringReader = new System.IO.StringReader(playerXmlData);
	    XmlReader reader = XmlReader.Create(stringReader);
	
	    while (reader.Read())
	    {
	        if (reader.Name == "avatarId") 
	        {
	            string val = reader.ReadString();
	            avatarId = Convert.ToInt32(val);
	        }
	        else if (reader.Name == "teamid_1") 
	        {
	            teamId1 = Convert.ToInt32(reader.ReadString());
	        }
	        else if (reader.Name == "teamid_2") 
	        {
	            teamId2 = Convert.ToInt32(reader.ReadString());
	        }
	        else if (reader.Name == "avatarName") 
	        {
	            avatarName1 = reader.ReadString();
	        }
	        else if (reader.Name == "otherAvatarName") 
	        {
	            avatarName2 = reader.ReadString();
	        }
	        else if (reader.Name == "numPlayers") 
	        {
	            string val = reader.ReadString();
	            // Any text other than exactly 1, for example 2, makes LocalGame false.
	            if (val == "1")
	            {
	                LocalGame = true;	
	            }
	            else
	            {
	                LocalGame = false;	
	            }
	        }
	        else if (reader.Name == "arena") 
	        {
	            arenaName = reader.ReadString();
	        }
	        else if (reader.Name == "serverAddress") 
	        {
	            serverAddress = reader.ReadString();
	        }
	        else if (reader.Name == "serverPort") 
	        {
                serverPort = Convert.ToInt32(reader.ReadString());
	        }
	        else if (reader.Name == "loginName") 
	        {
	            loginName = reader.ReadString();
	        }
	        else if (reader.Name == "loginPassword") 
	        {
	            password = reader.ReadString();
	        }
	        else if (reader.Name.Contains("teammate_skill")) 
	        {
	            ParseTeammateSkill(reader.Name, reader.ReadString());
	        }
	        else if (reader.Name.Contains("skill")) 
	        {
	            ParseSkill(reader.Name, reader.ReadString());
	        }
	        else if (reader.Name.Contains("avatar")) 
	        {
	            ParseAvatar(reader.Name, reader.ReadString());
	        }
	        else if (reader.Name.Contains("teammate_id")) 
	        {
	            ParseTeammate(reader.Name, reader.ReadString());
	        }
	        else if (reader.Name == "server") 
	        {
	            iAmServer = reader.ReadString() == "1" ? true : false;
	        }
	        else if (reader.Name == "teamName1") 
	        {
	            teamName1 = reader.ReadString();
	        }
	        else if (reader.Name == "teamName2") 
	        {
	            teamName2 = reader.ReadString();
	        }
	        else if (reader.Name == "opponentAvatarIds") 
	        {
	            opponentId = Convert.ToInt32(reader.ReadString());
	        }
	        else if (reader.Name == "gameId") 
	        {
	            gameId = Convert.ToInt32(reader.ReadString());
	        }
			
	    }
        // A server puts avatarName1 on slot 0 and avatarName2 on slot 2; a client swaps the two
        // names.
        if (iAmServer)
        {
            playerInfo[0].avatarData.characterName = avatarName1;
            playerInfo[2].avatarData.characterName = avatarName2;
        }
        else
        {
            playerInfo[0].avatarData.characterName = avatarName2;
            playerInfo[2].avatarData.characterName = avatarName1;
        }        
	    Debug.Log("Bootstrap is initialized.\n");
	    bInitialized = true;
		
        // When parsing runs in any scene other than BootStrap, Done is set so Update does not load
        // an arena over the current scene.
        if (Application.loadedLevelName != "BootStrap")
        {
            bDone = true;
        }
	}
	
	/// <summary>
	/// Maps the a prefix to slot 1 and the b prefix to slot 3, then picks the skill by its number.
	/// For example, b_teammate_skill_4 with value 3 sets slot 3's skill_Speed to 3.
	/// </summary>
	void ParseTeammateSkill(string name, string value)
	{
		int team = 0;
		if(name[0]=='a')
		{
			team = 1;
		}
		else if(name[0]=='b')
		{
			team = 3;
		}
		else
		{
			BadPlayerData("ParseTeammateSkill - Not a valid player "+name);
		}
		if(name.Contains("skill_1"))
		{
		    playerInfo[team].skill_BallHandling = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_2"))
		{
            playerInfo[team].skill_Dunking = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_3"))
		{
            playerInfo[team].skill_Shooting = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_4"))
		{
            playerInfo[team].skill_Speed = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_5"))
		{
            playerInfo[team].skill_Ups = Convert.ToInt32(value);
		}
		else
		{
			BadPlayerData("ParseTeammateSkill - Skill name not valid: "+name);
		}
	}
		
	/// <summary>
	/// Sets the teammate slot's id: a_teammate_id goes to slot 1 and b_teammate_id to slot 3.
	/// </summary>
	void ParseTeammate(string name, string value)
	{
		int team = 0;
		if(name[0]=='a')
		{
			team = 1;
		}
		else if(name[0]=='b')
		{
			team = 3;
		}
		else
		{
			BadPlayerData("ParseTeammate - Not a valid player "+name);
		}
		playerInfo[team].id = Convert.ToInt32(value);
	}
	
	/// <summary>
	/// Chooses slot 0 or 2 from the avatar_a or avatar_b prefix and the appearance field from the
	/// name's last character; for example, avatar_b_3 sets slot 2's pants. A tag like
	/// avatar_a_nbaid ends in a letter, so it skips every digit test and sets the slot's id
	/// instead.
	/// </summary>
	void ParseAvatar(string name, string value)
	{
		int team = 0;
		if(name.Contains("avatar_a"))
		{
			team = 0;
		}
		else if(name.Contains("avatar_b"))
		{
			team = 2;
		}
		else
		{
			BadPlayerData("ParseAvatar - Not a valid player "+name);
		}
		var length = name.Length;
		if(name[length-1] == '0')
		{
            playerInfo[team].avatarData.baseModel = Convert.ToInt32(value);
		}
		else if(name[length-1] == '1')
		{
            playerInfo[team].avatarData.body = Convert.ToInt32(value);
		}
		else if(name[length-1] == '2')
		{
            playerInfo[team].avatarData.shoes = Convert.ToInt32(value);
		}
		else if(name[length-1] == '3')
		{
            playerInfo[team].avatarData.pants = Convert.ToInt32(value);
		}
		else if(name[length-1] == '4')	
		{
            playerInfo[team].avatarData.shirt = Convert.ToInt32(value);
		}
		else if(name[length-1] == '5')
		{
            playerInfo[team].avatarData.hair = Convert.ToInt32(value);
		}
		else if(name[length-1] == '6')
		{
            playerInfo[team].avatarData.mouth = Convert.ToInt32(value);
		}
		else if(name[length-1] == '7')
		{
            playerInfo[team].avatarData.eyes = Convert.ToInt32(value);
		}
		else if (name.Contains("_nbaid"))
		{
	        playerInfo[team].id = Convert.ToInt32(value);
		}
		else
		{
			BadPlayerData("ParseAvatar - Not valid player avatar info "+name);
		}
	}
	
	/// <summary>
	/// Uses the same number-to-skill mapping as ParseTeammateSkill, but for slots 0 and 2; for
	/// example, a_skill_1 sets slot 0's skill_BallHandling.
	/// </summary>
	void ParseSkill(string name, string value)
	{
		int team = 0;
		if(name[0]=='a')
		{
			team = 0;
		}
		else if(name[0]=='b')
		{
			team = 2;
		}
		else
		{
			BadPlayerData("ParseSkill - Not a valid player "+name);
		}
		if(name.Contains("skill_1"))
		{
		    playerInfo[team].skill_BallHandling = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_2"))
		{
            playerInfo[team].skill_Dunking = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_3"))
		{
            playerInfo[team].skill_Shooting = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_4"))
		{
            playerInfo[team].skill_Speed = Convert.ToInt32(value);
		}
		else if(name.Contains("skill_5"))
		{
            playerInfo[team].skill_Ups = Convert.ToInt32(value);
		}
		else
		{
			BadPlayerData("ParseSkill - Skill name not valid: "+name);
		}
	}
	
	/// <summary>
	/// Pauses the editor through Debug.Break when a tag cannot be mapped to a slot or field.
	/// </summary>
	void BadPlayerData(string msg)
	{
		Debug.Break();
	}
	
    /// <summary>
    /// Id 0 reads the front end's home team and id 1 its visitor team. Without a front end both
    /// fall back to one fixed team constant, and any other id returns a message string instead of a
    /// name.
    /// </summary>
    public string GetTeamName(int tid)
    {
        if (tid == 0)
        {
            if (FrontEndScript.TheFrontEnd)
            {
                return NBAStatList.GetTeamName(FrontEndScript.TheFrontEnd.homeTeam);
            }

            return NBAStatList.GetTeamName(NBATeams.AtlantaHawks);
        }
        else if (tid == 1)
        {
            if (FrontEndScript.TheFrontEnd)
            {
                return NBAStatList.GetTeamName(FrontEndScript.TheFrontEnd.visitorTeam);
            }

            return NBAStatList.GetTeamName(NBATeams.AtlantaHawks);            
        }
        else
        {
            return "Unrecognized team.";
        }        
    }
    
}
