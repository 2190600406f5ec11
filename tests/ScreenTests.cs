/*
 * Drives the start, loading, role and item scenes through the engine and checks what each one
 * shows, logs, saves and loads next. Each test writes any earlier progress with Saved before
 * loading a scene, then clicks UI paths or sends keys and reads back labels, the captured log and
 * the prefs file. Load runs one frame after switching scenes, so start-up work has already
 * happened when the first assertion runs. The two last tests call readData and saveData directly,
 * without a scene, to check the prefs round trip.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The start, loading, role and item screens, and the saved progress behind them.</summary>
public class ScreenTests : GameTest
{
	[Fact]
	public void StartScreenPlaysMusicShowsHelpAndStarts()
	{
		// Written before Load so that the start scene reads 70 gold into GameData.
		Saved("Gold=70");
		Load("start");
		AudioSource music = GameObject.Find("StartManager").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("backSound", music.clip.name);
		Assert.Equal(70, PlayerManager.GameData.gold);
		Assert.False(Shown("studyPage"));
		Click("helpButton");
		Assert.True(Shown("studyPage"));
		Click("studyPage/closeStudyPage");
		Assert.False(Shown("studyPage"));
		Click("moreButton");
		Assert.Contains("[CallService] more", Log);
		Click("closeButton");
		Assert.Contains("[SsjjAdsSDK] showExitScreen", Log);
		Click("startButton");
		Assert.Equal("loadPlayer", Engine.loadedLevelName);
	}

	[Fact]
	public void OnAndroidMoreOpensTheOfferWallAndEscapeQuits()
	{
		// Only this test sets the platform, and the base constructor clears it again for the
		// others.
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "Android");
		Load("start");
		Click("moreButton");
		Assert.Contains("[SsjjAdsSDK] showOffers", Log);
		Assert.DoesNotContain("[CallService] more", Log);
		Assert.False(Engine.quit);
		Key(KeyCode.Escape);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ResetPositionScalesARectLaidOutFor400By600()
	{
		Load("start");
		Rect rect = new Rect(10, 30, 100, 60);
		// The assertions show x being scaled by 1.2 (10 becomes 12, 100 becomes 120) and y by 4/3
		// (30 becomes 40, 60 becomes 80).
		StartManager.resetPosition(ref rect);
		Assert.Equal(12, rect.x, 3);
		Assert.Equal(40, rect.y, 3);
		Assert.Equal(120, rect.width, 3);
		Assert.Equal(80, rect.height, 3);
	}

	[Fact]
	public void LoadingScreenResetsTimeShowsTheBannerAndGoesOnAfterItsTime()
	{
		// Zero is set first so that the check below proves the loading scene itself restores the
		// time scale to 1.
		Time.timeScale = 0;
		Load("loadPlayer");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("[SsjjAdsSDK] showBanner True", Log);
		// Load has already run one frame, so the scene is still loadPlayer after 591 frames and
		// has moved on to player by 611.
		Frames(590);
		Assert.Equal("loadPlayer", Engine.loadedLevelName);
		Frames(20);
		Assert.Equal("player", Engine.loadedLevelName);
	}

	[Fact]
	public void AnyKeySkipsTheLoadingWait()
	{
		// The base constructor leaves GameData null, so it is filled before the load scene starts.
		PlayerManager.readData();
		Load("load");
		Key(KeyCode.Return);
		Assert.Equal("mission", Engine.loadedLevelName);
	}

	[Fact]
	public void RoleScreenShowsProgressBuysARoleAndStartsIt()
	{
		Saved("Gold=3500", "Best_Score=900");
		Load("player");
		Assert.Equal("3500", Text("gold/Label"));
		Assert.Equal("900", Text("bestScore/Label"));
		Assert.Equal("DaiNa", Text("name/Label"));
		Assert.Equal("(0/3)", Text("roleSkill/hpLevel"));
		Assert.Equal("200", Text("roleSkill/hpPrice"));
		Assert.True(Shown("startButton"));
		Click("rightButton");
		Assert.Equal("XiKaLi", Text("name/Label"));
		Assert.Equal("pointWhite", Ui("points/point0").GetComponent<UISprite>().spriteName);
		Assert.Equal("pointGreen", Ui("points/point1").GetComponent<UISprite>().spriteName);
		Assert.True(Shown("lock"));
		// The locked second role costs 3000, so buying it leaves 3500 - 3000 = 500, and that
		// amount is written to the file.
		Assert.Equal("金币:3000", Text("rolePrice"));
		Assert.False(Shown("startButton"));
		Click("buyButton");
		Assert.Equal("500", Text("gold/Label"));
		Assert.False(Shown("lock"));
		Assert.Equal(500, Saved()["Gold"]);
		Assert.Equal(1, Saved()["XiKaLi_IsOpen"]);
		Click("startButton");
		Assert.Equal("item", Engine.loadedLevelName);
		Assert.Equal(1, ChooseManager.Player_ID);
		// Same, not Equal: the chosen model must be the role object held in GameData.
		Assert.Same(PlayerManager.GameData.roles[1], ChooseManager.Player_Model);
	}

	[Fact]
	public void UpgradesChargeTheirPriceRaiseTheLevelAndSaveUpToLevelThree()
	{
		Saved("Gold=20000");
		Load("player");
		// The prices run 200, then 2000, then 14600: 20000 - 200 = 19800, then 17800, then 3200.
		Click("roleSkill/hpButton");
		Assert.Equal("19800", Text("gold/Label"));
		Assert.Equal("(1/3)", Text("roleSkill/hpLevel"));
		Assert.Equal("2000", Text("roleSkill/hpPrice"));
		Click("roleSkill/hpButton");
		Assert.Equal("14600", Text("roleSkill/hpPrice"));
		Click("roleSkill/hpButton");
		Assert.Equal("3200", Text("gold/Label"));
		Assert.Equal("(3/3)", Text("roleSkill/hpLevel"));
		Assert.Equal(3, Saved()["DaiNa_HpLevel"]);
		// A fourth click at level 3 shows the full-level alert and charges nothing.
		Click("roleSkill/hpButton");
		Assert.Equal("[ff0000]等级已满！[-]", Text("alertPage/content"));
		Assert.Equal("3200", Text("gold/Label"));
		// The first level of magnet and of fly costs 200 each, so 3200 - 400 = 2800 is saved.
		Click("roleSkill/magnetButton");
		Click("roleSkill/flyButton");
		Assert.Equal("(1/3)", Text("roleSkill/magnetLevel"));
		Assert.Equal("(1/3)", Text("roleSkill/flyLevel"));
		Assert.Equal(2800, Saved()["Gold"]);
	}

	[Fact]
	public void EveryPurchaseWithTooLittleGoldShowsTheAlertAndTakesNothing()
	{
		Saved("Gold=199");
		Load("player");
		foreach (string button in new[] { "roleSkill/hpButton", "roleSkill/magnetButton", "roleSkill/flyButton" })
		{
			Click(button);
			Assert.Equal("[ff0000]金币不足！[-]", Text("alertPage/content"));
			Click("alertPage/button");
			Assert.False(Shown("alertPage"));
		}
		Click("rightButton");
		// Moving right reaches the 3000-gold role, which 199 gold cannot buy, so the lock stays
		// shown.
		Click("buyButton");
		Assert.True(Shown("alertPage"));
		Assert.True(Shown("lock"));
		Assert.Equal(199, PlayerManager.GameData.gold);
		// GameData from the player scene is kept, and the item scene sees the same 199 gold.
		Load("item");
		Click("buyButton");
		Assert.True(Shown("alertPage"));
		Assert.False(ChooseManager.Gold_Double);
		Assert.Equal(199, PlayerManager.GameData.gold);
	}

	[Fact]
	public void BrowsingWrapsRoundThroughTheLockedExtraSlot()
	{
		Load("player");
		// Moving left from the first role wraps to the extra fifth slot at point4, which has
		// neither a start button nor a buy button.
		Click("leftButton");
		Assert.Equal("神秘·奥特曼", Text("name/Label"));
		Assert.True(Shown("moreRole"));
		Assert.False(Shown("startButton"));
		Assert.False(Shown("buyButton"));
		Assert.Equal("pointGreen", Ui("points/point4").GetComponent<UISprite>().spriteName);
		Click("rightButton");
		Assert.Equal("DaiNa", Text("name/Label"));
		// Five moves to the right go once round all five slots and end back on the first role.
		for (int i = 0; i < 5; i++) Click("rightButton");
		Assert.Equal("DaiNa", Text("name/Label"));
	}

	[Fact]
	public void RoleScreenLeadsBackAndToTheLeaderboard()
	{
		Load("player");
		Click("topButton");
		Assert.Contains("[SsjjAdsSDK] showBoard", Log);
		Click("backButton");
		Assert.Equal("start", Engine.loadedLevelName);
		Load("player");
		Key(KeyCode.Escape);
		Assert.Equal("start", Engine.loadedLevelName);
	}

	[Fact]
	public void OfferWallPointsAreSpentAndCreditedAsGold()
	{
		Saved("Gold=10");
		// Points earned before the scene loads are spent on load and credited at one gold per
		// point: 10 + 50 = 60.
		SsjjAdsSDK.earnPoints(50);
		Load("player");
		Assert.Contains("[SsjjAdsSDK] spendPoints 50", Log);
		Assert.Equal("60", Text("gold/Label"));
		Assert.Equal(60, Saved()["Gold"]);
		Assert.True(Shown("alertPage"));
		Click("alertPage/button");
		// A nonzero delta arriving later shows the reward alert, while the gold stays at 60.
		Commands.Run("send PlayerManager onPointsChange {\"deltaPoints\": 30, \"remainPoints\": 30}");
		Assert.Equal("奖励金币：30", Text("alertPage/content"));
		Assert.Equal(60, PlayerManager.GameData.gold);
		Click("alertPage/button");
		// With a zero delta no alert is shown.
		Commands.Run("send PlayerManager onPointsChange {\"deltaPoints\": 0, \"remainPoints\": 0}");
		Assert.False(Shown("alertPage"));
		Assert.Equal(60, PlayerManager.GameData.gold);
	}

	[Fact]
	public void ItemScreenSellsDoubleGoldForTheNextRun()
	{
		Saved("Gold=700");
		PlayerManager.readData();
		Load("item");
		// The doubler costs 680, so 700 - 680 = 20 remains in the file.
		Assert.Equal("680", Text("itemBack/itemLog/price"));
		Assert.False(Shown("itemBack/itemLog/correct"));
		Click("buyButton");
		Assert.True(ChooseManager.Gold_Double);
		Assert.Equal(20, Saved()["Gold"]);
		Assert.True(Shown("itemBack/itemLog/correct"));
		Assert.False(Shown("buyButton"));
		Click("okButton");
		Assert.Equal("load", Engine.loadedLevelName);
	}

	[Fact]
	public void NothingSavedMeansAFirstStartWithOnlyTheFirstRoleOpen()
	{
		PlayerManager.readData();
		PlayerData data = PlayerManager.GameData;
		Assert.Equal(0, data.gold);
		Assert.Equal(0, data.bestScore);
		Assert.True(data.isNewPlayer);
		Assert.True(data.roles[0].isOpen);
		Assert.False(data.roles[1].isOpen || data.roles[2].isOpen || data.roles[3].isOpen);
	}

	[Fact]
	public void SavedProgressIsReadBackOnTheNextStart()
	{
		PlayerManager.readData();
		PlayerManager.GameData.gold = 1234;
		PlayerManager.GameData.bestScore = 5678;
		PlayerManager.GameData.isNewPlayer = false;
		PlayerManager.GameData.roles[3].isOpen = true;
		PlayerManager.GameData.roles[2].flyLevel = 2;
		PlayerManager.saveData();
		Assert.Equal(1234, Saved()["Gold"]);
		Assert.Equal(1, Saved()["AGuRu_IsOpen"]);
		// Clearing GameData makes readData rebuild everything from the prefs file instead of
		// reusing the objects in memory.
		PlayerManager.GameData = null;
		PlayerManager.readData();
		PlayerData data = PlayerManager.GameData;
		Assert.Equal(1234, data.gold);
		Assert.Equal(5678, data.bestScore);
		Assert.False(data.isNewPlayer);
		Assert.True(data.roles[3].isOpen);
		Assert.Equal(2, data.roles[2].flyLevel);
		// The first role is open again after the reload even though only role 3 was changed.
		Assert.True(data.roles[0].isOpen);
	}
}
