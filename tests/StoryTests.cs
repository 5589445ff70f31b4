/*
 * Plays through the level's story by putting the player to sleep, since each full sleep moves
 * Story_0 to the next time of day (1, 2, 3, then the next day at 1). The tests then check the
 * lights, texts, units and props set for each time. Sleep runs frames until the player's sleep
 * flag clears. OpeningTests starts from a save without First to check the opening and the save
 * reset.
 */
using UnityEngine;
using Xunit;

public class StoryTests : LevelTest
{
    /// <summary>The player falls asleep and sleeps until it wakes.</summary>
    void Sleep()
    {
        player.Sleep(true);
        Run();
        while (player.sleep) Run();
    }

    [Fact]
    public void S1_DayCycle()
    {
        story._Story[1] = 0;
        Trigger box = Get<Trigger>("recordplayer");
        Item disk = Game.Item("disk", -70, -2);
        box._Item.Add(disk.gameObject);
        disk.Keeped = true;
        Assert.Equal((1, 1), (story.Day, story.ThisTime));
        Put(player, -73, -2);
        Run();
        Key(KeyCode.I);
        Sleep();
        Assert.Equal(2, story.ThisTime);
        Assert.Equal(Color.white, story.DayLight.color);
        Assert.True(Get<Unit>("goblin").Active);
        // Time 2 is expected to move morning_stall to y -50, empty the record player's slot and
        // clear the disk's Keeped.
        Assert.Equal(-50, Find("morning_stall").transform.position.y);
        Assert.Null(box._Item[0]);
        Assert.False(disk.Keeped);
        Assert.False(Get<Trigger>("switch")._Item[0].activeSelf);
        string news = story.tex.text;
        Sleep();
        Assert.Equal(3, story.ThisTime);
        Assert.NotEqual(news, story.tex.text);
        // At time 3 the news text changes, the moon rises to 4.6, the light loses its red, the
        // goblin leaves and night_stall comes up to -2.
        Assert.Equal(4.6f, Find("moon").transform.position.y);
        Assert.Equal(0, story.DayLight.color.r);
        Assert.False(Get<Unit>("goblin").Active);
        Assert.Equal(-2, Find("night_stall").transform.position.y);
        Sleep();
        // The third sleep starts day 2 at time 1, with Joker out at y -1 and morning_stall back at
        // -2.
        Assert.Equal((2, 1), (story.Day, story.ThisTime));
        Assert.True(Get<Unit>("Joker").Active);
        Assert.Equal(-1, Find("Joker").transform.position.y);
        Assert.Equal(-2, Find("morning_stall").transform.position.y);
    }

    [Fact]
    public void S3_TutorialTexts()
    {
        var seen = new System.Collections.Generic.List<string>();
        foreach (string name in new[] { "crowbar_0", "key_0_0" })
        {
            player._LoadItem = Game.Item(name, -84, -2).gameObject;
            Run();
            seen.Add(story.teachtext[0].text + story.teachtext[1].text);
        }
        Game.Trigger("Door_1_2_0", -84, -2);
        Run(2);
        seen.Add(story.teachtext[0].text);
        // The two items and the door are each expected to give their own non-empty tutorial text.
        Assert.Equal(3, new System.Collections.Generic.HashSet<string>(seen).Count);
        Assert.DoesNotContain("", seen);
    }

    [Fact]
    public void S4_SpareCandle()
    {
        GameObject spare = story._Item[1];
        Run();
        // Hidden at first, shown while the candle is held and hidden once it lies at -64; with
        // _Story[0] reset it shows with the candle at -84 and hides when the player moves to -68.
        Assert.False(spare.activeSelf);
        Hold(Get<Item>("candle"));
        Run();
        Assert.True(spare.activeSelf);
        Key(KeyCode.U);
        Put(Get<Item>("candle"), -64, -2);
        Run();
        Assert.False(spare.activeSelf);
        story._Story[0] = 0;
        spare.SetActive(true);
        Put(Get<Item>("candle"), -84, -2);
        Run();
        Assert.True(spare.activeSelf);
        Put(player, -68, -2);
        Run();
        Assert.False(spare.activeSelf);
    }

    [Fact]
    public void S5_JokerBox()
    {
        Unit joker = Get<Unit>("Joker");
        Put(joker, 5, 5);
        Sleep();
        Sleep();
        Sleep();
        // After three sleeps Joker is at y -60 and out of play; JolerBox1 is then expected to play
        // joker_voice and set _Story[1] to 0.
        Assert.Equal(-60, joker.transform.position.y);
        Assert.False(joker.Active);
        Game.Make("JolerBox1", 0, 0);
        Run();
        Assert.NotNull(Find("joker_voice(Clone)"));
        Assert.Equal(0, story._Story[1]);
        Sleep();
        Sleep();
        player.Sleep(true);
        Run();
        Assert.True(joker.Active);
        // Two days on, Joker is back in play near x -60.
        Assert.Equal(-60, joker.transform.position.x, 0);
    }

    [Fact]
    public void S6_Exhaustion()
    {
        // Health 1 is expected to put the player at -76, asleep and stopped, with health back to
        // 3.
        player._Hp = 1;
        Run();
        Assert.Equal(new Vector3(-76, -2), player.transform.position);
        Assert.True(player.sleep);
        Assert.True(player._Stop);
        Assert.Equal(3, player._Hp);
    }

    [Fact]
    public void S7_NightEvent()
    {
        Animator scene = Find("story_anime").GetComponent<Animator>();
        // Sleeps until time 3 of day 3, checking that night_voice never plays before; the story
        // animation is expected to start within 20 frames.
        while (story.Day < 3 || story.ThisTime != 3)
        {
            Assert.Null(Find("night_voice(Clone)"));
            Sleep();
        }
        Assert.NotNull(Find("night_voice(Clone)"));
        Assert.False(scene.GetBool("start"));
        Run(20);
        Assert.True(scene.GetBool("start"));
    }

    [Fact]
    public void S8_ChaseMusic()
    {
        AudioSource music = story.GetComponent<AudioSource>();
        Get<Unit>("Joker").Target = player.gameObject;
        Run();
        // A chase plays the chase clip at 0.6; once the target is gone, the volume is 0.3 after 15
        // frames and the music stops within 17 more.
        Assert.True(music.isPlaying);
        Assert.Equal("chase", music.clip.name);
        Assert.Equal(0.6f, music.volume, 3);
        Get<Unit>("Joker").Target = null;
        Run(15);
        Assert.Equal(0.3f, music.volume, 3);
        Run(17);
        Assert.False(music.isPlaying);
    }
}

public class OpeningTests : LevelTest
{
    public OpeningTests() : base(newSave: true) { }

    [Fact]
    public void S2_OpeningAndSaves()
    {
        // A new save opens asleep at -84.02, -2.04 with First at 0. Walking to x 1 stores First 1,
        // and M sets First and Clothes back to 0 without moving the player.
        Assert.Equal(new Vector3(-84.02f, -2.04f), player.transform.position);
        Assert.True(player.sleep);
        Assert.Equal(0, PlayerPrefs.GetInt("First"));
        Put(player, 1, -2);
        Run();
        Assert.Equal(1, PlayerPrefs.GetInt("First"));
        Put(player, -1, -2);
        PlayerPrefs.SetInt("Clothes", 1);
        Key(KeyCode.M);
        Assert.Equal(0, PlayerPrefs.GetInt("First") + PlayerPrefs.GetInt("Clothes"));
        Assert.Equal(-1, player.transform.position.x);
    }
}
