/*
 * Shows one legacy-GUI text alert: showAlert sets the text, opacity and timer, Update counts the
 * timer down, and OnGUI draws the text while time remains.
 */
using UnityEngine;

[AddComponentMenu("Game/ui/AlertText")]
public class AlertText : MonoBehaviour {
	public static AlertText	Instance;
	public	GUISkin		mySkin;
	private	float		_lifeTimer;
	private	string		_text;
	public	Rect		rect		= new Rect();
	public	Color		showColor	= Color.red;
	public	float		showTime	= 3.0f;
	void Awake () {
		Instance	= this;
	}
	// Use this for initialization
	void Start () {
		_lifeTimer	= 0;
		_text	= string.Empty;
	}
	void Update () {
		if(_lifeTimer > 0){
			_lifeTimer	-= Time.deltaTime;
			// The text fades over the last second. With showTime 3 it stays fully opaque for two
			// seconds, then alpha drops by elapsed time toward zero.
			if(_lifeTimer < 1.0f){
				showColor.a	-= Time.deltaTime;
			}
		}
	}
	void OnGUI () {
		if(_lifeTimer > 0){
			GUI.skin	= mySkin;
			GUI.color	= showColor;
			GUI.Label(rect, _text);
		}
	}
	public void showAlert(string str){
		_text			= str;
		showColor.a		= 1.0f;
		_lifeTimer		= showTime;
	}
}
