/*
 * Drives a 2D player character once per frame. Update places prompt icons over the nearest
 * pickable item or trigger, refreshes the nearest trigger through Target, and sends the animation
 * state through Anime. While _Hp is above zero, it also ticks the timers in EveryTime and, when
 * _Active, handles carry and use input in Keep and movement in Run. Input comes from keyboard keys
 * and from the first two touches, raycast onto colliders tagged "UI" and matched by name. The
 * methods share the _CD timer list, the _anaction animator code, and the _LoadItem, _Item and
 * T_Target references kept current by the trigger callbacks and Target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public int _Hp; //生命
    public bool _Active;//激活
    public bool _Stop;//静止状态
    public float _Speed;//速度
    /// <summary>
    /// Speed used only by touch movement in Run; Keep lowers it while an item is carried, while
    /// keyboard movement always uses _Speed.
    /// </summary>
    private float RealSpeed;//实际速度
    /// <summary>
    /// Candidate item for pickup, chosen in OnTriggerStay2D among overlapping items; U or the B_X
    /// button copies it into _Item.
    /// </summary>
    public GameObject _LoadItem;//载入物品
    /// <summary>
    /// Restored into _LoadItem whenever the player leaves any collider tagged "Item"; when it is
    /// null, leaving clears _LoadItem instead.
    /// </summary>
    public GameObject _LoadItem_1;//保存载入物品
    /// <summary>
    /// Carried item; Keep picks it up from _LoadItem and calls KeepDown and Use on its Item
    /// component.
    /// </summary>
    public GameObject _Item;//自身持有的物
    private float Gravity ;//重力状态

    /// <summary>
    /// Nearest object tagged "Trigger" inside a box 0.7 wide either side and 1 high either side of
    /// the player, kept current by Target every frame.
    /// </summary>
    public GameObject T_Target;//触发对象
    public List<GameObject> Emojis;//表情符号
    public GameObject EmojiPoint;//表情符点
    /// <summary>
    /// Timers in seconds: 0 tumble lockout, 1 delay on the up button after sitting, 2 sleep length,
    /// 3 tumble animation and free rotation, 4 countdown to the next blink.
    /// </summary>
    public List<float> _CD;//cd
    public GameObject _LeftkeepWay;//持续点
    public GameObject _WaistKeepWay;//持续点
    public GameObject _HandKeepWay;//持续点

    //动画
    public Animator an;//身体动画
    /// <summary>
    /// Receives the "wink" bool from EveryTime's blink loop.
    /// </summary>
    public Animator Eyesan;//眼睛动画
    /// <summary>
    /// While true, EveryTime holds "wink" on instead of running the random blink countdown.
    /// </summary>
    private bool Eyesclose;//眼睛闭合的参数

    //判定
    public int _anaction;//动作判定
    /// <summary>
    /// Sent to the Animator as "keep" by Anime; Sit resets it to 0.
    /// </summary>
    public float _ankeep;//举的状态判定
    public float _anhurt;//受伤的状态判定
    /// <summary>
    /// ray0 is used by Run's movement buttons and ray1 by Keep's action buttons.
    /// </summary>
    private Ray ray0;//射线,ui
    private Ray ray1;//射线，ui

    //UI
    private GameObject UI_Search;
    /// <summary>
    /// UI_0 is hidden by Sit and shown again by Stant; UI_1 is hidden while sleeping and shown when
    /// sleep ends.
    /// </summary>
    private GameObject UI_0;
    private GameObject UI_1;

    public Rigidbody2D rig;//组件

    /// <summary>
    /// Prompt icons: index 0 marks the pickable item, 1 the usable trigger, 2 a ChangeWay or SitWay
    /// trigger.
    /// </summary>
    public List<GameObject> UIPic;
    /// <summary>
    /// While true, EveryTime counts down _CD[2] and ends the sleep when it runs out.
    /// </summary>
    public bool sleep;
    public bool Hurt;//摔倒状态

    //触发
    private void Start()
    {
        an = GetComponent<Animator>();//获取本身动画
        // Makes sure indices 0 to 4 exist for EveryTime; a list that already holds five or more
        // entries keeps its values.
        if (_CD.Count < 5)
        {
            for (int i = 0; i < 5; i++)
            {
                _CD.Add(0);
            }
        }
        // These buttons are found by name once; if one is missing it stays null, and every later
        // use checks for that.
        UI_Search = GameObject.Find("B_Search");
        UI_0 = GameObject.Find("B0_2_0");
        UI_1 = GameObject.Find("B0_2_1");
        // The first blink comes after a random 0.3 to 13 seconds, the same range EveryTime uses
        // afterwards.
        _CD[4] = Random.Range(0.3f, 13f);
        rig = GetComponent<Rigidbody2D>();
        _Active = true;
        _Stop = false;
        // Touch movement starts at full speed until Keep recalculates it.
        RealSpeed = _Speed;
    }
    //实时更新
    void Update()
    {
        // T calls Tumble directly, so the tumble cooldown in _CD[0] still applies.
        if (Input.GetKeyDown(KeyCode.T))//测试用，摔倒按键
        {
            Tumble();
        }
        //提醒符号
        if (_Item == null)
        {
            // With empty hands, UIPic[0] sits one unit below the item that U would pick up; it is
            // hidden while that item is falling or carries the "Trigger" buff.
            if (_LoadItem != null)
            {
                if (!_LoadItem.GetComponent<Item>().Falling && !_LoadItem.GetComponent<Item>()._Buff.Contains("Trigger"))
                {
                    UIPic[0].SetActive(true);
                    UIPic[0].transform.position = _LoadItem.transform.position + new Vector3(0, -1, 0);
                }
                else
                {
                    UIPic[0].SetActive(false);
                }
                Debug.DrawLine(transform.position, _LoadItem.transform.position, Color.red);
            }
            else
            {
                UIPic[0].SetActive(false);
            }
            // For a trigger with any of the four buffs below, UIPic[1] is shown only if it also
            // has "OnOff"; otherwise both icons keep their state from earlier frames. ChangeWay or
            // SitWay shows UIPic[2] 1.5 units below, and any other trigger shows UIPic[1].
            if (T_Target != null)
            {
                if (T_Target.GetComponent<Trigger>()._Buff.Contains("PlayerTrigger")//玩家触发
                    || T_Target.GetComponent<Trigger>()._Buff.Contains("TriggerVoice")//声音触发
                    || T_Target.GetComponent<Trigger>()._Buff.Contains("PointBox")//对话框
                    || T_Target.GetComponent<Trigger>()._Buff.Contains("Lock"))//关闭状态
                {
                    if (T_Target.GetComponent<Trigger>()._Buff.Contains("OnOff"))
                    {
                        UIPic[1].SetActive(true);
                        UIPic[1].transform.position = T_Target.transform.position + new Vector3(0, -1, 0);
                        UIPic[2].SetActive(false);
                    }
                }
                else if (T_Target.GetComponent<Trigger>()._Buff.Contains("ChangeWay") || T_Target.GetComponent<Trigger>()._Buff.Contains("SitWay"))//坐下
                {
                    UIPic[2].SetActive(true);
                    UIPic[2].transform.position = T_Target.transform.position + new Vector3(0, -1.5f , 0);
                    UIPic[1].SetActive(false);
                }
                else
                {
                    UIPic[1].SetActive(true);
                    UIPic[1].transform.position = T_Target.transform.position + new Vector3(0, -1, 0);
                    UIPic[2].SetActive(false);
                }
                Debug.DrawLine(transform.position, T_Target.transform.position, Color.blue);
            }
            else
            {
                UIPic[2].SetActive(false);
                UIPic[1].SetActive(false);
            }
        }
        else
        {
            // While carrying, only the sit prompt can appear; the item and use prompts are always
            // hidden.
            if (T_Target != null)
            {
                if (T_Target.GetComponent<Trigger>()._Buff.Contains("ChangeWay") || T_Target.GetComponent<Trigger>()._Buff.Contains("SitWay"))//坐下
                {
                    UIPic[2].SetActive(true);
                    UIPic[2].transform.position = T_Target.transform.position + new Vector3(0, -1.5f, 0);
                    UIPic[1].SetActive(false);
                }
                else
                {
                    UIPic[2].SetActive(false);
                }
            }
            else
            {
                UIPic[2].SetActive(false);
            }
            UIPic[0].SetActive(false);
            UIPic[1].SetActive(false);
        }





        // Target runs before Keep and Run, so this frame's input acts on the freshly chosen
        // trigger. Anime runs before Run, so the Animator receives the _anaction set on the
        // previous frame.
        Target();
        Anime();
        //持有物时出现UI
        if (UI_Search != null)
        {
            if (_Item != null)
            {
                UI_Search.SetActive(true);
            }
            else
            {
                UI_Search.SetActive(false);
            }
        }
        // At zero or less health, timers stop and each frame forces gravity 2 and action -2.
        if (_Hp > 0)
        {
            EveryTime();
            // _Active is switched off by EveryTime during the tumble lockout and during sleep,
            // which skips both Keep and Run.
            if (_Active)
            {
                Keep();
                if (!_Stop)
                {
                    Run();
                }
                else
                {
                    // A stopped player keeps the sit (4) or sleep (5) action that Sit and Sleep
                    // set; any other action falls back to 0.
                    if (_anaction != 4 && _anaction != 5)
                    {
                        _anaction = 0;
                    }
                }
            }
        }
        else
        {
            rig.gravityScale = 2;
            _anaction = -2;
        }
    }
    /// <summary>
    /// Pushes the integer action and the keep float to the body Animator; it is called every frame
    /// from Update.
    /// </summary>
    public void Anime()
    {
        an.SetInteger("action", _anaction);
        an.SetFloat("keep", _ankeep);
    }
   /// <summary>
   /// //摔倒
   /// </summary>
    public void Tumble()
    {
        // Runs only after the previous lockout has expired, so a second tumble within one second
        // is ignored.
        if (_CD[0] <= 0)
        {
            if (_Item != null)
            {
                _Item.GetComponent<Item>().KeepDown(true);
            }
            // Push scales with localScale.x, so a right-facing player (x = 1) gets 200 left and
            // 100 up, and a left-facing one gets 200 right.
            rig.AddForce(Vector3.left * transform.localScale.x * 200 + Vector3.up * 100);//击飞效果
            Hurt = true;//状态
            rig.freezeRotation = false;//不能转
            an.SetBool("tumble", true);//动画
            // Together these give 0.7 s of free rotation and tumble animation inside a 1 s
            // lockout, traced in EveryTime; losing the last point of _Hp sends Update into its
            // dead branch.
            _CD[0] = 1;//cd
            _CD[3] = 0.7f;
            _Hp = _Hp - 1;//扣血技能
            rig.gravityScale = 2;
        }
    }
    /// <summary>
    /// 奔跑
    /// </summary>
    public void Run()//奔跑
    {
        // A is checked before D, so holding both moves left. Flipping localScale.x sets the facing
        // that Tumble's knockback direction depends on.
        if (Input.GetKey(KeyCode.A))//按a往左移
        {
            transform.Translate(Vector3.left * _Speed * Time.deltaTime);
            transform.localScale = new Vector3(-1, 1, 1);
            _anaction = 1;
        }
        else if (Input.GetKey(KeyCode.D))//按d往右移
        {
            transform.Translate(Vector3.right * _Speed * Time.deltaTime);
            transform.localScale = new Vector3(1, 1, 1);
            _anaction = 1;
        }
        else
        {
            if (_anaction != 4 && _anaction != 5)
            {
                _anaction = 0;
            }
        }
        //ui控制
        if (Input.touchCount > 0)
        {
            // Each of the first two touches, held or new, moves the player when it lands on a "UI"
            // collider named B_Left or B_Right. Physics.Raycast is 3D physics, so these buttons
            // need 3D colliders. One touch on each button moves both ways by the same amount, and
            // the facing ends up set by the second touch. Touch and keyboard movement add up
            // within a frame.
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began || ( Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary))
                {
                    ray0 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit hit0;
                    if (Physics.Raycast(ray0, out hit0))
                    {
                        Debug.DrawLine(ray0.origin, hit0.point);
                        if (hit0.collider.tag == "UI")
                        {
                            if (hit0.collider.name == "B_Left")
                            {
                                transform.Translate(Vector3.left * RealSpeed * Time.deltaTime);
                                transform.localScale = new Vector3(-1, 1, 1);
                                _anaction = 1;
                            }
                            else if (hit0.collider.name == "B_Right")
                            {
                                transform.Translate(Vector3.right * RealSpeed * Time.deltaTime);
                                transform.localScale = new Vector3(1, 1, 1);
                                _anaction = 1;
                            }
                        }
                        else
                        {
                        }
                        Debug.DrawLine(ray0.origin, hit0.point);
                    }
                }
            }
            if (Input.touchCount > 1)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Began || (Input.GetTouch(1).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Stationary))
                {
                    ray0 = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
                    RaycastHit hit0;
                    if (Physics.Raycast(ray0, out hit0))
                    {
                        Debug.DrawLine(ray0.origin, hit0.point);
                        if (hit0.collider.tag == "UI")
                        {
                            if (hit0.collider.name == "B_Left")
                            {
                                transform.Translate(Vector3.left * RealSpeed * Time.deltaTime);
                                transform.localScale = new Vector3(-1, 1, 1);
                                _anaction = 1;
                            }
                            else if (hit0.collider.name == "B_Right")
                            {
                                transform.Translate(Vector3.right * RealSpeed * Time.deltaTime);
                                transform.localScale = new Vector3(1, 1, 1);
                                _anaction = 1;
                            }
                        }
                        else
                        {
                        }
                        Debug.DrawLine(ray0.origin, hit0.point);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 坐下
    /// </summary>
    public void Sit()
    {
        // Sitting stops Run and holds the player still with zero gravity and velocity, and it puts
        // down any carried item through KeepDown(true).
        _Stop = true;
        _anaction = 4;
        an.SetTrigger("sit");
        rig.gravityScale = 0;
        _ankeep = 0;
        if (UI_0 != null)
        {
            UI_0.SetActive(false);
        }
        if (_Item != null)
        {
            _Item.GetComponent<Item>().KeepDown(true);
        }
        rig.velocity = new Vector3(0,0,0);
        // The B_Up button is ignored for 0.4 s after sitting; the W key has no such delay.
        _CD[1] = 0.4f;
    }
    /// <summary>
    /// 继续出发
    /// </summary>
    public void Stant()
    {
        // Reverses Sit by restoring movement and gravity 2; it leaves the timers alone.
        _Stop = false;
        _anaction = 0;
        rig.gravityScale = 2;
        if (UI_0 != null)
        {
            UI_0.SetActive(true);
        }
    }
    /// <summary>
    /// 睡眠
    /// </summary>
    /// <param name="s"></param>
    public void Sleep(bool s)
    {
        // Ignored once health is gone. Sleep(true) starts a sleep that EveryTime ends by calling
        // Sleep(false), which returns the action to sitting (4) but leaves the sleep flag for
        // EveryTime to clear.
        if (_Hp > 0)
        {
            if (s == true)
            {
                if (UI_1 != null)
                {
                    UI_1.SetActive(false);
                }
                // Removes any emote currently shown, as PlayerStatec does, before the eyes close.
                if (GameObject.Find("emoji").transform.childCount > 0)
                {
                    Destroy(GameObject.Find("emoji").transform.GetChild(0).gameObject);
                }
                Eyesclose = true;
                // The length comes from whatever _CD[2] holds. At 0, which Start leaves when it
                // fills the list, the sleep ends on the next EveryTime; after that _CD[2] is reset
                // to 2, so later sleeps last two seconds.
                sleep = true;
                CameraScr cameraScr = GameObject.Find("Main Camera").GetComponent<CameraScr>();
                cameraScr.bt = true;
                _anaction = 5;
            }
            else
            {
                if (UI_1 != null)
                {
                    UI_1.SetActive(true);
                }
                Eyesclose = false;
                _anaction = 4;
            }
        }
    }
    /// <summary>
    /// //持有物状态   
    /// </summary>
    private void Keep()
    {
        // Only reached while _Active. If the carried item reports Keeped, nothing here changes and
        // RealSpeed keeps its last value.
        if (_Item != null)
        {
            if (_Item.GetComponent<Item>().Keeped)//物品不允许与玩家碰撞
            {
            }
            else
            {
                // Carrying slows touch movement by half the item's mass: _Speed 5 with mass 2
                // gives 3. A heavy enough item stops it, but never turns it around.
                RealSpeed = System.Math.Max(0, _Speed - _Item.GetComponent<Rigidbody2D>().mass * 0.5f);
                // Each frame the carried item is reset to unit scale and zero gravity, so it
                // neither mirrors the player's flip nor falls.
                _Item.transform.localScale = new Vector3(1, 1, 1);
                _Item.GetComponent<Rigidbody2D>().gravityScale = 0;
            }
        }
        else
        {
            RealSpeed = _Speed;
        }
        // U picks up the candidate item when the hands are empty and the item isn't already
        // Keeped; otherwise it calls KeepDown(true) on the carried item.
        if (Input.GetKeyDown(KeyCode.U))
        {
            if (_Item == null)
            {
                if ((_LoadItem != null) && !_LoadItem.GetComponent<Item>().Keeped)
                {
                    _Item = _LoadItem;
                    _Item.GetComponent<Item>().KeepDown(false);
                }
            }
            else
            {
                _Item.GetComponent<Item>().KeepDown(true);
            }
        }
        if (Input.GetKeyDown(KeyCode.I))
        {
            if (_Item != null)
            {
                _Item.GetComponent<Item>().Use();
            }
            else
            {
                if (T_Target != null)
                {
                    T_Target.GetComponent<Trigger>().Use();
                }
            }
        }
        // W stands up from sitting (action 4); otherwise it asks the nearest trigger to ChangeWay.
        if (Input.GetKeyDown(KeyCode.W))
        {
            if (_anaction != 4)
            {
                if (T_Target != null)
                {
                    T_Target.GetComponent<Trigger>().ChangeWay();
                }
            }
            else
            {
                Stant();
            }
        }
        if (Input.touchCount > 0)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    ray1 = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                    RaycastHit hit1;
                    if (Physics.Raycast(ray1, out hit1))
                    {
                        if (hit1.collider.tag == "UI")
                        {
                            if (hit1.collider.name == "B_X")
                            {
                                if (_Item == null)
                                {
                                    if ((_LoadItem != null) && !_LoadItem.GetComponent<Item>().Keeped)
                                    {
                                        _Item = _LoadItem;
                                        _Item.GetComponent<Item>().KeepDown(false);
                                    }
                                }
                                else
                                {
                                    _Item.GetComponent<Item>().KeepDown(true);
                                }
                            }
                            if (hit1.collider.name == "B_Y")
                            {
                                if (_Item != null)
                                {
                                    _Item.GetComponent<Item>().Use();
                                }
                                else
                                {
                                    if (T_Target != null)
                                    {
                                        T_Target.GetComponent<Trigger>().Use();
                                    }
                                }
                            }
                            if (_CD[1] <= 0)
                            {
                                if (hit1.collider.name == "B_Up")
                                {
                                    if (_anaction != 4)
                                    {
                                        if (T_Target != null)
                                        {
                                            T_Target.GetComponent<Trigger>().ChangeWay();
                                        }
                                    }
                                    else
                                    {
                                        Stant();
                                    }
                                }
                            }
                            if (hit1.collider.name == "B_Search")
                            {
                                // The camera script is found again by the main camera's name on
                                // each tap.
                                CameraScr cameraScr = GameObject.Find(Camera.main.name).GetComponent<CameraScr>();
                                if (_Item != null)
                                {
                                    // While carrying, B_Search toggles the item view on the
                                    // camera; with empty hands it forces the view off.
                                    cameraScr.Stop_B = false;
                                    cameraScr.ItemUItrue = !cameraScr.ItemUItrue;
                                    cameraScr.ItemUI (cameraScr.ItemUItrue);
                                }
                                else
                                {
                                    cameraScr.Stop_B = false;
                                    cameraScr.ItemUItrue =false;
                                    cameraScr.ItemUI(cameraScr.ItemUItrue);
                                }
                            }
                        }
                        else
                        {
                        }
                        Debug.DrawLine(ray1.origin, hit1.point);
                    }
                }
            }
            if (Input.touchCount > 1)
            {
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    ray1 = Camera.main.ScreenPointToRay(Input.GetTouch(1).position);
                    RaycastHit hit1;
                    if (Physics.Raycast(ray1, out hit1))
                    {
                        if (hit1.collider.tag == "UI")
                        {
                            if (hit1.collider.name == "B_X")
                            {
                                if (_Item == null)
                                {
                                    if ((_LoadItem != null) && !_LoadItem.GetComponent<Item>().Keeped)
                                    {
                                        _Item = _LoadItem;
                                        _Item.GetComponent<Item>().KeepDown(false);
                                    }
                                }
                                else
                                {
                                    _Item.GetComponent<Item>().KeepDown(true);
                                }
                            }
                            if (hit1.collider.name == "B_Y")
                            {
                                if (_Item != null)
                                {
                                    _Item.GetComponent<Item>().Use();
                                }
                                else
                                {
                                    if (T_Target != null)
                                    {
                                        T_Target.GetComponent<Trigger>().Use();
                                    }
                                }
                            }
                            if (_CD[1] <= 0)
                            {
                                if (hit1.collider.name == "B_Up")
                                {
                                    if (_anaction != 4)
                                    {
                                        if (T_Target != null)
                                        {
                                            T_Target.GetComponent<Trigger>().ChangeWay();
                                        }
                                    }
                                    else
                                    {
                                        Stant();
                                    }
                                }
                            }
                            if (hit1.collider.name == "B_Search")
                            {
                                CameraScr cameraScr = GameObject.Find(Camera.main.name).GetComponent<CameraScr>();
                                if (_Item != null)
                                {
                                    cameraScr.Stop_B = false;
                                    cameraScr.ItemUItrue = !cameraScr.ItemUItrue;
                                    cameraScr.ItemUI(cameraScr.ItemUItrue);
                                }
                                else
                                {
                                    // For the second touch with empty hands, B_Search only clears
                                    // ItemUItrue and makes no ItemUI call.
                                    cameraScr.ItemUItrue = false;
                                }
                            }
                        }
                        else
                        {
                        }
                        Debug.DrawLine(ray1.origin, hit1.point);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 状态持续
    /// </summary>
    public void EveryTime()
    {
        // During the tumble lockout the player is inactive and its rotation is reset every frame.
        // In the last 0.1 s the carried item's Collider2D is disabled.
        if (_CD[0] > 0)
        {
            _Active = false;
            _CD[0] = _CD[0] - Time.deltaTime;
            transform.rotation = Quaternion.Euler(0, 0, 0);
            if (_CD[0] < 0.1f)
            {
                if (_Item != null)
                    _Item.GetComponent<Collider2D>().enabled = false;
            }
        }
        else
        {
            _Active = true;
        }
        if (_CD[1] > 0)
        {
            _CD[1] = _CD[1] - Time.deltaTime;
        }
        // Sleep holds the player inactive and motionless until _CD[2] runs out, then wakes it
        // through Sleep(false) and sets the next sleep length to 2 s.
        if (sleep)
        {
            if (_CD[2] > 0)
            {
                _Active = false;
                rig.velocity = new Vector2(0,0);
                _CD[2] = _CD[2] - Time.deltaTime;
            }
            else
            {
                _Active = true;
                Sleep(false);
                _CD[2] = 2;
                sleep = false;
            }
        }
        //摔倒时间
        if (_CD[3] > 0)
        {
            // Once _CD[3] reaches 0, rotation is locked and the tumble animation cleared every
            // frame. After Tumble's 0.7, the player tumbles for 0.7 s and stays inactive until the
            // 1 s lockout ends.
            _CD[3] = _CD[3] - Time.deltaTime;
        }
        else
        {
            rig.freezeRotation = true;
            an.SetBool("tumble", false);
        }
        //眨眼循环
        if (!Eyesclose)
        {
            // Blink loop: "wink" stays false while a random 0.3 to 13 s countdown runs, turns true
            // for the frame it expires, and turns false again on the next frame.
            if (_CD[4] > 0)
            {
                _CD[4] -= Time.deltaTime;
                Eyesan.SetBool("wink", false);
            }
            else
            {
                Eyesan.SetBool("wink", true);
                _CD[4] = Random.Range(0.3f, 13);
            }
        }
        else
        {
            Eyesan.SetBool("wink", true);
        }

    }
    /// <summary>
    /// 指定目标
    /// </summary>
    public void Target()
    {
        // Scans every object tagged "Trigger" each frame. A candidate must be less than 0.7 away
        // horizontally and less than 1 away vertically.
        GameObject[] found = GameObject.FindGameObjectsWithTag("Trigger");
        foreach (GameObject go in found)
        {
            if (System.Math.Abs(go.transform.position.x - transform.position.x) < 0.7)
            {
                if (System.Math.Abs(go.transform.position.y - transform.position.y) < 1)
                {
                    if (T_Target == null)
                    { 
                        T_Target = go;
                    }
                    else
                    {
                        // A candidate nearer in straight-line distance across the plane replaces
                        // the current one.
                        if (((Vector2)(T_Target.transform.position - transform.position)).magnitude > ((Vector2)(go.transform.position - transform.position)).magnitude)
                        {
                            T_Target = go;
                        }
                    }
                }
            }
        }
        if (T_Target != null)
        {
            // A target that has left the box is dropped. The check uses > so a target exactly at
            // 0.7 or 1 is kept, though it would not have been picked there.
            if (System.Math.Abs(T_Target.transform.position.x - transform.position.x) > 0.7f || System.Math.Abs(T_Target.transform.position.y - transform.position.y) > 1)
            {
                T_Target = null;
            }
        }
    }
    /// <summary>
    /// 表情包
    /// </summary>
    /// <param name="emoji"></param>
    public void PlayerStatec(string emoji)
    {
        // Clears the first child of the object named "emoji" before spawning, so a new emote
        // replaces the old one.
        if (GameObject.Find("emoji").transform.childCount > 0)
        {
            Destroy(GameObject.Find("emoji").transform.GetChild(0).gameObject);
        }
        // "Happy" lasts 2 s, and "Sad" lasts 7 s tilted 4 degrees; any other string spawns nothing
        // but still clears the old emote.
        if (emoji == "Happy")
        {
            GameObject emote = Instantiate(Emojis[0], EmojiPoint.transform.position, Quaternion.identity);
            emote.transform.parent = EmojiPoint.transform;
            Destroy(emote, 2);
        }
        if (emoji == "Sad")
        {
            GameObject emote = Instantiate(Emojis[1], EmojiPoint.transform.position, Quaternion.identity);
            emote.transform.parent = EmojiPoint.transform;
            emote.transform.Rotate(0, 0, 4);
            Destroy(emote, 7);
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        // Only items that are not Keeped and lack the "Trigger" buff become candidates.
        if (collision.tag == "Item" && !collision.gameObject.GetComponent<Item>().Keeped && !collision.gameObject.GetComponent<Item>()._Buff.Contains("Trigger"))
        {
            if (_LoadItem == null)
            {
                _LoadItem = collision.gameObject;
            }
            else if (_LoadItem != null && _LoadItem != _Item)
            {
                // Among overlapping items, the one nearer on x wins, so an item 0.3 away replaces
                // one 0.6 away. No replacement happens while the candidate is the carried item.
                if (System.Math.Abs(collision.transform.position.x - transform.position.x) < System.Math.Abs(_LoadItem.transform.position.x - transform.position.x))
                {
                    _LoadItem = collision.gameObject;
                }
            }
        }
        // Inside a "Scene" trigger the player takes the scene's layer, or the "Player" layer when
        // the scene is on Default. The loop includes the player's own transform and skips objects
        // on the "Item" layer, so carried items keep their layer.
        if (collision.tag == "Scene")
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Default") )
            {
                gameObject.layer = LayerMask.NameToLayer("Player");
            }
            else
            {
                gameObject.layer = collision.gameObject.layer;
            }
            foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
            {
                if (child.gameObject.layer != LayerMask.NameToLayer("Item"))
                {
                    child.gameObject.layer = gameObject.layer;
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving any item resets the candidate, even if a different item was the current one.
        if (collision.tag == "Item")
        {
            if (_LoadItem_1 != null)
            {
                _LoadItem = _LoadItem_1;
            }
            else
            {
                _LoadItem = null;
            }
        }
        // Leaving a scene moves the player and every child not on the "Item" layer to
        // "HousePlayer".
        if (collision.tag == "Scene")
        {   
                foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
                {
                    if (child.gameObject.layer != LayerMask.NameToLayer("Item"))
                    {
                        child.gameObject.layer = LayerMask.NameToLayer("HousePlayer");
                    }
                }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
