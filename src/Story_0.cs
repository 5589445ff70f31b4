/*
 * Runs one scene's story loop. Each frame Update can wipe saved prefs on M, then runs Story, Moon
 * and Music in that order. Story watches the player and advances step counters held in _Story, and
 * each time the player falls asleep it calls DayTime. DayTime cycles ThisTime through 1, 2 and 3
 * and swaps the lighting, the sky tint, the text and which objects are parked at point. Start must
 * run first, because it fills the position lists and the private references that every other
 * method reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Story_0 : MonoBehaviour
{
    /// <summary>
    /// Current time slot, 1 to 3. DayTime increments it before wrapping, so a value of 0 becomes
    /// slot 1 on the call from Start.
    /// </summary>
    public int ThisTime;
    public List<SpriteRenderer> SkyPic;
    public Light HouseLight, DayLight;
    /// <summary>
    /// Looked up in Start by tag or name, and read every frame by the methods below.
    /// </summary>
    Player player;
    Unit Enemy_0;
    CameraScr Camera;
    // 故事需要的数值
    public List<int> _Story;
    /// <summary>
    /// Only index 2 is read here: a countdown in seconds before the story animation starts.
    /// </summary>
    public List<float> _StoryTime;
    public List<GameObject> _StoryObject, _StoryTriggerObject;
    public List<GameObject> _Voise;
    public List<AudioClip> _Music;
    /// <summary>
    /// Seconds of fade left. Volume is _MusicTime * 2 / 10, so 3 gives 0.6 and 1.5 gives 0.3.
    /// </summary>
    public float _MusicTime;
    // 主要丢失的东西（游戏核心物品）
    public List<GameObject> _Item;
    public List<Unit> _Unit;
    public List<Trigger> _Trigger;
    // 他们的位置
    public List<Vector3> _ItemPos, _UnitPos;
    GameObject Moon_Pic;

    /// <summary>
    /// Incremented each time DayTime enters slot 1.
    /// </summary>
    public int Day;
    /// <summary>
    /// Objects that belong to one slot. Start appends to the matching Pos list, so index i of a Pos
    /// list matches index i here only when that list starts empty.
    /// </summary>
    public List<GameObject> Time_1_Active, Time_2_Active, Time_3_Active;
    public List<Vector3> Time_1_Pos, Time_2_Pos, Time_3_Pos;
    /// <summary>
    /// point is where out-of-slot objects are parked. DayTime's y &lt; -10 tests expect it to lie
    /// below -10. point2 is where units are parked.
    /// </summary>
    public GameObject point, point2;
    public int[] a;
    public GameObject SleepPoint;
    public Trigger DiskBox;
    public Text tex;
    bool awake;
    public List<Text> teachtext;
    public bool AP = true;
    /// <summary>
    /// Copied from the player by Moon each frame. DayTime uses the last copy to set the moon's x.
    /// </summary>
    Vector3 playerPosition = new Vector3(0, 0, 0);
    bool openingPending = true;
    void Start()
    {
        // Both units start inactive. The goblin's start position is saved so DayTime can put it
        // back in slot 2.
        _Unit[0].Active = false;    //   哥布林
        _Item[0].SetActive(false);
        _UnitPos[0] = _Unit[0].transform.position;
        _Unit[1].Active = false;    //    小丑
        //   公共先加载
        if (GameObject.Find("Public") != null)
        {
            print("成功");
            GameObject.Find("Public").GetComponent<Public>().ChanegClothse();
        }
        else
        {
            print("失败");
        }
        Camera = GameObject.Find("Main Camera").GetComponent<CameraScr>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        Enemy_0 = GameObject.Find("Joker").GetComponent<Unit>();
        Moon_Pic = GameObject.Find("moon");
        // Positions must be recorded before DayTime runs, because DayTime reads and overwrites
        // these lists by index.
        foreach (GameObject t in Time_1_Active)
        {
            Time_1_Pos.Add(t.transform.position);
        }
        foreach (GameObject t in Time_2_Active)
        {
            Time_2_Pos.Add(t.transform.position);
        }
        foreach (GameObject t in Time_3_Active)
        {
            Time_3_Pos.Add(t.transform.position);
        }
        // The first call picks the starting slot and parks the other slots' objects.
        DayTime();
        // Tagged items are appended after the entries already set in the inspector, so indices 0
        // and 1, used by DayTime and Story, keep their assigned objects.
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item"))
        {
            _Item.Add(item);
            _ItemPos.Add(item.transform.position);
        }
        //   暂时把UI隐藏掉
        Camera.bt = true;
    }
    private void Update()
    {
        // Deleting every key resets First to 0, but openingPending is already false, so the
        // opening only replays after the scene loads again.
        if(Input.GetKeyDown(KeyCode.M))
        {
            PlayerPrefs.DeleteAll();
            print(PlayerPrefs.GetInt("First"));
        }
        // Story may call DayTime, which reads the playerPosition that Moon stored on the previous
        // frame.
        Story();
        Moon();
        Music();
    }
    /// <summary>
    /// While the Joker has a target, the music holds at volume 0.6 with the timer pinned at 3. Once
    /// the target clears, the timer counts down, so volume falls linearly to 0 over about 3
    /// seconds. Then the source stops.
    /// </summary>
    public void Music()
    {
        if (Enemy_0.Target != null)
        {
            // The clip is only assigned and started when nothing is playing, so an ongoing track
            // is not restarted each frame. Only its fade is refreshed.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().clip = _Music[0];
                GetComponent<AudioSource>().Play();
                _MusicTime = 3f;
                GetComponent<AudioSource>().volume = _MusicTime * 2 / 10;
            }
            else
            {
                _MusicTime = 3f;
                GetComponent<AudioSource>().volume = _MusicTime * 2 / 10;
            }
        }
        else
        {
            if (GetComponent<AudioSource>().isPlaying)
            {
                if (_MusicTime > 0)
                {
                    _MusicTime -= Time.deltaTime;
                    GetComponent<AudioSource>().volume = _MusicTime * 2 / 10;
                }
                else
                {
                    GetComponent<AudioSource>().Stop();
                }
            }
        }
    }
    /// <summary>
    /// Advances the slot and restages the scene. In the new slot, that slot's objects below y -10
    /// go back to their saved positions. Visible objects of the other slots have their position
    /// saved and are moved to point.
    /// </summary>
    public void DayTime()
    {
        Camera.bt = true;
        DiskBox.Use();
        ThisTime++;
        // Keeps ThisTime in 1..3, for example 3 becomes 4, then 1. A value at or below zero after
        // the increment becomes 3.
        if (ThisTime >= 4)
        {
            ThisTime = 1;
        }
        if (ThisTime <= 0)
        {
            ThisTime = 3;
        }
        // While _Story[1] is 0, _Item[0], which Start hid, is shown again on every slot change.
        if (_Story[1] == 0)
        {
            _Item[0].SetActive(true);
        }
        if (ThisTime == 1)
        {
            Day++;
            // y -15 keeps the moon out of the day slots. Here x uses playerPosition / 5, but Moon
            // resets x with / 8 on the next frame.
            Moon_Pic.transform.position = new Vector3(playerPosition.x / 5f, -15, 0);
            DayLight.color = new Color(135f / 255, 141f / 255f, 157f / 255f, 255f / 255);
            HouseLight.color = new Color(88f / 255f, 96f / 255f, 117f / 255f, 255f / 255);
            foreach (SpriteRenderer p in SkyPic)
            {
                p.color = new Color(106f / 255, 149f / 255f, 189f / 255f, p.color.a);
            }
            //  消失
            for (int i = 0; i < Time_1_Active.Count; i++)
            {
                if (Time_1_Active[i].transform.position.y < -10)
                {
                    Time_1_Active[i].transform.position = Time_1_Pos[i];
                }
            }
            // A slot-3 object already below y -10 gets point as its saved position, so it stays at
            // point when slot 3 returns.
            for (int i = 0; i < Time_3_Active.Count; i++)
            {
                if (Time_3_Active[i].transform.position.y > -10)
                {
                    Time_3_Pos[i] = Time_3_Active[i].transform.position;
                    Time_3_Active[i].transform.position = point.transform.position;
                }
                else
                {
                    Time_3_Pos[i] = point.transform.position;
                }
            }
            // There is no else branch here. An already parked slot-2 object keeps its older saved
            // position and is restored to it in slot 2.
            for (int i = 0; i < Time_2_Active.Count; i++)
            {
                if (Time_2_Active[i].transform.position.y > -10)
                {
                    Time_2_Pos[i] = Time_2_Active[i].transform.position;
                    Time_2_Active[i].transform.position = point.transform.position;
                }
            }

            //  UI
            if (_Story[1] == 0)
            {
                tex.text = "悬 物 小 镇 的 物 品 消 失 有 了 应 对 方 法，某 科 研 公 司 研 发 小 灰 包......\n／";
            }
            else
            {
                tex.text = "悬 物 小 镇 镇 民 离 奇 消 失......\n／";
            }
            //   消失时，会动
            if (_Story[1] == 0 && _Unit[1]._Hp > 0)
            {
                _Unit[1].Active = true;
                _Unit[1].transform.position = GameObject.Find("EnemyPoint").transform.position + new Vector3(0, 1, 0);
                _Unit[1].transform.localScale = new Vector3(1, 1, 1);
                _Unit[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
        }
        else if (ThisTime == 2)
        {
            // In slot 2 the Joker is deactivated at point2, and the goblin is restored to its
            // start position and activated.
            if (_Story[1] == 0)
            {
                _Unit[1].Active = false;
                _Unit[1].transform.position = point2.transform.position;
                _Unit[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            }
            _Unit[0].transform.position = _UnitPos[0];
            _Unit[0].Active = true;
            Moon_Pic.transform.position = new Vector3(playerPosition.x / 5f, -15, 0);
            DayLight.color = new Color(255f / 255, 255f / 255f, 255f / 255f, 255f / 255);
            HouseLight.color = new Color(255f / 255, 255f / 255f, 255f / 255f, 255f / 255);
            foreach (SpriteRenderer p in SkyPic)
            {
                p.color = new Color(197f / 255, 217f / 255f, 255f / 255f, p.color.a);
            }
            //  消失
            for (int i = 0; i < Time_2_Active.Count; i++)
            {
                if (Time_2_Active[i].transform.position.y < -10)
                {
                    Time_2_Active[i].transform.position = Time_2_Pos[i];
                }
            }
            for (int i = 0; i < Time_1_Active.Count; i++)
            {
                if (Time_1_Active[i].transform.position.y > -10)
                {
                    Time_1_Pos[i] = Time_1_Active[i].transform.position;
                    Time_1_Active[i].transform.position = point.transform.position;
                }
                else
                {
                    Time_1_Pos[i] = point.transform.position;
                }
            }
            for (int i = 0; i < Time_3_Active.Count; i++)
            {
                if (Time_3_Active[i].transform.position.y > -10)
                {
                    Time_3_Pos[i] = Time_3_Active[i].transform.position;
                    Time_3_Active[i].transform.position = point.transform.position;
                }
            }
            //  UI
            tex.text = "近 期 有 穿 着 奇 装 异 服 的 恶 人 四 处 对 人 下 手，请 某 市 附 近 市 民 警 惕 行 动 怪 异 的 人 员\n／";
        }
        else if (ThisTime == 3)
        {
            // Only slot 3 raises the moon to y 4.6. The goblin is parked at point2 at the end of
            // this branch.
            Moon_Pic.transform.position = new Vector3(playerPosition.x / 5f, 4.6f, 0);
            DayLight.color = new Color(0, 0, 0, 255f / 255);
            HouseLight.color = new Color(0.15f, 0.15f, 0.15f, 255f / 255);
            foreach (SpriteRenderer p in SkyPic)
            {
                p.color = new Color(2f / 255, 2f / 255f, 17f / 255f, p.color.a);
            }
            for (int i = 0; i < Time_3_Active.Count; i++)
            {
                if (Time_3_Active[i].transform.position.y < -10)
                {
                    Time_3_Active[i].transform.position = Time_3_Pos[i];
                }
            }
            for (int i = 0; i < Time_2_Active.Count; i++)
            {
                if (Time_2_Active[i].transform.position.y > -10)
                {
                    Time_2_Pos[i] = Time_2_Active[i].transform.position;
                    Time_2_Active[i].transform.position = point.transform.position;
                }
                else
                {
                    Time_2_Pos[i] = point.transform.position;
                }
            }
            for (int i = 0; i < Time_1_Active.Count; i++)
            {
                if (Time_1_Active[i].transform.position.y > -10)
                {
                    Time_1_Pos[i] = Time_1_Active[i].transform.position;
                    Time_1_Active[i].transform.position = point.transform.position;
                }
            }
            //  UI
            tex.text = "悬 物 小 镇 奇 异 现 象 。 在 不 同 时 段 所 买 的 物 品 只 会 在 该 时 段 现 身 且 被 人 使 用\n／";
            _Unit[0].Active = false;
            _Unit[0].transform.position = point2.transform.position;
        }
        //  物体的消失
        if (Day > 0)
        {
            for (int i = 0; i < _Trigger[0]._Item.Count; i++)
            {
                if (_Trigger[0]._Item[i] != null)
                {
                    _Trigger[0]._Active[i] = false;
                    _Trigger[0]._Item[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Only x moves, to one-eighth of the player's x, so the moon drifts slowly as the player
    /// walks. The y set by DayTime is kept.
    /// </summary>
    public void Moon()
    {
        playerPosition = player.transform.position;
        Moon_Pic.transform.position = new Vector3(playerPosition.x / 8f, Moon_Pic.transform.position.y, 0);
    }
    public void Story()
    {
        // The First key is 0 on a fresh save, so the player starts asleep at a fixed spot.
        // openingPending makes this run only once per scene load.
        if(PlayerPrefs.GetInt("First")==0 && openingPending)
        {
            Camera.bt = true;
            player.transform.position = new Vector2(-84.02f, -2.04f);
            player.Sit();
            player.transform.localScale = new Vector3(1, 1, 1);
            player.Sleep(true);
            player._Hp = 3;
            player.Hurt = false;
            openingPending = false;
        }
        // Crossing x > 0 stores First = 1, so the opening no longer plays on later loads.
        if(player.transform.position.x>0 && PlayerPrefs.GetInt("First")==0)
        {
            PlayerPrefs.SetInt("First", 1);
        }
        // Tutorial texts are chosen by the exact names of the held item and the targeted door.
        if (player._LoadItem!=null)
        {
            if(player._LoadItem.name=="key_0_0")
            {
                teachtext[1].text = "箱子里掉出了一把钥匙，你可以试着拿着钥匙到门旁边的门禁......\n/";
            }
            if(player._LoadItem.name=="crowbar_0")
            {
                teachtext[0].text = "当物体下面出现X标识时，你可以按下X键拾取道具\n/";
            }
        }
        if(player.T_Target!=null && player.T_Target.name=="Door_1_2_0")
        {
            teachtext[0].text = "你可以按下右边按钮的△键进门\n/";
        }
        //   睡听故事用的
        if (player.sleep)
        {
            // awake gives edge detection: DayTime runs once when sleep starts and can only run
            // again after the player wakes.
            if(awake)
            {
                DayTime();
                awake = false;
            }
        }
        else
        {
            awake = true;
        }
        //   把备用蜡烛给玩家-------------------------------------------------
        if (_Story[0] == 1)
        {
            if (player._Item!=null && player._Item.name == "candle")
            {
                _Item[1].SetActive(true);
                _Story[0] = 0;
            }
        }
        else if (_Story[0]==0)
        {
            if(Mathf.Abs(player.transform.position.x- _Item[1].transform.position.x)<3 || Mathf.Abs(GameObject.Find("candle").transform.position.x - _Item[1].transform.position.x) < 3)
            {
                _Item[1].SetActive(false);
                _Story[0] = -1;
            }
        }
        //   -----------------------------------------------------------------
        //   丑死了--------------------------------------------------------------------
        if (_Unit[1]._Hp<=0)
        {
            _Unit[1].transform.position = point2.transform.position;
            _Unit[1].GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
        // While the step is 1, the Joker stays at point2. Once an object named JolerBox1 exists, a
        // voice plays for 3 seconds and the step drops to 0, which lets DayTime bring the Joker
        // back.
        if (_Story[1] == 1)
        {
            _Unit[1].transform.position = point2.transform.position;
            if (GameObject.Find("JolerBox1")!=null)  //  卖丑的位置
            {
                // Instantiate names copies with a "(Clone)" suffix, so this lookup stops a second
                // copy from spawning while one is alive.
                if (GameObject.Find(_Voise[1].name + "(Clone)") == null)
                {
                    GameObject A = Instantiate(_Voise[1], player.transform.position, Quaternion.identity);
                    Destroy(A, 3);
                }
                _Story[1] = 0;
            }
        }
        //  ------------------------------------------------------------
        //   困了----------------------------------------------
        if (player._Hp<=1)
        {
            player.Sit();
            player.transform.position = SleepPoint.transform.position;
            player.transform.localScale = new Vector3(-1, 1, 1);
            player.Sleep(true);
            player._Hp = 3;
            player.Hurt = false;
        }
        // _Story[2] steps from 2 to 1 once Day > 2 in slot 3, setting player._CD[2] to 12.
        if (_Story[2]==2 && Day>2 && ThisTime==3)
        {
            player._CD[2] = 12;
            _Story[2] = 1;
        }
        if (_Story[2]==1)
        {
            // At step 1, once _CD[2] drops below 6.78, a voice plays for up to 10 seconds unless a
            // copy is alive. Below 3.5 the step moves to 0.
            if (player._CD[2] < 7 - 0.22f)
            {
                if (GameObject.Find(_Voise[0].name + "(Clone)") == null)
                {
                    GameObject A = Instantiate(_Voise[0], player.transform.position, Quaternion.identity);
                    Destroy(A, 10);
                }
            }
            if (player._CD[2] < 7 - 3.5f)
            {
                _Story[2] = 0;
            }
        }
        // At step 0, _StoryTime[2] is reduced by each frame's time. When it reaches zero the
        // Animator's start trigger fires exactly once, and -1 ends the sequence.
        if (_Story[2]==0)
        {
            if (_StoryTime[2] <= 0)
            {
                _StoryObject[0].GetComponent<Animator>().SetTrigger("start");
                _Story[2] = -1;    // 停止更新，当开始动了以后
            }
            else
            {
                _StoryTime[2] -= Time.deltaTime;
            }
        }
    }
}
