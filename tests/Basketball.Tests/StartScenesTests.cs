// The other start scenes (J15-J20): web start, level loader, character viewer, master-server lobby, 2D menu, billboard.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartScenesTests
{
	static BootStrap StartBootStrap()
	{
		Game.Load("BootStrap");
		Game.Run();
		return GameObject.Find("BootStrap").GetComponent<BootStrap>();
	}

	static void Send(BootStrap b, string gameData) { b.gameObject.SendMessage("attributeCallback", "<GameData>" + gameData + "</GameData>"); }

	[Fact]
	public void J15_BootStrapParsesTheDefaultGameDataAndLoadsItsArena()
	{
		BootStrap b = StartBootStrap();
		Assert.Equal("ArenaBeach", Application.loadedLevelName);
		Assert.True(b.iAmServer);
		Assert.Equal("testuser1", b.GetPlayer(0).avatarData.characterName);
		Assert.Equal(7, b.GetPlayer(2).skill_BallHandling);
		Assert.Equal(5, b.GetPlayer(1).skill_Ups);
		Assert.Equal(3, b.GetPlayer(3).id);
		Assert.Equal(1, b.GetPlayer(2).id);
		Assert.Equal(2, b.GetPlayer(2).avatarData.shirt);
		Assert.Equal(9876, b.teamId1);
		Assert.Equal("Hawks", b.GetTeamName(1));
		Assert.Equal("Unrecognized team.", b.GetTeamName(2));
	}

	// not the server: the names swap sides; a malformed player tag goes to BadPlayerData and lands on the first player
	[Fact]
	public void GameDataSentLaterSetsPlayersFromTheOtherSideAndMalformedTagsLandOnTheFirst()
	{
		BootStrap b = StartBootStrap();
		Send(b, "<server>0</server><avatarName>Ann</avatarName><otherAvatarName>Bob</otherAvatarName><b_skill_3>9</b_skill_3><teamName1>Hoopers</teamName1>"
			+ "<c_skill_2>8</c_skill_2><avatar_c_3>4</avatar_c_3>");
		Assert.Equal("Bob", b.GetPlayer(0).avatarData.characterName);
		Assert.Equal("Ann", b.GetPlayer(2).avatarData.characterName);
		Assert.Equal(9, b.GetPlayer(2).skill_Shooting);
		Assert.Equal("Hoopers", b.teamName1);
		Assert.True(b.Done);
		Assert.Equal(8, b.GetPlayer(0).skill_Dunking);
		Assert.Equal(4, b.GetPlayer(0).avatarData.pants);
	}

	[Fact]
	public void J16_LevelLoaderMenuLoadsTheChosenLevelInTheEditor()
	{
		Game.Load("LevelLoader");
		Engine.IsEditor = true;
		Game.Run();
		Assert.True(Game.Drew("Character Viewer"));
		Engine.Click("Stadium");
		Game.Run(2);
		Assert.Equal("stadium", Application.loadedLevelName);
	}

	[Fact]
	public void LevelLoaderOutsideTheEditorLoadsTheBootStrapArena()
	{
		Game.Load("LevelLoader");
		Game.Run(2);
		Assert.Equal("ArenaBeach", Application.loadedLevelName);
	}

	static string Material(string character, string part)
	{
		return GameObject.Find(character).transform.Find(part).renderer.sharedMaterial.name;
	}

	[Fact]
	public void J17_CharacterViewerBuildsAndRegistersEachCharacter()
	{
		Game.Load("CharacterViewer");
		Game.Run(15);
		TeamManager tm = TeamManager.GetTeamManager();
		Assert.Equal(GameObject.Find("character1_1"), tm.character_1_1);
		Assert.Equal("CharacterGen1_1", tm.character_1_1.transform.parent.name);
		Assert.Equal(0.03f, tm.character_1_1.transform.localScale.x, 4);
		Assert.False(tm.character_1_1.GetComponentInChildren<ParticleEmitter>().emit);
		Assert.Equal("nba_0", Material("character1_1", "body-1"));
		Assert.Equal("shirt_0", Material("character1_1", "shirt-1"));
		Assert.Equal("shirt_1", Material("character2_1", "shirt-1"));
		Assert.Equal(2, tm.CharactersLoadedCount());
	}

	static void CheckAndConnect()
	{
		Game.Run();
		Engine.Click("Check");
		Game.Run();
		Assert.True(Game.Drew("samplehostgame 1 / 2"));
		Engine.Click("Connect");
		Game.Run(2);
	}

	[Fact]
	public void J18_MasterServerTestHostsListsAndConnects()
	{
		Game.Load("MasterServerTest");
		CheckAndConnect();
		Assert.True(Game.Drew("samplehostgame 2 / 2"));
		Assert.Single(Network.connections);
	}

	[Fact]
	public void J18_LobbySpawnsTheHostTeamWhenAPlayerConnects()
	{
		Game.Load("MasterServerLobby");
		Game.Run();
		Assert.True(Game.Drew("Server Controls"));
		CheckAndConnect();
		Assert.NotNull(GameObject.Find("Court(Clone)"));
		Assert.NotNull(GameObject.Find("character1_2(Clone)"));
		Assert.Null(GameObject.Find("character2_1(Clone)"));
		Assert.False(Game.Drew("Server Controls"));
		Assert.True(ConnectionGUI.Connection.Connected);
		Assert.Equal(2, ConnectionGUI.Connection.ConnectedCount);
		Assert.True(ConnectionGUI.Connection.Ready);
	}

	[Fact]
	public void J19_MenuButtonOpensTheNextScreenAndTheRingScrollsAndSelects()
	{
		Game.Load("MainMenu");
		Game.Run();
		GameObject menu = GameObject.Find("MainMenu");
		Game.ClickObject("TestButton");
		Assert.True(GameObject.Find("TeamScreen").active);
		Assert.False(menu.active);

		TeamSelectorRing ring = GameObject.Find("TeamSelectorRing").GetComponent<TeamSelectorRing>();
		Engine.PointAt(GameObject.Find("HomeUp"));
		Engine.MouseButton(0, true);
		Game.Run(4);
		Engine.MouseButton(0, false);
		Game.Run(30);
		Assert.Equal(2, ring.SelectedTeam);
		Assert.Equal(-343f, GameObject.Find("Team_0_2").transform.position.y, 1);
		Game.ClickObject("CheckBox");
		Assert.True(ring.PlayerIsReady);
		Assert.True(GameObject.Find("Clouds").transform.position.x < 0);
	}

	[Fact]
	public void J20_BillboardCyclesTheListedImagesEveryThreeSeconds()
	{
		Game.Load("Billboard");
		Renderer board = GameObject.Find("Billboard").renderer;
		HashSet<string> shown = new HashSet<string>();
		Game.Run(6);
		for (int i = 0; i < 3; i++)
		{
			string now = board.material.mainTexture.name;
			Assert.StartsWith("billboard", now);
			Assert.Equal(8, board.material.mainTexture.width);
			shown.Add(now);
			Game.Run(140);
			Assert.Equal(now, board.material.mainTexture.name);
			Game.Run(12);
		}
		Assert.Equal(3, shown.Count);
	}
}
