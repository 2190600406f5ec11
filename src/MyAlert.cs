/*
 * Slides a banner texture down from above the screen when the rounded player z position reaches a
 * new multiple of 500, holds it for two seconds, then slides it back up. A caller drives it by
 * calling run() each GUI pass, and the state field picks which step moves the shared rectangle and
 * moves on to the next state.
 */
using UnityEngine;


public class MyAlert
{
  //静态变量
    private const int _OUT=0;
    private const int _WAIT=1;
    private const int _IN=2;
    private const int _NONE=3;
    /// <summary>
    /// Slide speed in pixels per second, multiplied by frame time.
    /// </summary>
    private const float _SPEED=300;
    
    private Texture _back;
    private int _distance;

    private Rect _recBack;
    private Rect _recDistance;
    private float _stateTimer; 

    private int _state;

    private int _temDis; 

//初始化
	public MyAlert (Texture data)
	{
	    _back = data;
         _distance = 0;
        // Centred horizontally and placed one full height above the top edge, so the banner starts
        // hidden.
        _recBack=new Rect((Screen.width-_back.width)*0.5f,-_back.height,_back.width,_back.height);
        _recDistance=new Rect(_recBack.x,0,_recBack.width,32);

        _stateTimer=0;
        state=_NONE;
    }

    public int state{
        get{ return _state;}
        // Values other than the four state constants are ignored and leave the state unchanged.
        set{
            switch(value)
            {
                case _OUT:
                    _state=_OUT;
                    break;
                case _WAIT:
                    _state=_WAIT;
                    break;
                case _IN:
                    _state=_IN;
                    break;
                case _NONE:
                     _state=_NONE;
                    break;

            }
        }
    }
     public void run()
     {
       switch(_state)
       {
            case _OUT:
                setOut();
                break;
            case _WAIT:
                setWait();
                break;
            case _IN:
                setIn();
                break;
            case _NONE:
                setNone();
                break;
        }
     }
      private void setOut()
     {
             // Overshoot past zero is clamped so the banner rests exactly at the top edge before
             // the wait.
             if(_recBack.y>=0)
                {
                    _recBack.y=0;
                    state=_WAIT;
                    _stateTimer=2;

                }
            else
            {
                _recBack.y+=_SPEED*Time.deltaTime;
            }
             showAlert();
     }
      private void setWait()
     {
       if(_stateTimer<=0)
       {
            state=_IN;
        }else{
            _stateTimer-=Time.deltaTime;
           }
        showAlert();
      }
       
      private void setIn()
       {
            if(_recBack.y<=-_recBack.height)
            {
                _recBack.y=-_recBack.height;
                state=_NONE;
            }else
            {
                _recBack.y-=_SPEED*Time.deltaTime;
            }
         showAlert(  );
	  }
      private void setNone()
      {
          // Example: z of 1000.4 rounds to 1000, a multiple of 500 that differs from the last
          // shown distance, so the banner slides out. At start, z near 0 matches the initial 0 and
          // shows nothing.
          _temDis= Mathf.RoundToInt(Player.Instance.myTransform.position.z );
          if((_temDis%500==0)&&(_temDis!=_distance))
          {
            _distance=_temDis;
            state= _OUT;
          }
	  }
      private void showAlert()
      {
        GUI.DrawTexture(_recBack,_back);
        _recDistance.y=_recBack.y+62;
        GUI.Label(_recDistance,_distance+"米");
      }
}
