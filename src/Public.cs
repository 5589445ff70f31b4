/*
 * Persistent helper that reads the saved outfit indices from PlayerPrefs and, in the "Enter"
 * scene, sends the game to the "Loading" scene with LevelName[1] as the level to load. It keeps
 * itself across scene loads. ChanegClothse copies one six-sprite outfit from a flat sprite array
 * onto named body-part objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Public : MonoBehaviour
{
    /// <summary>
    /// One flat array of outfits in groups of six: outfit n uses indices 6n to 6n+5.
    /// </summary>
    public Sprite[] Clothse;
    public int ClothesNumb;
    public int ClothesNumbEd;
    public List<Sprite> PlayerClothse;
    public List<string> LevelName;
    void Start()
    {
        // GetInt returns 0 for a missing key, so a fresh save starts on outfit 0.
        ClothesNumb = PlayerPrefs.GetInt("Clothes");
        ClothesNumbEd = PlayerPrefs.GetInt("ClothesEd");


        // From "Enter" the game goes straight to "Loading", with LevelName[1] passed through
        // Globe.loadName.
        if (SceneManager.GetActiveScene().name == "Enter")
        {
            if (PlayerPrefs.GetInt("First") == 0)
            {
                Globe.loadName = LevelName[1];
                SceneManager.LoadScene("Loading");
            }
            else
            {
                Globe.loadName = LevelName[1];
                SceneManager.LoadScene("Loading");
            }
        }
    }
    void Update()
    {
        // Runs every frame while any object named "Public" exists.
        if (GameObject.Find("Public") != null)
        {
            DontDestroyOnLoad(gameObject);
        }
    }
    /// <summary>
    /// 换装
    /// </summary>
    public void ChanegClothse()//换装
    {
        // The first call fills the six slots and later calls overwrite them; with ClothesNumb 2
        // the slots get Clothse[12] to Clothse[17].
        if (PlayerClothse.Count < 6)
        {
            for (int i = 0; i < 6; i++)
            {
                PlayerClothse.Add(Clothse[i + 6 * ClothesNumb]);
            }
        }
        else
        {
            for (int i = 0; i < 6; i++)
            {
                PlayerClothse[i] = Clothse[i + 6 * ClothesNumb];
            }
        }
        // Slot order is body, right hand, left hand, right leg, left leg, hat; the sprites are
        // applied only when an object named "Player" exists.
        if (GameObject.Find("Player") != null)
        {
            GameObject.Find("bodyC").GetComponent<SpriteRenderer>().sprite = PlayerClothse[0];
            GameObject.Find("righthandC").GetComponent<SpriteRenderer>().sprite = PlayerClothse[1];
            GameObject.Find("lefthandC").GetComponent<SpriteRenderer>().sprite = PlayerClothse[2];
            GameObject.Find("rightlegC").GetComponent<SpriteRenderer>().sprite = PlayerClothse[3];
            GameObject.Find("leftlegC").GetComponent<SpriteRenderer>().sprite = PlayerClothse[4];
            GameObject.Find("hat").GetComponent<SpriteRenderer>().sprite = PlayerClothse[5];
            print("2");
        }
        else
        {
            print("1");
        }
    }
}
