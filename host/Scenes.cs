// The scenes that the scripts load, built in code as Unity would build them from scene files, with
// only the objects, paths, components and field values that the scripts look up or need. Art is a
// blank placeholder: clips are named after the field that holds them, textures are empty.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code and registers one builder per scene name with Engine, so
/// loading a name runs its builder. Every builder makes its UI through Node, which creates objects
/// from slash-separated paths under "UI Root/Container" and caches them in _made, so a shared
/// parent such as roleSkill is made once and reused. The helpers for prefabs (Group, Block, Runner,
/// Role, Page, Particle) add the components and children the scripts reach for, and Box gives each
/// one a ground-standing BoxCollider. Manager makes the scene's manager last, and Sounds fills that
/// manager's AudioClip fields by reflection, as Runner does for each Player.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Cache for Node, keyed by full path and never cleared; an entry whose object has since been
	/// destroyed fails Unity's bool check in Node and is rebuilt, so a reloaded scene gets fresh
	/// objects at the same paths.
	/// </summary>
	static readonly Dictionary<string, GameObject> _made = new Dictionary<string, GameObject>();

	/// <summary>Build indexes in this order, start first.</summary>
	public static void Register()
	{
		// Registration order is build order, so start gets index 0, loadPlayer 1 and mission 5;
		// reordering these calls shifts every index.
		Engine.RegisterScene("start", Start);
		// Both loading scenes share one builder and differ only in the scene they hand on to:
		// player here, mission for "load".
		Engine.RegisterScene("loadPlayer", () => Loading("player"));
		Engine.RegisterScene("player", RoleScreen);
		Engine.RegisterScene("item", ItemScreen);
		Engine.RegisterScene("load", () => Loading("mission"));
		Engine.RegisterScene("mission", Mission);
	}

	static void Start()
	{
		// A nested path also creates its parent, so studyPage exists here only as the holder of
		// closeStudyPage.
		Nodes("startButton", "moreButton", "helpButton", "closeButton", "studyPage/closeStudyPage");
		Manager<StartManager>();
	}

	static void Loading(string next)
	{
		LoadManager manager = new GameObject("LoadManager").AddComponent<LoadManager>();
		manager.loadName = next;
		manager.isClickEnter = true;
	}

	static void RoleScreen()
	{
		// Each path gets a UILabel on its last object only; the roleSkill parent is created once
		// through the cache and shared by all its children.
		Labels("gold/Label", "bestScore/Label", "name/Label", "rolePrice", "alertPage/content", "roleSkill/info",
			"roleSkill/hpLevel", "roleSkill/magnetLevel", "roleSkill/flyLevel", "roleSkill/hpPrice", "roleSkill/magnetPrice", "roleSkill/flyPrice");
		Nodes("lock", "moreRole", "topButton", "leftButton", "rightButton", "backButton", "startButton", "buyButton", "alertPage/button", "points",
			"roleSkill/hpButton", "roleSkill/magnetButton", "roleSkill/flyButton");
		PlayerManager manager = Manager<PlayerManager>();
		// The free role comes first at price 0, and the others cost 3000, 6000 and 10000 gold; the
		// order matches game.players in Mission, so one index names the same role on both screens.
		manager.showRoles = new ShowRole[] { Role("DaiNa", "起始角色", 0), Role("XiKaLi", "金币解锁", 3000), Role("DiJia", "金币解锁", 6000), Role("AGuRu", "金币解锁", 10000) };
		manager.pointPre = Engine.Prefab("point").AddComponent<UISprite>();
		manager.changeParticle = Particle("changeParticle");
	}

	static void ItemScreen()
	{
		Labels("itemBack/itemLog/price", "alertPage/content");
		Nodes("itemBack/itemLog/correct", "buyButton", "okButton", "alertPage/button");
		Manager<ItemManager>();
	}

	static void Mission()
	{
		Labels("gamePage/scoreGold/scoreLabel", "gamePage/scoreGold/goldLabel", "gamePage/magnet/Label", "gamePage/fly/Label",
			"gamePage/alert/Label", "overPage/score", "overPage/gold", "wow");
		Nodes("gamePage/doubleGold", "gamePage/stopButton", "gamePage/goOnButton", "gamePage/exitButton", "gamePage/hit", "gamePage/hearts/Grid",
			"overPage/upScoreButton", "overPage/againButton", "overPage/backButton");
		// The tween starts disabled, and the run is expected to enable it while an alert slides
		// in.
		Node("UI Root/Container/gamePage/alert").AddComponent<TweenPosition>().enabled = false;

		GameObject mainCamera = new GameObject("Main Camera");
		// The MainCamera tag is what lets Camera.main find this camera.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		GameObject introCamera = new GameObject("StartCamera");
		introCamera.AddComponent<Camera>();
		introCamera.AddComponent<StartCamera>();
		// Placed 12 units behind the runner's start at z -60 and raised to y 3.
		introCamera.transform.position = new Vector3(3, 3, -72);

		GameManager game = Manager<GameManager>();
		// Same order as showRoles on the role screen.
		game.players = new Transform[] { Runner("DaiNa"), Runner("XiKaLi"), Runner("DiJia"), Runner("AGuRu") };
		game.heartPre = Engine.Prefab("heart");
		game.heartPre.AddComponent<UISprite>().spriteName = "heart";
		game.flashGameScreen = Engine.Prefab("flashGameScreen");
		game.flashGameScreen.AddComponent<UISprite>();
		game.flashGameScreen.AddComponent<TweenAlpha>().duration = 0.5f;
		game.stepAlert = Page("stepAlert", "Label");
		// FindChild reaches the "Label" child that Page made, which gets the UILabel the stage
		// alerts write to.
		game.stepAlert.transform.FindChild("Label").gameObject.AddComponent<UILabel>();
		game.stepAlert.AddComponent<AnimationSkill>().lifeTimer = 2;
		game.successKillBoss = Page("successKillBoss");
		game.failKillBoss = Page("failKillBoss");
		game.bossHpUI = Page("bossHpUI");
		game.bossHpUI.AddComponent<UISlider>();
		game.bossHpUI.AddComponent<UIBossHp>();
		game.studyPage = Page("studyPage", "closeButton");
		game.plane = Engine.Prefab("plane").transform;
		game.bossFireBall = Engine.Prefab("bossFireBall").AddComponent<BossFireBall>().transform;
		// Box returns the GameObject, so .transform is read from its result.
		game.hotMissile = Box(Engine.Prefab("hotMissile").AddComponent<HotMissile>().gameObject, 0.5f, 0.5f, 0.5f).transform;
		Boss boss = Engine.Prefab("boss").AddComponent<Boss>();
		boss.tag = "NPC";
		boss.goalPoint = new Vector3(0, 3, 0);
		Box(boss.gameObject, 3, 5, 2);
		game.boss = boss.transform;
		game.goldParticle = Particle("goldParticle");
		game.boomParticle = Particle("boomParticle");
		game.goalBoomParticle = Particle("goalBoomParticle");

		// Starts 8 units behind the runner's start at z -60, the gap the run test checks it keeps.
		new GameObject("Monster").AddComponent<Monster>().transform.position = new Vector3(0, 0, -68);

		StepManager steps = new GameObject("StepManager").AddComponent<StepManager>();
		// Road building continues from this block, which stands at the runner's start, z -60.
		steps.last_MapBlock = new GameObject("startBlock").AddComponent<MapBlock>();
		steps.last_MapBlock.position = new Vector3(0, 0, -60);
		Transform[] road = { Group("goldGroup"), Group("powerGroup"), Group("jumpGroup"), Group("turnGroup") };
		// The chained assignment gives stages one, four and five the same array instance, so a
		// change to its element shows in all three.
		steps.stepOneMapBlock = steps.stepFourMapBlock = steps.stepFiveMapBlock = new MapBlock[] { Block("flatBlock") };
		steps.stepTwoMapBlock = new MapBlock[] { Block("upBlock") };
		steps.stepThreeMapBlock = new MapBlock[] { Block("downBlock") };
		// Stages one to four share one array of the four road groups; only stage five gets the
		// boss group.
		steps.stepOneGroupBlock = steps.stepTwoGroupBlock = steps.stepThreeGroupBlock = steps.stepFourGroupBlock = road;
		steps.stepFiveGroupBlock = new Transform[] { Group("bossGroup") };
		steps.bufferGroupBlock = Group("bufferGroup");
		steps.skyPort = Box(Engine.Prefab("skyPort").AddComponent<SkyPort>().gameObject, 3, 6, 1).transform;
		steps.buildBoss = Box(Engine.Prefab("buildBoss").AddComponent<BuildBoss>().gameObject, 3, 6, 1).transform;
		// The magnet is built like a placed pickup, with the MAGNET kind and its collider.
		steps.magnet = MakeItem(Engine.Prefab("magnet"), Item.MAGNET).transform;
	}

	/// <summary>
	/// Road decoration: each group's Items in three lanes (x -1, 0, 1) along a 40-unit block. The
	/// middle lane holds nothing harmful, so that a run can be steered.
	/// </summary>
	static Transform Group(string name)
	{
		GameObject group = Engine.Prefab(name);
		switch (name)
		{
			case "goldGroup":
				// z runs 5, 10 … 35, so this puts seven coins in the middle lane.
				for (int z = 5; z <= 35; z += 5) Put(group, Item.GOLD, 0, z);
				// The side lanes are blocked at the same z 20, one high wall and one low wall that
				// can be slid under.
				Put(group, Item.WALL, -1, 20);
				Put(group, Item.WALL_DOWN, 1, 20);
				break;
			case "powerGroup":
				Put(group, Item.MAGNET, 0, 8);
				// Coins at z 14, 20 and 26, between the magnet at 8 and the fly pickup at 32.
				for (int z = 14; z <= 26; z += 6) Put(group, Item.GOLD, 0, z);
				Put(group, Item.FLY, 0, 32);
				Put(group, Item.CAR, -1, 10);
				Put(group, Item.MISSILE, -1, 30);
				Put(group, Item.WALL_STRONG, 1, 20);
				Put(group, Item.HOT_MISSILE, 1, 30);
				break;
			case "jumpGroup":
				Put(group, Item.GOLD, 0, 5);
				Put(group, Item.GOLD, 0, 10);
				Put(group, Item.SPRING, 0, 20);
				Put(group, Item.WALL_STRONG, -1, 25);
				Put(group, Item.CAR, 1, 15);
				Put(group, Item.MISSILE, 1, 35);
				break;
			case "turnGroup":
				Put(group, Item.GOLD, 0, 5);
				Put(group, Item.GOLD, 0, 35);
				// The turn piece sits in the middle lane at z 20, with a 3 by 2 by 3 collider
				// around MapTurn.
				Box(Child(group, "turn", 0, 20).AddComponent<MapTurn>().gameObject, 3, 2, 3);
				break;
			case "bossGroup":
				Put(group, Item.HOT_MISSILE, 0, 10);
				Put(group, Item.GOLD, 0, 20);
				Put(group, Item.HOT_MISSILE, 0, 30);
				// The boss goal takes the left lane at z 20, beside the middle coin.
				Box(Child(group, "bossGoal", -1, 20).AddComponent<BossGoal>().gameObject, 0.8f, 2, 1);
				break;
			default:
				// Any other name, such as bufferGroup, gets three middle coins at z 10, 20 and 30.
				for (int z = 10; z <= 30; z += 10) Put(group, Item.GOLD, 0, z);
				break;
		}
		return group.transform;
	}

	/// <summary>
	/// Children are named "item" plus the kind, so two items of one kind in a group share a name.
	/// </summary>
	static void Put(GameObject group, int itemID, float x, float z) { MakeItem(Child(group, "item" + itemID, x, z), itemID); }

	/// <summary>An Item of that kind in a box of its size; the tests place them too.</summary>
	public static GameObject MakeItem(GameObject go, int itemID)
	{
		go.AddComponent<Item>().itemID = itemID;
		// Walls stand 2 high, a low wall 0.6, so that a jump clears it; missiles face the runner.
		float height = itemID == Item.WALL || itemID == Item.WALL_STRONG ? 2 : itemID == Item.WALL_DOWN ? 0.6f : 1;
		if (itemID == Item.MISSILE) go.transform.localRotation = Quaternion.Euler(0, 180, 0);
		// Every item has the same 0.6 by 0.6 footprint; only its height differs by kind, with 1
		// for everything that is not a wall.
		return Box(go, 0.6f, height, 0.6f);
	}

	/// <summary>A box standing on the ground, width along x, depth along z.</summary>
	static GameObject Box(GameObject go, float width, float height, float depth)
	{
		// An existing collider is reused, so a second call resizes it instead of adding another.
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		// Centring at half the height puts the box's bottom on the object's origin: height 2 gives
		// centre y 1, spanning 0 to 2.
		box.center = new Vector3(0, height / 2, 0);
		box.size = new Vector3(width, height, depth);
		return go;
	}

	/// <summary>A role for the run: the scripts want these parts and children.</summary>
	static Transform Runner(string name)
	{
		GameObject runner = Engine.Prefab(name);
		runner.tag = "Player";
		// The collider is 0.5 wide, 0.5 deep and 1.8 tall, standing on the runner's origin.
		Box(runner, 0.5f, 1.8f, 0.5f);
		runner.AddComponent<Rigidbody>();
		runner.AddComponent<Animation>();
		Player player = runner.AddComponent<Player>();
		player.model = Child(runner, "model", 0, 0);
		player.model.AddComponent<Renderer>();
		player.flyParticle = Child(runner, "flyParticle", 0, 0).transform;
		player.downParticle = Child(runner, "downParticle", 0, 0).transform;
		player.godParticle = Child(runner, "godParticle", 0, 0).transform;
		// The god particle starts hidden.
		player.godParticle.gameObject.SetActive(false);
		// The Player's AudioClip fields get clips the same way a manager's do.
		Sounds(player);
		return runner.transform;
	}

	static ShowRole Role(string nick, string info, int price)
	{
		ShowRole role = Engine.Prefab(nick).AddComponent<ShowRole>();
		role.nick = nick;
		role.info = info;
		role.price = price;
		return role;
	}

	static MapBlock Block(string name) { return Engine.Prefab(name).AddComponent<MapBlock>(); }

	/// <summary>A UI page made over the game page; GameManager anchors it there.</summary>
	static GameObject Page(string name, params string[] children)
	{
		GameObject page = Engine.Prefab(name);
		// Listed children are made at the page's origin with no components; callers add what they
		// need.
		page.AddComponent<UIAnchor>();
		foreach (string child in children) Child(page, child, 0, 0);
		return page;
	}

	static Transform Particle(string name)
	{
		GameObject particle = Engine.Prefab(name);
		particle.AddComponent<AnimationSkill>();
		return particle.transform;
	}

	static GameObject Child(GameObject parent, string name, float x, float z)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, 0, z);
		return go;
	}

	/// <summary>The scene's manager, with an AudioSource and a blank clip in each AudioClip field.</summary>
	static T Manager<T>() where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name);
		// The AudioSource is added first so it already exists when the manager's Awake runs, since
		// AddComponent runs Awake at once.
		go.AddComponent<AudioSource>();
		T manager = go.AddComponent<T>();
		Sounds(manager);
		return manager;
	}

	static void Sounds(MonoBehaviour script)
	{
		// GetFields with no flags returns public fields only, so a private AudioClip field is left
		// unset.
		foreach (FieldInfo field in script.GetType().GetFields())
			if (field.FieldType == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = field.Name });
	}

	/// <summary>
	/// Labels and Nodes both prefix the UI container path, so callers pass paths relative to it.
	/// </summary>
	static void Labels(params string[] paths) { foreach (string path in paths) Node("UI Root/Container/" + path).AddComponent<UILabel>(); }

	static void Nodes(params string[] paths) { foreach (string path in paths) Node("UI Root/Container/" + path); }

	/// <summary>The object at that path, made with its parents where they are not there yet.</summary>
	static GameObject Node(string path)
	{
		GameObject go;
		// A cached object that is still alive is returned as is.
		if (_made.TryGetValue(path, out go) && go) return go;
		// For "UI Root/Container/gold/Label" the name is "Label" and the parent path is "UI
		// Root/Container/gold", which recurses up to "UI Root"; that path has no slash, so slash
		// is -1, the whole string is the name, and the object stays at the top.
		int slash = path.LastIndexOf('/');
		go = new GameObject(path.Substring(slash + 1));
		if (slash >= 0) go.transform.parent = Node(path.Substring(0, slash)).transform;
		// Stored under the full path, so later lookups of the same path or of any path below it
		// reuse this object.
		return _made[path] = go;
	}
}
