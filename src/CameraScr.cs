/*
 * Keeps the camera following the object tagged Player and drives two black sprite overlays. Each
 * frame the camera jumps when the player is more than 10 units off horizontally or 4 off
 * vertically from the raised target, and otherwise eases toward it. Pressing P while the player
 * holds an item toggles an item view. ItemUI freezes the player and shows the item's sprite, and
 * BlackShow_0 fades Black_0's alpha toward 0.9 or back to 0. BlackShow_1 separately fades Black_1
 * out while bt is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScr : MonoBehaviour {

    public GameObject UI;
	Player Player;
	public GameObject _Item;
	public GameObject Black_0;
    public GameObject Black_1;
    public float Time_B,Numb_B;
	/// <summary>
	/// True means no Black_0 fade is running; code sets it false to start one, and BlackShow_0 sets
	/// it back once the alpha is close enough.
	/// </summary>
	public bool Stop_B=true;
    public float Numb_B_1 = 1f;
    public bool bt;
    public Text _ItemExplain;
    public bool ItemUItrue;

	void Start () {
        _ItemExplain.text = string.Empty;
		Black_0.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
		Player = GameObject.FindWithTag("Player").GetComponent<Player>();
		_Item.transform.localScale = new Vector3(6f, 6f, 6f);
	}
	
	void Update () {
		// The test uses the 3.1 offset, but the jump lands at 2.1 above the player.
		if (Mathf.Abs(transform.position.x - Player.transform.position.x) > 10 ||
			Mathf.Abs(transform.position.y - 3.1f - Player.transform.position.y) > 4) {
			transform.position = new Vector3(Player.transform.position.x, Player.transform.position.y + 2.1f, -10);
		} else {
			// A fixed 3.5% per frame, so the follow speed depends on frame rate.
			transform.position = Vector3.Lerp(transform.position, new Vector3(Player.transform.position.x,
			Player.transform.position.y + 3.1f, -10), 0.035f);
		}
		// The overlay toggles only while the player is active. Otherwise it is faded out, and an
		// overlay left open is shut once the player is active again without the item.
		if (Player._Active) {
            if (Player._Item!=null) {
                if (Input.GetKeyDown(KeyCode.P)) {
                    Stop_B = false;
                    ItemUItrue = !ItemUItrue;
                    ItemUI(ItemUItrue);
                }
            } else {
                if (ItemUItrue) {
                    Stop_B = false;
                    ItemUItrue = false;
                    ItemUI(ItemUItrue);
                }
            }
			if (Stop_B == false) {
				if (ItemUItrue) {
					if (UI != null) {
						UI.SetActive(false);
					}
                    // Safe to read only because an open overlay is closed in the same frame the
                    // player loses the item.
                    _ItemExplain.text = Player._Item.GetComponent<Item>().Explain.ToString();
					BlackShow_0(0.2f, 0.9f);
				} else {
					if (UI != null) {
						UI.SetActive(true);
					}
					BlackShow_0(0.3f, 0);
                    _ItemExplain.text = string.Empty;
				}
			}
		} else {
			BlackShow_0(0.3f,0);
            _ItemExplain.text = string.Empty;
        }
        BlackShow_1(bt);
	}
    private void LateUpdate()
    {
        
	}


	/// <summary>
	/// The parameter shadows the field of the same name; the callers pass the field.
	/// </summary>
	public void ItemUI(bool ItemUItrue) {
		if (ItemUItrue) {
			Player._Stop = true;
			if (Player._Item != null) {
				if (Player._Item.GetComponent<Item>().Pic == null) {
                    _Item.GetComponent<SpriteRenderer>().sprite = Player._Item.GetComponent<SpriteRenderer>().sprite;
                } else {
                    _Item.GetComponent<SpriteRenderer>().sprite = Player._Item.GetComponent<Item>().Pic;
                }			
			}
		} else {
			Player._Stop = false;
			_Item.GetComponent<SpriteRenderer>().sprite = null;
		}
	}
	public void BlackShow_0(float BlackTime,float BlackNumb) {
		// The rate is gap over BlackTime, recomputed each frame, so the fade slows as it nears the
		// target: from 0 toward 0.9 in 0.2 s it starts at 4.5 alpha per second.
		float gap = BlackNumb - Numb_B;
		float rate = gap / BlackTime;
		// The fade stops within 0.1 of the target, so the alpha settles near 0.8 rather than
		// exactly 0.9.
		if (gap>0.1||gap<-0.1) {
			Numb_B = Numb_B + Time.deltaTime * rate;
		} else {
			Stop_B = true;
		}
		
		Black_0.GetComponent<SpriteRenderer>().color= new Color(0f, 0f, 0f, Numb_B);
    }
    /// <summary>
    /// Numb_B_1 drops by half a unit per second, so Black_1 fades from opaque over about 2 s. The
    /// colour is not rewritten on reset, so Black_1 keeps its last alpha.
    /// </summary>
    public void BlackShow_1(bool _bt) {
        if (_bt) {
            if (Numb_B_1 > 0f) {
                Numb_B_1 = Numb_B_1 - Time.deltaTime / 2f;
                Black_1.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, Numb_B_1);
            } else {
                Numb_B_1 = 1f;
                bt = false;
            }
        } else {
            Numb_B_1 = 1f;
        }
    }
}
