/*
 * Exercises Trigger behaviours, chosen by the buff string passed to Game.Trigger, against the
 * LevelTest scene. Most tests build a trigger with At, create items with Falling, and then deliver
 * physics messages through Send or key presses through Key. They assert on positions, active flags
 * and spawned "(Clone)" voice objects. Run is called before the first message in most tests, and
 * several assertions depend on how many Run calls separate two steps, so changing timing in
 * Trigger can break them without any logic change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TriggerTests : LevelTest
{
    /// <summary>A trigger in front of the player, with its Point and voices.</summary>
    static Trigger At(string name, float pointX, string buff, params string[] voices)
    {
        // Every trigger built here sits at (-84, -2), so tests vary only the Point x. That x is
        // where moved objects are expected to land: 5 in T1, -60 in T3, 10 in T4 and -85 in T5.
        Trigger trigger = Game.Trigger(name, -84, -2, buff);
        trigger.Point = Game.Make(name + "_point", pointX, -2);
        // Voices keep their argument order. T4 and T7 rely on that order, where the first voice is
        // for success and the second for the other outcome, and find the spawned copy by voice
        // name plus "(Clone)".
        foreach (string voice in voices) trigger._Voice.Add(Game.Voice(voice));
        return trigger;
    }

    static Item Falling(string name, string condition)
    {
        // Falling items start at x -70, away from the triggers, so contacts happen only through
        // Send and not through physics.
        Item item = Game.Item(name, -70, -2);
        item.Condition = condition;
        item.Falling = true;
        return item;
    }

    [Fact]
    public void T1_Lock()
    {
        Trigger gate = At("gate", 5, "Lock", "unlock");
        gate.Condition = "brass";
        gate._Item.Add(Game.Sprite("bar", 0, 0));
        gate.Target = Game.Make("gate_door", 0, 0);
        Item stick = Falling("stick", "wood"), key = Falling("key", "brass");
        // The stick's condition is "wood", not "brass", so the bar stays active. The key matches,
        // which hides the bar, moves both the target and the key to Point x 5, and spawns the
        // unlock voice.
        Run();
        Send(gate, "OnTriggerEnter2D", stick);
        Assert.True(gate._Item[0].activeSelf);
        Send(gate, "OnTriggerEnter2D", key);
        Assert.False(gate._Item[0].activeSelf);
        Assert.Equal(5, gate.Target.transform.position.x);
        Assert.Equal(5, key.transform.position.x);
        Assert.NotNull(Find("unlock(Clone)"));
        // A second matching contact after unlocking leaves the bar hidden.
        Send(gate, "OnTriggerEnter2D", key);
        Assert.False(gate._Item[0].activeSelf);
    }

    [Fact]
    public void T2_RecordPlayer()
    {
        Trigger box = Get<Trigger>("recordplayer");
        Item first = Falling("disk_1", "Disk"), second = Falling("disk_2", "Disk");
        // Both disks share one clip so that isPlaying can be checked on each AudioSource.
        first.gameObject.AddComponent<AudioSource>().clip = second.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
        Run();
        Send(box, "OnTriggerStay2D", first);
        Assert.True(first.GetComponent<AudioSource>().isPlaying);
        // A second disk replaces the first in slot 0. The first stops and loses Keeped, and the
        // second becomes Keeped.
        Send(box, "OnTriggerStay2D", second);
        Assert.Same(second.gameObject, box._Item[0]);
        Assert.False(first.GetComponent<AudioSource>().isPlaying);
        Assert.False(first.Keeped);
        Assert.True(second.Keeped);
        // Mute follows player position. At x -70 the disk becomes audible after two Run calls, and
        // at -64 a single Run mutes it again.
        Run();
        Assert.True(second.GetComponent<AudioSource>().mute);
        Put(player, -70, -2);
        Run(2);
        Assert.False(second.GetComponent<AudioSource>().mute);
        Put(player, -64, -2);
        Run();
        Assert.True(second.GetComponent<AudioSource>().mute);
        Put(player, -70, -2);
        Run(2);
        Key(KeyCode.I);
        Assert.Null(box._Item[0]);
        Assert.False(second.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void T3_ItemSlot()
    {
        Trigger slot = At("slot", -60, "PointBox");
        slot.Condition = "gem";
        GameObject ghost = Game.Sprite("ghost", 0, 0);
        slot._Item.Add(ghost);
        Item stone = Falling("stone", "rock"), gem = Falling("gem", "gem");
        Run();
        // A non-matching item leaves the ghost placeholder visible. The matching gem hides it, is
        // reparented under the Point and snapped to x -60, and its exit shows the ghost again.
        Send(slot, "OnTriggerStay2D", stone);
        Assert.True(ghost.activeSelf);
        Send(slot, "OnTriggerStay2D", gem);
        Assert.False(ghost.activeSelf);
        Assert.Same(slot.Point.transform, gem.transform.parent);
        Assert.Equal(-60, gem.transform.position.x);
        Send(slot, "OnTriggerExit2D", gem);
        Assert.True(ghost.activeSelf);
    }

    [Fact]
    public void T4_Passage()
    {
        Trigger door = At("door", 10, "ChangeWay", "open", "locked");
        door.Condition = "crate";
        Item crate = Falling("crate", "crate");
        Run();
        // While a crate matching the condition stays inside, W leaves the player at x -84 and
        // plays the second voice. After the crate exits, W moves the player to Point x 10 with the
        // first voice.
        Send(door, "OnTriggerStay2D", crate);
        Key(KeyCode.W);
        Assert.Equal(-84, player.transform.position.x);
        Assert.NotNull(Find("locked(Clone)"));
        Send(door, "OnTriggerExit2D", crate);
        Key(KeyCode.W);
        Assert.Equal(10, player.transform.position.x);
        Assert.NotNull(Find("open(Clone)"));
    }

    [Fact]
    public void T5_Seat()
    {
        // W on a SitWay trigger moves the player to Point x -85, sets localScale.x to -1 and
        // _anaction to 4, and drops the held candle so that it is Falling again.
        At("seat", -85, "SitWay");
        Hold(Get<Item>("candle"));
        Key(KeyCode.W);
        Assert.Equal(-85, player.transform.position.x);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.Equal(4, player._anaction);
        Assert.Null(player._Item);
        Assert.True(Get<Item>("candle").Falling);
    }

    [Fact]
    public void T6_Picture()
    {
        Trigger sign = At("sign", 0, "ShowPic");
        sign.Pic = Game.Sprite("poster", 0, 0);
        sign.Pic.SetActive(false);
        Run();
        Key(KeyCode.I);
        Assert.True(sign.Pic.activeSelf);
        Key(KeyCode.I);
        Assert.False(sign.Pic.activeSelf);
        // The picture is shown again here, and moving the player away to x -60 hides it after two
        // Run calls.
        Key(KeyCode.I);
        Put(player, -60, -2);
        Run(2);
        Assert.False(sign.Pic.activeSelf);
    }

    [Fact]
    public void T7_Animations()
    {
        Trigger once = At("chime", 0, "UseAnimeOneTime", "hum", "ring"), each = At("drum", 0, "UseAnime", "hum", "beat");
        foreach (Trigger t in new[] { once, each })
            t.an.AddRange(new[] { Game.Make("a", 0, 0).AddComponent<Animator>(), Game.Make("b", 0, 0).AddComponent<Animator>() });
        // Only the one-time trigger gets anTime 0.3. Its start flag is still false right after Use
        // plus one Run, whereas the repeating trigger sets its flag on that same Run.
        once.anTime = 0.3f;
        Run();
        for (int use = 0; use < 2; use++)
        {
            once.Use();
            each.Use();
            Run();
            Assert.True(each.an[1].GetBool("start"));
            Assert.NotNull(Find("beat(Clone)"));
            Assert.False(once.an[1].GetBool("start"));
            Run(3);
            // The flag is true on the first pass only, so a second Use of UseAnimeOneTime does not
            // set start again.
            Assert.Equal(use == 0, once.an[1].GetBool("start"));
            Assert.NotNull(Find("ring(Clone)"));
            // Flags are reset by hand so that the second pass checks fresh values.
            once.an[1].SetBool("start", false);
            each.an[1].SetBool("start", false);
        }
    }

    [Fact]
    public void T8_ChangeScene()
    {
        At("exit", 0, "ChangeScene").Condition = "Loading";
        Run();
        Key(KeyCode.I);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void T9_Bed()
    {
        Put(player, -76, -2);
        Run();
        Key(KeyCode.I);
        Assert.True(player.sleep);
    }

    [Fact]
    public void T10_Switch()
    {
        Trigger lamp = Get<Trigger>("switch");
        lamp._Voice.Add(Game.Voice("click"));
        // A null entry is filled on use. After I, slot 0 holds an active object and _Active[0] is
        // true.
        lamp._Item.Add(null);
        Put(player, -73, -2);
        Run();
        Key(KeyCode.I);
        Assert.True(lamp._Item[0].activeSelf);
        Assert.True(lamp._Active[0]);
        Assert.NotNull(Find("click(Clone)"));
    }

    [Fact]
    public void T11_BoxTrigger()
    {
        Trigger crate = At("crate", -50, "Box", "creak");
        crate._Item.AddRange(new[] { Game.Sprite("coin", 0, 0), Game.Sprite("ring", 0, 0) });
        Run();
        Key(KeyCode.I); // no animator assigned: still sounds and lets out the coin
        Assert.NotNull(Find("creak(Clone)"));
        // Each use releases the first remaining item at Point x -50 and removes it from _Item.
        // Once an animator is present, the next use also sets its "Start" bool.
        Assert.Equal(-50, Find("coin").transform.position.x);
        Assert.Equal(new[] { "ring" }, crate._Item.ConvertAll(i => i.name));
        crate.an.Add(crate.gameObject.AddComponent<Animator>());
        Key(KeyCode.I);
        Assert.True(crate.an[0].GetBool("Start"));
        Assert.Equal(-50, Find("ring").transform.position.x);
    }

    [Fact]
    public void T12_EnterEffects()
    {
        Trigger bell = At("bell", 0, "TriggerVoice", "ding"), trap = At("trap", 20, "TriggerChangeWay");
        Run();
        // TriggerVoice stays silent for an Item but sounds for a Unit. TriggerChangeWay moves an
        // entering player straight to Point x 20.
        Send(bell, "OnTriggerEnter2D", Get<Item>("candle"));
        Assert.Null(Find("ding(Clone)"));
        Send(bell, "OnTriggerEnter2D", Get<Unit>("goblin"));
        Assert.NotNull(Find("ding(Clone)"));
        Send(trap, "OnTriggerEnter2D", player);
        Assert.Equal(20, player.transform.position.x);
    }
}
