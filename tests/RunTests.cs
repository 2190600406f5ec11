/*
 * Drives the run scene end to end: each test seeds saved values, loads mission through Engine,
 * then advances frames, presses keys, clicks buttons or places items ahead of the runner, and
 * checks runner state, score, gold, UI and saved values. Runner, Game and Z read the current
 * singletons, StartRun sets up a returning player on the first role, Place drops an item built the
 * way the scenes build them, Prefab copies one of StepManager's prefabs, and Hearts counts heart
 * sprites. Waits are counted in frames, and Until caps each one with a frame limit.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The run: the runner, its controls, the pickups and obstacles, the boss and game over.</summary>
public class RunTests : GameTest
{
	/// <summary>
	/// The instance is read on every use, so it follows the new runner after a scene reload.
	/// </summary>
	static Player Runner { get { return Player.Instance; } }
	static GameManager Game { get { return GameManager.Instance; } }
	/// <summary>
	/// Base for the distances that Place and Prefab measure ahead.
	/// </summary>
	static float Z { get { return Runner.transform.position.z; } }

	/// <summary>A player who has run before, on the first role, as the role screen hands it on.</summary>
	void StartRun(params string[] saved)
	{
		Saved(saved);
		// readData picks up what Saved stored; clearing isNewPlayer afterwards keeps the tutorial
		// from holding the run stopped, as the new-player test shows it otherwise does.
		PlayerManager.readData();
		PlayerManager.GameData.isNewPlayer = false;
		// roles[0] is the first role in the list.
		ChooseManager.Player_Model = PlayerManager.GameData.roles[0];
		Load("mission");
	}

	/// <summary>An item of that kind on the ground, dz ahead of the runner.</summary>
	static GameObject Place(int itemID, float x, float dz)
	{
		// MakeItem gives it the same kind, collider and facing as an item placed in a road group,
		// standing on the ground at y 0.
		GameObject go = Scenes.MakeItem(new GameObject("placed" + itemID), itemID);
		go.transform.position = new Vector3(x, 0, Z + dz);
		return go;
	}

	static T Prefab<T>(Func<StepManager, Transform> pick, float dz) where T : Component
	{
		// The prefab is copied, so the scene's StepManager keeps the original and the copy brings
		// its components.
		Transform made = (Transform)UnityEngine.Object.Instantiate(pick(GameObject.Find("StepManager").GetComponent<StepManager>()));
		made.position = new Vector3(0, 0, Z + dz);
		return made.GetComponent<T>();
	}

	static int Hearts()
	{
		int count = 0;
		// Hearts are counted by sprite name, so the count follows hp only after the grid is
		// redrawn, which is why callers wait a frame or two first.
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UISprite))) if (((UISprite)o).spriteName == "heart") count++;
		return count;
	}

	[Fact]
	public void TheChosenRoleRunsForwardWithItsHeartsAndBonusesBehindTheIntroCamera()
	{
		// Hp level 2 gives 3 hearts, level 1 gives 2 and no level gives 1, as the other tests'
		// starting hp shows; the magnet and fly levels show up as magnetPlus 1 and flyPlus 3.
		Saved("IsNewPlayer=0", "Gold=100", "XiKaLi_IsOpen=1", "XiKaLi_HpLevel=2", "XiKaLi_MagnetLevel=1", "XiKaLi_FlyLevel=3");
		Load("player");
		// This walks the same screens a player does: rightButton moves to the second role, which
		// XiKaLi_IsOpen unlocks, then start, okButton on the item screen, and Return at the
		// loading screen.
		Click("rightButton");
		Click("startButton");
		Click("okButton");
		Key(KeyCode.Return);
		Assert.Equal("mission", Engine.loadedLevelName);
		Assert.Equal("XiKaLi(Clone)", Runner.name);
		// The runner starts at the start block's z of -60.
		Assert.Equal(-60, Z, 0);
		Frames(2);
		Assert.Equal(3, Runner.hp);
		Assert.Equal(3, Hearts());
		Assert.Equal(100, Game.score);
		Assert.Equal(1, Runner.magnetPlus);
		Assert.Equal(3, Runner.flyPlus);
		Assert.NotNull(GameObject.Find("StartCamera"));
		// The intro camera is removed after the runner reaches z -10.
		Assert.True(Until(() => Z >= -10, 600));
		Frames(1);
		Assert.Null(GameObject.Find("StartCamera"));
		Assert.Null(Ui("wow"));
		Frames(60);
		Vector3 at = Runner.myTransform.position;
		// The main camera follows at a fixed offset of 3 up and 5.13 behind.
		Assert.Equal(at + new Vector3(0, 3, -5.13f), Camera.main.transform.position);
		// The monster and the score label are updated before the runner moves in a frame.
		Assert.InRange(GameObject.Find("Monster").transform.position.z, at.z - 8.2f, at.z - 7.9f);
		// The label shows score plus distance, so with score 100 at z 200 it reads about 300; the
		// slack of one covers rounding and the frame lag.
		Assert.InRange(int.Parse(Text("gamePage/scoreGold/scoreLabel")), Game.score - 1 + at.z, Game.score + 1 + at.z);
		Assert.Equal("0", Text("gamePage/magnet/Label"));
	}

	[Fact]
	public void ArrowKeysAndSwipesChangeLaneJumpAndSlide()
	{
		StartRun();
		Key(KeyCode.LeftArrow);
		Frames(20);
		Assert.Equal(-1, Runner.myTransform.position.x);
		Commands.Run("swipe Right");
		Frames(20);
		Assert.Equal(0, Runner.myTransform.position.x);
		Key(KeyCode.UpArrow);
		Assert.Equal(Player.UP, Runner.state);
		Frames(10);
		Assert.True(Runner.myTransform.position.y > 0.5f);
		Assert.True(Until(() => Runner.state == Player.NORMAL, 60));
		Commands.Run("swipe Down");
		Assert.Equal(Player.DOWN, Runner.state);
		Frames(50);
		Key(KeyCode.DownArrow);
		Frames(25);
		Assert.Equal(Player.DOWN, Runner.state);
		Frames(10);
		Assert.Equal(Player.NORMAL, Runner.state);
	}

	[Fact]
	public void EscapeAndTheButtonsPauseContinueAndExit()
	{
		StartRun();
		Key(KeyCode.Escape);
		// While paused, Z holds still for 30 frames; after continuing, 30 frames move the runner
		// more than 4 units.
		Assert.True(Game.isStop);
		Assert.Contains("[QuasatorAdsSDK] showPauseScreen", Log);
		Assert.True(Shown("gamePage/goOnButton"));
		Assert.False(Shown("gamePage/stopButton"));
		float z = Z;
		Frames(30);
		Assert.Equal(z, Z);
		Click("gamePage/goOnButton");
		Frames(30);
		Assert.True(Z > z + 4);
		Click("gamePage/stopButton");
		Click("gamePage/exitButton");
		// Exit goes back to the role screen.
		Assert.Equal("player", Engine.loadedLevelName);
	}

	[Fact]
	public void ANewPlayersFirstRunWaitsBehindTheTutorial()
	{
		// With no saved values the player is new, so the tutorial page holds the run stopped at z
		// -60 until it is closed.
		PlayerManager.readData();
		Load("mission");
		Frames(30);
		Assert.True(Game.isStop);
		Assert.Equal(-60, Z);
		// The tutorial is a copied page under gamePage, hence the "(Clone)" in its path.
		Click("gamePage/studyPage(Clone)/closeButton");
		Frames(30);
		Assert.Null(Ui("gamePage/studyPage(Clone)"));
		Assert.True(Z > -56);
	}

	[Fact]
	public void CoinsGiveGoldAndScoreAndTheMagnetDrawsThemIn()
	{
		// Magnet level 2 is expected to give a 12-second magnet.
		StartRun("DaiNa_MagnetLevel=2");
		GameObject coin = Place(Item.GOLD, 0, 2);
		Assert.True(Until(() => !coin, 30));
		Assert.Equal(1, Game.gold);
		Assert.Equal(110, Game.score);
		Place(Item.MAGNET, 0, 2);
		Assert.True(Until(() => Runner.magnetTimer > 0, 30));
		Assert.Equal(12, Runner.magnetTimer, 1);
		// The near coin one lane over is drawn in, while the coin 30 ahead keeps its x of 1, so
		// the pull reaches only a limited distance.
		coin = Place(Item.GOLD, 1, 8);
		GameObject far = Place(Item.GOLD, 1, 30);
		Assert.True(Until(() => !coin, 60));
		Assert.Equal(2, Game.gold);
		Assert.Equal(1, far.transform.position.x);
	}

	[Fact]
	public void DoubleGoldDoublesEachCoin()
	{
		// Set before loading so the mission reads it at start; each coin then counts 2 gold, but
		// the score still rises only by 10.
		ChooseManager.Gold_Double = true;
		StartRun();
		Assert.True(Shown("gamePage/doubleGold"));
		GameObject coin = Place(Item.GOLD, 0, 2);
		Assert.True(Until(() => !coin, 30));
		Assert.Equal(2, Game.gold);
		Assert.Equal(110, Game.score);
	}

	[Fact]
	public void WallsCostAHeartThenGiveThreeSafeSecondsAndASlidePassesALowWall()
	{
		StartRun("DaiNa_HpLevel=2");
		Frames(1);
		Place(Item.WALL, 0, 2);
		Assert.True(Until(() => Runner.hp == 2, 30));
		// A hit costs one heart, from 3 to 2, and starts a 3-second safe time, so the low wall
		// placed next costs nothing.
		Assert.Equal(3, Runner.godTimer, 1);
		Assert.True(Shown("gamePage/hit"));
		Place(Item.WALL_DOWN, 0, 2);
		Frames(20);
		Assert.Equal(2, Runner.hp);
		Frames(120);
		Assert.False(Shown("gamePage/hit"));
		Assert.True(Until(() => Runner.godTimer <= 0, 60));
		// Sliding passes under a low wall; once the runner is running normally again, the same
		// wall costs a heart, taking hp from 2 to 1.
		Key(KeyCode.DownArrow);
		Place(Item.WALL_DOWN, 0, 2);
		Frames(20);
		Assert.Equal(2, Runner.hp);
		Assert.True(Until(() => Runner.state == Player.NORMAL, 60));
		Place(Item.WALL_DOWN, 0, 2);
		Assert.True(Until(() => Runner.hp == 1, 30));
		Frames(2);
		Assert.Equal(1, Hearts());
	}

	[Fact]
	public void AStrongWallKillsUnlessTheRunnerIsFlyingOrSafe()
	{
		StartRun("DaiNa_HpLevel=1");
		Place(Item.WALL, 0, 2);
		Assert.True(Until(() => Runner.hp == 1, 30));
		// During the safe time even a strong wall does not take the last heart.
		Place(Item.WALL_STRONG, 0, 2);
		Frames(20);
		Assert.Equal(1, Runner.hp);
		Assert.True(Until(() => Runner.godTimer <= 0, 200));
		// Flight is forced, and the wall is raised to 3.5, the flying height checked in the pickup
		// test, so the runner meets it in the air.
		Runner.state = Player.FLY;
		GameObject wall = Place(Item.WALL_STRONG, 0, 2);
		wall.transform.position += new Vector3(0, 3.5f, 0);
		Frames(20);
		Assert.Equal(Player.FLY, Runner.state);
		Runner.state = Player.NORMAL;
		// On the ground with no safe time, a strong wall sets hp to 0 and the state to DEATH.
		Place(Item.WALL_STRONG, 0, 2);
		Assert.True(Until(() => Runner.state == Player.DEATH, 30));
		Assert.Equal(0, Runner.hp);
	}

	[Fact]
	public void HotMissileSpringCarAndFlyPickups()
	{
		StartRun("DaiNa_FlyLevel=2");
		GameObject hotMissile = Place(Item.HOT_MISSILE, 0, 2);
		Frames(2);
		// Taking a hot missile pickup with no boss present leaves no HotMissile in the scene.
		Assert.False(hotMissile);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(HotMissile)));
		Place(Item.SPRING, 0, 2);
		Assert.True(Until(() => Runner.state == Player.UP, 30));
		Frames(40);
		Assert.True(Runner.myTransform.position.y > 5);
		Assert.True(Until(() => Runner.state == Player.NORMAL, 200));
		int score = Game.score;
		GameObject car = Place(Item.CAR, 0, 2);
		// A car adds 10 to the score, is thrown upward and then removed, and the runner keeps its
		// single heart.
		Assert.True(Until(() => Game.score == score + 10, 30));
		Frames(5);
		Assert.True(car.transform.position.y > 0);
		Assert.True(Until(() => !car, 60));
		Assert.Equal(1, Runner.hp);
		Place(Item.FLY, 0, 2);
		Assert.True(Until(() => Runner.state == Player.FLY, 30));
		// Fly level 2 gives an 8-second flight at speed 20 and height 3.5; the runner then falls
		// in UP with a 3-second safe time.
		Assert.Equal(8, Runner.stateTimer, 1);
		Assert.Equal(20, Runner.currentSpeed);
		Frames(1);
		Assert.Equal(3.5f, Runner.myTransform.position.y);
		Assert.True(Until(() => Runner.state == Player.UP, 600));
		Assert.Equal(3, Runner.godTimer, 1);
	}

	[Fact]
	public void AMissileMovesOnceInRangeAndCostsAHeart()
	{
		StartRun("DaiNa_HpLevel=1");
		// The missile stays still on the first frame, starts moving once the runner is close
		// enough, and is gone after the hit.
		GameObject missile = Place(Item.MISSILE, 0, 45);
		float z = missile.transform.position.z;
		Frames(1);
		Assert.Equal(z, missile.transform.position.z);
		Frames(50);
		Assert.True(missile.transform.position.z < z - 1);
		Assert.True(Until(() => Runner.hp == 1, 200));
		Frames(1);
		Assert.False(missile);
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(AnimationSkill)));
	}

	[Fact]
	public void SkyPortalsSwitchPlaneFlightOnAndOff()
	{
		StartRun();
		// Each portal toggles flight: the first hides the model, spawns a plane and sets speed 20,
		// and the second undoes all three.
		Prefab<SkyPort>(s => s.skyPort, 2);
		Assert.True(Until(() => Runner.state == Player.SKY, 30));
		Assert.False(Runner.model.renderer.enabled);
		Assert.NotNull(GameObject.Find("plane(Clone)"));
		Assert.Equal(20, Runner.currentSpeed);
		Prefab<SkyPort>(s => s.skyPort, 2);
		Assert.True(Until(() => Runner.state == Player.NORMAL, 30));
		Frames(1);
		Assert.True(Runner.model.renderer.enabled);
		Assert.Null(GameObject.Find("plane(Clone)"));
	}

	[Fact]
	public void ATurningRoadPieceSwingsIntoPlaceWhileTheRunnerWaits()
	{
		StartRun();
		var piece = new GameObject("turn");
		// MapTurn brings its own BoxCollider, which is sized here like the one in turnGroup.
		piece.AddComponent<MapTurn>().GetComponent<BoxCollider>().size = new Vector3(3, 2, 3);
		piece.transform.position = new Vector3(0, 0, Z + 4);
		Frames(1);
		// The piece starts turned to 270 degrees and swings back to 0 while stopPlayer holds the
		// runner; after that the runner moves on.
		Assert.Equal(270, piece.transform.eulerAngles.y, 1);
		Assert.True(Until(() => Runner.stopPlayer, 30));
		float z = Z;
		Frames(3);
		Assert.Equal(z, Z);
		Assert.True(Until(() => !Runner.stopPlayer, 30));
		Assert.Equal(Vector3.zero, piece.transform.eulerAngles);
		Frames(3);
		Assert.True(Z > z);
	}

	[Fact]
	public void TheRoadGoesThroughItsStagesAndTheBossIsKilledByHomingMissiles()
	{
		StartRun();
		Assert.True(Until(() => Z >= 500, 6000));
		Frames(1);
		// At 500 the alert label gets the distance text, and its tween slides it in and stops at
		// its to position.
		Assert.Equal("500米", Text("gamePage/alert/Label"));
		TweenPosition slide = Ui("gamePage/alert").GetComponent<TweenPosition>();
		Assert.True(slide.enabled);
		Frames(90);
		Assert.False(slide.enabled);
		Assert.Equal(slide.to, slide.transform.localPosition);
		Assert.True(Until(() => Boss.Instance != null, 8000));
		Frames(1);
		Assert.NotNull(Ui("gamePage/flashGameScreen(Clone)"));
		Assert.Equal("怪兽出现", Ui("gamePage/stepAlert(Clone)/Label").GetComponent<UILabel>().text);
		// The boss appears about 10 units ahead of the runner.
		Assert.InRange(Boss.Instance.myTransform.position.z - Z, 9.5f, 10.5f);
		Frames(40);
		Assert.Null(Ui("gamePage/flashGameScreen(Clone)"));
		Assert.True(Until(() => Ui("gamePage/bossHpUI(Clone)") != null, 600));
		UISlider bar = Ui("gamePage/bossHpUI(Clone)").GetComponent<UISlider>();
		Assert.True(Until(() => Boss.Instance.hp < Boss.MAX_HP, 1200));
		Frames(1);
		// The bar shows the boss's remaining share of its hp, hp divided by MAX_HP.
		Assert.Equal(Boss.Instance.hp / (float)Boss.MAX_HP, bar.value);
		Assert.True(Until(() => Boss.Instance.hp <= 0, 5000));
		int score = Game.score;
		Assert.True(Until(() => Boss.Instance == null, 2));
		// Killing the boss adds 6000, plus the few points of distance covered in those frames.
		Assert.InRange(Game.score - score, 6000, 6020);
		Assert.NotNull(Ui("gamePage/successKillBoss(Clone)"));
		Frames(2);
		Assert.Null(Ui("gamePage/bossHpUI(Clone)"));
		float z = Z;
		Frames(600);
		Assert.True(Z > z + 100);
		Assert.Equal(1, Runner.hp);
		string log = Log;
		int last = -1;
		// Each stage's log line must appear after the previous one; IndexOf finds the first
		// occurrence.
		foreach (string stage in new[] { "进入第1阶段", "进入第2阶段", "进入第3阶段", "进入第4阶段", "进入第5阶段", "进入第6阶段" })
		{
			Assert.True(log.IndexOf(stage) > last, stage);
			last = log.IndexOf(stage);
		}
		Assert.Contains("角色速度:12", log);
	}

	[Fact]
	public void BossGoalsCostAHeartAndAnUnbeatenBossLeavesWithTheFailPage()
	{
		StartRun("DaiNa_HpLevel=2");
		Assert.True(Until(() => Boss.Instance != null && Ui("gamePage/bossHpUI(Clone)") != null, 12000));
		// Moving into the left lane meets the boss goal there, taking hp from 3 to 2; the two
		// moves right then keep the runner clear until the boss leaves still alive.
		Key(KeyCode.LeftArrow);
		Assert.True(Until(() => Runner.hp == 2, 600));
		Assert.True(Until(() => UnityEngine.Object.FindObjectsOfType(typeof(BossFireBall)).Length > 0, 600));
		Key(KeyCode.RightArrow);
		Frames(20);
		Key(KeyCode.RightArrow);
		Boss boss = Boss.Instance;
		Assert.True(Until(() => Boss.Instance == null, 8000));
		Assert.True(boss.hp > 0);
		Assert.Equal(2, Runner.hp);
		Assert.NotNull(Ui("gamePage/failKillBoss(Clone)"));
		Assert.Null(Ui("gamePage/successKillBoss(Clone)"));
	}

	[Fact]
	public void ABossThatIsGoneBeforeItsHpRunsOutCountsAsKilled()
	{
		StartRun();
		Assert.True(Until(() => Ui("gamePage/bossHpUI(Clone)") != null, 12000));
		int score = Game.score;
		// A boss removed before its hp runs out still pays the kill bonus and shows the success
		// page.
		Boss.Instance.destroySelf();
		Frames(3);
		Assert.InRange(Game.score - score, 6000, 6030);
		Assert.NotNull(Ui("gamePage/successKillBoss(Clone)"));
		Assert.Contains("进入第6阶段", Log);
	}

	[Fact]
	public void DeathEndsTheRunAndSavesItsTotals()
	{
		// With no IsNewPlayer value the tutorial appears, so it is closed first.
		Saved("Gold=50", "Best_Score=10");
		PlayerManager.readData();
		Load("mission");
		Click("gamePage/studyPage(Clone)/closeButton");
		Place(Item.GOLD, 0, 2);
		Place(Item.WALL, 0, 5);
		Assert.True(Until(() => Runner.state == Player.DEATH, 60));
		float z = Z;
		Frames(30);
		Assert.False(Shown("overPage"));
		// After death the over page waits, while the monster closes to within 8 units of the
		// runner.
		Assert.True(GameObject.Find("Monster").transform.position.z > z - 8);
		Assert.True(Until(() => Shown("overPage"), 60));
		Assert.False(Shown("gamePage"));
		// The score is 110 (the starting 100 plus 10 for the coin) plus the rounded death z: death
		// at z -52.4 gives 58.
		int score = 110 + Mathf.RoundToInt(z);
		Assert.Equal(score + "+0", Text("overPage/score"));
		Assert.Equal("1+0", Text("overPage/gold"));
		// Saved gold is 50 plus the 1 coin; the best score of 10 is replaced by the higher run
		// score, and the player is no longer new.
		Assert.Equal(51, Saved()["Gold"]);
		Assert.Equal(score, Saved()["Best_Score"]);
		Assert.Equal(0, Saved()["IsNewPlayer"]);
		Click("overPage/upScoreButton");
		Assert.Contains("[CallService] upScore " + score, Log);
		Assert.Contains("[QuasatorAdsSDK] submitScore " + score, Log);
		// Starting again clears double gold.
		ChooseManager.Gold_Double = true;
		Click("overPage/againButton");
		Assert.Equal("mission", Engine.loadedLevelName);
		Assert.False(ChooseManager.Gold_Double);
		Frames(1);
		Assert.Equal(-60, Z, 0);
		Place(Item.WALL, 0, 2);
		Assert.True(Until(() => Shown("overPage"), 200));
		// The second run dies nearer the start with a lower score, so the saved best stays
		// unchanged.
		Assert.Equal(score, Saved()["Best_Score"]);
		Click("overPage/backButton");
		Assert.Equal("player", Engine.loadedLevelName);
	}
}
