/*
 * Draws a legacy-GUI minimap: a background texture at x, y and an icon for each assigned player
 * Transform. Each icon is placed by mapping world x and z inside limit onto the background. Icon
 * rectangles are recomputed only when the tracked position changes.
 */
using UnityEngine;

[AddComponentMenu("Game/ui/MiniMap")]
public class MiniMap : MonoBehaviour {
	public	Texture		background;
	public	Texture		onePlayerICO;
	public	Texture		twoPlayerICO;
	public	float		x;
	public	float		y;
	public	Transform	onePlayer;
	public	Transform	twoPlayer;

	private	Rect		_recBack;
	private	Rect		_recOnePlayer;
	private	Rect		_recTwoPlayer;
	private	Vector3		_onePos;
	private	Vector3		_twoPos;
	public	Rect		limit = new Rect();
	void Start () {
		_recBack			= new Rect(x, y, background.width,		background.height);
		_recOnePlayer		= new Rect(x, y, onePlayerICO.width,	onePlayerICO.height);
		_recTwoPlayer		= new Rect(x, y, twoPlayerICO.width,	twoPlayerICO.height);
		_onePos				= _twoPos = Vector3.zero;
	}
	void Update () {
	}
	void OnGUI () {
		GUI.DrawTexture(_recBack, background);
		if(onePlayer != null){
			if(_onePos != onePlayer.position){
				_onePos		= onePlayer.position;
				
				// World x scales from limit to the background width, and z scales from limit to
				// its height. y is then flipped because GUI y grows downward, and the icon is
				// centred. For example, with limit x -10 and width 20 and a background 100 wide, a
				// player at x 0 gives 50, then x minus half the icon width is added.
				_recOnePlayer.x	=	(onePlayer.position.x - limit.x) / limit.width * _recBack.width;
				_recOnePlayer.y	=	(onePlayer.position.z - limit.y) / limit.height * _recBack.height;
				_recOnePlayer.x	+=	x	-	_recOnePlayer.width * 0.5f;
				_recOnePlayer.y	=	_recBack.height - _recOnePlayer.y;
				_recOnePlayer.y	+=	y	-	_recOnePlayer.height * 0.5f;
			}
			GUI.DrawTexture(_recOnePlayer, onePlayerICO);
		}
		if(twoPlayer != null){
			if(_twoPos != twoPlayer.position){
				_twoPos		= twoPlayer.position;
				
				_recTwoPlayer.x	=	(twoPlayer.position.x - limit.x) / limit.width * _recBack.width;
				_recTwoPlayer.y	=	(twoPlayer.position.z - limit.y) / limit.height * _recBack.height;
				_recTwoPlayer.x	+=	x	-	_recTwoPlayer.width * 0.5f;
				_recTwoPlayer.y	=	_recBack.height - _recTwoPlayer.y;
				_recTwoPlayer.y	+=	y	-	_recTwoPlayer.height * 0.5f;
			}
			GUI.DrawTexture(_recTwoPlayer, twoPlayerICO);
		}
	}
}
