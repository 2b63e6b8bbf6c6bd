/*
 * Drives the player ball in a grid painting puzzle. A swipe method (LeftMove, RightMove, UpMove,
 * DownMove) first calls CancelBallPingPong, then starts MoveToWall. MoveToWall raycasts toward a
 * wall, targets the cell in front of it, tweens there with DOTween and starts changeColor.
 * changeColor hands each tile on that path to JudgeUsed, which counts painted tiles against
 * GameManager_QQCMG.Gobj to detect full coverage. ismoving gates new moves, lastMovePos blocks
 * repeating the last wall direction, and Update starts an endless idle bounce once the ball has
 * stood still for reachTime.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BallMove : MonoBehaviour
{
    /// <summary>
    /// Copied from GameManager_QQCMG.currentcolor in Start and pushed into the material's
    /// "_Albedotintcolor" property.
    /// </summary>
    public Color currnetcolor;
    /// <summary>
    /// Set in Awake, so it refers to whichever BallMove woke last.
    /// </summary>
    public static BallMove Instance;
    float hitScale = 0.7f;
    float hitScaleZ = 0.7f;
    /// <summary>
    /// Duration of each of the four steps in every TouchWall sequence, so one wall impact animates
    /// for 4 × 0.12 = 0.48 s.
    /// </summary>
    float hitTimeInterval = 0.12f;
    float executeBallStayTime = 50;
    /// <summary>
    /// Direction of the last wall the ball reached, written in TouchWall when a move tween
    /// completes. It starts as up, which no move uses, so no direction is blocked at first.
    /// </summary>
    Vector3 lastMovePos = Vector3.up;
    /// <summary>
    /// Seconds the position must stay exactly unchanged before stayTimer allows the idle bounce.
    /// </summary>
    float reachTime = 0.3f;
    /// <summary>
    /// Duration of each half of the looping idle bounce in PrePingPong and PingPongBall.
    /// </summary>
    float ballScaleUp = 0.3f;
    /// <summary>
    /// Uniform resting scale that moves, cancels and impact animations return to.
    /// </summary>
    float ballOriScale = 0.9f;
    /// <summary>
    /// Pause before each tile is painted in changeColor.
    /// </summary>
    float colorDelay = 0.002f;
    /// <summary>
    /// Units per second for MoveToWall: the tween lasts distacem / ballSpeed, so a wall 8 units
    /// away takes 0.2 s.
    /// </summary>
    int ballSpeed = 40;
    private Rigidbody rb;
    GameObject ballTail;
    /// <summary>
    /// Set when a bounce is started and cleared only by CancelBallPingPong, so Update starts
    /// PrePingPong at most once per idle spell.
    /// </summary>
    bool isPlayPingPong;

    float ballStayTimer;
    bool isTouchWall;


    /// <summary>
    /// Target cell for the keyboard path through Move. It is set by btn_Tip1's raycast and rounded
    /// to whole x and z there and again in Move.
    /// </summary>
    public Vector3 hitGameObjPos;

    [HideInInspector]
    public bool ismoving;
    /// <summary>
    /// Distance from the ball to the centre of the wall hit by the last raycast; it sets the
    /// duration of both Move and MoveToWall.
    /// </summary>
    public float distacem;

    /// <summary>
    /// Ball positions from the previous and current frame, compared in stayTimer. The first
    /// stayTimer call overwrites the value Start stores here.
    /// </summary>
    Vector3 lastBallPos;
    Vector3 curBallPos;
    float stayTime;
    bool isCanPingPong;
    CapsuleCollider capsuleCollider;

    /// <summary>
    /// Adds a kinematic, gravity-free Rigidbody so tweens and MovePosition place the ball rather
    /// than physics. It also caches the CapsuleCollider the ball object is expected to carry
    /// already.
    /// </summary>
    void Awake()
    {
        Instance = this;
        gameObject.AddComponent<Rigidbody>();
        rb = gameObject.GetComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
    }

    /// <summary>
    /// Runs after Awake, so capsuleCollider is cached. Each enable re-applies the collider shape: a
    /// capsule 5 tall and 0.35 in radius, centred one unit below the ball.
    /// </summary>
    void OnEnable()
    {
        capsuleCollider.enabled = true;
        capsuleCollider.center = new Vector3(0, -1, 0);
        capsuleCollider.radius = 0.35f;
        capsuleCollider.height = 5f;
    }

    /// <summary>
    /// Places the camera rig, takes the level colour and attaches a trail instance as a child at
    /// the ball's origin. Unity names instantiated objects with a "(Clone)" suffix, so the name
    /// lookup here and in CloseTrail and OpenTrail finds that trail instance.
    /// </summary>
    void Start()
    {
        GameObject cameraParent = GameObject.Find("CameraParent");
        cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, 1.5f, -0.2f);
        currnetcolor = FindObjectOfType<GameManager_QQCMG>().currentcolor;
        gameObject.GetComponent<MeshRenderer>().material.SetColor("_Albedotintcolor", currnetcolor);
        ballTail = Instantiate(FindObjectOfType<GameManager_QQCMG>().ballTrail);
        ballTail.transform.SetParent(transform);
        ballTail.transform.localPosition = Vector3.zero;
        lastBallPos = gameObject.transform.position;
        gameObject.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        if (GameObject.Find(FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)") != null)
        {
            GameObject.Find(FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)").
                transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        }
    }

    /// <summary>
    /// Ignored when the ball already ended its last move against a left wall, and ignored while a
    /// move is running. Otherwise it stops the bounce and runs MoveToWall, kept in moveCor so
    /// JudgeUsed can stop it.
    /// </summary>
    public void LeftMove()
    {

        if (lastMovePos == Vector3.left)
        {
            return;
        }
        if (!ismoving)
        {

            CancelBallPingPong();
            moveCor = MoveToWall(Vector3.left);

            StartCoroutine(moveCor);
        }
    }

    public void RightMove()
    {

        if (lastMovePos == Vector3.right)
        {

            return;
        }
        if (!ismoving)
        {

            CancelBallPingPong();
            moveCor = MoveToWall(Vector3.right);
            StartCoroutine(moveCor);
        }
    }

    /// <summary>
    /// Same flow as the other swipe methods. While the saved "LevelQQCMG" value is 0, or the key is
    /// absent (GetInt then returns 0), it also closes the guide UI, even if the move itself is then
    /// refused because the ball is moving.
    /// </summary>
    public void UpMove()
    {

        if (lastMovePos == Vector3.forward)
        {
            return;
        }
        if (PlayerPrefs.GetInt("LevelQQCMG") == 0)
        {
            GuideUI_QQCMG.Instance().Close();
        }

		if (!ismoving)
		{

            CancelBallPingPong();
            moveCor = MoveToWall(Vector3.forward);

            StartCoroutine(moveCor);
        }
    }

    public void DownMove()
    {
        if (lastMovePos == Vector3.back)
        {
            return;
        }

        if (!ismoving)
        {


            CancelBallPingPong();
            moveCor = MoveToWall(Vector3.back);

            StartCoroutine(moveCor);
        }
    }

    /// <summary>
    /// Returns the ball from the bounce to its resting state before any move. DOTween.Clear kills
    /// every running DOTween tween, not only the ball's, so the endless bounce loops end here.
    /// defaultAutoKill is then set back to true for the tweens created next. The trail parts hidden
    /// by CloseTrail are shown again.
    /// </summary>
    private void CancelBallPingPong()
    {

        OpenTrail();
        DOTween.Clear(true);
        DOTween.defaultAutoKill = true;
        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, 0.25f, this.gameObject.transform.position.z);
        gameObject.transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        isPlayPingPong = false;
        this.gameObject.GetComponent<Collider>().enabled = true;


    }

    /// <summary>
    /// Compares positions from consecutive frames with exact equality, so any movement resets the
    /// count. Example: at 60 fps, about 18 still frames reach reachTime 0.3 and set isCanPingPong.
    /// </summary>
    void stayTimer()
    {
        lastBallPos = curBallPos;
        curBallPos = gameObject.transform.position;

        if (curBallPos == lastBallPos)
        {
            stayTime += Time.deltaTime;

            if (stayTime >= reachTime)
            {
                isCanPingPong = true;

            }
        }
        else
        {
            stayTime = 0;
            isCanPingPong = false;
        }
    }

    /// <summary>
    /// Number of tiles checkPathCube has marked hited.
    /// </summary>
    int num;

    /// <summary>
    /// Marks each Gobj tile whose centre lies within 0.95 of the ball and is not yet hited. Once
    /// num reaches Gobj.Count - 1, GetLastNotCol is called to give the remaining tiles trigger
    /// colliders.
    /// </summary>
    void checkPathCube()
    {
        for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().Gobj.Count; i++)
        {
            if (Vector3.Distance(transform.position, FindObjectOfType<GameManager_QQCMG>().Gobj[i].transform.position) < 0.95f &&
             !FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.GetComponent<Script>().hited)
            {
                FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.GetComponent<Script>().hited = true;
                num++;
                Debug.Log("kk" + num);
                if (num >= FindObjectOfType<GameManager_QQCMG>().Gobj.Count - 1)
                {
                    Debug.Log("GetLastNotCol()GetLastNotCol()");
                    GetLastNotCol();

                }
            }


        }


    }
    /// <summary>
    /// Target cell of the current MoveToWall: the cell just before the hit wall, rounded to whole x
    /// and z with y 0.
    /// </summary>
    public Vector3 m;
    int dirType = 0;// 1上2下3左4右
    /// <summary>
    /// Centre of the wall hit by MoveToWall's raycast; changeColor measures path tiles against it.
    /// </summary>
    Vector3 hitObjPos;
    /// <summary>
    /// Loops to Gobj.Count but indexes pathGameObjects, so the two collections are expected to line
    /// up by index. Each tile whose parent's Script is not hited gets a 1×2×1 trigger BoxCollider.
    /// </summary>
    void GetLastNotCol()
    {
        for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().Gobj.Count; i++)
        {

            if (!FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.parent.GetComponent<Script>().hited)
            {
                Debug.Log(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position + "'LLLLLL");
                FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].AddComponent<BoxCollider>();

                BoxCollider boxCollider = FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].GetComponent<BoxCollider>();
                boxCollider.size = new Vector3(1, 2f, 1);
                boxCollider.isTrigger = true;
            }
        }
    }

    /// <summary>
    /// While moving, it pins the ball to y 0 and to resting scale so leftover bounce offsets do not
    /// show. It always scrolls the material's "_Mainoffset" by half the elapsed time on both axes.
    /// </summary>
    void Update()
    {

        if (ismoving)
        {

            transform.position = new Vector3(transform.position.x, 0, transform.position.z);
            transform.localScale = new Vector3(ballOriScale, ballOriScale, ballOriScale);
        }


        gameObject.GetComponent<MeshRenderer>().material.SetVector("_Mainoffset", new Vector4(Time.time / 2f, Time.time / 2f, 0, 0));
        // The keyboard goes through Move, which does no raycast of its own and has no lastMovePos
        // check. It travels to whatever hitGameObjPos and distacem were last set.
        if (GameManager_QQCMG.isPlaying)
        {
            if (Input.GetKeyDown(KeyCode.A) && !ismoving)
            {
                CancelBallPingPong();
                StartCoroutine(Move(Vector3.left));
            }
            if (Input.GetKeyDown(KeyCode.D) && !ismoving)
            {
                CancelBallPingPong();
                StartCoroutine(Move(Vector3.right));
            }
            if (Input.GetKeyDown(KeyCode.W) && !ismoving)
            {
                CancelBallPingPong();
                StartCoroutine(Move(Vector3.forward));
            }
            if (Input.GetKeyDown(KeyCode.S) && !ismoving)
            {
                CancelBallPingPong();
                StartCoroutine(Move(Vector3.back));
            }
        }

        // The idle check runs after input, so a move started this frame resets isPlayPingPong
        // before the bounce test.
        stayTimer();

        if (!isPlayPingPong && isCanPingPong)
        {
            isPlayPingPong = true;
            StartCoroutine(PrePingPong());
        }
    }
    [HideInInspector]
    public Tweener tweener;
    /// <summary>
    /// Logs whether each Gobj tile's Script component is enabled.
    /// </summary>
    void judgeScriptState()
    {
        int tileCount = FindObjectOfType<GameManager_QQCMG>().Gobj.Count;
        for (int i = 0; i < tileCount; i++)
        {
            Debug.Log(FindObjectOfType<GameManager_QQCMG>().Gobj[i].transform.GetComponent<Script>().enabled);
        }



    }
    Vector3 lastPos;

    /// <summary>
    /// Tweens to hitGameObjPos at 18 units per second (distacem 9 gives 0.5 s). It waits the same
    /// time before clearing ismoving, while the tween's OnComplete plays the sound and the impact
    /// animation.
    /// </summary>
    IEnumerator Move(Vector3 dir)
    {


        ismoving = true;

        hitGameObjPos = new Vector3(Mathf.RoundToInt(hitGameObjPos.x), 0, Mathf.RoundToInt(hitGameObjPos.z));

        gameObject.transform.DOMove(new Vector3(hitGameObjPos.x, 0, hitGameObjPos.z), (distacem) / (18), false).OnComplete(() =>
        {
            SoundManager_QQCMG._soundManager.play("ColorIng");
           TouchWall(dir);
        });

        yield return new WaitForSeconds(((distacem) / (18)));

        ismoving = false;
    }

    /// <summary>
    /// Lerps objectToMove toward end through its Rigidbody once per frame end, then snaps exactly
    /// to end. With seconds at 0 or below, the loop is skipped and only the snap happens. The
    /// object must carry a Rigidbody.
    /// </summary>
    public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds)
    {
        float elapsedTime = 0;
        Vector3 startingPos = objectToMove.transform.position;
        while (elapsedTime < seconds)
        {
            objectToMove.transform.GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(startingPos, end, (elapsedTime / seconds)));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        objectToMove.transform.GetComponent<Rigidbody>().MovePosition(end);
    }

    /// <summary>
    /// Records dir as lastMovePos and plays three parallel four-step sequences. The ball squashes
    /// on the axis of travel. Its first child squashes too, on x for left/right and on y for
    /// forward/back. The ball nudges past its position toward the wall and back twice, the second
    /// nudge 0.08. Every step lasts hitTimeInterval.
    /// </summary>
    void TouchWall(Vector3 dir)
    {
        isTouchWall = true;
        lastMovePos = dir;

        Sequence scaleSequence = DOTween.Sequence();

        Sequence childScaleSequence = DOTween.Sequence();

        Sequence moveSequence = DOTween.Sequence();



        // World position at impact; each nudge returns to its x or z.
        Vector3 temp = gameObject.transform.position;
        if (dir == Vector3.left)
        {

            scaleSequence.
            Append(gameObject.transform.DOScale(new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(0.8f, ballOriScale, ballOriScale), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));


            childScaleSequence.Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(0.8f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));


            moveSequence.Append(
           gameObject.transform.DOLocalMoveX(temp.x - 0.32f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveX(temp.x, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveX(temp.x - 0.08f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveX(temp.x, hitTimeInterval));
        }
        if (dir == Vector3.right)
        {
            scaleSequence.
           Append(gameObject.transform.DOScale(new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval)).
           Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).
           Append(gameObject.transform.DOScale(new Vector3(0.8f, ballOriScale, ballOriScale), hitTimeInterval)).
           Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));


            childScaleSequence.Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(0.5f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(0.8f, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));


            moveSequence.Append(
           gameObject.transform.DOLocalMoveX(temp.x + 0.4f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveX(temp.x, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveX(temp.x + 0.08f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveX(temp.x, hitTimeInterval));
        }
        if (dir == Vector3.forward)
        {

            scaleSequence.
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.8f), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));




            childScaleSequence.Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, 0.5f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, 0.8f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));


            moveSequence.Append(
           gameObject.transform.DOLocalMoveZ(temp.z + 0.4f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveZ(temp.z, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveZ(temp.z + 0.08f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveZ(temp.z, hitTimeInterval));
        }
        if (dir == Vector3.back)
        {

            scaleSequence.
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.5f), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, 0.8f), hitTimeInterval)).
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));




            childScaleSequence.Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, 0.5f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, 0.8f, ballOriScale), hitTimeInterval)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale, ballOriScale, ballOriScale), hitTimeInterval));


            moveSequence.Append(
           gameObject.transform.DOLocalMoveZ(temp.z - 0.32f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveZ(temp.z, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveZ(temp.z - 0.08f, hitTimeInterval)).Append(
           gameObject.transform.DOLocalMoveZ(temp.z, hitTimeInterval));
        }
    }

    /// <summary>
    /// The 0.1 s wait lets a move starting at that moment take over: if ismoving is set by then, no
    /// bounce is built. Otherwise the ball's scale, its child's scale and its height loop without
    /// end. Height runs linearly between 0.9 and -0.25, each half taking ballScaleUp. Only a
    /// DOTween.Clear, as in CancelBallPingPong or JudgeUsed, stops these loops.
    /// </summary>
    IEnumerator PrePingPong()
    {

        yield return new WaitForSeconds(0.1f);
        if (ismoving)
        {
            yield return null;
        }
        else
        {
            Sequence scaleSequence = DOTween.Sequence();

            Sequence childScaleSequence = DOTween.Sequence();


            scaleSequence.
            Append(gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, 0.5f, ballOriScale + 0.2f), ballScaleUp)).
            Append(gameObject.transform.DOScale(new Vector3(0.8f, ballOriScale + 0.2f, 0.8f), ballScaleUp)).SetLoops(-1);


            childScaleSequence.Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.GetChild(0).transform.DOScale(
              new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);




            Sequence moveSequence = DOTween.Sequence();

            moveSequence.Append(transform.DOMoveY(0.9f, ballScaleUp)).Append(
             transform.DOMoveY(-0.25f, ballScaleUp)).SetEase(Ease.Linear).SetLoops(-1);

            CloseTrail();
        }
    }

    /// <summary>
    /// Hides trail children 2 to 4 while the ball bounces; the trail must have at least five
    /// children.
    /// </summary>
    void CloseTrail()
    {

        Transform trail = GameObject.Find(FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)").transform;
        if (trail != null)
        {
            for (int i = 2; i < 5; i++)
            {
                trail.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows trail children 2 to 4 again; called from CancelBallPingPong before each move.
    /// </summary>
    void OpenTrail()
    {

        Transform trail = GameObject.Find(FindObjectOfType<GameManager_QQCMG>().ballTrailName + "(Clone)").transform;
        if (trail != null)
        {
            for (int i = 2; i < 5; i++)
            {
                trail.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Starts the same endless bounce as PrePingPong at once, with no delay and no ismoving check.
    /// </summary>
    public void PingPongBall()
    {
        Sequence scaleSequence = DOTween.Sequence();

        Sequence childScaleSequence = DOTween.Sequence();


        scaleSequence.
        Append(gameObject.transform.DOScale(new Vector3(ballOriScale + 0.2f, 0.5f, ballOriScale + 0.2f), ballScaleUp)).
        Append(gameObject.transform.DOScale(new Vector3(0.8f, ballOriScale + 0.2f, 0.8f), ballScaleUp)).SetLoops(-1);


        childScaleSequence.Append(gameObject.transform.GetChild(0).transform.DOScale(
          new Vector3(ballOriScale + 0.2f, ballOriScale + 0.2f, 0.5f), ballScaleUp)).Append(gameObject.transform.GetChild(0).transform.DOScale(
          new Vector3(0.8f, 0.8f, ballOriScale + 0.2f), ballScaleUp)).SetLoops(-1);




        Sequence moveSequence = DOTween.Sequence();

        moveSequence.Append(transform.DOMoveY(0.9f, ballScaleUp)).Append(
         transform.DOMoveY(-0.25f, ballScaleUp)).SetEase(Ease.Linear).SetLoops(-1);

        CloseTrail();
    }

    /// <summary>
    /// Widens child 0 of the object named "GameObject" to x 50 and z 100 and moves the camera rig.
    /// Then it replaces all UI with the win UI and sets ismoving so no further input starts a move.
    /// </summary>
    public void AfterWin()//移动ui设置
    {
        GameObject stage = GameObject.Find("GameObject");
        stage.transform.GetChild(0).transform.localScale = new Vector3(50, stage.transform.GetChild(0).transform.localScale.y, 100);

        GameObject cameraParent = GameObject.Find("CameraParent");

        Debug.Log("jjjjjjjjjjjjjjjjj");
        Debug.Log("GameManager_QQCMG.maxZPos" + GameManager_QQCMG.maxZPos);
        Debug.Log(Screen.height / Screen.width);
        // Integer division: 2340/1080 gives 2 and takes this branch, while 1920/1080 gives 1 and
        // takes the other.
        if (Screen.height / Screen.width >= 2)
        {
            Debug.Log("1111111111111111111111SceneManager.GetActiveScene().buildIndex == 8333" + SceneManager.GetActiveScene().name);
            if (SceneManager.GetActiveScene().name == "82")
            {
                cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, 20f, -18.5f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, 20f, -16.8f);
            }
            else
            {
                // Scenes other than "82" and "83" derive the camera from maxZPos: a maxZPos of -13
                // puts the rig at y 36, z -27.5.
                cameraParent.transform.position = new Vector3(cameraParent.transform.position.x,
                    (-GameManager_QQCMG.maxZPos) * 36f / 13f, GameManager_QQCMG.maxZPos * 27.5f / 13f);
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "82")
            {
                Debug.Log("SceneManager.GetActiveScene().buildIndex == 82");
                Debug.Log("kk" + -GameManager_QQCMG.maxZPos);
                cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, 20f, -15f);
            }
            else if (SceneManager.GetActiveScene().name == "83")
            {
                Debug.Log("SceneManager.GetActiveScene().buildIndex == 8333");
                cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, 20f, -12.7f);
            }
            else
            {
                Debug.Log("GameManager_QQCMG.maxZPos" + GameManager_QQCMG.maxZPos);
                // Here a maxZPos of -13 gives y 26 and z -16.5.
                cameraParent.transform.position = new Vector3(cameraParent.transform.position.x, -GameManager_QQCMG.maxZPos * 2, GameManager_QQCMG.maxZPos * 16.5f / 13f);
            }
        }


        UIManager_QQCMG UI = FindObjectOfType<UIManager_QQCMG>();
        UI.disposeAll();
        UI.showWinUI(null);
        Debug.Log("AfterWin");

        ismoving = true;
    }

    /// <summary>
    /// Paints every Gobj tile with the current colour. It adds one to coveredarea per tile whether
    /// or not that tile was already painted.
    /// </summary>
    public void btn_Tip()
    {

        GameManager_QQCMG gameManager = FindObjectOfType<GameManager_QQCMG>();
        for (int i = 0; i < gameManager.Gobj.Count; i++)
        {
            gameManager.Gobj[i].transform.GetChild(0).GetComponent<MeshRenderer>().material.color
                = FindObjectOfType<GameManager_QQCMG>().currentcolor;
            FindObjectOfType<GameManager_QQCMG>().coveredarea++;
        }
    }

    /// <summary>
    /// Picks a random direction (Range with int bounds returns 0 to 3, so the default case never
    /// runs). It raycasts along it and stores the cell before the hit wall in hitGameObjPos, for
    /// Move to use.
    /// </summary>
    public void btn_Tip1()
    {
        Vector3 dir = Vector3.forward;

        int ran = UnityEngine.Random.Range(0, 4);
        Debug.Log("ran" + ran);
        switch (ran)
        {
            case 0:
                 dir = Vector3.forward;
                break;
            case 1:
                 dir = Vector3.back;
                break;
            case 2:
                 dir = Vector3.left;
                break;
            case 3:
                 dir = Vector3.right;
                break;
            default:
                break;
        }
       
        RaycastHit hit;
        // TransformDirection turns dir into world space using the ball's rotation.
        Vector3 directionToGo = transform.TransformDirection(dir);
        if (Physics.Raycast(transform.position, directionToGo, out hit, Mathf.Infinity))
        {
            Debug.Log("Did Hit" + hit.transform);

            hitGameObjPos = (hit.transform.position - dir);

            // If the ball already sits directly in front of the wall in this direction, every tile
            // is painted through btn_Tip. Heights are left out: the walls stand lower than the ball,
            // which bounces while idle.
            if (new Vector3(hitGameObjPos.x, transform.position.y, hitGameObjPos.z) == transform.position)
            {
                btn_Tip();
            }
            distacem = Vector3.Distance(hit.transform.position, transform.position);
        }

        // Runs even when the ray hits nothing, then re-rounds the previous hitGameObjPos.
        hitGameObjPos = new Vector3(Mathf.RoundToInt(hitGameObjPos.x), 0, Mathf.RoundToInt(hitGameObjPos.z));
    }

    void OnTriggerEnter1(Collider other)
    {
    }


    /// <summary>
    /// Sets dirType for changeColor, then raycasts from the ball. On a hit, it starts changeColor,
    /// picks the cell before the wall and measures distacem. Example: ball at (0,0,0) moving
    /// forward into a wall at (0,0,5) gives m (0,0,4) and distacem 5, so the tween lasts 5/40 =
    /// 0.125 s.
    /// </summary>
    IEnumerator MoveToWall(Vector3 dir)
    {
        if (dir.x == 0 && dir.z == 1)
        {
            dirType = 1;
        }
        else if (dir.x == 0 && dir.z == -1)
        {
            dirType = 2;
        }
        else if (dir.x == 1 && dir.z == 0)
        {
            dirType = 4;
        }
        else if (dir.x == -1 && dir.z == 0)
        {
            dirType = 3;
        }
        ismoving = true;
        RaycastHit hit;
        Vector3 directionToGo = transform.TransformDirection(dir);
        if (Physics.Raycast(transform.position, directionToGo, out hit, Mathf.Infinity))
        {
            Debug.Log("HIt" + hit.transform);
            Debug.Log("HItPos" + hit.transform.position);
            hitObjPos = hit.transform.position;
            // Started before the tween moves the ball, so changeColor's tile filter, which runs
            // before its first yield, measures from the starting position.
            StartCoroutine(changeColor());
            m = hit.transform.position - dir;

            distacem = Vector3.Distance(hit.transform.position, transform.position);
        }

        m = new Vector3(Mathf.RoundToInt(m.x), 0, Mathf.RoundToInt(m.z));

        tweener = gameObject.transform.DOMove(new Vector3(m.x, 0, m.z), (distacem) / (ballSpeed), false).OnComplete(() =>
        {


            SoundManager_QQCMG._soundManager.play("ColorIng");
     TouchWall(dir);
        });

        yield return new WaitForSeconds((distacem) / (ballSpeed));
        ismoving = false;
        // Snaps to the exact target after the wait in case the tween ended short of it.
        transform.position = m;
    }

    /// <summary>
    /// Paints one tile once: the Used flag on the parent's Script stops a second pass from counting
    /// it again in coveredarea. At Gobj.Count - 1 painted, it stores the position of an unpainted
    /// tile (the last one found) in lastPos. At full coverage, it moves the ball there, stops the
    /// current MoveToWall coroutine and kills all tweens.
    /// </summary>
    void JudgeUsed(GameObject obj)
    {

        if (!obj.transform.parent.GetComponent<Script>().Used)
        {
            obj.GetComponent<MeshRenderer>().material.color = FindObjectOfType<GameManager_QQCMG>().currentcolor;
            obj.transform.parent.GetComponent<Script>().Used = true;
            FindObjectOfType<GameManager_QQCMG>().coveredarea++;

            if (FindObjectOfType<GameManager_QQCMG>().coveredarea == FindObjectOfType<GameManager_QQCMG>().Gobj.Count - 1)
            {
                Debug.Log("111111111111111");
                for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().Gobj.Count; i++)
                {
                    if (!FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.GetComponent<Script>().Used)
                    {
                        lastPos = FindObjectOfType<GameManager_QQCMG>().Gobj[i].gameObject.transform.position;
                    }
                }
            }
            if (FindObjectOfType<GameManager_QQCMG>().coveredarea >= FindObjectOfType<GameManager_QQCMG>().Gobj.Count)
            {
                Debug.Log("==========");
                this.transform.position = lastPos;
                StopCoroutine(moveCor);
                DOTween.Clear(true);
            }
        }
    }
    /// <summary>
    /// The MoveToWall coroutine of the latest swipe, kept so JudgeUsed can stop it.
    /// </summary>
    IEnumerator moveCor;
    /// <summary>
    /// Relies on dirType and hitObjPos being set by MoveToWall before it is started; with dirType
    /// still 0 no branch runs and nothing is painted.
    /// </summary>
    IEnumerator changeColor()//通过射线碰撞的物体的位置来判断需要变色的色块
    {
        List<GameObject> pathObjs = new List<GameObject>();





        if (dirType == 1)
        {
            // Forward: tiles in the wall's column (x within 0.1) from the ball's z, inclusive, up
            // to the wall's z, exclusive. Ball at z 0 and wall at z 5 select tiles 0 to 4.
            for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.x - hitObjPos.x) < 0.1f)
                {
                    if (FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.z >= this.transform.position.z &&
                        FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.z < hitObjPos.z)
                    {
                        pathObjs.Add(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i]);
                    }
                }
            }
            // Ascending z order paints tiles from the ball forward; JudgeUsed runs once per tile
            // with a colorDelay pause before each.
            pathObjs.Sort(delegate (GameObject x, GameObject y)
            {
                return x.transform.position.z.CompareTo(y.transform.position.z);
            });




            var objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                // A WaitForSeconds this short still resumes on a later frame, so painting advances
                // about one tile per frame.
                yield return new WaitForSeconds(colorDelay);
                JudgeUsed(objs[i]);

            }

            pathObjs.Clear();
        }
        if (dirType == 2)
        {
            // Back: the same column, from the ball's z, inclusive, down to the wall's z,
            // exclusive.
            for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.x - hitObjPos.x) < 0.1f)
                {
                    if (FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.z <= this.transform.position.z &&
                        FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.z > hitObjPos.z)
                    {
                        pathObjs.Add(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i]);
                    }
                }
            }
            // The parameters are named in swapped order, so this sorts by descending z and paints
            // from the ball outward.
            pathObjs.Sort(delegate (GameObject y, GameObject x)
            {
                return x.transform.position.z.CompareTo(y.transform.position.z);
            });


            var objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudgeUsed(objs[i]);

            }
        }
        if (dirType == 3)
        {
            // Left: tiles in the wall's row (z within 0.1) from the ball's x, inclusive, down to
            // the wall's x, exclusive, sorted by descending x.
            for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.z - hitObjPos.z) < 0.1f)
                {
                    if (FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.x <= this.transform.position.x &&
                        FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.x > hitObjPos.x)
                    {
                        pathObjs.Add(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i]);
                    }
                }
            }
            pathObjs.Sort(delegate (GameObject y, GameObject x)
            {

                return x.transform.position.x.CompareTo(y.transform.position.x);
            });

            var objs = pathObjs.ToArray();

            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudgeUsed(objs[i]);

            }
        }
        if (dirType == 4)
        {
            // Right: the same row, from the ball's x, inclusive, up to the wall's x, exclusive,
            // sorted by ascending x.
            for (int i = 0; i < FindObjectOfType<GameManager_QQCMG>().pathGameObjects.Length; i++)
            {
                if (Mathf.Abs(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.z - hitObjPos.z) < 0.1f)
                {
                    if (FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.x >= this.transform.position.x &&
                        FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i].transform.position.x < hitObjPos.x)
                    {
                        pathObjs.Add(FindObjectOfType<GameManager_QQCMG>().pathGameObjects[i]);
                    }
                }
            }
            pathObjs.Sort(delegate (GameObject x, GameObject y)
            {

                return x.transform.position.x.CompareTo(y.transform.position.x);
            });

            var objs = pathObjs.ToArray();
            for (int i = 0; i < objs.Length; i++)
            {
                yield return new WaitForSeconds(colorDelay);
                JudgeUsed(objs[i]);

            }
        }
        yield return null;
    }

    /// <summary>
    /// Unity calls this when the ball's collider enters a trigger, such as those GetLastNotCol
    /// adds; with an empty body these contacts have no effect here.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
    }
}
