/*
 * Fades this sprite and its children in over about two seconds, then out over two more, and then
 * shows Prompt. After 10 seconds it loads build scene 1, or sooner on a key or click once 6
 * seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class danrudanchu : MonoBehaviour {

	private SpriteRenderer Spriter;
	public float speed;
	public float sped;
	public bool updown;
	public GameObject Prompt;

	void Start () {
		Spriter = GetComponent<SpriteRenderer>();
		Spriter.material.color = new Color(1f, 1f, 1f, 0f);
		Prompt.SetActive(false);
	}
	
	void Update () {
		speed = speed + Time.deltaTime;
		if (updown == false) {
			if (sped < 1) {
				sped = sped + Time.deltaTime / 2;
			} else {
				updown = true;
			}
		} else {
			if (sped >0 ) {
				sped = sped - Time.deltaTime / 2;
			} else {
				Prompt.SetActive(true);
			}
		}
		if (speed>10) {
			SceneManager.LoadScene(1);
		}
		if (speed > 6) {
			if(Input.GetKey(KeyCode.Space)||Input.GetKey(KeyCode.Return)|| Input.GetKey(KeyCode.Escape) || Input.GetMouseButtonDown(0)) {
				SceneManager.LoadScene(1);
			}
		}
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		foreach (Renderer r in renderers)
		{
			// Assumes every child Renderer also carries a SpriteRenderer.
			r.GetComponent<SpriteRenderer>().material.color = new Color(1f, 1f, 1f, sped);
		}
		Spriter.material.color = new Color(1f, 1f, 1f, sped);
	}
}
