/*
 * Keeps a slider in step with the boss hit points, writing it only when the value changes, and
 * removes itself when no boss exists.
 */
using UnityEngine;

[AddComponentMenu("MyGame/boss/UIBossHp")]
public class UIBossHp : MonoBehaviour {



	private int _hp;

	private UISlider _slider;



	void Start () {

		if( Boss.Instance!=null ){

			this._hp = Boss.Instance.hp;

			this._slider = this.GetComponent<UISlider>();	

		}else{

			Destroy( this.gameObject );

		}

	}

	

	void Update () {

		if( GameManager.Instance.isGameOver || GameManager.Instance.isStop ){ return; }

		this.run();

	}



	private void run(){

		if( Boss.Instance!=null ){

			if( this._hp!=Boss.Instance.hp ){

				this._hp = Boss.Instance.hp;

				// Float division gives the fill, e.g. 12 of 16 is 0.75.
				this._slider.value = this._hp/(float)Boss.MAX_HP;

			}

		}else{

			Destroy( this.gameObject );

		}

	}

}
