/*
 * Drives the player through the level with keys, touch buttons and direct calls, and checks
 * position, facing, the held item, flags and animator values frame by frame. Walking covers 0.5 a
 * frame, and several tests count frames against that rate. Touch buttons are found by name and
 * pressed at their offset from the main camera.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : LevelTest
{
    [Fact]
    public void P1_Walk()
    {
        Key(KeyCode.A, 2);
        // From -84 to -85 in two frames is 0.5 a frame; walking left sets localScale.x to -1.
        Assert.Equal(-85, player.transform.position.x, 3);
        Assert.Equal(-1, player.transform.localScale.x);
        Key(KeyCode.D);
        Assert.Equal(-84.5f, player.transform.position.x, 3);
        Assert.Equal(1, player.transform.localScale.x);

        Item candle = Get<Item>("candle");
        candle.GetComponent<Rigidbody2D>().mass = 2;
        Hold(candle);
        // Holding the candle with mass 2 slows walking: two frames from -84.5 reach -83.7, which
        // is 0.4 a frame, and one frame back gives -84.1.
        Touch("B_Right", 2);
        Assert.Equal(-83.7f, player.transform.position.x, 3);
        Touch("B_Left");
        Assert.Equal(-84.1f, player.transform.position.x, 3);
        Assert.Equal(-1, player.transform.localScale.x);

        // Each of the three D presses below is blocked, first by _Stop, then by the tumble, then
        // by _Hp 0 with the story disabled, so x and facing stay where B_Left left them.
        player._Stop = true;
        Key(KeyCode.D);
        player._Stop = false;
        player.Tumble();
        Key(KeyCode.D);
        player._CD[0] = 0;
        story.enabled = false;
        player._Hp = 0;
        Key(KeyCode.D);
        Assert.Equal(-1, player.transform.localScale.x);
        Assert.Equal(-84.1f, player.transform.position.x, 3);
    }

    [Fact]
    public void P2_TakeAndDrop()
    {
        Item candle = Get<Item>("candle"), cup = Game.Item("cup", -83.5f, -2);
        Run();
        Send(player, "OnTriggerStay2D", candle);
        Send(player, "OnTriggerStay2D", cup);
        Run();
        // With both candle and cup in reach, the test expects cup as _LoadItem and the first hint
        // picture at y -3.
        Assert.Same(cup.gameObject, player._LoadItem);
        Assert.Equal(-3, player.UIPic[0].transform.position.y);
        Key(KeyCode.U);
        Assert.Same(player._HandKeepWay.transform, cup.transform.parent);
        Assert.Equal(player._HandKeepWay.transform.position, cup.transform.position);
        Key(KeyCode.U);
        Assert.Null(player._Item);
        Assert.True(cup.Falling);

        // Each buff is expected to be carried at its own anchor, checked by the parent's name, and
        // a second B_X drops it.
        foreach (var (buff, anchor) in new[] { ("Gun", "waist"), ("Weapon", "hand"), ("WaistTake", "left") })
        {
            player._LoadItem = Game.Item(buff, -84, -2, buff).gameObject;
            Run();
            Touch("B_X");
            Assert.Equal(anchor, player._Item.transform.parent.name);
            Touch("B_X");
            Assert.Null(player._Item);
        }
        candle.Keeped = true;
        Hold(candle);
        Assert.Null(player._Item);
    }

    [Fact]
    public void P3_Use()
    {
        GameObject lamp = Get<Trigger>("switch")._Item[0];
        Put(player, -73, -2);
        Run();
        Key(KeyCode.I);
        Assert.True(lamp.activeSelf);
        Touch("B_Y");
        Assert.False(lamp.activeSelf);
        Hold(Get<Item>("candle"));
        Key(KeyCode.I);
        Assert.Null(player._Item);
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void P4_DoorsAndStanding()
    {
        Trigger door = Game.Trigger("door", -84, -2, "ChangeWay");
        door.Point = Game.Make("hall", 10, -2);
        Run();
        Key(KeyCode.W);
        Assert.Equal(10, player.transform.position.x);
        player.Sit();
        // Right after Sit, Up is expected to leave _Stop set; three frames later a second Up
        // clears it.
        Touch("B_Up");
        Assert.True(player._Stop);
        Run(3);
        Touch("B_Up");
        Assert.False(player._Stop);
        player.Sit();
        Key(KeyCode.W);
        Assert.False(player._Stop);
    }

    [Fact]
    public void P5_Tumble()
    {
        Hold(Get<Item>("candle"));
        Key(KeyCode.T);
        Assert.True(player.rig.velocity.x < 0);
        Assert.Null(player._Item);
        Assert.Equal(2, player._Hp);
        Key(KeyCode.T);
        // A second T is expected to cost no health. At 0.5 a frame, -83.5 after nine D frames
        // means the first seven are blocked and only one of the last two moves.
        Key(KeyCode.D, 7);
        Assert.Equal(2, player._Hp);
        Assert.Equal(-84, player.transform.position.x);
        Key(KeyCode.D, 2);
        Assert.Equal(-83.5f, player.transform.position.x);
    }

    [Fact]
    public void P6_SleepWakeBlink()
    {
        Animator eyes = player.Eyesan;
        player._CD[4] = 0;
        Run();
        Assert.True(eyes.GetBool("wink"));
        // After a blink, the fifth entry of _CD is expected back in the range 0.3 to 13, and the
        // wink ends on the next frame.
        Assert.InRange(player._CD[4], 0.3f, 13);
        Run();
        Assert.False(eyes.GetBool("wink"));

        player.PlayerStatec("Happy");
        player.Sleep(true);
        Run();
        Assert.Equal(0, player.EmojiPoint.transform.childCount);
        Assert.True(Get<CameraScr>("Main Camera").bt);
        // The first sleep outlasts 28 frames and ends within 32 with _anaction 4; a second sleep
        // ends within 23.
        Run(27);
        Assert.True(player.sleep);
        Assert.True(eyes.GetBool("wink"));
        Run(4);
        Assert.False(player.sleep);
        Assert.Equal(4, player._anaction);
        player.Sleep(true);
        Run(23);
        Assert.False(player.sleep);
    }

    [Fact]
    public void P7_TargetAndHints()
    {
        Game.Trigger("bell", -73.3f, -2);
        Put(player, -73.5f, -2);
        Run(2);
        // The bell at -73.3 is picked from -73.5 but not from -72; at the seat the third hint
        // shows instead of the second.
        Assert.Equal("bell", player.T_Target.name);
        Assert.True(player.UIPic[1].activeSelf);
        Put(player, -72, -2);
        Run(2);
        Assert.Null(player.T_Target);
        Assert.False(player.UIPic[1].activeSelf);
        Game.Trigger("seat", -90, -2, "SitWay");
        Put(player, -90, -1.2f);
        Run(2);
        Assert.True(player.UIPic[2].activeSelf);
        Assert.False(player.UIPic[1].activeSelf);

        Hold(Get<Item>("candle"));
        Run();
        GameObject search = Find("B_Search");
        Assert.True(search.activeSelf);
        Key(KeyCode.U);
        Run();
        Assert.False(search.activeSelf);
    }

    [Fact]
    public void P8_Emotes()
    {
        player.PlayerStatec("Sad");
        Run();
        // Expected at z 4, which the Quaternion stub returns exactly as stored.
        Assert.Equal(4, Find("sad(Clone)").transform.rotation.eulerAngles.z);
        Run(68);
        Assert.NotNull(Find("sad(Clone)"));
        player.PlayerStatec("Happy");
        Run();
        Assert.Null(Find("sad(Clone)"));
        Run(18);
        Assert.NotNull(Find("happy(Clone)"));
        Run(3);
        Assert.Null(Find("happy(Clone)"));
    }

    [Fact]
    public void P9_RoomLayers()
    {
        GameObject room = Find("room"), body = Find("bodyC");
        Hold(Get<Item>("candle"));
        Send(player, "OnTriggerStay2D", room.transform);
        // Layers follow the room: Player inside the default room, the room's own layer once it is
        // House, and after leaving HousePlayer for the body and Item for the candle's body.
        Assert.Equal(LayerMask.NameToLayer("Player"), body.layer);
        room.layer = LayerMask.NameToLayer("House");
        Send(player, "OnTriggerStay2D", room.transform);
        Assert.Equal(room.layer, player.gameObject.layer);
        Assert.Equal(room.layer, body.layer);
        Send(player, "OnTriggerExit2D", room.transform);
        Assert.Equal(LayerMask.NameToLayer("HousePlayer"), body.layer);
        Assert.Equal(LayerMask.NameToLayer("Item"), Find("candle_body").layer);
    }

    [Fact]
    public void P10_OutOfHealth()
    {
        story.enabled = false;
        player._Hp = 0;
        Key(KeyCode.D, 2);
        // With the story off, _Hp 0 is expected to set gravityScale 2 and action -2 and keep the
        // player from walking.
        Assert.Equal(2, player.rig.gravityScale);
        Assert.Equal(-2, player.an.GetInteger("action"));
        Assert.Equal(-84, player.transform.position.x);
    }
}
