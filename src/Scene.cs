/*
 * Hides a room until the player stands in its trigger. Start blacks it out and disables every
 * child sprite. Staying inside removes the black cover, shows the sprites and keeps the room's
 * AudioSource playing. Leaving restores the cover, stops the music and hides the sprites again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scene : MonoBehaviour
{
    /// <summary>
    /// Sprites toggled with the room; entries set in the inspector are kept, and Start and exit add
    /// more without duplicates.
    /// </summary>
    public List<Transform> Elements;
    public bool _Active;
    public string SceneLayer;

    public GameObject Black;//黑幕
    private AudioSource music;//音乐
    void Start()
    {
        Black.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
        // Player's trigger handlers look for this tag to switch its layer.
        tag = "Scene";
        _Active = false;
        // The scan includes this object's own transform when it has a SpriteRenderer.
        foreach (Transform element in GetComponentsInChildren<Transform>())
        {
            if (element.GetComponent<SpriteRenderer>() && !Elements.Contains(element))
            {
                Elements.Add(element);
            }
        }
        foreach (Transform element in Elements)
        {
            element.GetComponent<SpriteRenderer>().enabled = false;
        }
        music = GetComponent<AudioSource>();
    }

    void Update()
    {

    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        // _Active makes the reveal happen once per visit rather than on every stay step.
        if (!_Active && collision.tag == "Player")
        {
            Black.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
            _Active = true;
            for (int i = 0; i < Elements.Count; i++)
            {
                Elements[i].GetComponent<SpriteRenderer>().enabled = true;
            }
        }
        // Restarts the music on any stay step where it has stopped.
        if (collision.tag == "Player")
        {
            if (music != null)
            {
                if (!music.isPlaying)
                {
                    music.Play();
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            if (music != null)
            {
                if (music.isPlaying)
                {
                    music.Stop();
                }
            }
            _Active = false;
            Black.GetComponent<SpriteRenderer>().color = new Color(0,0,0, 1);
            // The rescan adds new sprite children but skips those tagged "Item"; entries already
            // in the list, including any added by Start, are still hidden.
            foreach (Transform element in GetComponentsInChildren<Transform>())
            {
                if (element.GetComponent<SpriteRenderer>() && !Elements.Contains(element) && element.tag !="Item")
                {
                    Elements.Add(element);
                }
            }
            foreach (Transform element in Elements)
            {
                element.GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }
}
