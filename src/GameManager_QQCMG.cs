/*
 * Runs one round of a painting game from a single scene object. Awake picks one of five colors and
 * the ball trail at the same index, randomizes the floor and adds touch input. Start runs as a
 * coroutine: after a short wait it whitens the ball material, recolors each path tile in Gobj and
 * gives it a trigger, tints inner walls, spawns a light and records the lowest child z. LateUpdate
 * compares coveredarea and coveredCol with Gobj.Count. On a match it plays fireworks once, and 3.2
 * seconds later it saves the next level and calls BallMove.AfterWin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager_QQCMG : MonoBehaviour
{
    //单例模式
    public static GameManager_QQCMG Instance = null;
    /// <summary>
    /// Path tiles. Count is the win target for both coveredarea and coveredCol, and the first child
    /// of entry 0 has its shared material reset to white in Start.
    /// </summary>
    public List<Script> Gobj = new List<Script>();
    public int count;
    public GameObject Obj;
    public bool gamewin = false;
    /// <summary>
    /// -4 holds only until GetmaxZPos replaces it in Start with the lowest whole-number child z.
    /// </summary>
    public static float maxZPos = -4;

    //总共要涂色的面积
    public int totalAreatocover = 0;
    public int coveredarea = 0;
    public int coveredCol = 0;
    public Vector3 pos;
    float lasttime;

    //获取UIManager
    UIManager_QQCMG uiManager;


    
    //现在的盘面材质
    public Material qianbiPreb;


    /// <summary>
    /// Five colors chosen by one random index that is also used for ballTails, so both lists must
    /// follow the same order.
    /// </summary>
    Color[] ColorForLevel;

    /// <summary>
    /// 当前色彩
    /// </summary>
    public Color currentcolor;

    [HideInInspector]
    public GameObject ballTrail;
    [HideInInspector]
    public string ballTrailName;

    int ballinListIndex;
    /// <summary>
    /// Static, so it is shared by every manager. LateUpdate clears it once the covered count
    /// reaches Gobj.Count before the win is recorded.
    /// </summary>
    public static bool isPlaying = false;
    public Vector3 stopPos;

    /// <summary>
    /// 是否涂会出现礼花
    /// </summary>
    bool isPlayedLihua = false;

    /// <summary>
    /// 是否第一次创建涂色块
    /// </summary>
    bool isFirstAddCol = true;

    /// <summary>
    /// Set when the fireworks start, so lasttime is stamped once and the 3.2 second wait in
    /// LateUpdate counts from that frame.
    /// </summary>
    bool isTimer = false;

    [HideInInspector]
    public GameObject[] pathGameObjects;

    public static bool isHitGameObjEqualBall;

    public static bool isPlayPingPong = false;

    Vector3 lastPos;
    Rigidbody rb;
    private void Awake()
    {


        //单例化
        Instance = this;


        //获取UIManager
        uiManager = FindObjectOfType<UIManager_QQCMG>();

        ColorForLevel = new Color[]
            {
            new Color(241f/255f, 100f/255f, 3/255f),
            new Color(160/255f, 0, 229/255f),
            new Color(3f/255f, 130/255f, 241f/255f),
            new Color(85/255f, 200/255f, 7/255f),
            new Color(221/255f, 0,15/255f)

            };
        // One index drives both the path color and the trail prefab, so ballTails needs at least
        // five entries in the same order as these colors.
        int ranColorIndex = UnityEngine.Random.Range(0, ColorForLevel.Length);

        currentcolor = ColorForLevel[ranColorIndex];
        ballTrail = FindObjectOfType<PrefabManager_QQCMG>().ballTails[ranColorIndex];
        ballTrailName = ballTrail.name;



        //设置墙的颜色
        setWallColor();
        gameObject.AddComponent<EasyTouch>();

    }
    public UIManager_QQCMG GetUIManager()
    {
      return  uiManager;
}
    void OnEnable()
    {


        //增加滑动脚本
        if (gameObject.GetComponent<SwipeManager>() == null)
        {
            // AddComponent would attach a second SwipeManager on every re-enable, so it is added
            // only when none is present.
            gameObject.AddComponent<SwipeManager>();

        }
        gamewin = false;


    }
     IEnumerator Start()
    {
     if(GameObject.Find("Stage") != null)
        {
            GameObject.Find("Stage").transform.position = -Vector3.forward * 28;
        }
        
        // Everything after this yield runs after at least 0.01 seconds, not in the same frame as
        // Awake.
        yield return new WaitForSeconds(0.01f);



        setOriginBallcolor();
        changePathColor();
        setInnerWall();



        //创建光源
        CreateSpotLight();
        GetmaxZPos();
    }
    /// <summary>
    /// Negates each direct child's local z, truncates it to int, takes the largest value and
    /// negates it back, which gives the lowest child z. Children at z 0, -1 and -4.5 give 0, 1 and
    /// 4, so maxZPos becomes -4. With no children, Max throws InvalidOperationException.
    /// </summary>
    void GetmaxZPos()
    {
        int[]  values = new int[] { };
        foreach (Transform item in transform)
        {
            // Arrays cannot grow, so each value is appended by copying into a list and back.
            List<int> pastList = values.ToList();
            pastList.Add((int)-item.transform.localPosition.z);
            values = pastList.ToArray();

        }
        maxZPos = -GetMax(values);
        Debug.Log("数组中最大的值是{0}"+ maxZPos);
    }
    static int GetMax(int[] array)
    {
        return array.Max();
    }
    /// <summary>
    /// 创建光源
    /// </summary>
    void CreateSpotLight()
    {
        Instantiate(FindObjectOfType<PrefabManager_QQCMG>().spotLightPreb);

    }

    /// <summary>
    /// All three checks share one completion test: a covered count at least Gobj.Count. With an
    /// empty Gobj the test holds from the first frame.
    /// </summary>
    void LateUpdate()
    {
        //判断游戏是否结束
        if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count) 
        

            if (gamewin == false && isPlaying == true)
            {
                isPlaying = false;
            }

        if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count) 
        {
           

            // isTimer lets this branch run once, so lasttime marks the frame the fireworks began.
            if (gamewin == false&&isTimer==false)
            {

                CreateLihua();//创建礼花
                lasttime = Time.time;
                isTimer = true;
            }
        }

        // On the completion frame lasttime has just been set, so the difference is 0. The win
        // below therefore waits 3.2 seconds after the fireworks.
        if (Time.time-lasttime>3.2f)
        {

            if (coveredarea >= Gobj.Count || coveredCol >= Gobj.Count)
            {
                if (gamewin == false)//防止反复执行
                {

                    gamewin = true;
                    // GetInt returns 0 for a missing key, so the first win stores 1.
                    PlayerPrefs.SetInt("LevelQQCMG", PlayerPrefs.GetInt("LevelQQCMG") + 1);


             FindObjectOfType<BallMove>().AfterWin();
                }
            }
        }
    }


    void setOriginBallcolor()//球不带颜色
    {
        // sharedMaterial edits the material asset itself, so every renderer using it turns white,
        // not only this one.
        Gobj[0].transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1,1,1,1);

    }


   void changePathColor()
    {
        pathGameObjects = new GameObject[Gobj.Count];
        for (int i = 0; i < Gobj.Count; i++)
        { //改变路的颜色
            // A trigger collider reports overlaps without blocking movement through the tile.
            Gobj[i].transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
            BoxCollider boxCollider = Gobj[i].transform.GetChild(0).gameObject.GetComponent<BoxCollider>();
            boxCollider.size = new Vector3(0.5f, 1.5f, 0.5f);
            boxCollider.isTrigger = true;
            // Reading material gives each renderer its own copy, so later recoloring one tile
            // leaves the others unchanged.
            Gobj[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.color = new Color(0.4952f, 0.615f, 0.6603f, 1);
            pathGameObjects[i] = Gobj[i].transform.GetChild(0).gameObject;
        }

    }


    /// <summary>
    /// Keeps only the first child of the object named GameObject active. It gives that child a
    /// random floor material, lowers it by 0.3, sets its z to 3 and stretches it to 40 on x and z.
    /// It throws if no object of that name exists.
    /// </summary>
    void setWallColor()
    {
        if (GameObject.Find("Directional Light (1)") != null)
        {
            GameObject.Find("Directional Light (1)").gameObject.SetActive(false);
        }
           //为了设置mat
        GameObject Stage = GameObject.Find("GameObject");
        int ranEnv = UnityEngine.Random.Range(0, 7);
        int ranFloor;
        // Starts at 1 so child 0, the floor, stays active.
        for (int i = 1; i < Stage.transform.childCount; i++)
        {
            Stage.transform.GetChild(i).gameObject.SetActive(false);
        }

        ranFloor = UnityEngine.Random.Range(0, FindObjectOfType<PrefabManager_QQCMG>().floorMat.Length);
        Stage.transform.GetChild(0).GetComponent<MeshRenderer>().material = FindObjectOfType<PrefabManager_QQCMG>().floorMat[ranFloor];
        Stage.transform.GetChild(0).transform.position = new Vector3(0, Stage.transform.GetChild(0).transform.position.y - 0.3f, 3);
        Stage.transform.GetChild(0).transform.localScale = new Vector3(40, Stage.transform.GetChild(0).transform.localScale.y, 40);

    }
/// <summary>
/// 完成时礼花
/// </summary>
    void CreateLihua()
    {
        // The flag makes the sound, the PingPongBall call and the fireworks happen once per
        // manager, however often this is called.
        if (!isPlayedLihua)
        {
            SoundManager_QQCMG._soundManager.play("PlayLiHua");
            ADManager.Instance.ShockPhone();
            FindObjectOfType<BallMove>().PingPongBall();

            GameObject Lihua = Instantiate(FindObjectOfType<PrefabManager_QQCMG>().liHuaPreb);
            GameObject Camera = GameObject.Find("Main Camera");
            // Placed at the camera's local origin with zero rotation, so the effect sits at the
            // camera and moves with it.
            Lihua.transform.SetParent(Camera.transform);
            Lihua.transform.localEulerAngles = Vector3.zero;
            Lihua.transform.localPosition = Vector3.zero;


            isPlayedLihua = true;
        }
    }

    /// <summary>
    /// Maps 0 through 6 to fixed opaque colors. Any other value matches no case and returns a
    /// default Color with every channel at 0.
    /// </summary>
    Color getRanColor(int ran)
    {//带返回值的函数
        Color color=new Color();
        switch (ran)
        {
            case 0:
                color = new Color(217f / 255, 92f / 255, 9f / 255, 1);
                break;
            case 1:
                color = new Color(1f / 255, 161f / 255, 23f / 255, 1);
                break;
            case 2:
                color = new Color(72f / 255, 79f / 255, 70f / 255, 1);
                break;
            case 3:
                color = new Color(132f / 255, 0f / 255, 62f / 255, 1);
                break;
            case 4:
                color = new Color(55f / 255, 113f / 255, 112f / 255, 1);
                break;
            case 5:
                color = new Color(118f / 255, 35f / 255, 111f / 255, 1);
                break;
            case 6:
                color = new Color(171f / 255, 70f / 255, 129f / 255, 1);
                break;
        }
        return color;
    }
    void setInnerWall()
    {

        for (int i = 0; i < transform.childCount; i++)
        {


            // Only direct children with no children of their own are tinted, each through its own
            // material copy.
            if (transform.GetChild(i).childCount == 0)
            {
                transform.GetChild(i).transform.GetComponent<Renderer>().material.color = new Color(234/255f, 226/255f, 226/225f,225/255f);
            }
        }
    }
    void WinEffect()
    {
        
    }
}
