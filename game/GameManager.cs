/*
 * Runs one play session. Awake caches the voice clips, scene UI objects and two object pools, and
 * builds leveslData from the TxtData rows. Start wires the menu, pause and result buttons.
 * StartGame launches a countdown while spawning the current level's guides, obstacles and fences.
 * Most state is static so other components and button lambdas can reach it without a reference.
 * gameStante goes to START when CountDown ends and to OVER in GameOver, and Back returns it to
 * PAUSE after resetting the hero, camera, pools and level objects for a fresh run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    /// <summary>
    /// 静态缓存 减少反复切换对象次数
    /// </summary>
    public static Road Roads;
    
    public GameObject[] hamper;
    public GameObject[] prop;
    
    /// <summary>
    /// Filled once in Awake from every clip under Resources/Voice, keyed by clip name. PlayVoice
    /// and CountDown index it directly, so an unknown name throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();

    public static GameObject clearing;
    /// <summary>
    /// 开始按钮
    /// </summary>
    private static EventTrigger play_btn;
    /// <summary>
    /// 结算界面的返回按钮
    /// </summary>
    private static Button end_btn;
    /// <summary>
    /// 背景音乐
    /// </summary>
    public static AudioSource bgm;
    /// <summary>
    /// 人物音效
    /// </summary>
    private static AudioSource voice;
    /// <summary>
    /// 倒计时对象
    /// </summary>
    private GameObject ctime;
    /// <summary>
    /// 暂停按钮
    /// </summary>
    private GameObject pause;
    /// <summary>
    /// 关卡提示语
    /// </summary>
    public GameObject levelc;
    /// <summary>
    /// Starts as PAUSE. The end of CountDown and the pause menu's continue button set START,
    /// GameOver sets OVER and Back returns it to PAUSE.
    /// </summary>
    public static GameStante gameStante = GameStante.PAUSE;
    public static ObjectsPools HamperPools;
    public static ObjectsPools PropPools;
    public GameObject guide;
    /// <summary>
    /// 关卡存储数据
    /// </summary>
    public static TxtData level;
    /// <summary>
    /// 当前关卡
    /// </summary>
    public int currentLevel;
    public static GameObject guideUI;
    /// <summary>
    /// 关卡存放
    /// </summary>
    public Transform levelTrigger;
    /// <summary>
    /// 是否等待时间中 这一信号用于暂停时间倒数
    /// </summary>
    public bool iSwaitTime;
    /// <summary>
    /// 退出时间
    /// </summary>
    private float quitTime;
    /// <summary>
    /// 摄像机起始位置
    /// </summary>
    private Vector3 cameraPos;
    /// <summary>
    /// 是否在引导中
    /// </summary>
    public static bool isGuide;

    

    public bool isRevive;//是否已经复活过了

    /// <summary>
    /// 栅栏
    /// </summary>
    private GameObject[] fences;

    
    /// <summary>
    /// 缓存声效资源 便于控制使用
    /// </summary>
    public void Awake()
    {
        print(LayerMask.GetMask("Default"));
        Instance = this;
        cameraPos = Camera.main.transform.position;

        Debug.Log("准备调用JAVA代码");

        #region 初始化缓存声音资源

        foreach (var item in Resources.LoadAll<AudioClip>("Voice"))
        {
            audioClips.Add(item.name, item);
        }
        #endregion

        // The first AudioSource on this object becomes the music and the second the voice, so
        // their component order matters and at least two are required.
        var au = GetComponents<AudioSource>();
        bgm = au[0];
        voice = au[1];

        // These scene paths must exist when Awake runs: Find returns null for a missing path and
        // the chained calls then throw.
        Roads = GameObject.Find("Roads").GetComponent<Road>();
        play_btn = GameObject.Find("Canvas/play_btn").GetComponent<EventTrigger>();
        ctime = Camera.main.transform.Find("Canvas/ctiem").gameObject;
        guideUI = ctime.transform.parent.Find("Tutorials").gameObject;
        clearing = play_btn.transform.parent.Find("clearing").gameObject;
        pause = ctime.transform.parent.Find("pause").gameObject;
        levelc = ctime.transform.parent.Find("levelt").gameObject;
        levelTrigger = this.transform.Find("level");

        #region 对象池初始化

        // The hamper pool gets the counts 30, 40 and 30 and three x values 2.5 apart. The prop
        // pool gets counts 5, 5, 5 and 30 and the x values -5 and 5.
        HamperPools = new ObjectsPools(hamper,
            new int[] { 30, 40, 30 },
            new float[] { -2.5f, 0f, 2.5f });

        PropPools = new ObjectsPools(prop,
            new int[] { 5, 5, 5, 30 },
            new float[] { -5f, 5f });


        HamperPools.CreatePool(new Matrix(2.5f, 5f), transform.Find("hamper"), 36);
        PropPools.CreatePool(new Matrix(5f, 5f), transform.Find("prop"), 36);

        #endregion

        GetLevelData();
    }

    public void Update()
    {
        //绑定返回按键 监听器
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A second Escape within 3 seconds of the first quits. quitTime starts at 0, so the
            // very first press only records the time.
            if (quitTime != 0 && Time.realtimeSinceStartup - quitTime < 3)
            {
                Application.Quit();
                return;
            }
            quitTime = Time.realtimeSinceStartup;
            AndroidCall.LogInCall.CallStatic("showmessage", "Once again, the end.");
        }
    }

    /// <summary>
    /// 0 关卡
    /// 初始化关卡 障碍物 引导物 道具
    /// </summary>
    public void CheckpointsInitialization(int m_level)
    {
        //leveslData数组中是 那些关卡的 开始与结束位置
        //所以我们用循环把对应的开始和结束量作为循环条件进行生成
        for (int i = leveslData[m_level][0]; i < leveslData[m_level][1] + 1; i++)
        {
            //生成引导对象  （离开跑道后回到跑道的方位）
            GameObject obj = Instantiate(guide);
            // Column 0 of a row is a track position in 2.5-unit steps. A value of 10 puts the
            // guide at z 25 and the row's obstacles 7.5 further on, at z 32.5. The loop includes
            // the level's end row, hence the + 1.
            obj.transform.position = new Vector3(0, 0, level.Data[i][0] * 2.5f);
            // Parenting under levelTrigger lets Back remove every guide by destroying that
            // object's children.
            obj.transform.parent = levelTrigger;

            //从第2到第4个 是存放障碍物种类的Id
            //onearray中是障碍物所在行的data
            int[] onearray = new int[] { level.Data[i][2], level.Data[i][3], level.Data[i][4] };
            //所以我们用循环把对应的Id生成对应的障碍物
            for (int j = 0; j < onearray.Length; j++)
            {
                //生成障碍物
                HamperPools.ShowObstacles(-2.5f, level.Data[i][0]*2.5f+7.5f, (InTheColumn)j, (HamperType)onearray[j]);
            }

            // Column 7 equals 2 only on a level's closing row, as GetLevelData reads it. objUpdate
            // is therefore placed 80 units behind that row and switched on; a row value of 10
            // gives z 25 - 80 = -55.
            if (level.Data[i][7] == 2)
            {
                MoveListener.Instance.objUpdate.transform.position = new Vector3(0, 0, level.Data[i][0] * 2.5f - 80);
                MoveListener.Instance.objUpdate.SetActive(true);
            }

        }

        if (m_level == 0)
        {
            Fence();
        }

    }

    /// <summary>
    /// 栅栏 碰到返回开始位置
    /// </summary>
    private void Fence()
    {
        // Fences are built once and then kept. They are not under levelTrigger, so Back leaves
        // them in place for the next run.
        if (fences != null)
        {
            return;
        }
        fences = new GameObject[6];
        var go = Resources.Load<GameObject>("Prefab/Fence");
        // Indices 0 to 2 sit on x -2.5 at z 185 with Length 185; indices 3 to 5 sit on x 2.5 at z
        // 142.5 with Length 142.5. Each side is then stacked at heights 0.5, 1.5 and 2.5.
        for (int c = 0; c < 6; c++)
        {
            fences[c] = Instantiate(go);
            fences[c].GetComponent<Fence>().Length = c<=2 ? 185 : 142.5f;
            fences[c].transform.position = c <= 2 ? new Vector3(-2.5f, 0, 185) : new Vector3(2.5f, 0, 142.5f);
        }

        fences[0].transform.position += new Vector3(0, 0.5f, 0);
        fences[1].transform.position += new Vector3(0, 1.5f, 0);
        fences[2].transform.position += new Vector3(0, 2.5f, 0);
        fences[3].transform.position += new Vector3(0, 0.5f, 0);
        fences[4].transform.position += new Vector3(0, 1.5f, 0);
        fences[5].transform.position += new Vector3(0, 2.5f, 0);
    }



    /// <summary>
    /// 从Resources加载关卡数据
    /// 构建需要关卡的引导对象
    /// </summary>
    private void GetLevelData()
    {
        int[] level_value = null;
        level = new TxtData("Training");

        for (int i = 0; i < level.Data.Length; i++)
        {
            // Column 7 marks level bounds. A 1 opens a level by recording its start row, a 2
            // closes it and appends the pair, and other values are skipped. Flags on rows 0 and 6
            // yield {0, 6}.
            switch (level.Data[i][7])
            {
                case 1: level_value = new int[2]; level_value[0] = i; break;
                case 2: level_value[1] = i; leveslData.Add(level_value); break;
                default:
                    break;
            }
        }

        Debug.Log("总共有" + leveslData.Count + "关");
    }
    /// <summary>
    /// 角色语音
    /// </summary>
    /// <param name="name"></param>
    public static void PlayVoice(string name)
    {
        // All voices share one AudioSource, so assigning a new clip and calling Play cuts off any
        // voice still playing.
        voice.clip = audioClips[name];
        voice.Play();
    }

    private void Start()
    {
        //主菜单返回按钮的功能
        var obj = play_btn.transform.parent.Find("back").GetComponent<Button>();
        obj.onClick.AddListener(() =>
        {
            Application.Quit();
        });

        //暂停菜单继续按钮功能
        Button obj1 = pause.transform.Find("continue").GetComponent<Button>();
        obj1.onClick.AddListener(() =>
        {
            // Time.timeScale goes back to 1 here because a scale of 0 freezes physics and
            // WaitForSeconds.
            gameStante = GameStante.START;
            pause.SetActive(false);
            bgm.Play();
            Time.timeScale = 1;
        });

        //暂停菜单重新开始按钮功能
        Button obj2 = pause.transform.Find("restart").GetComponent<Button>();
        obj2.onClick.AddListener(() =>
        {
            pause.SetActive(false);
            // Back does not touch Time.timeScale, so restart sets it to 1 first.
            Time.timeScale = 1;
            Back();
        });

        //结算菜单返回
        EventTrigger event1 = clearing.transform.Find("end_btn").GetComponent<EventTrigger>();
        AddEvent(event1, s => { Application.Quit(); }, EventTriggerType.PointerClick);

        //结算菜单复活
        EventTrigger event2 = clearing.transform.Find("revive").GetComponent<EventTrigger>();
        AddEvent(event2, s => { Revive(); }, EventTriggerType.PointerClick);

        //结算菜单重新开始
        EventTrigger event3 = clearing.transform.Find("res").GetComponent<EventTrigger>();
        AddEvent(event3, s => { ResGame(); }, EventTriggerType.PointerClick);

        //主菜单开始按钮功能
        AddEvent(play_btn, s => { StartGame(); }, EventTriggerType.PointerClick);
    }

    public static void Revive() {//复活被调用

        // The native revive request goes out only while isRevive is false. Back clears the flag
        // for each new run.
        if (!Instance.isRevive)
        {
            AndroidCall.LogInCall.CallStatic("revive", "http://www.gamesite.example");
        }
    }

    public static void  ResGame() {//当重新开始被调用时
        clearing.SetActive(false);
        Instance.Back();
    }

    /// <summary>
    /// 开始游戏时执行
    /// </summary>
    public void StartGame()
    {
        // The countdown coroutine and the level spawn start in the same frame, so obstacles are in
        // place during the countdown. gameStante is set to START only when CountDown finishes.
        PlayVoice("一起玩游戏");
        play_btn.gameObject.SetActive(false);
        StartCoroutine(CountDown());
        MoveListener.Instance.heroSpeed = Hero.hero.speed;
        Camera.main.gameObject.GetComponent<Animator>().SetTrigger("play");
        CheckpointsInitialization(currentLevel);
    }

    /// <summary>
    /// EventTrigger 添加事件
    /// </summary>
    /// <param name="eventTrigger"></param>
    /// <param name="act"></param>
    /// <param name="type"></param>
    public void AddEvent(EventTrigger eventTrigger, UnityEngine.Events.UnityAction<BaseEventData> act, EventTriggerType type)
    {
        // Each call appends a new entry, so registering the same trigger twice runs the action
        // twice per event.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback.AddListener(act);
        entry.eventID = type;
        eventTrigger.triggers.Add(entry);
    }

    /// <summary>
    /// 重置返回开始状态
    /// </summary>
    public void Back()
    {

        // Returns every piece of a run to its starting state and ends in PAUSE with the play
        // button showing, so StartGame can begin again.
        Hero.hero.transform.position = Vector3.zero;
        Hero.hero.transform.eulerAngles = new Vector3(0, 180, 0);
        Camera.main.transform.position = cameraPos;
        Roads.RoadPos();
        MoveListener.Instance._road.transform.position = Vector3.zero;
        Instance.levelc.SetActive(false);
        // The Normal trigger and the re-enabled animator undo CountDown, which disabled the camera
        // animator when the run began.
        Camera.main.gameObject.GetComponent<Animator>().SetTrigger("Normal");

        Camera.main.gameObject.GetComponent<Animator>().enabled = true;
        play_btn.gameObject.SetActive(true);
        play_btn.transform.parent.transform.position = new Vector3(0, 1.1f, -0.2f);

        Hero.animator.SetBool("Lose", false);
        Hero.animator.SetBool("Mamage", false);
        Hero.animator.SetBool("Trip", false);
        Hero.animator.SetBool("Run", false);
        Hero.hero.time = 0;
        isRevive = false;
        MoveListener.Instance.tips.gameObject.SetActive(false);
        HamperPools.RecycleAll();
        PropPools.RecycleAll();

        // Back always returns to level 0, so the next StartGame spawns the first level and calls
        // Fence again, which returns early once fences exist.
        currentLevel = 0;

        MoveListener.step = 0;
        foreach (Transform item in levelTrigger)
        {
            Destroy(item.gameObject);
        }

        Hero.hero.StopAllCoroutines();
        Hero.HP = 5;
        Hero.Gold = 0;
        Hero.Defend = false;
        MoveListener.Instance.isChangeLane = false;
        // The MoveState name doubles as an animator bool name, so that bool is cleared before the
        // state is forced back to Forward.
        if (MoveListener.Instance.MoveState != HeroState.Forward)
        {
            Hero.animator.SetBool(MoveListener.Instance.MoveState.ToString(), false);
        }
        MoveListener.Instance.MoveState = HeroState.Forward;
        MoveListener.Instance.heroSpeed = Hero.hero.speed;
        gameStante = GameStante.PAUSE;
    }

    /// <summary>
    /// 结算
    /// </summary>
    public static void GameOver()
    {
        gameStante = GameStante.OVER;
        clearing.SetActive(true);//弹出结算界面
        Hero.hero.StopAllCoroutines();//停止组件
        bgm.Stop();//停止音效
    }

    /// <summary>
    /// 游戏开始准备的等待时间
    /// </summary>
    /// <returns></returns>
    IEnumerator CountDown()
    {
        // iSwaitTime stays true through the countdown and the voice lines after it, and clears
        // only at the very end.
        iSwaitTime = true;
        ctime.SetActive(true);
        //声明倒计时变量
        int ls = 3;
        while (ls > 0)
        {
            ctime.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/" + ls);
            ctime.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            yield return new WaitForSeconds(1);
            ls--;
        }
        // After three one-second digit sprites the run starts, and the camera animator is disabled
        // so it stops driving the camera.
        gameStante = GameStante.START;
        Camera.main.GetComponent<Animator>().enabled = false;
        Hero.animator.SetBool("Run", true);
        Hero.hero.transform.eulerAngles = Vector3.zero;
        ctime.SetActive(false);
        PlayVoice("开始");
        // Waits the whole length of the start clip so the music begins after it.
        yield return new WaitForSeconds(audioClips["开始"].length);
        bgm.Play();
        yield return new WaitForSeconds(0.3f);
        PlayVoice("好了 你也开始了");
        isGuide = true;
        iSwaitTime = false;
    }

    /// <summary>
    /// 关卡记录 id 从第几行开始到第几行结束
    /// </summary>
    public static List<int[]> leveslData = new List<int[]>();
}
