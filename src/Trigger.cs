/*
 * A scene object reacts to the player and to items through Unity 2D trigger callbacks, and the
 * string flags in _Buff decide which behaviours run. Enter, stay and exit events route to
 * PlayerTrigger, ItemTrigger, ItemStay and ItemExit, while Use and ChangeWay are public entry
 * points for other scripts to call. Several flags share the same lists: _Item holds slotted or
 * toggled objects, _Voice holds sound prefabs that are spawned at Point and destroyed after a
 * delay, and an holds animators. An item fits when its Condition equals this object's Condition.
 * Each frame, Update mutes or unmutes a held disk by the player's distance and advances the anBool
 * animation counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trigger : MonoBehaviour 
{
    /// <summary>
    /// Each method tests these flags with Contains, so one object can combine several behaviours,
    /// and strings that no block checks are ignored.
    /// </summary>
    public List<string> _Buff;
    public string Condition;
    /// <summary>
    /// Voices spawn at Point, and items and the player are snapped to it; Start makes it this
    /// object when it is left unset.
    /// </summary>
    public GameObject Pic,Point,Target;
    public List<GameObject> _Item;
    public List<bool> _Active;
    public List<GameObject> _Voice;
    /// <summary>
    /// The Box flag drives index 0, and AnimeAction drives index 1.
    /// </summary>
    public List<Animator> an;
    public float anTime;
    private Player player;
    private Public Public;
    /// <summary>
    /// This counter drives AnimeAction: 1 is idle, 0 counts down anTime and then plays once, 2
    /// plays at once and drops back to 1, and -1 is finished.
    /// </summary>
    public int anBool = 1;
    public int ClothNumb;
    public bool doorLock;
    /// <summary>
    /// SitWay writes this value into the player's localScale.x, so -1 mirrors the player
    /// horizontally.
    /// </summary>
    public int _SitDrection = -1;
    private void Start() 
    {  
        // Public is looked up only when such an object exists, so scenes without it still start;
        // an object named Player is expected.
        if (GameObject.Find("Public") != null)
        {
            Public = GameObject.Find("Public").GetComponent<Public>();
        }
        player = GameObject.Find("Player").GetComponent<Player>();
        tag = "Trigger";
        if (Point == null) {
            Point = gameObject;
        }

    }

    private void Update() 
    {
        // A shown picture is hidden on any frame in which the player's T_Target is some other
        // object, so moving focus away closes it.
        if (player.T_Target != gameObject) {
            if (_Buff.Contains("ShowPic")) {
                Pic.SetActive(false);
            }
        }

        if (_Buff.Contains("DiskBox")) {
            if (_Item.Count > 0 && _Item[0] != null) {
                if (_Item[0].GetComponent<AudioSource>()) {
                    // The slotted disk is audible only while the player's x lies in [x - LeftF, x
                    // + RightF]. For example, with x = 10, LeftF = 3 and RightF = 5, it is heard
                    // for player x from 7 to 15.
                    if (player.transform.position.x >= transform.position.x - LeftF) {
                        if (player.transform.position.x <= transform.position.x + RightF) {
                            _Item[0].GetComponent<AudioSource>().mute = false;
                        }
                        else {
                            _Item[0].GetComponent<AudioSource>().mute = true;
                        }
                    }
                    else {
                        _Item[0].GetComponent<AudioSource>().mute = true;
                    }
                }
            }
        }
        
        AnimeAction();

    }

    /// <summary>
    /// Lock flag: a matching item toggles every _Item, moves Target and the item to Point, and
    /// plays the first voice.
    /// </summary>
    public void ItemTrigger(GameObject I) {
        if (_Buff.Contains("Lock")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                // Condition becomes this object's name, so an item carrying the old Condition no
                // longer matches and the lock acts once.
                Condition = name;
                foreach (var item in _Item) {
                    item.SetActive(!item.activeSelf);
                }
                if (Target != null) {
                    Target.transform.position = Point.transform.position;
                }

                I.transform.position = Point.transform.position;
                if (_Voice.Count > 0) {
                    GameObject a = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                    Destroy(a,1f);
                }
            }
        }
    }
    /// <summary>
    /// These are the distances left and right of this object that Update uses for the DiskBox audio
    /// range.
    /// </summary>
    public float LeftF,RightF;
    public void ItemStay(GameObject I) {
        // A matching item sets doorLock under every flag, but only the ChangeWay branch of
        // ItemExit clears it; ChangeWay then reads it to choose between teleporting and the locked
        // sound.
        if (I.GetComponent<Item>().Condition == Condition) {
            doorLock = true;
        }

        if (_Buff.Contains("ChangeWay")) {
            if (I.GetComponent<Item>().Condition == Condition) {

            }
        }
        // Only a matching item with Falling set is slotted. An occupant already in slot 0 is
        // stopped, put back on the Item layer and ejected with gravity 2 and an up-left force,
        // then marked Keeped false before the new disk replaces it.
        if (_Buff.Contains("DiskBox")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                if (I.GetComponent<Item>().Falling == true) {
                    if (_Item.Count == 0) {
                        _Item.Add(I);
                    }
                    else {
                        if (_Item[0] != null) {
                            if (_Item[0].GetComponent<AudioSource>()) {
                                _Item[0].GetComponent<AudioSource>().Stop();
                            }
                            _Item[0].GetComponent<SpriteRenderer>().sortingLayerName = "Item";
                            _Item[0].GetComponent<Rigidbody2D>().gravityScale = 2;
                            _Item[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0, 2, 0);
                            _Item[0].GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100 + Vector3.left * 120);
                            _Item[0].GetComponent<Item>().Falling = false;
                            _Item[0].GetComponent<Item>().Keeped = false;
                            _Item[0] = I;
                        }
                        else {
                            _Item[0] = I;
                        }
                    }

                    if(_Voice.Count > 0)
                    {
                        GameObject a = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                        Destroy(a,1f);
                    }

                    // The new disk starts its audio, takes this object's sorting layer and is held
                    // motionless at Point.
                    if (I.GetComponent<AudioSource>()) {
                        I.GetComponent<AudioSource>().Play();
                    }

                    I.GetComponent<SpriteRenderer>().sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
                    I.GetComponent<Rigidbody2D>().gravityScale = 0;
                    I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                    I.transform.position = Point.transform.position;
                    // Clearing Falling makes the later stay calls skip this block, so the disk is
                    // slotted once per drop.
                    I.GetComponent<Item>().Falling = false;
                    I.GetComponent<Item>().Keeped = true;
                }
            }
        }        
        // PointBox: the last _Item element is hidden while a matching item is inside and shown
        // again by ItemExit. A falling match is parented to Point so that it follows Point, and
        // the last voice plays.
        if (_Buff.Contains("PointBox")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                if (_Item[_Item.Count - 1] != null) {
                        if (_Item[_Item.Count - 1].activeSelf == true)
                        {
                            _Item[_Item.Count - 1].SetActive(false);                            
                        }

                }
                if (I.GetComponent<Item>().Falling == true) {
                    if(_Voice.Count > 0)
                    {
                        GameObject b = Instantiate(_Voice[_Voice.Count - 1], Point.transform.position, Quaternion.identity);
                        Destroy(b,1f);
                    }
                    I.GetComponent<SpriteRenderer>().sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
                    I.GetComponent<Rigidbody2D>().gravityScale = 0;
                    I.transform.parent = Point.transform;
                    I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                    I.transform.position = Point.transform.position;
                    I.GetComponent<Item>().Falling = false;
                }
            }
        }
    }

    /// <summary>
    /// This is called when an item leaves the trigger, and it undoes the PointBox hiding and the
    /// ChangeWay lock.
    /// </summary>
    private void ItemExit(GameObject I) {
        if (_Buff.Contains("PointBox")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                if (_Item[_Item.Count - 1] != null) {
                    if (_Item[_Item.Count - 1].activeSelf == false) {
                        _Item[_Item.Count - 1].SetActive(true);
                    }
                }
            }
        }
        if (_Buff.Contains("ChangeWay")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                doorLock = false;
            }
        }
    }

    /// <summary>
    /// Each flag block runs in turn, so a single call can do several things.
    /// </summary>
    public void Use() {
        if (_Buff.Contains("ShowPic")) {
            Pic.SetActive(!Pic.activeSelf);
        }
        // Choosing the outfit already worn resets both numbers to 0; otherwise the old number
        // moves into ClothesNumbEd. For example, with ClothesNumb 2 and ClothNumb 5 the result is
        // Ed 2 and Numb 5, and a second use gives 0 and 0. Both values are saved to PlayerPrefs.
        if (_Buff.Contains("ChangeClothes")) {
            if (GameObject.Find("Public")) {
                if (ClothNumb != Public.ClothesNumb) {
                    Public.ClothesNumbEd = Public.ClothesNumb;
                    Public.ClothesNumb = ClothNumb;
                    GameObject.Find("Public").GetComponent<Public>().ChanegClothse();
                    print("a");
                    PlayerPrefs.SetInt("Clothes", Public.ClothesNumb);
                    PlayerPrefs.SetInt("ClothesEd", Public.ClothesNumbEd);
                }
                else  {
                    Public.ClothesNumb = 0;
                    Public.ClothesNumbEd = 0;
                    GameObject.Find("Public").GetComponent<Public>().ChanegClothse();
                    PlayerPrefs.SetInt("Clothes",0);
                    PlayerPrefs.SetInt("ClothesEd",0);
                }
            }
        }
        // UseAnimeOneTime takes priority. It moves anBool from 1 to 0, which starts the timed
        // one-shot. UseAnime moves it from 1 to 2, which plays on the next frame and returns to 1,
        // so it can repeat.
        if (_Buff.Contains("UseAnimeOneTime")) {
            if (anBool > 0) {
                anBool--;
            }
        }
        else if (_Buff.Contains("UseAnime")) {
            if (anBool > 0) {
                anBool++;
            }
        }
        // The held disk is ejected and reparented to the player's parent. Slot 0 becomes null
        // while the list keeps one entry, so ItemStay's replace branch fills it later.
        if (_Buff.Contains("DiskBox")) {
            if (_Item.Count > 0 && _Item[0] != null) {
                if (_Item[0].GetComponent<AudioSource>()) {
                    _Item[0].GetComponent<AudioSource>().Stop();
                }
                _Item[0].GetComponent<SpriteRenderer>().sortingLayerName = "Item";
                _Item[0].GetComponent<Rigidbody2D>().gravityScale = 2;
                _Item[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0, 2, 0);
                _Item[0].GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100 + Vector3.left * 120);
                _Item[0].transform.parent = player.transform.parent;
                _Item[0].GetComponent<Item>().Falling = false;
                _Item[0].GetComponent<Item>().Keeped = false;
                _Item[0] = null;
            }
        }

        if (_Buff.Contains("ChangeScene")) {

            // Here Condition is read as the name of the scene to load.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Condition);
        }
         if (_Buff.Contains("Sleep")) {

                player.Sleep(true);

        }
        if (_Buff.Contains("OnOff")) {

            // _Active runs parallel to _Item by index, so it needs at least as many entries. Each
            // non-null item flips its stored flag and applies it.
            for (int i = 0; i < _Item.Count; i++) {
                
                if (_Item[i] != null) {
                    _Active[i] = !_Active[i];
                    _Item[i].SetActive(_Active[i]);
                }
            }
            if (_Voice.Count > 0) {
                GameObject a = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(a,1f);
            }
        }

        // Each Use plays an[0]'s Start trigger, moves the first item to Point and removes it from
        // the list. Items are released in order until the list is empty.
        if (_Buff.Contains("Box")) {
            if (an.Count > 0) {
                an[0].SetTrigger("Start");
            }
            if(_Voice.Count > 0)
            {
                GameObject a = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(a,1f);
            }
            if (_Item.Count > 0) {
                _Item[0].transform.position = Point.transform.position;
                _Item.Remove(_Item[0]);
             }
        }
    }
    /// <summary>
    /// This runs when an object tagged Player or Unit enters the trigger.
    /// </summary>
    public void PlayerTrigger() {
        if (_Buff.Contains("TriggerVoice")) {
            if (_Voice.Count > 0) {
                GameObject a = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                Destroy(a,1f);
            }
        }
        if (_Buff.Contains("TriggerChangeWay")) {
            player.transform.position = Point.transform.position;
        }
    }
    public void PlayerStay() {
        
    }
    public void PlayerExit() {

    }

    /// <summary>
    /// When doorLock is false, the player is teleported to Point and the first voice plays; when it
    /// is true, only the second voice plays.
    /// </summary>
    public void ChangeWay()
    {
        if (_Buff.Contains("ChangeWay"))
        {
            if (doorLock == false)
            {
                player.transform.position = Point.transform.position;
                if (_Voice.Count > 0)
                {
                    GameObject a = Instantiate(_Voice[0], Point.transform.position, Quaternion.identity);
                    Destroy(a,1f);
                }
            }
            else
            {
                if (_Voice.Count > 1)
                {
                    GameObject a = Instantiate(_Voice[1], Point.transform.position, Quaternion.identity);
                    Destroy(a,1f);
                }
            }
        }

        // The player sits facing _SitDrection at Point. Any held item is released with Falling set
        // and reparented to the player's parent so that it stays in the world.
        if (_Buff.Contains("SitWay"))
        {
            player.Sit();
            player.transform.localScale = new Vector3(_SitDrection, 1, 1);
            player.transform.position = Point.transform.position;
            if (player._Item != null)
            {
                player._Item.GetComponent<Item>().keep = false;
                player._Item.GetComponent<Item>().Falling = true;
                player._Item.transform.parent = player.transform.parent;
                player._Item = null;
            }
        }
     }

	/// <summary>
	/// At 0, anTime counts down. Once it reaches 0 or below, an[1] plays and the last voice (when
	/// there are at least two) lives for 6 seconds, and the counter parks at -1. Use only changes a
	/// positive counter, so -1 is final. With anTime 1.5, the animation plays about 1.5 seconds
	/// after Use.
	/// </summary>
	private void AnimeAction()
	{
        if (anBool == 0)
        {
            if (anTime > 0)
            {
                anTime -= Time.deltaTime;
            }
            if (anTime <= 0)
            {
                an[1].SetTrigger("start");
                if (_Voice.Count > 1) {
                     GameObject a = Instantiate(_Voice[_Voice.Count - 1], transform.position, Quaternion.identity);
                    Destroy(a,6f);
                }
                anBool = -1;
            }
        }
        // UseAnime's state: the animation plays immediately and the counter goes back to 1, ready
        // for the next Use.
        if (anBool == 2)
        {
            an[1].SetTrigger("start");
            if (_Voice.Count > 1) {
                 GameObject a = Instantiate(_Voice[_Voice.Count - 1], transform.position, Quaternion.identity);
                Destroy(a,6f);
            }
            anBool -= 1;
        }
        if (anBool == -1)
        {

        }
    }
	
    /// <summary>
    /// Enter events from both Player and Unit objects reach PlayerTrigger; stay events count only
    /// Player.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player" || other.tag == "Unit") {
            PlayerTrigger();
        }
        if (other.tag == "Item") {
            ItemTrigger(other.gameObject);
        }
    }
    private void OnTriggerStay2D(Collider2D other) {
        
        if (other.tag == "Player") {
            PlayerStay();
        }
        if (other.tag == "Item") {
            ItemStay(other.gameObject);
        }
    }
    private void OnTriggerExit2D(Collider2D other) 
    {
        if (other.tag == "Item") {
            ItemExit(other.gameObject);
        }
    }
}
