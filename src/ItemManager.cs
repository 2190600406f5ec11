/*
 * Runs a shop screen that sells a gold-doubling bonus for a fixed 680 gold. Start finds the NGUI
 * widgets by their hierarchy paths and wires the buy, OK and alert buttons through
 * UIEventListener. It hides the alert and draws the UI from ChooseManager.Gold_Double. Buying
 * checks and deducts PlayerManager.GameData.gold, sets the flag, saves and redraws. When gold is
 * short it shows a red alert instead, and the OK button loads the "load" scene.
 */
using UnityEngine;

[AddComponentMenu("MyGame/ItemManager")] // Component menu entry. Only used if the class inherits from MonoBehaviour.
public class ItemManager : MonoBehaviour
{
	private const int _DoubleGoldPrice = 680; // 金币翻倍需要花费680金币

	private UILabel _priceLabel; // 当前价格UI
	private GameObject _correct; // 打钩图片对象
	private GameObject _buyButton; // 购买按钮
	private GameObject _okButton; // 确定按钮（返回）
	private GameObject _alertPage; // 提示框子页面
	private UILabel _alertContent; // 提示内容
	private GameObject _alertButton; // 提示确认按钮
	private AudioSource _myAudio; // 播放音效源
	public AudioClip buttonSound;     // 点击按钮音效
	public AudioClip successSound;    // 成功音效

	// Use this for initialization
	private void Start ()
	{
        // The flag is reset whenever this screen starts, so the bonus must be bought again on each
        // visit.
        ChooseManager.Gold_Double = false;
		GameObject priceLabelObj = GameObject.Find("UI Root/Container/itemBack/itemLog/price");
		_priceLabel = priceLabelObj.GetComponent<UILabel>();
		_correct = GameObject.Find("UI Root/Container/itemBack/itemLog/correct");
		_buyButton = GameObject.Find("UI Root/Container/buyButton");
		UIEventListener.Get(_buyButton).onClick = onBuyButton;
		_okButton = GameObject.Find("UI Root/Container/okButton");
		UIEventListener.Get(_okButton).onClick = onOKButton;
		_alertPage = GameObject.Find("UI Root/Container/alertPage");
		GameObject alertContentObj = GameObject.Find("UI Root/Container/alertPage/content");
		_alertContent = alertContentObj.GetComponent<UILabel>();
		_alertButton = GameObject.Find("UI Root/Container/alertPage/button");
		UIEventListener.Get(_alertButton).onClick = hideAlert;
		// The alert starts hidden; showAlert opens it and its own button closes it through
		// hideAlert.
		_alertPage.SetActive(false);

		updateUIData();

		// Cached after updateUIData because only onBuyButton plays sounds.
		_myAudio = audio;
	}
	
	// Update is called once per frame
	private void Update ()
	{

	}

	// 返回上级界面
	private void onOKButton(GameObject go)
	{
		Application.LoadLevel("load");
	}

	// 金币翻倍
	private void onBuyButton(GameObject go)
	{
		// Having exactly 680 is enough and leaves the player with 0 gold.
		if (PlayerManager.GameData.gold >= _DoubleGoldPrice)
		{
			PlayerManager.GameData.gold -= _DoubleGoldPrice;
			ChooseManager.Gold_Double = true; // 已经买过金币翻倍技能
			PlayerManager.saveData();
			updateUIData();
			_myAudio.PlayOneShot(successSound);
		}
		else
		{
			// NGUI colour markup: [ff0000] turns the text red and [-] restores the previous
			// colour.
			showAlert("[ff0000]"+"金币不足！"+"[-]");
		}
	}

	// 更新UI
	private void updateUIData()
	{
		_priceLabel.text = _DoubleGoldPrice.ToString();
		// Once bought, the checkmark replaces the buy button, so the bonus can't be bought twice
		// on one visit.
		if (ChooseManager.Gold_Double)
		{
			_correct.SetActive(true);
			_buyButton.SetActive(false);
		}
		else
		{
			_correct.SetActive(false);
			_buyButton.SetActive(true);
		}
	}

	// 提示信息
	private void showAlert(string txt)
	{
		_alertPage.SetActive(true);
		_alertContent.text = txt;
	}
	// 隐藏提示信息
	private void hideAlert(GameObject go)
	{
		_alertPage.SetActive(false);
	}
}
