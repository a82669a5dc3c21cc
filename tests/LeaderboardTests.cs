/*
 * Fills the zone leaderboards as several players and then checks the scores page against them:
 * rows best-first with positions, names and scores, the scroll to the player's own row, car icons,
 * the weekly board, switching zones, the offline and logged-out paths, and reloading after a
 * failed load. Menu starts as a returning player and waits for the Scores button. Score logs in
 * under a given Play Games account name and saves a zone score the way game over does. RowText
 * reads one text field of a row by its path under the content.
 */
using GooglePlayGames;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
	static MenuUI Menu(out Runner runner)
	{
		runner = World.Start("Intro");
		PlayerPrefs.SetInt("PP_Played", 1);
		Assert.True(World.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 2f));
		MenuUI menu = Object.FindObjectOfType<MenuUI>();
		Assert.True(World.RunUntil(() => menu.mainMenu.btnScores.gameObject.activeInHierarchy, 5f));
		return menu;
	}

	/// <summary>Logs in as the named player and saves a zone's best the way game over does.</summary>
	static void Score(string player, AreaType zone, int score, VehicleType car, bool weekly = false)
	{
		PlayGamesPlatform.AccountName = player;
		Social.localUser.Authenticate(null);
		// The old PlayFab credentials are dropped so the login that follows is made for the newly
		// named account.
		PlayFabClientAPI.ForgetAllCredentials();
		PF_Helpers.LoginPlayFab();
		string name = Global.GetHighScoreName(zone);
		// A weekly score goes under the weekly form of the zone's statistic name instead of the
		// all-time one.
		if (weekly) name = Global.GetWeeklyScore(name);
		// The vehicle is stored as its enum number in string form; the page later turns it back
		// into a car icon.
		Leaderboard_Helpers.SaveHighscore(score, name, Global.GetCarExtraData(name), ((int)car).ToString());
		// The tenth of a second lets the save's callbacks complete before the next player logs in.
		Engine.Run(0.1f);
	}

	static string RowText(int row, string field)
	{
		return GameObject.Find("MenuUI/Rank/ScrollView/Content/Row" + row + "/" + field).GetComponent<Text>().text;
	}

	[Fact]
	public void ScoresShowsTheZoneBoardBestFirstWithPositionsNamesScoresAndCars()
	{
		Runner runner;
		MenuUI menu = Menu(out runner);
		Score("Ann", AreaType.FARM, 30, VehicleType.HotRod);
		Score("Ben", AreaType.FARM, 50, VehicleType.Lambo);
		Score("Ben", AreaType.FARM, 20, VehicleType.MuscleCar, true);
		// Me logs in last, so Me is the current user whose row the page scrolls to.
		Score("Me", AreaType.FARM, 40, VehicleType.Ambulance);

		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		LeaderBoardUINew rank = menu.leaderboardUI;
		Assert.True(rank.gameObject.activeSelf);
		Assert.Equal("Greene's Farm", rank.m_txtHeader.text);
		Assert.Same(rank.m_FarmBG, rank.m_imgBackground.sprite);
		// Ben's weekly 20 is not on the all-time board, which holds Ann, Ben and Me; Ben's
		// all-time 50 puts him first.
		Assert.Equal(3, rank.m_rectContent.childCount);
		string[] names = { "Ben", "Me", "Ann" }, scores = { "50", "40", "30" };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal((i + 1).ToString(), RowText(i, "Position"));
			Assert.Equal(names[i], RowText(i, "Name"));
			Assert.Equal(scores[i], RowText(i, "Score"));
		}
		// Three rows of 91 each give a content height of 273.
		Assert.Equal(273f, rank.m_rectContent.sizeDelta.y);
		// Scrolled to the player's own row, the second of three.
		Assert.Equal(1f - 91f / 273f, rank.m_ScrollRect.normalizedPosition.y, 3);
		// The car icons come one a second from each entry's public user data.
		runner.Execute("wait 2.5");
		Assert.Same(rank.m_spriteLambo, GameObject.Find("MenuUI/Rank/ScrollView/Content/Row0/Image").GetComponent<Image>().sprite);
		Assert.Same(rank.m_spriteAmbulance, GameObject.Find("MenuUI/Rank/ScrollView/Content/Row1/Image").GetComponent<Image>().sprite);
		Assert.Same(rank.m_spriteHotRod, GameObject.Find("MenuUI/Rank/ScrollView/Content/Row2/Image").GetComponent<Image>().sprite);

		runner.Execute("click MenuUI/Rank/btnClose");
		Assert.False(rank.gameObject.activeSelf);
		Assert.True(menu.mainMenu.gameObject.activeSelf);

		// Weekly, chosen while the all-time icons still load, shows this week's one row with its own car.
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		runner.Execute("wait 0.5");
		runner.Execute("click MenuUI/Rank/btnWeekly");
		runner.Execute("wait 2.5");
		Assert.Equal(1, rank.m_rectContent.childCount);
		Assert.Equal("Ben", RowText(0, "Name"));
		Assert.Same(rank.m_spriteMuscle, GameObject.Find("MenuUI/Rank/ScrollView/Content/Row0/Image").GetComponent<Image>().sprite);
		// Escape leaves the page as Close does.
		runner.Execute("key Escape");
		Assert.False(rank.gameObject.activeSelf);
		Assert.True(menu.mainMenu.btnScores.gameObject.activeInHierarchy);
		Assert.False(menu.messageBox.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OfflineTheScoresPageClosesWithAMessageAndLoggedOutItLogsInAndSyncs()
	{
		Runner runner;
		MenuUI menu = Menu(out runner);
		// Without internet the page does not open, and a message box explains why.
		Application.internetReachability = NetworkReachability.NotReachable;
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		Assert.False(menu.leaderboardUI.gameObject.activeSelf);
		Assert.True(menu.mainMenu.gameObject.activeSelf);
		Assert.True(menu.messageBox.gameObject.activeSelf);
		Assert.Equal("No internet connection.", menu.messageBox.txtMessage.text);

		// Online but logged out: a login and the sync start, and the page closes.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The message box is dismissed by hand so the next check starts with it hidden.
		menu.messageBox.gameObject.SetActive(false);
		PlayFabClientAPI.ForgetAllCredentials();
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		Assert.False(menu.leaderboardUI.gameObject.activeSelf);
		// Opening Scores while logged out logs in to PlayFab right away; the main menu's buttons
		// return once the sync ends.
		Assert.True(PlayFabClientAPI.IsClientLoggedIn());
		Assert.True(World.RunUntil(() => menu.mainMenu.btnScores.gameObject.activeInHierarchy, 5f));
		// The buttons shown again after that sync still start one level a press.
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		// Exactly one PlayStart event shows that one press started one level.
		Assert.Single(UnityEngine.Analytics.Analytics.sentEvents, e => e.name == "PlayStart");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void RightSwitchesTheZoneAndShowsThatZonesBoard()
	{
		Runner runner;
		MenuUI menu = Menu(out runner);
		Score("Ann", AreaType.SUBURB, 70, VehicleType.HotRod);
		Score("Me", AreaType.FARM, 40, VehicleType.Ambulance);
		Score("Me", AreaType.SUBURB, 20, VehicleType.Ambulance);

		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		LeaderBoardUINew rank = menu.leaderboardUI;
		// FARM is the first zone, so Left is disabled; Me holds the only FARM score in this test.
		Assert.False(rank.m_btnLeft.interactable);
		Assert.Equal("Me", RowText(0, "Name"));
		runner.Execute("click MenuUI/Rank/btnRight");
		// The header changes at once, while the background sprite is checked only after half a
		// second.
		Assert.Equal("Everett Valley", rank.m_txtHeader.text);
		runner.Execute("wait 0.5");
		Assert.Same(rank.m_SuburbBG, rank.m_imgBackground.sprite);
		Assert.True(rank.m_btnLeft.interactable);
		Assert.Equal(2, rank.m_rectContent.childCount);
		Assert.Equal("Ann", RowText(0, "Name"));
		Assert.Equal("70", RowText(0, "Score"));
		Assert.Equal("Me", RowText(1, "Name"));
		// On SUBURB, Ann's 70 ranks above Me's 20, so Me is at position 2.
		Assert.Equal("2", RowText(1, "Position"));

		// A board that fails to load and is closed at once loads when the page is opened again.
		runner.Execute("click MenuUI/Rank/btnClose");
		// The failed load is closed within a second. After the failure is cleared, reopening must
		// fetch the board, which puts Me back in row 0.
		PlayFabServer.FailingCalls.Add("GetLeaderboardAroundCurrentUser");
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		runner.Execute("wait 1");
		runner.Execute("click MenuUI/Rank/btnClose");
		PlayFabServer.FailingCalls.Clear();
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuScores");
		runner.Execute("wait 0.5");
		Assert.Equal("Me", RowText(0, "Name"));
		Assert.Empty(Engine.exceptions);
	}
}
