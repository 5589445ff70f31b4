/*
 * Checks camera following, the item inspection panel, the bt fade and room reveal against the
 * level's Main Camera and room objects, reading sprite alpha through Alpha. Key presses and Touch
 * drive the inspection UI, and the timing checks count Run calls.
 */
using UnityEngine;
using Xunit;

public class ViewTests : LevelTest
{
    CameraScr view => Get<CameraScr>("Main Camera");

    float Alpha(GameObject sprite) => sprite.GetComponent<SpriteRenderer>().color.a;

    [Fact]
    public void C1_Follow()
    {
        Put(player, -80, -2);
        Run();
        // At player x -80 the camera x stays at -83.86, while at -60 it matches the player. At -60
        // the camera y is 2.1 above the player: 0.1 for y -2 and 5.1 for y 3.
        Assert.Equal(-83.86f, view.transform.position.x, 3);
        Assert.Equal(1.1f, view.transform.position.y, 3);
        Put(player, -60, -2);
        Run();
        Assert.Equal(-60, view.transform.position.x);
        Assert.Equal(0.1f, view.transform.position.y, 3);
        Put(player, -60, 3);
        Run();
        Assert.Equal(5.1f, view.transform.position.y, 3);
    }

    [Fact]
    public void C2_Inspect()
    {
        Item candle = Get<Item>("candle");
        candle.Explain = "wax";
        Hold(candle);
        // P shows the held candle's sprite and Explain text, hides UI and sets _Stop. After three
        // Runs Black_0 alpha exceeds 0.8, and pressing P again restores UI and movement.
        Key(KeyCode.P);
        Assert.Same(candle.GetComponent<SpriteRenderer>().sprite, view._Item.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("wax", view._ItemExplain.text);
        Assert.False(view.UI.activeSelf);
        Assert.True(player._Stop);
        Run(3);
        Assert.True(Alpha(view.Black_0) > 0.8f);
        Key(KeyCode.P);
        Assert.True(view.UI.activeSelf);
        Assert.False(player._Stop);

        // With Pic set, B_Search swaps the shown sprite to Pic. T then closes the panel within
        // eleven Runs, and D moves the player right again.
        candle.Pic = new Sprite();
        Touch("B_Search");
        Assert.Same(candle.Pic, view._Item.GetComponent<SpriteRenderer>().sprite);
        Key(KeyCode.T);
        Run(11);
        Assert.False(view.ItemUItrue);
        Assert.False(player._Stop);
        Assert.True(view.UI.activeSelf);
        float x = player.transform.position.x;
        Key(KeyCode.D);
        Assert.True(player.transform.position.x > x);

        // A nonzero _CD[0] keeps P from opening the panel.
        player._Item = candle.gameObject;
        player._CD[0] = 1;
        Key(KeyCode.P);
        Assert.False(view.ItemUItrue);
    }

    [Fact]
    public void C3_Fade()
    {
        // Setting bt brings Black_1 to alpha 0.5 after nine Runs, and bt is cleared eleven Runs
        // later.
        view.bt = true;
        Run(9);
        Assert.Equal(0.5f, Alpha(view.Black_1), 2);
        Assert.True(view.bt);
        Run(11);
        Assert.False(view.bt);
    }

    [Fact]
    public void R1_Rooms()
    {
        Scene room = Get<Scene>("room");
        SpriteRenderer wall = Get<SpriteRenderer>("room_wall");
        Item item = Game.Item("vase", -78, -2);
        Assert.Equal(1, Alpha(room.Black));
        Assert.False(wall.enabled);
        // A staying player clears the Black alpha, enables the wall renderer and plays the room
        // audio. On exit these revert, while the renderer of an item parented under the room stays
        // enabled.
        Send(room, "OnTriggerStay2D", player);
        Assert.Equal(0, Alpha(room.Black));
        Assert.True(wall.enabled);
        Assert.True(room.GetComponent<AudioSource>().isPlaying);
        Run();
        item.transform.parent = room.transform;
        Send(room, "OnTriggerExit2D", player);
        Assert.Equal(1, Alpha(room.Black));
        Assert.False(wall.enabled);
        Assert.True(item.GetComponent<SpriteRenderer>().enabled);
        Assert.False(room.GetComponent<AudioSource>().isPlaying);
    }
}
