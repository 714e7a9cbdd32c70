/*
 * Runs the hero each frame while the game state is START. It moves the hero forward at heroSpeed
 * and slides it toward a target lane X during a lane change. It keeps the camera 7 units behind
 * and the Canvas just in front of the camera, and locks the hamper straight ahead as currentProp.
 * Trigger exits on tagged marker objects stream the level: road and marker objects are pushed
 * forward, the pools refill obstacles ahead, and guide markers read rows of GameManager.level.Data
 * to show level banners, force lanes or pause into TEACH. Collisions cost HP or recycle the
 * obstacle under a shield. The statics Instance, step and currentProp are read by other classes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoveListener : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; ObjectsPools.UpdataProp calls ScopeTarget through it, so a MoveListener must
    /// be awake before pools refill.
    /// </summary>
    public static MoveListener Instance;
    /// <summary>
    /// 英雄自动移动速度
    /// </summary>
    public float heroSpeed = 20;
    //定义一个位置到X坐标的转换
    private float[] heroXs = new float[] { -2.5f , 0f , 2.5f};
    /// <summary>
    /// 英雄所在位置
    /// </summary>
    public HeroPos OnLine = HeroPos.Middle;
    /// <summary>
    /// 英雄目标X坐标
    /// </summary>
    private float heroX;
    /// <summary>
    /// 英雄当前移动状态
    /// </summary>
    public HeroState MoveState;

    /// <summary>
    /// Index of the next row of GameManager.level.Data that a guide marker reads; it advances once
    /// per guide marker passed.
    /// </summary>
    public static int step;
    /// <summary>
    /// The locked obstacle ahead; LightningLock follows it. Any collision clears it, and LockTarget
    /// looks for a new one only while it is null.
    /// </summary>
    public static GameObject currentProp;
    public bool isChangeLane;

    public GameObject objUpdate;

    public GameObject changeLane;

    public GameObject _road;
    /// <summary>
    /// Ensures the next level's data is loaded only once; it is reset when a guide marker advances
    /// currentLevel.
    /// </summary>
    bool isloadlevel;
    public Transform tips;
    GameObject ca;

    private void Awake()
    {
        Instance = this;
        // Reads Hero.hero, so the Hero must be assigned before this Awake runs, and the hero needs
        // a child named "tips".
        tips = Hero.hero.transform.Find("tips");
        ca= GameObject.Find("Canvas");
    }

    public void Update()
    {
        if (GameManager.gameStante == GameStante.START)
        {
            //没有选中关卡道具并且上下方向没有被堵住的情况下进行寻找道具
            if (MoveState == HeroState.Forward || MoveState==HeroState.SpeedUP)
            {
                if (currentProp == null)
                {
                    LockTarget();
                }
            }

            //切换道路状态

            if (isChangeLane)
            {
                // Y is forced to 0. Example: heroSpeed 20 and deltaTime 0.02 gives 0.4 per frame,
                // so 0 to 2.5 takes 7 frames. MoveTowards returns heroX exactly on the last step,
                // which lets the equality test below succeed.
                transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, heroX, heroSpeed * Time.deltaTime), 0, transform.position.z);
                //如果到达目标位置，切换状态
                if (transform.position.x == heroX)
                {
                    //动画状态复位为前进
                    Hero.animator.SetBool(MoveState.ToString(), false);
                    // A finished move sets OnLine to the lane it reached.
                    OnLine = (HeroPos)Array.IndexOf(heroXs, heroX);
                    isChangeLane = false;

                    tips.gameObject.SetActive(false);
                    //当前角色的位置信息
                    MoveState = HeroState.Forward;
                }
            }

            // Forward motion runs every START frame, also during a lane change, so the slide is
            // diagonal.
            transform.Translate(Vector3.forward*heroSpeed*Time.deltaTime,Space.World);

            // Only the camera's Z follows the hero; its X and Y stay where they were.
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.position.z - 7);

            // The Canvas is centred at X 0 at camera height, 0.93 units ahead of the camera.
            ca.transform.position = new Vector3(0, Camera.main.transform.position.y, Camera.main.transform.position.z+0.93f);
        }
    }

    /// <summary>
    /// 优先选择低处的道具，高处的在后面选择
    /// </summary>
    private void LockTarget()
    {
        RaycastHit l, r;
        // Two parallel linecasts run 0.2 to the left and right of the hero, 0.2 up and 20 units
        // forward against the hamper layer. A target is locked only when both first hits are the
        // same object, so an obstacle covering just one side of the hero is not locked.
        if (Physics.Linecast(transform.localPosition + new Vector3(-0.2f, 0.2f, 0), transform.localPosition + new Vector3(-0.2f, 0.2f, 20), out l, LayerMask.GetMask("hamper"))
          && Physics.Linecast(transform.localPosition + new Vector3(0.2f, 0.2f, 0), transform.localPosition + new Vector3(0.2f, 0.2f, 20), out r, LayerMask.GetMask("hamper")))
            if (l.collider != null && r.collider != null)
                if (l.collider.gameObject == r.collider.gameObject)
                    currentProp = l.collider.gameObject;
    }

    /// <summary>
    /// 设置换道
    /// </summary>
    /// <param name="OnLine">当前处于的位置左中右</param>
    private void ChangeLane(HeroPos OnLine)
    {
        // Requests for the current lane are ignored. Requests made while MoveState is not Forward
        // (mid-slide or SpeedUP) are dropped, not queued.
        if (this.OnLine == OnLine)
        {
            Debug.Log("已在当前列");
            return;
        }
        else
        {
            if (MoveState == HeroState.Forward)
            {
                switch (this.OnLine)
                {
                    case HeroPos.Middle:
                        // From an edge lane only one direction exists, so going Left to Right sets
                        // Right and heroX slides across both lanes in one move.
                        MoveState = OnLine == HeroPos.Left ? HeroState.Left : HeroState.Right;                //判断左边还是右边，并且切换状态
                        break;
                    case HeroPos.Left:
                        MoveState = HeroState.Right;
                        break;
                    case HeroPos.Right:
                        MoveState = HeroState.Left;
                        break;
                }
                // The animator parameter name is the enum name from ToString, so the animator
                // needs bool parameters named after each HeroState used; Update clears it when the
                // lane is reached.
                Hero.animator.SetBool(MoveState.ToString(), true);
                heroX = heroXs[(int)OnLine];
                //传递当前数据
                tips.gameObject.SetActive(true);
                isChangeLane = true;                                                          //通知开始动作了
            }
        }
    }

    /// <summary>
    /// 切换下一道路状态
    /// </summary>
    void ChangeStante( )
    {
        // A single roll decides the outcome. 40 to 69 does nothing; 70 to 99 raises speed by 0.5
        // while below 30, reaching 30 after 20 such rolls from 20. 0 to 19 and 20 to 39 pick a
        // lane. If the chosen lane equals the current one, Middle is used instead. Example: a roll
        // of 12 on Middle gives Right, and on Right it gives Middle.
        HeroPos onLine = HeroPos.Middle;
        int probability = UnityEngine.Random.Range(0 , 100);                                      //产生0-100随机数
        if (GameManager.HamperPools.probability(40,70,probability))
        {
            return;
        }
        if (GameManager.HamperPools.probability(70,100,probability))
        {
            if (heroSpeed < 30)
            {
                heroSpeed += 0.5f;
            }
            return;
        }
        if (GameManager.HamperPools.probability(0,20,probability))                                //英雄当前在左边并且0<=概率<20 换到中间，否则换到右边
        {
            onLine = (OnLine == HeroPos.Left ? HeroPos.Middle : HeroPos.Right);
        }
        if (GameManager.HamperPools.probability(20,40,probability))                                //英雄当前在右边并且20<=概率<40 换到中间，否则换到左边
        {
            onLine = (OnLine == HeroPos.Right ? HeroPos.Middle : HeroPos.Left);
        }
        if (OnLine == onLine)
        {
            onLine = HeroPos.Middle;
        }
        ChangeLane(onLine);
    }

    /// <summary>
    /// 碰撞产生的效果
    /// </summary>
    public void OnCollisionEnter(Collision collision)
    {
        // Only the hamper tag does damage or recycling, but currentProp is cleared after a
        // collision of any tag.
        if (collision.gameObject.tag == "hamper")
        {
            if (!Hero.Defend)
            {
                Hero.HP--;
                // Reaching exactly 0 HP ends the game. StopAllCoroutines stops coroutines this
                // component started, such as LightningBlast and the damage coroutines.
                if (Hero.HP == 0)
                {
                    Hero.animator.SetBool("Lose", true);
                    Hero.animator.SetBool("Run", false);
                    GameManager.PlayVoice("遗憾2");
                    GameManager.GameOver();
                    this.StopAllCoroutines();
                    return;
                }
                StartCoroutine(Hero.hero.Mamage(collision.gameObject.name));
                // Disabling the collider before the destroy coroutine runs keeps the same obstacle
                // from triggering a second collision.
                collision.collider.enabled = false;
                StartCoroutine(Hero.hero.DestroyObstacle(collision.transform.GetComponent<MeshRenderer>()));
            }
            else
            {
                Hamper hamper = collision.collider.GetComponent<Hamper>();
                // With a shield up, no HP is lost; the hamper's own recycle routine removes it at
                // once. The obstacle needs a Hamper component here.
                StartCoroutine(hamper.AutoRecycle(0));
            }
        }
        currentProp = null;
    }
    public void OnTriggerEnter(Collider other)
    {
        switch (other.gameObject.tag)
        {
            //吃金币
            case "star":
                Hero.Gold++;
                GameManager.PlayVoice("ding");
                break;
            //闪电
            case "lightning":
                StartCoroutine(LightningBlast());
                break;
            //血包
            case "medipack":
                // Adds 3 HP capped at 5; for example, 4 becomes 5.
                Hero.HP = Mathf.Clamp(Hero.HP + 3, 0, 5);
                GameManager.PlayVoice("chidaoju");
                break;
            //保护罩
            case "shield":
                Hero.hero.God();
                GameManager.PlayVoice("chidaoju");
                break;

        }
    }

    private void OnTriggerExit(Collider other)
    {
        switch (other.gameObject.tag)
        {
            //加速
            case "speed":
                StartCoroutine(Hero.hero.PdUP());
                break;
            //回收生成道路
            case "road":
                // Road tiles are moved 30 units forward once the hero has left them, so a fixed
                // set of tiles keeps covering the track ahead.
                other.transform.position += new Vector3(0, 0, 30);
                GameManager.Roads.UpdataRoad();
                break;
            //回收生产换道信号
            case "change":
                other.transform.position += new Vector3(0, 0, 20);
                ChangeStante();
                break;
            case "obj":
                
                // Both pools run first, clearing objects behind the hero and spawning a block 80
                // units past this marker's current spot. Only then is the marker moved 20 ahead.
                GameManager.HamperPools.UpdataProp(other.transform,LayerMask.GetMask("hamper"));
                GameManager.PropPools.UpdataProp(other.transform,LayerMask.GetMask("prop"));
                other.transform.position += new Vector3(0, 0, 20);
                
                // On the last level there is no next level to preload.
                if (GameManager.Instance.currentLevel + 1 == GameManager.leveslData.Count)
                {
                    return;
                }

                if (GameManager.Instance.currentLevel + 1 < GameManager.leveslData.Count)
                {
                    // Column 0 of the next level's first row is scaled by 2.5 to a Z position;
                    // loading starts once this marker is within 80 of it. Example: column 0 = 100
                    // gives Z 250, so loading starts at marker Z 170.
                    if (other.transform.position.z + 80 >= (GameManager.level.Data[GameManager.leveslData[GameManager.Instance.currentLevel+1][0]][0] * 2.5f))
                        if (!isloadlevel)
                        {
                            GameManager.Instance.CheckpointsInitialization(GameManager.Instance.currentLevel + 1);
                            Debug.Log(" 加载第" + (GameManager.Instance.currentLevel + 1) + "数据");
                            isloadlevel = true;
                        }
                }
               
                break;
            case "guide":
                // Guide rows use column 9 for a level number that triggers the banner, column 1
                // for a forced lane and column 6 for a teaching pause. The first row does not
                // advance currentLevel because the first level is already current.
                if (GameManager.level.Data[step][9] != 0)
                {
                    if (step != 0)
                    {
                        GameManager.Instance.currentLevel++;
                        isloadlevel = false;
                    }
                    GameManager.Instance.levelc.SetActive(true);
                    GameManager.Instance.levelc.GetComponentInChildren<Text>().text =
                        "Level" + GameManager.level.Data[step][9];
                    var tweens = GameManager.Instance.levelc.GetComponents<DOTweenAnimation>();
                    foreach (var item in tweens)
                    {
                        item.DORestart();
                    }
                    Debug.Log(string.Format("第{0}关", GameManager.level.Data[step][9]));
                    // The lane-change marker is placed at the Z of the row that
                    // leveslData[currentLevel][1] points to, scaled by 2.5.
                    changeLane.transform.position = new Vector3(0, 0, GameManager.level.Data[GameManager.leveslData[GameManager.Instance.currentLevel][1]][0] * 2.5f);
                    changeLane.SetActive(true);
                }
                if (GameManager.level.Data[step][1] != 0)
                {
                    // The cast binds before the subtraction, so values 1 to 3 become HeroPos 0 to
                    // 2.
                    ChangeLane((HeroPos)GameManager.level.Data[step][1] - 1);
                }
                //0是空，1是左，２是中，３是右
                if (GameManager.level.Data[step][6] != 0)//碰撞判断
                {
                    GameManager.guideUI.SetActive(true);
                    Hero.animator.speed = 0;
                    // Setting TEACH stops Update's movement and freezes the animator; LockTarget
                    // is called directly to find the obstacle that the guide arrow explains, and
                    // currentProp must carry a Hamper.
                    GameManager.gameStante = GameStante.TEACH;
                    LockTarget();
                    if (currentProp != null)
                    {
                        switch (currentProp.GetComponent<Hamper>().HamperType)
                        {
                            case HamperType.Bench:
                                GameManager.guideUI.transform.Find("left").gameObject.SetActive(true);
                                break;
                            case HamperType.Barrel:
                                GameManager.guideUI.transform.Find("up").gameObject.SetActive(true);
                                break;
                            case HamperType.Bonsai:
                                GameManager.guideUI.transform.Find("down").gameObject.SetActive(true);
                                break;
                        }
                    }
                }
                // The guide marker is destroyed after its row is consumed, so each marker fires
                // once and step stays in sync with the markers passed.
                step++;
                Destroy(other.gameObject);
                break;
        }
    }

    public Transform[] ScopeTarget(Vector3 origin, int mask)
    {
        // Sweeps a sphere of radius 10 over 5 units along +Z from origin; UpdataProp places origin
        // 17 behind and 4 above the hero.
        RaycastHit[] hits = Physics.SphereCastAll(origin, 10, Vector3.forward, 5, mask);
        Transform[] ret = new Transform[hits.Length];
        for (int i = 0; i < hits.Length; i++)
        {
            ret[i] = hits[i].transform;
        }
        return ret;
    }
    /// <summary>
    /// 寻找三个方向上的障碍物
    /// </summary>
    /// <param name="PosX">水平检测位置</param>
    /// <param name="direction">检测方向</param>
    /// <returns></returns>
    public List<Transform> ScopeTarget(float[] PosX, Vector3 direction)
    {
        RaycastHit[][] hitsArray = new RaycastHit[PosX.Length][];
        List<Transform> targetList = new List<Transform>();
        for (int x = 0; x < PosX.Length; x++)
        {
            // One ray per lane X at height 0.3, running 35 units ahead of the hero's Z. An
            // obstacle crossed by two rays is added twice.
            hitsArray[x] = Physics.RaycastAll(new Vector3(PosX[x], 0.3f, transform.position.z), direction, 35, LayerMask.GetMask("hamper"));
            if (hitsArray[x] != null)
            {
                for (int i = 0; i < hitsArray[x].Length; i++)
                    targetList.Add(hitsArray[x][i].transform);
            }
        }
        //按X轴进行排序
        targetList.Sort((Transform x, Transform y) => x.transform.localPosition.x.CompareTo(y.transform.localPosition.x));
        //按Z轴进行排序
        targetList.Sort((Transform x, Transform y) => x.transform.localPosition.z.CompareTo(y.transform.localPosition.z));
        // The last sort decides, so the list comes back ordered by local Z.
        return targetList;

    }

    /// <summary>
    /// Each target gets an effect 0.7 above it, is recycled at once, and the effect is destroyed
    /// after 1 s. Targets are handled 0.05 s apart, so 10 targets take 0.5 s.
    /// </summary>
    public IEnumerator LightningBlast()
    {
        GameObject obj = Resources.Load<GameObject>("Prefab/Lightning");
        List<Transform> Targets = ScopeTarget(heroXs, Vector3.forward);
        foreach (var target in Targets)
        {
            GameObject lightning = Instantiate(obj);
            lightning.transform.position = target.position + new Vector3(0, 0.7f, 0);
            StartCoroutine(target.GetComponent<Hamper>().AutoRecycle(0));
            Destroy(lightning, 1.0f);
            yield return new WaitForSeconds(0.05f);
        }
    }

}
