using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the level that the example builds, with no key held and no Public object kept
/// from another test, and runs its first frame.</summary>
public abstract class LevelTest
{
    protected readonly Player player;
    protected readonly Story_0 story;

    protected LevelTest(bool newSave = false)
    {
        Game.Install();
        foreach (KeyCode key in System.Enum.GetValues<KeyCode>()) Input.Release(key);
        Input.SetTouches();
        foreach (Public kept in Object.FindObjectsOfType<Public>()) Object.Destroy(kept.gameObject);
        PlayerPrefs.DeleteAll();
        if (!newSave) PlayerPrefs.SetInt("First", 1);
        SceneManager.LoadScene("_1");
        player = Get<Player>("Player");
        story = Get<Story_0>("Story");
        Run();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void Run(int frames = 1)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(Game.FrameLength);
    }

    /// <summary>Holds the key for the frames, then lets it go.</summary>
    protected static void Key(KeyCode key, int frames = 1)
    {
        Input.Press(key);
        Run(frames);
        Input.Release(key);
    }

    /// <summary>A finger on the touch button for the frames.</summary>
    protected static void Touch(string button, int frames = 1)
    {
        Input.SetTouches(Find(button).transform.position - Camera.main.transform.position);
        Run(frames);
        Input.SetTouches();
    }

    /// <summary>The player takes the item with U.</summary>
    protected Item Hold(Item item)
    {
        player._LoadItem = item.gameObject;
        Key(KeyCode.U);
        return item;
    }

    protected static void Send(Component to, string message, Component other) =>
        to.gameObject.SendMessage(message, other.GetComponent<Collider2D>());

    protected void Put(Component thing, float x, float y) => thing.transform.position = new Vector3(x, y);
}
