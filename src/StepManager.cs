/*
 * Builds the track ahead of the player as a series of stages, each with a start, run and over
 * method. The _step delegate holds the current stage's dispatcher, and Update calls it every frame
 * unless the game is over or stopped. The shared state field selects start, run or over within
 * that stage. Each over method points _step at the next stage and resets state to start. Building
 * appends a MapBlock 40 units past last_MapBlock and parents a group prefab to it whenever the
 * player comes within BUILD_DISTANCE of the last block.
 */
using UnityEngine;

[AddComponentMenu ("MyGame/StepManager")] 
public class StepManager : MonoBehaviour
{
    /// <summary>
    /// A block is added while the last block's z is less than 60 ahead of the player's z.
    /// </summary>
    public const int BUILD_DISTANCE=60;//开始建造距离
    public const int STEP_START=0;
    public const int STEP_RUN=1;
    public const int STEP_OVER=2;

    /// <summary>
    /// Every build reads this block's position, so it must reference a block before the first
    /// Update; each new block replaces it.
    /// </summary>
    public MapBlock last_MapBlock;
	
    private delegate void StepFunction ();
    private int _state;
    private StepFunction _step;

    private Vector3 _temPos;
    private Transform _temTran;



    //加载过度缓冲路段
    public Transform bufferGroupBlock;

    //第一阶段变量
    private float _stepOneTimer; 
    public MapBlock[] stepOneMapBlock;
    public Transform[] stepOneGroupBlock;

    //第二阶段
    private int _stepTwoNumber;
    public MapBlock[] stepTwoMapBlock;
    public Transform[] stepTwoGroupBlock;
 

    //第三阶段
    private int _stepThreeNumber;
    public Transform skyPort;
    public Transform magnet;
    public MapBlock[] stepThreeMapBlock;
    public Transform[] stepThreeGroupBlock;


    //第四阶段
    private float _stepFourTimer; 
    public MapBlock[] stepFourMapBlock;
    public Transform[] stepFourGroupBlock;

    //第五阶段
    public Transform buildBoss;
    private int _stepFiveNumber;
    public MapBlock[] stepFiveMapBlock;
    public Transform[] stepFiveGroupBlock;


    /// <summary>
    /// Values other than the three step constants are ignored.
    /// </summary>
    public int state
    {
        get{ return _state;}
        set
        {
            switch(value)
            {
                case STEP_START:
                case STEP_RUN:
                case STEP_OVER:
                _state=value;
                break;
            }
        }
    }

    void Start ()
    {
        state=STEP_START;
        _step=stepOne;
    }
    void Update ()
    {
        // While paused, nothing is built and stage timers stop, because they only count down
        // inside the stage methods.
        if((GameManager.Instance.isGameOver)||(GameManager.Instance.isStop))
        {
            return;  
        }
        _step();
    }
    private void buildMapBlock(MapBlock block)
    {
        // Example: a last block at z 120 gives a new block at z 160, which then becomes
        // last_MapBlock so the next build chains from it.
        _temPos=new Vector3(0,0,last_MapBlock.position.z+40);//每个MapBlock长度为40，所以z方向上增加40
        last_MapBlock =(MapBlock)Instantiate (block,_temPos,Quaternion.identity);
        last_MapBlock.position=_temPos;
    }
    private void buildGroupBlock(Transform block)
    {
        // The group lands on whichever block was built last, so call this after buildMapBlock.
        _temTran=(Transform)Instantiate(block,last_MapBlock.position,Quaternion.identity);
        _temTran.parent=last_MapBlock.transform;
    }
//---->阶段一
    private void stepOne()
    {
        switch(state)
        {
            case STEP_START:
            stepOneStart();
            break;
            case STEP_RUN:
            stepOneRun();
            break;
            case STEP_OVER:
            stepOneOver();
            break;
        }
    }
 
    private void stepOneStart()
    {
        Debug.Log("进入第1阶段");
        // Stage one is limited by 50 seconds of unpaused play rather than by a block count.
        _stepOneTimer=50;
        state=STEP_RUN;
    }
   
    private void stepOneRun()
    {
        if(_stepOneTimer>0)
        {
            _stepOneTimer-=Time.deltaTime;
            // At most one block is built per frame, so a fast player closes the gap over several
            // frames.
            if((last_MapBlock.position.z - Player.Instance.myTransform.position.z)<BUILD_DISTANCE)
            {
                // Example with Length 3: values below 0.25 give 0, values from 0.25 to 0.75 give
                // 1, and values above 0.75 give 2, so the end indices are half as likely as the
                // middle ones.
                int index=Mathf.RoundToInt(Random.value*(stepOneMapBlock.Length-1));
                buildMapBlock(stepOneMapBlock[index]);
                int index2=Mathf.RoundToInt(Random.value*(stepOneGroupBlock.Length-1));
                buildGroupBlock(stepOneGroupBlock[index2]);
            }
        }
        else
        {
            state=STEP_OVER;
        }
    }
    private void stepOneOver()
    {
      // Built immediately regardless of the player's distance, with no group attached.
      buildMapBlock(stepOneMapBlock[0]);//建造一段平坦路面，便于上下坡面的衔接
      state=STEP_START;
      _step=stepTwo;
    }
   //阶段一结束->>>
 //---->阶段二
    private void stepTwo() //上坡
    {
        switch (state)
        {
            case STEP_START:
            stepTwoStart();
            break;
            case STEP_RUN:
            stepTwoRun();
            break;
            case STEP_OVER:
            stepTwoOver();
            break;
        }
    }

    private void stepTwoStart()
    {
        Debug.Log("进入第2阶段");
        // The stage ends after four blocks have been built.
        _stepTwoNumber=4;//该上坡路段长度
        state=STEP_RUN;
    }
   
    private void stepTwoRun()
    {
        if(_stepTwoNumber>0)
        {
            if((last_MapBlock.position.z - Player.Instance.myTransform.position.z)<BUILD_DISTANCE)
            {
                int index=Mathf.RoundToInt(Random.value*(stepTwoMapBlock.Length-1));
                buildMapBlock(stepTwoMapBlock[index]);
                int index2=Mathf.RoundToInt(Random.value*(stepTwoGroupBlock.Length-1));
                buildGroupBlock(stepTwoGroupBlock[index2]);
                // The count drops only when a block is actually built, not every frame.
                _stepTwoNumber--;
            }
        }
        else
        {
            state=STEP_OVER;
        }
     }
    private void stepTwoOver()
    {
      // Stage two passes straight to stage three without building anything extra.
      state=STEP_START;
      _step=stepThree;
    }
//阶段二结束->>>>
 //---->阶段三
    private void stepThree()//下坡
    {
        switch (state)
        {
            case STEP_START:
            stepThreeStart();
            break;
            case STEP_RUN:
            stepThreeRun();
            break;
            case STEP_OVER:
            stepThreeOver();
            break;
        }
    }

    private void stepThreeStart()
    {
        Debug.Log("进入第3阶段");
        // Stage three builds ten blocks after placing its start items.
        _stepThreeNumber=10;
        state=STEP_RUN;
        //产生飞行器和磁铁
        Transform temTran=(Transform)Instantiate(skyPort,Vector3.zero,Quaternion.identity);
        // After parenting, the local values are reset so the skyPort takes the block's scale and
        // rotation and sits one block length, 40 local units, past the block's origin.
        temTran.parent=last_MapBlock.transform;
        temTran.localScale=new Vector3(1,1,1);
        temTran.localRotation=Quaternion.identity;
        temTran.localPosition=new Vector3(0,0,40);

        // Created at the prefab's own transform and then overridden by the local values below, so
        // the magnet sits 0.6 up and 38 along, just before the skyPort.
        Transform temTran1=(Transform)Instantiate(magnet);
        temTran1.parent=last_MapBlock.transform;
        temTran1.localScale=new Vector3(1,1,1);
        temTran1.localRotation=Quaternion.identity;
        temTran1.localPosition=new Vector3(0,0.6f,38);
    }
    private void stepThreeRun()
    {
        if(_stepThreeNumber>0)
        {
            if((last_MapBlock.position.z - Player.Instance.myTransform.position.z)<BUILD_DISTANCE)
            {
                int index=Mathf.RoundToInt(Random.value*(stepThreeMapBlock.Length-1));
                buildMapBlock(stepThreeMapBlock[index]);
                int index2=Mathf.RoundToInt(Random.value*(stepThreeGroupBlock.Length-1));
                buildGroupBlock(stepThreeGroupBlock[index2]);
                _stepThreeNumber--;
            }
        }
        else
        {
            state=STEP_OVER;
        }
      }
    private void stepThreeOver()
    {
      // Stage three ends with a second skyPort at the end of its final block, placed the same way
      // as the first.
      Transform temTran=(Transform)Instantiate(skyPort,Vector3.zero,Quaternion.identity);
      temTran.parent=last_MapBlock.transform;
      temTran.localScale=new Vector3(1,1,1);
      temTran.localRotation=Quaternion.identity;
      temTran.localPosition=new Vector3(0,0,40);

      _step=stepFour;
        state=STEP_START;
    }
    
// --------->  阶段四
    private void stepFour()//产生Boss
    {
        switch (state)
        {
            case STEP_START:
                stepFourStart();
                break;
            case STEP_RUN:
                stepFourRun();
                break;
            case STEP_OVER:
                stepFourOver();
                break;
        }
    }
    private void stepFourStart()
    {
        Debug.Log("进入第4阶段");
        // Stage four runs for 60 seconds, and its first map block is built at once.
        _stepFourTimer = 60;
        state = STEP_RUN;
        buildMapBlock(stepFourMapBlock[0]);//建造一段平坦路面，便于接连
    }
    private void stepFourRun()
    {
        if(_stepFourTimer>0)
        {
            _stepFourTimer-=Time.deltaTime;
            if((last_MapBlock.position.z - Player.Instance.myTransform.position.z) < BUILD_DISTANCE)
            {

                int index = Mathf.RoundToInt(Random.value * (stepFourMapBlock.Length - 1));
                buildMapBlock(stepFourMapBlock[index]);
                 int index1 = Mathf.RoundToInt(Random.value * (stepFourGroupBlock.Length-1));//随机产生一种路面动画
                 buildGroupBlock(stepFourGroupBlock[index1]);
            }
        }
        else
        {
            state = STEP_OVER;
        }
        
    }
    private void stepFourOver()
    {
      //产生Boss
      buildMapBlock(stepFourMapBlock[0] );//建造一段平坦路面，便于接连
      // The boss sits at the origin of the block built just above; the next block with the buffer
      // group extends the track past it.
      Transform temTran=(Transform)Instantiate(buildBoss);//在平坦的路面上产生Boss
      temTran.parent=last_MapBlock.transform;
      temTran.localScale=Vector3.one;//Vector.one为1，所以可以用Vector.one替代new Vector3(1,1,1)
      temTran.localRotation=Quaternion.identity;
      temTran.localPosition=Vector3.zero;

      buildMapBlock(stepFourMapBlock[0] );//建造一段平坦路面，便于接连
      buildGroupBlock(bufferGroupBlock);
      // Stage five then waits in its start step until a boss exists.
      _step=stepFive;
      state=STEP_START;
 }
    
// 阶段四结束--> 
//第五个阶段
    private void stepFive()//一定时间内杀死Boss过关
    {
        switch (state)
        {
            case STEP_START:
            stepFiveStart();
            break;
            case STEP_RUN:
            stepFiveRun();
            break;
            case STEP_OVER:
            stepFiveOver();
            break;
        }
    }
    private void stepFiveStart()
    {
        // Until Boss.Instance exists, the state stays STEP_START and this check repeats every
        // frame. Only then are the 22-block budget and the boss HP display set up.
        if (Boss.Instance != null)
        {
            Debug.Log("进入第5阶段");
            _stepFiveNumber = 22;
            state = STEP_RUN;
            GameManager.Instance.openBossHpUI();
        }
    }
    private void stepFiveRun()
    {
        // A missing boss, or one with hp of zero or below, falls to the kill branch.
        if((Boss.Instance!=null)&&(Boss.Instance.hp>0))
        {
            // Each built block uses one of the 22. If they run out before the boss dies, the boss
            // is removed and the failure screens open, so the time limit is measured in distance
            // travelled.
            if(_stepFiveNumber>0)
            {
                if((last_MapBlock.position.z - Player.Instance.myTransform.position.z)<BUILD_DISTANCE)
                {
                    int index=Mathf.RoundToInt(Random.value*(stepFiveMapBlock.Length-1));
                    buildMapBlock(stepFiveMapBlock[index]);
                    int index2=Mathf.RoundToInt(Random.value*(stepFiveGroupBlock.Length-1));
                    buildGroupBlock(stepFiveGroupBlock[index2]);
                    _stepFiveNumber--;
                }
            }
            else
            {
                //过关失败
                state=STEP_OVER;
                Boss.Instance.destroySelf();
                GameManager.Instance.openFlashGameScreen();
                GameManager.Instance.openFailKillBoss();
            }
        }
        else
        {
            //杀死Boss
            if(Boss.Instance!=null)
            {
                // The explosion spawns at the boss position plus its goalPoint offset, before the
                // boss is removed.
                Instantiate(GameManager.Instance.boomParticle,Boss.Instance.myTransform.position+Boss.Instance.goalPoint,Quaternion.identity);
                Boss.Instance.destroySelf();//自爆
            }
            GameManager.Instance.myAudio.PlayOneShot(GameManager.Instance.boomSound);
            state=STEP_OVER;
            // The first stage-three group is added onto the current last block; no new map block
            // is built for it.
            buildGroupBlock(stepThreeGroupBlock[0]);
            // The 6000 bonus is added only once, because state moves to STEP_OVER in the same
            // call.
            GameManager.Instance.score+=6000;
            GameManager.Instance.openSuccessKillBoss();
        }
    }
    private void stepFiveOver()
    {
        // Stage five passes to stage six whether the boss was killed or the block budget ran out.
        _step=stepSix;
        state=STEP_START;
        
    }
//阶段五结束-<<
//进入阶段六
    private void stepSix()
    {
        switch (state)
        {
            case STEP_START:
            stepSixStart();
            break;
            case STEP_RUN:
            stepSixRun();
            break;
            case STEP_OVER:
            stepSixOver();
            break;
        }
    }
    private void stepSixStart()
    {
        Debug.Log("进入第6阶段");
        state=STEP_RUN;
    }
    /// <summary>
    /// Nothing in stage six sets STEP_OVER, so it keeps building from the stage-four arrays with no
    /// timer or count for as long as it runs.
    /// </summary>
    private void stepSixRun()
    {
        if((last_MapBlock.position.z - Player.Instance.myTransform.position.z)<BUILD_DISTANCE)
        {
            int index=Mathf.RoundToInt(Random.value*(stepFourMapBlock.Length-1));
            buildMapBlock(stepFourMapBlock[index]);
            int index2=Mathf.RoundToInt(Random.value*(stepFourGroupBlock.Length-1));
            buildGroupBlock(stepFourGroupBlock[index2]);
        }
    }
    private void stepSixOver()
    {

    }
}
