/*
 * Drives a pickable world object whose behaviour is picked by tag strings in _Buff, covering guns,
 * melee weapons, toggled waist gear, food, boxes and cooking pots. Start sets layers, tag and
 * sorting layer and caches the player and rigidbody. Update then keeps held contents in place,
 * applies falling physics, runs the self-destroy countdown and the pot's Cook timer. The player
 * calls KeepDown to pick up or drop and Use to act, while the physics callbacks route overlaps and
 * landings into Box_In, HitBack and Box_Out. _Item means something different per buff: box
 * contents, gun effect templates, toggled children or a held child. Objects taken out of play are
 * moved to the BoxPoint object's position instead of being destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Tag strings tested with Contains in every method; which tags are present decides each
    /// branch.
    /// </summary>
    public List<string> _Buff;
    /// <summary>
    /// For a PointBox, a buff tag an incoming item must carry; for HoldItem, compared with trigger
    /// tags such as "Fire" or "Water".
    /// </summary>
    public string Condition;
    public string Explain;

    public Sprite Pic;
    public List<GameObject> Voice;
    public GameObject Effect;

    /// <summary>
    /// Anchor for gun effects and the raycast, and the spot where a PointBox holds its content.
    /// </summary>
    public GameObject Point;

    public List<GameObject> _Item;//當作容器裝道具
    /// <summary>
    /// Parallel to _Item for WaistTake toggling; for a pot, OnOff[0] is the heat flag set by Fire
    /// triggers.
    /// </summary>
    public List<bool> OnOff;

    /// <summary>
    /// True while held inside a PointBox; KeepDown ignores the object then.
    /// </summary>
    public bool Keeped;
    /// <summary>
    /// Set by drop, throw or hit-back and cleared by the next collision; Box_In and ammo pickup
    /// require it.
    /// </summary>
    public bool Falling;
    /// <summary>
    /// True while held by the player, which stops Scene triggers from reparenting the object.
    /// </summary>
    public bool keep;
    Rigidbody2D rig;
    /// <summary>
    /// Rigidbody gravityScale captured at Start and restored on drop or throw.
    /// </summary>
    float Gravity;
    public int AmmoNumb;

    public int _Atk;

    Player player;

    /// <summary>
    /// Sorting layer restored while falling; "Decorate" and "Default" objects fall on the "Item"
    /// layer.
    /// </summary>
    string fallSortingLayer;

    public float Length;
    public float Width;

    /// <summary>
    /// When set, DestroyTime counts down in Update and the object is then parked at BoxPoint.
    /// </summary>
    public bool SelfDestroy;
    public float DestroyTime;

    /// <summary>
    /// Shared timer: a pot's heat countdown, a fresh food's remaining cook time, and set to 5 by a
    /// weapon swing.
    /// </summary>
    public float ZaTime;
    
    void Start () {
        // Trigger-tagged objects skip all setup, so player, rig and fallSortingLayer stay unset.
        // Any path that uses them must also be guarded by the Trigger check.
        if (!_Buff.Contains("Trigger"))
        {
            // Child 0 carries the secondary collider used throughout; it goes on the Item layer
            // while the root goes on House.
            if (this.tag == "Item" && this.transform.GetChild(0) != null)
            {
                this.transform.GetChild(0).gameObject.layer = LayerMask.NameToLayer("Item");
            }
            this.gameObject.layer = LayerMask.NameToLayer("House");

            if (_Buff.Contains("Trigger"))
            {
                this.tag = "Trigger";
            }
            else
            {
                this.tag = "Item";
            }

            // "Default" is promoted to "Item"; any other layer is kept for display and remembered
            // as the falling layer.
            if (this.GetComponent<SpriteRenderer>())
            {
                if (this.GetComponent<SpriteRenderer>().sortingLayerName == "Default")
                {
                    this.GetComponent<SpriteRenderer>().sortingLayerName = "Item";
                    fallSortingLayer = "Item";
                }
                else if (this.GetComponent<SpriteRenderer>().sortingLayerName == "Decorate")
                {
                    fallSortingLayer = "Item";
                }
                else
                {
                    fallSortingLayer = this.GetComponent<SpriteRenderer>().sortingLayerName;
                }
            }

            // Later methods use player without a check, so a Player-tagged object must exist when
            // Start runs.
            if (GameObject.FindWithTag("Player") != null)
            {
                player = GameObject.FindWithTag("Player").GetComponent<Player>();
            }

            if (this.GetComponent<Rigidbody2D>())
            {
                rig = this.GetComponent<Rigidbody2D>();
                Gravity = rig.gravityScale;
            }
        }
    }

    void Update () {
        // A PointBox content with Keeped set follows Point every frame and takes this object's
        // sorting layer.
        if (_Item.Count > 0)
        {
            if (_Item[0] != null && _Item[0].GetComponent<Item>() && _Item[0].GetComponent<Item>().Keeped)
            {
                _Item[0].transform.parent = Point.transform.parent;
                _Item[0].GetComponent<SpriteRenderer>().sortingLayerName = this.GetComponent<SpriteRenderer>().sortingLayerName;
                _Item[0].transform.position = Point.transform.position;
            }
        }
        if (!_Buff.Contains("Trigger"))
        {
            // Visibility mirrors the parent's renderer, so items inside hidden scenery hide with
            // it.
            if (this.GetComponent<SpriteRenderer>()&&this.transform.parent!=null&&this.transform.parent.GetComponent<SpriteRenderer>())
            {
                this.GetComponent<SpriteRenderer>().enabled = this.transform.parent.GetComponent<SpriteRenderer>().enabled;
            }

            // While in the player's hands it stays visible, not falling, and pinned to the anchor
            // chosen by KeepDown.
            if (player._Item == this.gameObject)
            {
                this.GetComponent<SpriteRenderer>().enabled = true;
                Falling = false;
                this.transform.position = this.transform.parent.transform.position;
            }

            // Reapplied every frame until a collision clears Falling: solid child collider,
            // gravity 2, free rotation.
            if (Falling)
            {
                this.transform.GetChild(0).GetComponent<Collider2D>().isTrigger = false;
                if (this.GetComponent<SpriteRenderer>().sortingLayerName != "Item")
                {
                    this.GetComponent<SpriteRenderer>().sortingLayerName = fallSortingLayer;
                }
                rig.gravityScale = 2;
                rig.freezeRotation = false;
            }

            // At most one null entry is removed per frame.
            if (_Item.Contains(null))
            {
                _Item.Remove(null);
            }
        }

        // Example: DestroyTime 3 parks the object at BoxPoint about three seconds after Use
        // started it; a held object is first released through KeepDown(true).
        if (SelfDestroy)
        {
            DestroyTime -= Time.deltaTime;
            if (DestroyTime <= 0)
            {
                if (player._Item == this.gameObject)
                {
                    player._Item = null;
                    player._ankeep = 0;
                    KeepDown(true);
                }
                    this.transform.position = GameObject.Find("BoxPoint").transform.position;
                    keep = false;
                    Falling = false;
                    SelfDestroy = false;
            }
        }

        // The pot is heated while OnOff[0] is true, so a PointBox needs at least one OnOff entry.
        if (_Buff.Contains("PointBox"))
        {
            Cook(OnOff[0]);
        }
    }

    /// <summary>
    /// drop true releases the object to the world; false attaches it to a player anchor chosen by
    /// buff.
    /// </summary>
    public void KeepDown(bool drop)
    {
        if (!_Buff.Contains("Trigger") && !Keeped)
        {
            if (drop)
            {
                this.GetComponent<Collider2D>().enabled = true;
                
                keep = false;
                this.transform.GetChild(0).GetComponent<Collider2D>().isTrigger = false;
                rig.simulated = true;

                // Velocity is cleared before the small upward push of 100, so the drop does not
                // inherit earlier motion.
                rig.velocity = new Vector3(0, 0, 0);
                Falling = true;
                player._ankeep = 0;

                this.transform.localScale = new Vector3(1, 1, 1);
                // Reparenting to the player's parent stops the object from moving with the player.
                this.transform.parent = player.gameObject.transform.parent;
                // A zero saved gravity falls back to 2, otherwise the object would float after the
                // drop.
                if (Gravity == 0)
                {
                    rig.gravityScale = 2;
                }
                else
                {
                    rig.gravityScale = Gravity;
                }
                rig.AddForce(Vector3.up * 100);
                player._Item = null;
                rig.freezeRotation = false;
            }
            else
            {
                // Pick-up: gravity off, rotation frozen and zeroed, drawn on the "Player" sorting
                // layer.
                keep = true;
                this.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
                rig.freezeRotation = true;
                rig.gravityScale = 0;
                rig.velocity = new Vector3(0, 0, 0);
                this.transform.rotation = Quaternion.Euler(0, 0, 0);

                // Gun goes to the waist anchor, Weapon to the hand with its root collider off and
                // child as a trigger, WaistTake to the left anchor, anything else to the hand;
                // only Weapon and the default set _ankeep to 1.
                if (_Buff.Contains("Gun"))
                {
                    this.transform.parent = player._WaistKeepWay.gameObject.transform;
                    this.transform.position = player._WaistKeepWay.transform.position;
                    this.transform.rotation = this.transform.parent.rotation;
                }
                else if (_Buff.Contains("Weapon"))
                {
                    this.GetComponent<Collider2D>().enabled = false;
                    this.transform.GetChild(0).GetComponent<Collider2D>().isTrigger = true;
                    player._ankeep = 1;
                    this.transform.parent = player._HandKeepWay.gameObject.transform;
                    this.transform.position = player._HandKeepWay.transform.position;
                    this.transform.rotation = this.transform.parent.rotation;
                    
                }
                else if (_Buff.Contains("WaistTake"))
                {
                    this.transform.parent = player._LeftkeepWay.gameObject.transform;
                    this.transform.position = player._LeftkeepWay.transform.position;
                    this.transform.rotation = this.transform.parent.rotation;
                    
                }
                else
                {
                    player._ankeep = 1;
                    this.transform.position = player._HandKeepWay.transform.position;
                    this.transform.parent = player._HandKeepWay.transform;

                }
            }
        }
    }

    /// <summary>
    /// Runs the first matching action of Gun, Weapon, WaistTake or Food, else throws the object;
    /// afterwards a PointBox ejects its first content.
    /// </summary>
    public void Use()
    {
        if (_Buff.Contains("Gun"))
        {

            // Recoil: for a player with localScale.x 1 the force is (-110, 70), pushing back
            // against the shot direction, and _CD[0] is set to 0.5.
            if (AmmoNumb > 0)
            {
                AmmoNumb--;
                player.transform.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                player.transform.GetComponent<Rigidbody2D>().AddForce(Vector3.left * player.transform.localScale.x * 110 + Vector3.up * 70);
                player._CD[0] = 0.5f;
                if (_Item.Count>0)
                {
                    // Each template spawns at Point, scaled 4 with x signed by facing, and is
                    // destroyed after 0.1 s.
                    foreach (GameObject template in _Item)
                    {
                        GameObject effect = Instantiate(template, Point.transform.position, Quaternion.identity);
                        effect.transform.localScale = new Vector3(4 * player.transform.localScale.x, 4, 4);
                        Destroy(effect, 0.1f);
                    }
                }

                // Casts 50 along the line of fire. The hits found are only logged.
                RaycastHit2D[] hits = Physics2D.RaycastAll(Point.transform.position, player.transform.localScale.x* Vector3.right, 50);
                // The debug line is 40 long while the cast reaches 50.
                Debug.DrawLine(Point.transform.position, Point.transform.position + player.transform.localScale.x * Vector3.right * 40);
                foreach (RaycastHit2D r in hits)
                {
                    print(r.collider.name);
                }
                // Voice indices: 0 landing or toggle, 1 pickup or use, 2 shot, 3 empty click; each
                // is guarded by Count.
                if (Voice.Count > 2)
                {
                    GameObject a = Instantiate(Voice[2], this.transform.position, Quaternion.identity);
                    Destroy(a, 1);
                }
            }
            else
            {
                if (Voice.Count > 3)
                {
                    GameObject a = Instantiate(Voice[3], this.transform.position, Quaternion.identity);
                    Destroy(a, 1);
                }
            }
        }
        else if (_Buff.Contains("Weapon"))
        {
            // The root collider and simulation are re-enabled so the swung weapon can touch other
            // objects.
            ZaTime = 5;
            if (Voice.Count > 1)
            {
                GameObject a = Instantiate(Voice[1], this.transform.position, Quaternion.identity);
                Destroy(a, 1);
            }
            this.GetComponent<Collider2D>().enabled = true;
            rig.simulated = true;
            player._CD[0] = 0.5f;
            player.GetComponent<Animator>().SetTrigger("attack");

        }
        else if (_Buff.Contains("WaistTake"))
        {
            if (Voice.Count > 0)
            {
                GameObject a = Instantiate(Voice[0], this.transform.position, Quaternion.identity);
                Destroy(a, 1);
            }
            // Each child flips its own flag, so OnOff needs at least as many entries as _Item.
            for (int i = 0; i < _Item.Count; i++)
            {
                OnOff[i] = !OnOff[i];
                _Item[i].SetActive(OnOff[i]);
            }
        }
        else if (_Buff.Contains("Food"))
        {
            // Food is eaten once; the countdown later parks it at BoxPoint through Update.
            if (!SelfDestroy)
            {
                if (Voice.Count > 1)
                {
                    GameObject a = Instantiate(Voice[1], this.transform.position, Quaternion.identity);
                    Destroy(a, 1);
                }
                player.PlayerStatec("Happy");
                player._ankeep = 2;
                SelfDestroy = true;
            }
        }
        else
        {
            // Throw: force (100 up, 400 forward by facing); a zero saved gravity falls back to 1
            // here.
            this.GetComponent<Collider2D>().enabled = true;
            keep = false;
            rig.simulated = true;
            Falling = true;
            player._ankeep = 0;
            this.transform.parent = player.gameObject.transform.parent;
            if (Gravity == 0)
            {
                rig.gravityScale = 1;
            }
            else
            {
                rig.gravityScale = Gravity;
            }
            rig.AddForce(Vector3.up * 100 + Vector3.right * player.transform.localScale.x * 400);
            player._Item = null;
        }

        // Ejected content gets Falling false so Box_In, which requires Falling, does not take it
        // straight back, and Keeped false so Update stops pulling it to Point.
        if (_Buff.Contains("PointBox"))
        {
            if(_Item.Count>0 && _Item[0] != null)
            {
                if (_Item[0].GetComponent<AudioSource>())
                {
                    _Item[0].GetComponent<AudioSource>().Stop();
                }
                _Item[0].GetComponent<SpriteRenderer>().sortingLayerName = "Item";
                _Item[0].GetComponent<Rigidbody2D>().gravityScale = 2;
                _Item[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0, 2, 0);
                _Item[0].GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100 + player.transform.localScale.x * Vector3.right * 350);
                _Item[0].GetComponent<Item>().Falling = false;
                _Item[0].transform.parent = player.transform.parent; 
                _Item[0].GetComponent<Item>().Keeped = false;
                _Item.Remove(_Item[0]);
            }
        }

        if (_Buff.Contains("HoldItem")&&Condition=="Fire" && _Item[0]!=null)
        {
            _Item[0].SetActive(false);
        }
    }

    /// <summary>
    /// Called every frame an Item-tagged collider stays inside this trigger.
    /// </summary>
    void Box_In(GameObject I)
    {
        // A falling item carrying the Condition buff is frozen and marked Keeped, so Update holds
        // it at Point.
        if (_Buff.Contains("PointBox")&&I.GetComponent<Item>()._Buff.Contains(Condition)&& I.GetComponent<Item>().Falling)
        {
            if (!_Item.Contains(I))
            {
                _Item.Add(I);
            }
            if (Voice.Count > 1)
            {
                GameObject a = Instantiate(Voice[1], this.transform.position, Quaternion.identity);
                Destroy(a, 1);
            }
            if(I.GetComponent<AudioSource>())
            {
                I.GetComponent<AudioSource>().Play();
            }
            I.GetComponent<SpriteRenderer>().sortingLayerName = this.GetComponent<SpriteRenderer>().sortingLayerName;
            I.GetComponent<Rigidbody2D>().gravityScale = 0;
            I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            I.GetComponent<Item>().Falling = false;
            I.GetComponent<Item>().Keeped = true;
        }


        // Only falling, non-"Big" items arriving from above are stored, parked at BoxPoint until
        // Box_Out releases them.
        if (_Buff.Contains("Box")&&I.GetComponent<Item>().Falling)
        {
            // A burning HoldItem has its fire child hidden on entering a box.
            if (I.GetComponent<Item>()._Buff.Contains("HoldItem")&&I.GetComponent<Item>().Condition=="Fire" && I.GetComponent<Item>()._Item[0]!=null)
            {
                I.GetComponent<Item>()._Item[0].SetActive(false);
            }
            if (!I.GetComponent<Item>()._Buff.Contains("Big") && I.transform.position.y > this.transform.position.y && !_Item.Contains(I.gameObject))
            {
                if (Voice.Count > 1)
                {
                    GameObject a = Instantiate(Voice[1], this.transform.position, Quaternion.identity);
                    Destroy(a, 1);
                }
                _Item.Add(I.gameObject);
            I.gameObject.transform.position = GameObject.Find("BoxPoint").transform.position;
            I.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            I.GetComponent<Item>().Falling = false;
            I.gameObject.transform.parent = GameObject.Find("BoxPoint").transform.parent;
            }
        }

        if (_Buff.Contains("Gun"))
        {
            if (I.GetComponent<Item>().Falling || Falling)
            {
                // Ammo is added when the overlap is seen and emptied from the ammo item, so a
                // repeated overlap before it is moved away adds nothing.
                if (!_Item.Contains(I) && I.GetComponent<Item>()._Buff.Contains("Ammo"))
                {
                    if (Voice.Count > 1)
                    {
                        GameObject a = Instantiate(Voice[1], this.transform.position, Quaternion.identity);
                        Destroy(a, 1);
                    }
                    // Example: gun AmmoNumb 3 plus an ammo item with 5 gives 8; the ammo item
                    // drops to 0 and is parked.
                    AmmoNumb += I.GetComponent<Item>().AmmoNumb;
                    I.GetComponent<Item>().AmmoNumb = 0;
                    I.transform.position = GameObject.Find("BoxPoint").transform.position;
                }
            }
        }
    }

    /// <summary>
    /// Random.Range(-1, 2) on ints yields -1, 0 or 1; the loop redraws until side is -1 or 1.
    /// </summary>
    void Box_Out()
    {
        int side = Random.Range(-1, 2);
        do
        {
            side = Random.Range(-1, 2);
        }
        while (side == 0);
        // The last stored item comes out first, placed 1 above the box and pushed up 100 and 120
        // sideways.
        if (_Buff.Contains("Box") && _Item.Count > 0)
        {
            _Item[_Item.Count - 1].transform.localScale = new Vector3(1, 1, 1);
            _Item[_Item.Count - 1].transform.position = this.transform.position + new Vector3(0, 1, 0);
            _Item[_Item.Count - 1].GetComponent<Rigidbody2D>().AddForce(Vector3.up * 100 + Vector3.left * side * 120);
            _Item.Remove(_Item[_Item.Count - 1]);
        }
    }

    /// <summary>
    /// A free, resting HitBack object struck by a held Weapon is knocked (200 forward by player
    /// facing, 200 up) and set falling.
    /// </summary>
    void HitBack(GameObject t)
    {
        
        if (_Buff.Contains("HitBack") && !Keeped&&t.GetComponent<Item>().keep && t.GetComponent<Item>()._Buff.Contains("Weapon")&&!Falling)
        {
            rig.AddForce(Vector3.right * player.transform.localScale.x * 200 + Vector3.up * 200);
            Falling = true;

            if (_Buff.Contains("HoldItem") && _Item[0] != null)
            {
                _Item[0].SetActive(false);
            }
        }
    }

    /// <summary>
    /// CollitionAnime objects flip the active state of every _Item entry on landing.
    /// </summary>
    void CollitionEnter()
    {
        if (_Buff.Contains("CollitionAnime")&&_Item.Count>0)
        {
            foreach (GameObject i in _Item)
            {
                i.SetActive(!i.activeSelf);
            }
        }
    }

    /// <summary>
    /// Heat on counts ZaTime down to 0, then shows Effect; heat off counts it back up to 5, then
    /// hides it.
    /// </summary>
    void Cook(bool onoff)
    {
        if (onoff)
        {
            if (ZaTime > 0)
            {
                ZaTime -= Time.deltaTime;
            }
            else
            {
                Effect.SetActive(true);
            }

            // Fresh food's own ZaTime drains while cooked; below 7 its colour eases toward (1,
            // 0.345, 0) at rate deltaTime/7.
            if(_Item.Count>0 && _Item[0].GetComponent<Item>()._Buff.Contains("FreshFood"))
            {
                if(_Item[0].GetComponent<Item>().ZaTime>0)
                {
                    _Item[0].GetComponent<Item>().ZaTime -= Time.deltaTime;
                    if (_Item[0].GetComponent<Item>().ZaTime < 7)
                    {
                        _Item[0].GetComponent<SpriteRenderer>().color = Color.Lerp(_Item[0].GetComponent<SpriteRenderer>().color, new Color(1, 0.34509805f, 0, 1), Time.deltaTime/7);
                    }
                    
                }
                else
                {
                    // Done: food is parked at BoxPoint with ZaTime reset to 15, and its first
                    // _Item is made falling and passed to Box_In so it can take the food's place
                    // here.
                    GameObject food = _Item[0];
                    food.GetComponent<Item>().Keeped = false;
                    food.GetComponent<SpriteRenderer>().sortingLayerName = "Item";
                    food.GetComponent<Rigidbody2D>().gravityScale = 2;
                    food.GetComponent<Item>().Falling = false;
                    food.transform.parent = player.transform.parent;
                    food.transform.position = GameObject.Find("BoxPoint").transform.position;
                    _Item.Remove(food);
                    food.GetComponent<Item>().ZaTime = 15;
                    food.GetComponent<Item>()._Item[0].GetComponent<Item>().Falling = true;
                    Box_In(food.GetComponent<Item>()._Item[0]);
                    // Scale x takes the sign from both pot and food so the result faces the same
                    // way.
                    food.GetComponent<Item>()._Item[0].transform.localScale = new Vector3(transform.localScale.x*food.transform.localScale.x, 1, 1);
                    food.GetComponent<Item>()._Item.Remove(food.GetComponent<Item>()._Item[0]);
                }
            }

        }
        else
        {
            if (ZaTime<5)
            {
                ZaTime += Time.deltaTime;
            }
            else
            {
                Effect.SetActive(false);
            }

            
        }
    }

    /// <summary>
    /// Runs once per fall: landing effects play, Box_Out spills one content, then Falling is
    /// cleared.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if(Falling)
        {
            CollitionEnter();
            if (_Buff.Contains("HoldItem") && Condition == "Water" && _Item[0] != null)
            {
                _Item[0].SetActive(false);
            }
            if (Voice.Count > 0)
            {
                GameObject a = Instantiate(Voice[0], this.transform.position, Quaternion.identity);
                Destroy(a, 1);
            }
            Box_Out();
            Falling = false;
        }
    }

    /// <summary>
    /// Water puts out a Fire HoldItem; a Fire trigger heats a Cook object; Scene triggers give
    /// their layer to this object.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag=="Water"&&Condition=="Fire" && _Item[0] !=null)
        {
            _Item[0].SetActive(false);
        }

        if (_Buff.Contains("Cook")&&other.tag=="Fire")
        {
            OnOff[0] = true;
        }


        if (other.tag=="Item")
        {
            HitBack(other.gameObject);
            
        }
        if (other.tag == "Scene")
        {
            this.gameObject.layer = other.gameObject.layer;
        }

        
    }

    /// <summary>
    /// A HoldItem child is shown while inside a trigger tagged like Condition; a Scene adopts the
    /// object as child unless it is held.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (_Buff.Contains("HoldItem")&&Condition==other.tag && _Item[0] != null)
        {
            _Item[0].SetActive(true);
        }

        if (other.tag == "Item")
        {
            Box_In(other.gameObject);
        }

        if (other.tag == "Scene"&&!keep)
        {
           this.transform.parent = other.transform;
        }
    }

    /// <summary>
    /// Leaving heat turns the pot off; leaving a Scene restores the House layer and moves a
    /// non-held object to the player's parent.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (_Buff.Contains("Cook") && other.tag == "Fire")
        {
            OnOff[0] = false;
        }

        if (other.tag == "Scene")
        {
            this.gameObject.layer = LayerMask.NameToLayer("House");
            if (player._Item!=this.gameObject)
            {
                this.transform.parent = player.transform.parent;
            }
        }
    }
}
