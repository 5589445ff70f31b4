/*
 * An actor with hit points moves, chases targets and handles items according to flags in _Buff,
 * and it works only while Active is true. Each frame Update either enables the collider and runs
 * targeting and actions, or freezes the body and disables the collider. It then carries or throws
 * a held item and counts down the cooldowns. CD holds the countdown timers, with slot 0 for item
 * handling and hit-back and slot 3 set by the jump, and CDTime holds their reset values at the
 * same indices. Collisions turn the actor around, make it jump obstacles or mark it grounded. Item
 * triggers go to ItemTrigger or HitBack depending on whether the item is carried.
 */
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour 
{
    public bool Active;

    public int _Hp;
    public List<string> _Buff;
    public float speed;
    public List<GameObject> _Items;
    public GameObject Target;
    public string Condition;

    private Animator an;
    private bool Walking;
    private Player player;
    private Rigidbody2D rig;

    /// <summary>
    /// Start appends four zero timers to CD; CDTime must provide the reset values for the indices
    /// that are used.
    /// </summary>
    public List<float> CDTime,CD;
    public GameObject handpoint;

    public bool DropAction;
    public GameObject _Item;
    private bool EatActive;

    private bool Ground;
    private void Start() 
    {
        // CD has at least four entries after this, so the code can index CD[0] through CD[3].
        for (int i = 0; i < 4; i++)
    {
        CD.Add(0);
    }

        rig = GetComponent<Rigidbody2D>();
        player = GameObject.FindWithTag("Player").GetComponent<Player>();
        if (gameObject.GetComponent<Animator>()) {
            an = gameObject.GetComponent<Animator>();
        }
    }

    private void Update()
    {
        if (Active) {
            GetComponent<Collider2D>().enabled = true;
            _Target();
            _Action();
        }
        else {
            rig.velocity = new Vector2(0, 0);
            GetComponent<Collider2D>().enabled = false;
        }
        // While an item is held, DropItem runs every frame, even when the unit is inactive.
        if (_Buff.Contains("SendItem")) {
            if (_Item != null) {
                DropItem(_Item);
            }
        }
        _CD();
    }

    /// <summary>
    /// Once hit points reach 0, the target is cleared and Active is turned off, so the next Update
    /// freezes the unit and disables its collider.
    /// </summary>
    private void _Action() {
        if (_Hp > 0) {
            if (Target == null) {
                Idle();
                Walk();
            }
            else {
                Follow();
            }
        }
        else {
            Target = null;
            Active = false;
        }
    }

    /// <summary>
    /// An Enemy picks the player as its target within 5 units vertically and 7 horizontally. It
    /// drops the target beyond 11 horizontally or at 5 or more vertically, and between 7 and 11 it
    /// keeps whatever it had. For example, a player at a horizontal distance of 9 stays targeted if
    /// already chased but is not newly acquired.
    /// </summary>
    private void _Target() {
        if (_Buff.Contains("Enemy")) {
            if (System.Math.Abs(transform.position.y - player.transform.position.y) < 5) {
                if (System.Math.Abs(transform.position.x - player.transform.position.x) < 7) {
                    if (Target == null) {
                        Target = player.gameObject;
                    }
                }
                else if (System.Math.Abs(transform.position.x - player.transform.position.x) > 11) {
                    Target = null;
                }
            }
            else {
                Target = null;
            }
        }
    }

    private void Idle() {
        an.SetInteger("action", 0);
    }

    /// <summary>
    /// The unit walks along the sign of localScale.x; collisions flip that sign to turn it around.
    /// </summary>
    private void Walk() {
        if (_Buff.Contains("Enemy")) {
            an.SetInteger("action", 1);
            transform.Translate(Vector3.right * transform.localScale.x * speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Joker runs toward the target at double speed while farther than 2.5. Closer than that, it
    /// leaps only when Ground is set, and Ground stays false until a collision from below. Within
    /// 0.5 it drops the target and makes the player tumble.
    /// </summary>
    private void Follow() {
        if (_Buff.Contains("Joker")) {
            if (System.Math.Abs(transform.position.y - Target.transform.position.y) < 5) {
                if (transform.position.x - Target.transform.position.x > 0) {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                an.SetInteger("action", 1);
                if (System.Math.Abs(transform.position.x - Target.transform.position.x) > 2.5f) {
                    Walking = true;
                    transform.Translate(Vector3.right * transform.localScale.x * speed * 2 * Time.deltaTime);
                }
                else {
                    if (Ground == true) {
                        rig.velocity = new Vector2(0, 0);
                        rig.AddForce(Vector3.right * transform.localScale.x * 450 + Vector3.up * 200);
                        an.SetInteger("action", 4);
                        CD[3] = CDTime[3];
                        Ground = false;
                    }
                    if (System.Math.Abs(transform.position.x - Target.transform.position.x) < 0.5) {
                        Target = null;
                        player.Tumble();
                    }
                }
            }
        }
        if (_Buff.Contains("OldMan")) {
            // Walks until within 0.3, then sits one time; Walking stops the sit from repeating
            // until it moves again.
            if (System.Math.Abs(transform.position.x - Target.transform.position.x) > 0.3f) {
                Walking = true;
                if (transform.position.x - Target.transform.position.x > 0) {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                an.SetInteger("action", 1);
                transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, speed * Time.deltaTime);
            }
            else if (Walking == true) {
                transform.localScale = new Vector3(-1, 1, 1);
                an.SetInteger("action", 4);
                an.SetTrigger("sit");
                Walking = false;
            }
        }
    }

    /// <summary>
    /// In normal mode the item is held at handpoint until CD[0] runs out. It is then thrown up and
    /// forward in the facing direction, CD[0] restarts and the unit lets go. In eat mode the item
    /// is parented to the hand and marked SelfDestroy; once its DestroyTime is no longer positive,
    /// _Items[0] becomes the held item and normal mode resumes.
    /// </summary>
    private void DropItem(GameObject I) {
        if (EatActive == false) {
            if (CD[0] > 0) {
                an.SetFloat("keep", 1);
                I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
                I.transform.position = handpoint.transform.position;
                I.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else {
                I.GetComponent<Item>().keep = false;
                an.SetFloat("keep", 0);
                an.SetInteger("action", 4);
                I.GetComponent<Rigidbody2D>().AddForce(Vector3.up * 150 + Vector3.right * 350 * transform.localScale.x);
                I.GetComponent<Rigidbody2D>().gravityScale = 2;
                CD[0] = CDTime[0];
                I.transform.parent = transform.parent;
                _Item = null;
            }
        }
        else {
            I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            I.transform.position = handpoint.transform.position;
            I.transform.parent = handpoint.transform;
            I.GetComponent<Item>().SelfDestroy = true;
            if(I.GetComponent<Item>().DestroyTime > 0)
            {
                an.SetFloat("keep", 2);
            }
            else
            {
                _Item = _Items[0];
                EatActive = false;
            }
        }

    }

    /// <summary>
    /// BottonCreat casts a 5-unit ray along localScale.x times down, so the ray points up when the
    /// unit faces left. Each Land hit moves _Items[0] 0.5 above the hit point, and with several
    /// hits the last one wins.
    /// </summary>
    private void ItemTrigger(GameObject I) {
        if (_Buff.Contains("BottonCreat")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.localScale.x * Vector3.down, 5);
                Debug.DrawLine(transform.position, transform.position + transform.localScale.x * Vector3.down * 5);
                foreach (RaycastHit2D hit in hits)
                {
                    if (hit.collider.tag == "Land")
                    {
                        _Items[0].SetActive(true);
                        _Items[0].transform.position = hit.point + new Vector2(0, 0.5f);
                    }
                }
            }
        }
        // A matching item sets hit points to 0, which deactivates the unit on the next _Action.
        if (_Buff.Contains("Weakness")) {
            if (I.GetComponent<Item>().Condition == Condition) {
                _Hp = 0;
            }
        }
        // Any loose item is caught and held at the hand while the unit faces the player. If the
        // item's _Buff contains Condition, eat mode starts with a 2-second CD[0]; otherwise CD[0]
        // is the hold time before the throw.
        if (_Buff.Contains("SendItem")) {
            I.GetComponent<Item>().keep = true;
            I.GetComponent<Rigidbody2D>().gravityScale = 0;
            I.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            I.transform.position = handpoint.transform.position;
            I.transform.parent = handpoint.transform;
            I.transform.rotation = Quaternion.Euler(0, 0, 0);
            an.SetFloat("keep", 1);
            an.SetInteger("action", 0);
            if (transform.position.x - player.transform.position.x > 0) {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            else {
                transform.localScale = new Vector3(1, 1, 1);
            }
            if (I.GetComponent<Item>()._Buff.Contains(Condition)) {
                CD[0] = 2;
                EatActive = true;
            }
            else {
                CD[0] = CDTime[0];
            }
            _Item = I;
        }
    }

    /// <summary>
    /// A carried Weapon item knocks the unit along the player's facing direction. CD[0] limits this
    /// to once per CDTime[0], and the cooldown restarts for items that are not weapons as well.
    /// </summary>
    private void HitBack(GameObject I) {
        if (_Buff.Contains("HitBack")) {
            if (CD[0] <= 0) {
                if (I.GetComponent<Item>()._Buff.Contains("Weapon")) {
                    rig.velocity = new Vector2(0, 0);
                    rig.AddForce(Vector3.right * player.transform.localScale.x * 300 + Vector3.up * 200);
                }
                CD[0] = CDTime[0];
            }
        }
    }

    /// <summary>
    /// Each of the first four timers that is above zero loses the frame time. A timer can end
    /// slightly below zero, which still reads as expired.
    /// </summary>
    private void _CD() {
        if (CD.Count > 0)
        {
         if(CD[0] > 0)
         {
             CD[0] -= Time.deltaTime;
         }
        }
        if (CD.Count > 1)
        {
          if (CD[1] > 0)
          {
              CD[1] -= Time.deltaTime;
          }
        }
        if (CD.Count > 2)
        {
          if (CD[2] > 0)
          {
              CD[2] -= Time.deltaTime;
          }
        }
        if (CD.Count > 3)
        {
          if (CD[3] > 0)
          {
             CD[3] -= Time.deltaTime;
           }
        }
    }

    /// <summary>
    /// A contact at or above 0.9 below the unit's centre counts as a wall, and anything lower
    /// counts as ground. Without a target, a wall reverses direction. With a target, the unit jumps
    /// when the obstacle lies between it and the player on x; for example, with the unit at x 5,
    /// the player at 0 and the obstacle at 3, it jumps.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other) {
        if (other.transform.position.y >= transform.position.y - 0.9f) {
            if (Target == null) {
                if (transform.localScale.x == 1) {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else {
                    transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else if ((other.transform.position.x < transform.position.x && other.transform.position.x > player.transform.position.x) || (other.transform.position.x > transform.position.x && other.transform.position.x < player.transform.position.x)) {
                rig.AddForce(Vector3.up * 400);
            }
        }
        else
        {
            Ground = true;
        }
        // Zombie adds an upward push on every collision, ground included, which makes it hop.
        if(_Buff.Contains("Zombie"))
        {
            GetComponent<Rigidbody2D>().AddForce(Vector3.up * 200);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {

        if (other.tag == "Item") {
            // Loose items (keep false) go to ItemTrigger, and carried ones go to HitBack.
            if (other.GetComponent<Item>().keep == false) {
                ItemTrigger(other.gameObject);
            }
            else {
                HitBack(other.gameObject);
            }
        }
    }
}
