/*
 * Checks the menu scenes through the SceneManager stub by counting frames: the splash fade and its
 * exits, the hand-off from Enter through Loading to level _1, the pages of _Home, and the outfit
 * choice kept in PlayerPrefs. A load asked for outside a frame happens at once, so objects can be
 * found right after LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : LevelTest
{
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void M1_Splash()
    {
        SceneManager.LoadScene(0);
        GameObject part = Find("logo_part"), prompt = Find("prompt");
        Run(10);
        // Alpha is expected at 0.5 after 10 frames and at 0 after 45.
        Assert.Equal(0.5f, part.GetComponent<SpriteRenderer>().material.color.a, 2);
        Run(35);
        Assert.True(prompt.activeSelf);
        Assert.Equal(0, part.GetComponent<SpriteRenderer>().material.color.a, 1);
        // Neither 14 frames of Space nor a click leaves Splash; only Return, two frames later,
        // opens Enter.
        Key(KeyCode.Space, 14);
        Input.Click();
        Run();
        Assert.Equal("Splash", Scene);
        Run(2);
        Key(KeyCode.Return);
        Assert.Equal("Enter", Scene);

        SceneManager.LoadScene(0);
        // Left alone, Splash still shows after 99 frames and has moved on after 101.
        Run(99);
        Assert.Equal("Splash", Scene);
        Run(2);
        Assert.NotEqual("Splash", Scene);
    }

    [Fact]
    public void M2_EnterAndLoading()
    {
        SceneManager.LoadScene("Enter");
        Run();
        Assert.Equal("_1", Globe.loadName);
        Assert.Equal("Loading", Scene);
        Run();
        Assert.Equal("_1", Scene);
        Assert.NotNull(Find("Player"));
    }

    [Fact]
    public void M3_ThanksPages()
    {
        _Home home = Game.Make("home", 0, 0).AddComponent<_Home>();
        Text page = home.text = home.gameObject.AddComponent<Text>();
        home.Voice = Game.Voice("tap");
        Run();
        Assert.Equal(1, PlayerPrefs.GetInt("_1"));
        var pages = new System.Collections.Generic.HashSet<string>();
        for (int click = 1; click <= 3; click++)
        {
            Input.Click();
            Run(2);
            Assert.NotNull(Find("tap(Clone)"));
            pages.Add(page.text);
        }
        Assert.Equal(3, pages.Count);
        // Three clicks gave three different pages; after 19 idle frames no tap clone is left, and
        // a fourth click goes through Loading to _1.
        Run(19);
        Assert.Null(Find("tap(Clone)"));
        Input.Click();
        Run(2);
        Assert.Equal("Loading", Scene);
        Run();
        Assert.Equal("_1", Scene);
    }

    [Fact]
    public void M4_Outfits()
    {
        SceneManager.LoadScene("Enter");
        Run(3);
        Public wardrobe = Get<Public>("Public");
        Put(Get<Player>("Player"), -79, -2);
        Run();
        Key(KeyCode.I);
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("Clothes"), PlayerPrefs.GetInt("ClothesEd") });
        Assert.Same(wardrobe.Clothse[6], Get<SpriteRenderer>("bodyC").sprite);
        Assert.Same(wardrobe.Clothse[11], Get<SpriteRenderer>("hat").sprite);
        Key(KeyCode.I);
        Assert.Equal(0, PlayerPrefs.GetInt("Clothes"));
        Assert.Same(wardrobe.Clothse[0], Get<SpriteRenderer>("bodyC").sprite);

        PlayerPrefs.SetInt("Clothes", 1);
        // The kept Public is destroyed so that the reload builds a new one, which must read outfit
        // 1 back from PlayerPrefs.
        Object.Destroy(wardrobe.gameObject);
        SceneManager.LoadScene("Enter");
        Run(4);
        Assert.Equal(1, Get<Public>("Public").ClothesNumb);
        Assert.Same(Get<Public>("Public").Clothse[10], Get<SpriteRenderer>("leftlegC").sprite);
    }
}
