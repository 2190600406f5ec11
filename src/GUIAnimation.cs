/*
 * Flipbook animation for immediate-mode GUI: each call to run counts a timer down by the frame
 * time, moves ahead one frame per interval, wraps after the last frame, and draws the current
 * texture into rect. Setting frames goes back to frame zero. Setting fps clamps it to 0..60 and
 * restarts the timer, so the first frame holds for one full interval.
 */
using UnityEngine;

public class GUIAnimation
{
    public Rect rect = new Rect();
    public bool isPlaying = true;
    public bool isActive = true;

    Texture[] _frames;
    int _fps = 12;
    float _timer;
    float _interval;

    int _currentFrame;
    int _totalFrames;

    public GUIAnimation(Rect rect, Texture[] frames, int fps){
        this.rect = rect;
        this.frames = frames;
        this.fps = fps;
    }

    public Texture[] frames{
        get{ return _frames; }
        set{
            _frames = value;
            _currentFrame = 0;
            _totalFrames = frames.Length;
        }
    }

    public int fps{
        get{ return _fps; }
        set {
            _fps = value;
            if (_fps < 0) {
                _fps = 0;
            }else if(_fps > 60){
                _fps = 60;
            }
            // At 12 fps the interval is about 0.083 s. At 0 fps the float division gives infinity,
            // so the timer never runs out and the frame stays where it is.
            _interval = 1.0f / _fps;
            _timer = _interval;
        }
    }


    public int currentFrame{
        get{ return _currentFrame; }
    }

    public int totalFrames{
        get { return _totalFrames; }
    }

    public void run(){
        if (isActive) {

            if(isPlaying){
                _timer -= Time.deltaTime;
                if(_timer <= 0){
                    _timer = _interval;
                    _currentFrame ++;
                    // With 4 frames, index 3 goes on to 4, which is past the end, so it goes back
                    // to 0.
                    if(_currentFrame > _totalFrames -1 ){
                        _currentFrame = 0;
                    }
                }
            }

            GUI.DrawTexture(rect,frames[_currentFrame]);
        }

    }

}
