/*
 * Runs the role selection screen. It loads saved progress into the static GameData once, binds
 * labels and buttons found by their paths in the UI hierarchy, and lets the player cycle through
 * the preview roles plus one extra locked placeholder slot. Buying a role or raising one of its
 * three skills spends gold, writes everything back through CallData and refreshes the labels. The
 * selected index is static, so it survives scene loads, and the start button passes it and the
 * matching role data on before loading the next scene.
 */
using UnityEngine;




[AddComponentMenu("MyGame/PlayerManager")]

public class PlayerManager : MonoBehaviour {



	/// <summary>
	/// Shared save state for all scenes; null until readData runs, which Start triggers only on
	/// first use.
	/// </summary>
	public static PlayerData GameData = null;	



	/// <summary>
	/// Index of the shown slot, from 0 to showRoles.Length; the last value is the placeholder slot
	/// with no role.
	/// </summary>
	private static int _CurrentID;



	/// <summary>
	/// Preview instance made by changeRole; its price is what onBuyButton charges.
	/// </summary>
	private ShowRole _currentShowRole;



	/// <summary>
	/// Preview prefabs in slot order; each index also selects the same entry in GameData.roles,
	/// which holds four.
	/// </summary>
	public ShowRole[] showRoles;



	//标签

	private UILabel goldLabel;

	private UILabel bestScoreLabel;

	private UILabel nameLabel;

	private UILabel hpLevel;

	private UILabel magnetLevel;

	private UILabel flyLevel;

	private UILabel hpPrice;

	private UILabel magnetPrice;

	private UILabel flyPrice;

	private UILabel roleInfo;

	private UILabel rolePrice;



	//按钮

	private GameObject lockRole;

	private GameObject moreRole;

	private GameObject topButton;

	private GameObject leftButton;

	private GameObject rightButton;

	private GameObject hpButton;

	private GameObject magnetButton;

	private GameObject flyButton;

	private GameObject startButton;

	private GameObject buyButton;

	private GameObject backButton;



	//点点

	public UISprite pointPre;

	/// <summary>
	/// One indicator per slot, the placeholder included, so it has showRoles.Length+1 entries.
	/// </summary>
	private UISprite[] _points;



	//提示

	private GameObject alertPage;

	private GameObject alertContent;

	private GameObject alertButton;



	//特效

	public Transform changeParticle;



	//音效

	private AudioSource _myAudio;

	public AudioClip musicSound;

	public AudioClip changeSound;

	public AudioClip buttonSound;

	public AudioClip successSound;





	void Start () {

		// Loading happens before any label below reads GameData.
		if( PlayerManager.GameData==null ){

			readData();

		}



		//各属性

		GameObject goldObj = GameObject.Find("UI Root/Container/gold/Label");

		goldLabel = goldObj.GetComponent<UILabel>();

		goldLabel.text = PlayerManager.GameData.gold.ToString();



		GameObject bestScoreObj = GameObject.Find("UI Root/Container/bestScore/Label");

		bestScoreLabel = bestScoreObj.GetComponent<UILabel>();

		bestScoreLabel.text = PlayerManager.GameData.bestScore.ToString();



		GameObject nameLabelObj = GameObject.Find("UI Root/Container/name/Label");

		nameLabel = nameLabelObj.GetComponent<UILabel>();



		GameObject hpLevelObj = GameObject.Find("UI Root/Container/roleSkill/hpLevel");

		hpLevel = hpLevelObj.GetComponent<UILabel>();



		GameObject magnetLevelObj = GameObject.Find("UI Root/Container/roleSkill/magnetLevel");

		magnetLevel = magnetLevelObj.GetComponent<UILabel>();



		GameObject flyLevelObj = GameObject.Find("UI Root/Container/roleSkill/flyLevel");

		flyLevel = flyLevelObj.GetComponent<UILabel>();



		GameObject hpPriceObj = GameObject.Find("UI Root/Container/roleSkill/hpPrice");

		hpPrice = hpPriceObj.GetComponent<UILabel>();



		GameObject magnetPriceObj = GameObject.Find("UI Root/Container/roleSkill/magnetPrice");

		magnetPrice = magnetPriceObj.GetComponent<UILabel>();



		GameObject flyPriceObj = GameObject.Find("UI Root/Container/roleSkill/flyPrice");

		flyPrice = flyPriceObj.GetComponent<UILabel>();



		GameObject roleInfoObj = GameObject.Find("UI Root/Container/roleSkill/info");

		roleInfo = roleInfoObj.GetComponent<UILabel>();



		GameObject rolePriceObj = GameObject.Find("UI Root/Container/rolePrice");

		rolePrice = rolePriceObj.GetComponent<UILabel>();



		lockRole = GameObject.Find("UI Root/Container/lock");



		moreRole = GameObject.Find("UI Root/Container/moreRole");



		//各按钮

		topButton = GameObject.Find("UI Root/Container/topButton");

		UIEventListener.Get(topButton).onClick = onTopButton;



		leftButton = GameObject.Find("UI Root/Container/leftButton");

		UIEventListener.Get(leftButton).onClick = onLeftButton;



		rightButton = GameObject.Find("UI Root/Container/rightButton");

		UIEventListener.Get(rightButton).onClick = onRightButton;



		backButton = GameObject.Find("UI Root/Container/backButton");

		UIEventListener.Get(backButton).onClick = onBackButton;



		hpButton = GameObject.Find("UI Root/Container/roleSkill/hpButton");

		UIEventListener.Get(hpButton).onClick = upHp;



		magnetButton = GameObject.Find("UI Root/Container/roleSkill/magnetButton");

		UIEventListener.Get(magnetButton).onClick = upMagnet;



		flyButton = GameObject.Find("UI Root/Container/roleSkill/flyButton");

		UIEventListener.Get(flyButton).onClick = upFly;



		startButton = GameObject.Find("UI Root/Container/startButton");

		UIEventListener.Get(startButton).onClick = onStartButton;



		buyButton = GameObject.Find("UI Root/Container/buyButton");

		UIEventListener.Get(buyButton).onClick = onBuyButton;



		//提示

		alertPage = GameObject.Find("UI Root/Container/alertPage");

		alertContent = GameObject.Find("UI Root/Container/alertPage/content");

		alertButton = GameObject.Find("UI Root/Container/alertPage/button");

		UIEventListener.Get(alertButton).onClick = onAlertButton;

		alertPage.SetActive(false);



		//创建点

		_points = new UISprite[showRoles.Length+1];

		GameObject parentObj = GameObject.Find("UI Root/Container/points");

		float parentX = -(_points.Length*28)*0.5f;

		for( int i=0; i<_points.Length; i++ ){

			_points[i] = (UISprite)Instantiate(pointPre);

			_points[i].transform.parent =parentObj.transform;

			_points[i].name = "point"+i;

			_points[i].transform.localScale = new Vector3(1, 1, 1);

			_points[i].transform.localPosition = new Vector3(28*i+parentX, 0, 0);

		}

		updatePoints();



		//音效

		_myAudio = audio; 

		// Called only after _myAudio is set, since changeRole plays a sound and refreshes every
		// label found above.
		changeRole();



		SsjjAdsSDK.queryPoints();

		SsjjAdsSDK.hideBanner();

	}

	

	void Update () {

		// Loops the background music by restarting it whenever the source is idle.
		if( !_myAudio.isPlaying ){

			_myAudio.clip = musicSound;

			_myAudio.Play();

		}



		if( Input.GetKey(KeyCode.Escape) ){

			Application.LoadLevel("start");

		}

	}



	void OnGUI(){

	}



	/**

	 * 

	 * all button function

	 * 

	 * **/

	private void onTopButton(GameObject go){

		SsjjAdsSDK.showBoard();

	}

	

	private void onLeftButton(GameObject go){

		// Stepping left from slot 0 wraps to the placeholder slot, e.g. with four roles, 0 wraps
		// to 4.
		_CurrentID--;

		if( _CurrentID<0 ){

			_CurrentID = showRoles.Length;

		}

		changeRole();

		updatePoints();

	}



	private void onRightButton(GameObject go){

		// Stepping right past the placeholder wraps back to the first role.
		_CurrentID++;

		if( _CurrentID>showRoles.Length ){

			_CurrentID = 0 ;

		}

		changeRole();

		updatePoints();

	}



	private void onStartButton(GameObject go){

		// Only reachable for an unlocked role, since updateUIData hides this button otherwise.
		ChooseManager.Player_ID = _CurrentID;

		ChooseManager.Player_Model = GameData.roles[_CurrentID];

		Application.LoadLevel("item");

	}



	private void onBuyButton(GameObject go){

		// Charges the preview's price; on success the role is unlocked and saved, and the lock
		// view is swapped for the skill buttons.
		if( GameData.gold>=_currentShowRole.price ){

			GameData.gold-=_currentShowRole.price;

			GameData.roles[_CurrentID].isOpen = true;

			saveData();

			updateUIData();

			_myAudio.PlayOneShot(successSound);

		}else{

			showAlert("[ff0000]金币不足！[-]");

			_myAudio.PlayOneShot(buttonSound);

		}

	}



	private void onBackButton(GameObject go){

		Application.LoadLevel("start");

	}



	private void onAlertButton(GameObject go){

		alertPage.SetActive(false);

	}



	private int getUpSkillPrice(int level){

		// Cubic in the current level: 0 costs 200, 1 costs 2000, 2 costs 14600; level 3 is the
		// cap, so its 48800 only ever appears as a label.
		return 200+level*level*level*1800;

	}



	private void upHp(GameObject go){

		// The cap of 3 is checked before gold, so a full skill reports full even when gold is
		// short; the price is taken at the level before the increment.
		if( GameData.roles[_CurrentID].hpLevel<3 ){

			if( GameData.gold >= getUpSkillPrice(GameData.roles[_CurrentID].hpLevel) ){

				GameData.gold -= getUpSkillPrice(GameData.roles[_CurrentID].hpLevel);

				GameData.roles[_CurrentID].hpLevel++;

				saveData();

				updateUIData();

			}else{

				showAlert("[ff0000]金币不足！[-]");

			}

		}else{

			showAlert("[ff0000]等级已满！[-]");

		}

	}



	private void upMagnet(GameObject go){

		// Same cap, price and save sequence as upHp, applied to the magnet level.
		if( GameData.roles[_CurrentID].magnetLevel<3 ){

			if( GameData.gold >= getUpSkillPrice(GameData.roles[_CurrentID].magnetLevel) ){

				GameData.gold -= getUpSkillPrice(GameData.roles[_CurrentID].magnetLevel);

				GameData.roles[_CurrentID].magnetLevel++;

				saveData();

				updateUIData();

			}else{

				showAlert("[ff0000]金币不足！[-]");

			}

		}else{

			showAlert("[ff0000]等级已满！[-]");

		}

	}

	

	private void upFly(GameObject go){

		// Same cap, price and save sequence as upHp, applied to the fly level.
		if( GameData.roles[_CurrentID].flyLevel<3 ){

			if( GameData.gold >= getUpSkillPrice(GameData.roles[_CurrentID].flyLevel) ){

				GameData.gold -= getUpSkillPrice(GameData.roles[_CurrentID].flyLevel);

				GameData.roles[_CurrentID].flyLevel++;

				saveData();

				updateUIData();

			}else{

				showAlert("[ff0000]金币不足！[-]");

			}

		}else{

			showAlert("[ff0000]等级已满！[-]");

		}

	}



	private void showAlert(string txt){

		// Reuses the single alert page; a new message replaces the old text, and onAlertButton
		// hides it.
		alertPage.SetActive(true);

		UILabel alertLbl = alertContent.GetComponent<UILabel>();

		alertLbl.text = txt;

	}



	/**

	 * 

	 * 角色相关操作

	 * 

	 * **/

	private void changeRole(){

		// The previous preview is removed before a new one is made; the placeholder slot creates
		// none.
		if(_currentShowRole!=null ){

			Destroy(_currentShowRole.gameObject);

		}

		if( _CurrentID>=0 && _CurrentID<showRoles.Length ){

			_currentShowRole = Instantiate(showRoles[_CurrentID], Vector3.zero, Quaternion.identity ) as ShowRole;

			Instantiate( changeParticle, Vector3.zero, Quaternion.identity );

			_myAudio.PlayOneShot(changeSound);

		}

		// Runs for every slot, so the labels also switch to the placeholder texts.
		updateUIData();

	}



	private void updateUIData(){

		goldLabel.text = GameData.gold.ToString();

		bestScoreLabel.text = GameData.bestScore.ToString();

		// For a real role, the lock flag chooses between the skill and start buttons on one side
		// and the lock, price and buy button on the other.
		if( _CurrentID>=0 && _CurrentID<showRoles.Length ){

			moreRole.SetActive(false);

			if( GameData.roles[_CurrentID].isOpen ){

				lockRole.SetActive(false);

				hpButton.SetActive(true);

				magnetButton.SetActive(true);

				flyButton.SetActive(true);

				rolePrice.gameObject.SetActive(false);

				startButton.SetActive(true);

				buyButton.SetActive(false);

			}else{

				lockRole.SetActive(true);

				hpButton.SetActive(false);

				magnetButton.SetActive(false);

				flyButton.SetActive(false);

				rolePrice.gameObject.SetActive(true);

				startButton.SetActive(false);

				buyButton.SetActive(true);

			}

			nameLabel.text = showRoles[_CurrentID].nick;

			// Levels read as a fraction of the cap, e.g. (2/3).
			hpLevel.text = "("+GameData.roles[_CurrentID].hpLevel+"/3)";

			magnetLevel.text = "("+GameData.roles[_CurrentID].magnetLevel+"/3)";

			flyLevel.text = "("+GameData.roles[_CurrentID].flyLevel+"/3)";

			hpPrice.text = getUpSkillPrice(GameData.roles[_CurrentID].hpLevel).ToString();

			magnetPrice.text = getUpSkillPrice(GameData.roles[_CurrentID].magnetLevel).ToString();

			flyPrice.text = getUpSkillPrice(GameData.roles[_CurrentID].flyLevel).ToString();

			roleInfo.text = showRoles[_CurrentID].info;

			rolePrice.text = "金币:"+showRoles[_CurrentID].price;

		}else{ 

			// Placeholder slot: fixed texts and no action buttons, with only the price label left
			// visible.
			moreRole.SetActive(true);

			lockRole.SetActive(false);

			nameLabel.text = "神秘·奥特曼";

			hpLevel.text = "(0/3)";

			magnetLevel.text = "(0/3)";

			flyLevel.text = "(0/3)";

			hpPrice.text = "???";

			magnetPrice.text = "???";

			flyPrice.text = "???";

			roleInfo.text = "未知";

			rolePrice.gameObject.SetActive(true);

			rolePrice.text = "金币:???";



			hpButton.SetActive(false);

			magnetButton.SetActive(false);

			flyButton.SetActive(false);

			startButton.SetActive(false);

			buyButton.SetActive(false);

		}

	}



	private void updatePoints(){

		for( int i=0; i<_points.Length; i++ ){

			// Only the dot at _CurrentID turns green; every other dot is reset to white each time.
			if( i==_CurrentID ){

				_points[i].spriteName = "pointGreen";

			}else{

				_points[i].spriteName = "pointWhite";

			}

		}

	}



	private void plusGold(){

		GameData.gold += 1000;

	}



	private void resetData(){

		GameData = new PlayerData();

		saveData();

	}



	/// <summary>
	/// Handles the ad SDK's points reply. A negative delta is credited as gold and saved, and a
	/// positive one only shows a notice. With no change, any remaining points are requested to be
	/// spent.
	/// </summary>
	private void onPointsChange(string msg){

		//{"success": "1", "validPoints": "1", "remainPoints": "1", "deltaPoints": -1}

		LitJson.JsonData json = LitJson.JsonMapper.ToObject( msg );

		// deltaPoints is read as a JSON number, while remainPoints is parsed from its text, so it
		// may arrive quoted as in the sample above.
		int deltaPoints = (int)json["deltaPoints"];

		int remainPoints = int.Parse(json["remainPoints"].ToString());

		if( deltaPoints>0 ){

			showAlert("奖励金币："+deltaPoints);

		}else if( deltaPoints<0 ){

			// e.g. a delta of -50 adds 50 gold.
			GameData.gold += Mathf.Abs(deltaPoints);

			saveData();

			showAlert("[0096ff](∩_∩)推荐奖励([-][ff0000]"+Mathf.Abs(deltaPoints)+"[-][0096ff]个金币)已存入！[-]");

			updateUIData();

		}else if( remainPoints>0 ){

			SsjjAdsSDK.spendPoints(remainPoints);

		}

	}



	public static void readData(){

		// CallData is filled first; its fields are then copied into GameData.
		CallData.readData();



		// An existing GameData is updated in place rather than replaced.
		if( GameData == null ){

			GameData = new PlayerData();

		}



		GameData.gold = CallData.Gold;

		GameData.bestScore = CallData.Best_Score;

		GameData.isNewPlayer = CallData.IsNewPlayer;



		// Role slots 0 to 3 map to fixed CallData fields, matching the four entries PlayerData
		// always creates.
		GameData.roles[0].isOpen = CallData.DaiNa_IsOpen;

		GameData.roles[0].hpLevel = CallData.DaiNa_HpLevel;

		GameData.roles[0].magnetLevel = CallData.DaiNa_MagnetLevel;

		GameData.roles[0].flyLevel = CallData.DaiNa_FlyLevel;



		GameData.roles[1].isOpen = CallData.XiKaLi_IsOpen;

		GameData.roles[1].hpLevel = CallData.XiKaLi_HpLevel;

		GameData.roles[1].magnetLevel = CallData.XiKaLi_MagnetLevel;

		GameData.roles[1].flyLevel = CallData.XiKaLi_FlyLevel;



		GameData.roles[2].isOpen = CallData.DiJia_IsOpen;

		GameData.roles[2].hpLevel = CallData.DiJia_HpLevel;

		GameData.roles[2].magnetLevel = CallData.DiJia_MagnetLevel;

		GameData.roles[2].flyLevel = CallData.DiJia_FlyLevel;



		GameData.roles[3].isOpen = CallData.AGuRu_IsOpen;

		GameData.roles[3].hpLevel = CallData.AGuRu_HpLevel;

		GameData.roles[3].magnetLevel = CallData.AGuRu_MagnetLevel;

		GameData.roles[3].flyLevel = CallData.AGuRu_FlyLevel;

	}



	public static void saveData(){

		// Nothing is written before data has been loaded or created.
		if( GameData==null ){ return; }

		CallData.Gold = GameData.gold;

		CallData.Best_Score = GameData.bestScore;

		CallData.IsNewPlayer = GameData.isNewPlayer;



		CallData.DaiNa_IsOpen = GameData.roles[0].isOpen;

		CallData.DaiNa_HpLevel = GameData.roles[0].hpLevel;

		CallData.DaiNa_MagnetLevel = GameData.roles[0].magnetLevel;

		CallData.DaiNa_FlyLevel = GameData.roles[0].flyLevel;



		CallData.XiKaLi_IsOpen = GameData.roles[1].isOpen;

		CallData.XiKaLi_HpLevel = GameData.roles[1].hpLevel;

		CallData.XiKaLi_MagnetLevel = GameData.roles[1].magnetLevel;

		CallData.XiKaLi_FlyLevel = GameData.roles[1].flyLevel;



		CallData.DiJia_IsOpen = GameData.roles[2].isOpen;

		CallData.DiJia_HpLevel = GameData.roles[2].hpLevel;

		CallData.DiJia_MagnetLevel = GameData.roles[2].magnetLevel;

		CallData.DiJia_FlyLevel = GameData.roles[2].flyLevel;



		CallData.AGuRu_IsOpen = GameData.roles[3].isOpen;

		CallData.AGuRu_HpLevel = GameData.roles[3].hpLevel;

		CallData.AGuRu_MagnetLevel = GameData.roles[3].magnetLevel;

		CallData.AGuRu_FlyLevel = GameData.roles[3].flyLevel;

		

		// Every field is copied before the single CallData.saveData call, so each save carries a
		// full snapshot.
		CallData.saveData();

	}



}

/// <summary>
/// In-memory form of the save: gold, best score, a new-player flag and four role models.
/// </summary>
public class PlayerData{



	public PlayerData(){

		this.gold = 0;

		this.bestScore = 0;

		// Always four roles, each a fresh PlayerModel, so role indices 0 to 3 are valid from
		// construction.
		roles = new PlayerModel[4];

		for( int i=0; i<roles.Length; i++ ){

			roles[i] = new PlayerModel();

		}

	}



	public int gold{ get; set;}



	public int bestScore{ get; set;}



	public bool isNewPlayer{ get; set; }

	

	public PlayerModel[] roles{ get; set;	}

}
