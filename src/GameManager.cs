/*
 * Runs one play session. Awake spawns the chosen player prefab, and Start applies upgrade levels,
 * binds UI labels and buttons by hierarchy path and subscribes to swipes. Unless the game is over
 * or paused, Update ticks the difficulty clock and refreshes labels, distance alerts and hearts.
 * isStop and isGameOver are shared state that Item also checks to freeze itself. Other scripts
 * call the public open methods to spawn overlays under the game page, and call setGameOver to
 * score the run, save totals and show the over page.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("MyGame/GameManager")]
public class GameManager : MonoBehaviour {
	public static GameManager	Instance;

	/// <summary>
	/// Number of counted seconds, spent with the player at z 0 or beyond, before difficulty rises.
	/// </summary>
	private	const	int			_LevelUpInterval	= 60;

	[HideInInspector]
	public	bool				isGameOver;

	[HideInInspector]
	public	bool				isStop;

	public	Transform[]			players;

	/// <summary>
	/// Accumulates frame time until it reaches one second; setSecond then resets it and ticks
	/// setLevel.
	/// </summary>
	private	float				_secondTimer;
	private	int					_level;
	private	int					_levelTimer;

	[HideInInspector]
	public	int					score;
	[HideInInspector]
	public	int					overScore;
	[HideInInspector]
	public	int					gold;
	[HideInInspector]
	public	int					overGold;

	private	GameObject			_gamePage;
	private	UILabel				_scoreLabel;
	private	UILabel				_goldLabel;
	private	UILabel				_magnetLabel;
	private	UILabel				_flyLabel;
	private	GameObject			_doubleGold;
	private	GameObject			_stopButton;
	private	GameObject			_goOnButton;
	private	GameObject			_exitButton;

	private	GameObject			_overPage;
	private	UILabel				_overScoreLabel;
	private	UILabel				_overGoldLabel;
	private	GameObject			_upScoreButton;
	private	GameObject			_againButton;
	private	GameObject			_backButton;
	/// <summary>
	/// Last rounded distance an alert was shown for, so the same mark is not announced again on the
	/// following frames.
	/// </summary>
	private	int					_showDistance;
	private	TweenPosition		_alertTween;
	private	UILabel				_alertContent;

	private	GameObject			_hitPage;
	/// <summary>
	/// Seconds the hit overlay stays visible; updateUIData counts it down only while the game runs.
	/// </summary>
	private	float				_hitTimer;

	public	GameObject			heartPre;
	private	GameObject			_heartGrid;
	private	List<GameObject>	_hearts;

	public	GameObject			flashGameScreen;
	public	GameObject			stepAlert;
	public	GameObject			successKillBoss;
	public	GameObject			failKillBoss;
	public	GameObject			bossHpUI;
	public	GameObject			studyPage;
	public	Transform			plane;

	public	Transform			bossFireBall;
	public	Transform			hotMissile;

	public	Transform			boss;

	public	Transform			goldParticle;
	public	Transform			boomParticle;
	public	Transform			goalBoomParticle;

	[HideInInspector]
	public	AudioSource			myAudio;
	
	public	AudioClip			musicSound;
	public	AudioClip			goldSound;
	public	AudioClip			boomSound;
	public	AudioClip			hitSound;
	public	AudioClip			flySound;
	public	AudioClip			moveSound;
	public	AudioClip			downSound;
	public	AudioClip			upSound;
	public	AudioClip			springSound;
	public	AudioClip			monsterSound;
	public	AudioClip			buttonSound;
	public	AudioClip			hotMissileSound;
	public	AudioClip			bossBuildSound;
	public	AudioClip			bossHitSound;

	private	int					_temDis;
	
	/// <summary>
	/// Spawning in Awake puts the player into the scene before this object's Start, where setPlayer
	/// writes its upgrade values.
	/// </summary>
	void Awake () {
		Instance	= this;
		buildPlayer();
	}
	
	void Start () {
		setPlayer();
		isGameOver		= 
		isStop			= false;
		_secondTimer	= 0;
		_level			= 0;
		_levelTimer		= 0;
		// Starts at 100. The shown score adds the player's rounded z on top, and setGameOver adds
		// that distance permanently.
		score			= 100;
		gold			= 0;
		overScore	= overGold	= 0;
		// Every lookup below depends on the exact UI hierarchy path; a renamed node makes Find
		// return null, and the use that follows then fails.
		_gamePage		= GameObject.Find("UI Root/Container/gamePage");
		GameObject scoreLabelGO			= GameObject.Find("UI Root/Container/gamePage/scoreGold/scoreLabel");
		_scoreLabel		= scoreLabelGO.GetComponent<UILabel>();
		GameObject goldLabelGO			= GameObject.Find("UI Root/Container/gamePage/scoreGold/goldLabel");
		_goldLabel		= goldLabelGO.GetComponent<UILabel>();
		GameObject magnetLabelGO		= GameObject.Find("UI Root/Container/gamePage/magnet/Label");
		_magnetLabel	= magnetLabelGO.GetComponent<UILabel>();
		GameObject flyLabelGO			= GameObject.Find("UI Root/Container/gamePage/fly/Label");
		_flyLabel		= flyLabelGO.GetComponent<UILabel>();
		_doubleGold		= GameObject.Find("UI Root/Container/gamePage/doubleGold");
		_stopButton		= GameObject.Find("UI Root/Container/gamePage/stopButton");
		UIEventListener.Get(_stopButton).onClick	= onStopButton;
		_goOnButton		= GameObject.Find("UI Root/Container/gamePage/goOnButton");
		UIEventListener.Get(_goOnButton).onClick	= onGoOnButton;
		_exitButton		= GameObject.Find("UI Root/Container/gamePage/exitButton");
		UIEventListener.Get(_exitButton).onClick	= onExitButton;
		_overPage		= GameObject.Find("UI Root/Container/overPage");
		GameObject overScoreLabelGO		= GameObject.Find("UI Root/Container/overPage/score");
		_overScoreLabel	= overScoreLabelGO.GetComponent<UILabel>();
		GameObject overGoldLabelGO		= GameObject.Find("UI Root/Container/overPage/gold");
		_overGoldLabel	= overGoldLabelGO.GetComponent<UILabel>();
		_upScoreButton	= GameObject.Find("UI Root/Container/overPage/upScoreButton");
		UIEventListener.Get(_upScoreButton).onClick	= onUpScoreButton;
		_againButton	= GameObject.Find("UI Root/Container/overPage/againButton");
		UIEventListener.Get(_againButton).onClick	= onAgainButton;
		_backButton			= GameObject.Find("UI Root/Container/overPage/backButton");
		UIEventListener.Get(_backButton).onClick	= onBackButton;

		_goOnButton.SetActive(false);
		_exitButton.SetActive(false);
		// The double-gold marker stays visible only when gold doubling is on for this run.
		if(!ChooseManager.Gold_Double){
			_doubleGold.SetActive(false);
		}
		_overPage.SetActive(false);
		_showDistance	= 0;
		GameObject alertGO		= GameObject.Find("UI Root/Container/gamePage/alert");
		GameObject alertLabelGO	= GameObject.Find("UI Root/Container/gamePage/alert/Label");
		_alertTween				= alertGO.GetComponent<TweenPosition>();
		_alertContent			= alertLabelGO.GetComponent<UILabel>();
		// The alert slides from 57 units above half the screen height to 52 units below it, e.g. a
		// height of 800 gives y 457 to 348.
		_alertTween.from		= new Vector3(0, Screen.height * 0.5f + 57, 0);
		_alertTween.to			= new Vector3(0, Screen.height * 0.5f - 52, 0);

		_hitPage		= GameObject.Find("UI Root/Container/gamePage/hit");
		_hitPage.SetActive(false);
		_hitTimer		= 0;

		_heartGrid		= GameObject.Find("UI Root/Container/gamePage/hearts/Grid");
		_hearts			= new List<GameObject>();
		// _hearts is empty here, so this builds one heart per current hp, e.g. hpLevel 2 gives hp
		// 3 and three hearts.
		updateHeartShow();

		myAudio		= GetComponent<AudioSource>();

		// This subscribes to a static event; OnDestroy removes the handler so a reloaded scene
		// does not leave calls aimed at this destroyed manager.
		FingerGestures.OnFingerSwipe += OnSwipe;

		QuasatorAdsSDK.hideBanner();

		// A first-time player starts paused behind the tutorial page, and its close button
		// unpauses.
		if(PlayerManager.GameData.isNewPlayer){
			isStop	= true;
			GameObject studyPageGO	= (GameObject)Instantiate(studyPage);
			studyPageGO.transform.parent		= _gamePage.transform;
			studyPageGO.transform.localScale	= new Vector3(1, 1, 1);
			studyPageGO.transform.localPosition	= Vector3.zero;
			
			UIAnchor anchor		= studyPageGO.GetComponent<UIAnchor>();
			anchor.container	= _gamePage;

			GameObject closeBtn	= studyPageGO.transform.FindChild("closeButton").gameObject;
			UIEventListener.Get(closeBtn).onClick	= onCloseStudyPage;
		}
	}
	void buildPlayer(){
		// The player spawns at z -60, behind the start line; level time counts only from z 0.
		Instantiate(players[ChooseManager.Player_ID], new Vector3(0, 0, -60), Quaternion.identity);
	}
	void setPlayer(){
		Player.Instance.hp				= 1 + ChooseManager.Player_Model.hpLevel;
		Player.Instance.magnetPlus		= ChooseManager.Player_Model.magnetLevel;
		Player.Instance.flyPlus			= ChooseManager.Player_Model.flyLevel;
	}
	// Update is called once per frame
	void Update () {
		// After game over only the music check below runs. While paused the early return skips it
		// too, so the track is not restarted during a pause.
		if(isGameOver){

		}else{
			if(isStop){
				return;
			}
			setSecond();
			updateUIData();
			if(Input.GetKey(KeyCode.Escape)){
				onStopButton(null);
			}
		}
		runMusic();
	}
	void OnGUI () {
	}

	/// <summary>
	/// Sets isStop, which also freezes every Item, and swaps the stop button for the resume and
	/// exit buttons.
	/// </summary>
	void onStopButton(GameObject go){
		isStop	= true;
		_stopButton.SetActive(false);
		_goOnButton.SetActive(true);
		_exitButton.SetActive(true);

		//显示中止广告
		QuasatorAdsSDK.showPauseScreen();
	}
	void onExitButton(GameObject go){
		Application.LoadLevel("player");
	}
	void onGoOnButton(GameObject go){
		isStop	= false;
		_stopButton.SetActive(true);
		_goOnButton.SetActive(false);
		_exitButton.SetActive(false);
	}
	void onUpScoreButton(GameObject go){
		CallService.upScore(overScore);
		QuasatorAdsSDK.submitScore(overScore);
	}
	/// <summary>
	/// Reloads this scene and clears gold doubling for later runs.
	/// </summary>
	void onAgainButton(GameObject go){
		Application.LoadLevel(Application.loadedLevel);
		QuasatorAdsSDK.hideBanner();
		ChooseManager.Gold_Double	= false;
	}
	void onBackButton(GameObject go){
		Application.LoadLevel("player");
		QuasatorAdsSDK.hideBanner();
	}
	/// <summary>
	/// Handler for the flash tween's onFinished. UITweener.current is the tween now finishing, so
	/// its own overlay object is destroyed.
	/// </summary>
	void onFlashGameScreenFinished(){
		Destroy(UITweener.current.gameObject);
	}
	/// <summary>
	/// go is the close button, and its parent is the tutorial page instance, which is removed
	/// before play resumes.
	/// </summary>
	void onCloseStudyPage(GameObject go){
		if(go.transform.parent != null){
			Destroy(go.transform.parent.gameObject);
		}
		isStop	= false;
	}
	void updateUIData(){
		// The shown score is score plus rounded distance, e.g. 100 and z 250.4 give 350.
		_scoreLabel.text		= Mathf.RoundToInt(score + Player.Instance.myTransform.position.z).ToString();
		_goldLabel.text			= gold.ToString();
		_magnetLabel.text		= Mathf.FloorToInt(Player.Instance.magnetTimer).ToString();
		// In states other than flying, the label reads 0 instead of stateTimer.
		if(Player.Instance.state == Player.FLY){
			_flyLabel.text	= Mathf.FloorToInt(Player.Instance.stateTimer).ToString();
		}else{
			_flyLabel.text	= "0";
		}
		// The hit overlay counts down only here, so its two seconds stop while paused or after
		// game over.
		if(_hitPage.activeSelf && _hitTimer > 0){
			_hitTimer	-= Time.deltaTime;
			if(_hitTimer <= 0){
				_hitPage.SetActive(false);
			}
		}
		alertRun();
		updateHeartShow();
	}
	/// <summary>
	/// Announces each 500-unit mark of rounded z once: z 999.6 rounds to 1000, shows "1000米" and
	/// replays the tween. At z 0 nothing shows, because _showDistance starts at 0.
	/// </summary>
	void alertRun(){
		_temDis	= Mathf.RoundToInt(Player.Instance.myTransform.position.z);
		if(_temDis % 500 == 0 && _temDis != _showDistance){
			_showDistance		= _temDis;
			_alertContent.text	= _showDistance + "米";
			_alertTween.ResetToBeginning();
			_alertTween.PlayForward();
		}
	}
	/// <summary>
	/// Adds every missing heart in one call but removes only one heart, from the front, per call,
	/// so a larger drop shows over several frames.
	/// </summary>
	void updateHeartShow(){
		if(Player.Instance.hp > _hearts.Count){
			for(int i=Player.Instance.hp - _hearts.Count; i>0; i--){
				GameObject heartGO	= (GameObject)Instantiate(heartPre);
				heartGO.transform.parent		= _heartGrid.transform;
				heartGO.transform.localScale	= new Vector3(1, 1, 1);
				heartGO.transform.localPosition	= Vector3.zero;
				_hearts.Add(heartGO);
			}
		}else if(Player.Instance.hp < _hearts.Count){
			if(_hearts.Count > 0){
				GameObject heartGO	= _hearts[0];
				_hearts.Remove(heartGO);
				Destroy(heartGO);
			}
		}
	}

	/// <summary>
	/// The frame that finds a full second resets the timer to zero without adding its own time.
	/// </summary>
	void setSecond(){
		if(_secondTimer >= 1.0f){
			_secondTimer	= 0;
			setLevel();
		}else{
			_secondTimer	+= Time.deltaTime;
		}
	}
	/// <summary>
	/// _levelTimer counts only seconds spent at z 0 or more. On the tick after it reaches 60 it
	/// resets, raises the level and adds 1 to normal speed, but only while normal speed is below
	/// 20.
	/// </summary>
	void setLevel(){
		if(_levelTimer >= _LevelUpInterval){
			_levelTimer		= 0;
			_level++;
			if(Player.Instance.normalSpeed < 20){
				Player.Instance.normalSpeed++;
			}
			Debug.Log("********关卡难度提升********角色速度:" + Player.Instance.normalSpeed);
		}else{
			if(Player.Instance.myTransform.position.z >= 0){
				_levelTimer++;
			}
		}
	}
	/// <summary>
	/// Restarts the background clip whenever the source is idle, which keeps it playing after it
	/// ends.
	/// </summary>
	void runMusic(){
		if(!myAudio.isPlaying){
			myAudio.clip	= musicSound;
			myAudio.Play();
		}
	}
	/// <summary>
	/// A hit while the overlay timer is still running neither restarts nor extends it.
	/// </summary>
	public void openHitEffect(){
		if(_hitTimer <= 0){
			_hitTimer		= 2;
			_hitPage.SetActive(true);
		}
	}
	public void openFlashGameScreen(){
		GameObject flashGO	= (GameObject)Instantiate(flashGameScreen);
		flashGO.transform.parent		= _gamePage.transform;
		flashGO.transform.localScale	= new Vector3(1, 1, 1);
		flashGO.transform.localPosition	= Vector3.zero;

		UISprite sprite	=	flashGO.GetComponent<UISprite>();
		sprite.width	=	Screen.width;
		sprite.height	=	Screen.height;
		TweenAlpha tweenAlpha	=	flashGO.GetComponent<TweenAlpha>();
		EventDelegate.Add(tweenAlpha.onFinished, onFlashGameScreenFinished);
	}
	/// <summary>
	/// Spawns the step alert under the game page, anchored to it, with str written into its child
	/// Label.
	/// </summary>
	public void openStepAlert(string str){
		GameObject stepAlertGO	= (GameObject)Instantiate(stepAlert);
		stepAlertGO.transform.parent		= _gamePage.transform;
		stepAlertGO.transform.localScale	= new Vector3(1, 1, 1);
		stepAlertGO.transform.localPosition	= Vector3.zero;

		UIAnchor anchor		= stepAlertGO.GetComponent<UIAnchor>();
		anchor.container		= _gamePage;

		Transform labelTran	= stepAlertGO.transform.FindChild("Label");
		UILabel label	= labelTran.GetComponent<UILabel>();
		label.text=str;
	}
	public void openSuccessKillBoss(){
		GameObject successGO	= (GameObject)Instantiate(successKillBoss);
		successGO.transform.parent		= _gamePage.transform;
		successGO.transform.localScale	= new Vector3(1, 1, 1);
		successGO.transform.localPosition	= Vector3.zero;
		
		UIAnchor anchor		= successGO.GetComponent<UIAnchor>();
		anchor.container		= _gamePage;
	}
	public void openFailKillBoss(){
		GameObject failGO	= (GameObject)Instantiate(failKillBoss);
		failGO.transform.parent			= _gamePage.transform;
		failGO.transform.localScale		= new Vector3(1, 1, 1);
		failGO.transform.localPosition	= Vector3.zero;
		
		UIAnchor anchor		= failGO.GetComponent<UIAnchor>();
		anchor.container		= _gamePage;
	}
	/// <summary>
	/// Spawns the boss health UI anchored to the game page; this method keeps no reference to it.
	/// </summary>
	public void openBossHpUI(){
		GameObject bossHpGO	= (GameObject)Instantiate(bossHpUI);
		bossHpGO.transform.parent			= _gamePage.transform;
		bossHpGO.transform.localScale		= new Vector3(1, 1, 1);
		bossHpGO.transform.localPosition	= Vector3.zero;
		
		UIAnchor anchor		= bossHpGO.GetComponent<UIAnchor>();
		anchor.container		= _gamePage;
	}
	/// <summary>
	/// Example: score 100 and z 400.3 make score 500. scorePlus 0.1 gives overScore 550, and gold
	/// 20 with goldPlus 0.5 gives overGold 30, so the labels read "500+50" and "20+10". Each call
	/// adds the distance to score and overGold to the saved gold.
	/// </summary>
	public void setGameOver(){
		score		+=	Mathf.RoundToInt(Player.Instance.myTransform.position.z);
		overScore	= score + Mathf.RoundToInt(Player.Instance.scorePlus * score);
		overGold	= gold + Mathf.RoundToInt(Player.Instance.goldPlus * gold);
		//记录得分和金币
		if(overScore > PlayerManager.GameData.bestScore){
			PlayerManager.GameData.bestScore	= overScore;
		}
		PlayerManager.GameData.gold			+= overGold;
		PlayerManager.GameData.isNewPlayer	= false;
		PlayerManager.saveData();
		
		//显示广告
		QuasatorAdsSDK.showBanner(true);
		
		_gamePage.SetActive(false);
		_overPage.SetActive(true);
		_overScoreLabel.text	= score + "+" + (overScore - score);
		_overGoldLabel.text		= gold + "+" + (overGold - gold);
	}
	/// <summary>
	/// Raises one static Player flag per swipe direction. Nothing here clears the flags, and
	/// directions other than these four are ignored.
	/// </summary>
	void OnSwipe( int index, Vector2 pos, FingerGestures.SwipeDirection dir, float vel)
	{
		Debug.Log("滑动方向:" + dir);
		switch(dir){
			case FingerGestures.SwipeDirection.Up:
				Player.SWIPE_UP		= true;
				break;
			case FingerGestures.SwipeDirection.Down:
				Player.SWIPE_DOWN	= true;
				break;
			case FingerGestures.SwipeDirection.Left:
				Player.SWIPE_LEFT	= true;
				break;
			case FingerGestures.SwipeDirection.Right:
				Player.SWIPE_RIGHT	= true;
				break;
		}
	}
	void OnDestroy()
	{
		Debug.Log("取消侦听");
		FingerGestures.OnFingerSwipe -= OnSwipe;
	}
}
