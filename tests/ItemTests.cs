using UnityEngine;
using Xunit;

public class ItemTests : LevelTest
{
    /// <summary>The player takes the item with U.</summary>
    Item Hold(Item item)
    {
        player._LoadItem = item.gameObject;
        Key(KeyCode.U);
        return item;
    }

    [Fact]
    public void I1_Gun()
    {
        Item gun = Hold(Game.Item("gun", -84, -2, "Gun"));
        gun.AmmoNumb = 1;
        gun.Point = Game.Make("muzzle", -83.5f, -2.2f, gun.transform);
        gun._Item.Add(Game.Sprite("spark", 0, -100));
        foreach (string sound in new[] { "thud", "load", "shot", "click" }) gun.Voice.Add(Game.Voice(sound));
        Game.Make("target", -78, -2.2f).AddComponent<Collider2D>();
        Game.Make("behind", -88, -2).AddComponent<Collider2D>();
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Key(KeyCode.I);
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });

        Assert.Equal(0, gun.AmmoNumb);
        Assert.True(player.rig.velocity.x < 0);
        Assert.Equal(0.5f, player._CD[0]);
        Assert.NotNull(Find("spark(Clone)"));
        Assert.NotNull(Find("shot(Clone)"));
        Assert.Contains("target", log.ToString());
        Assert.DoesNotContain("behind", log.ToString());
        Run();
        Assert.Null(Find("spark(Clone)"));

        Run(5);
        Key(KeyCode.I);
        Assert.NotNull(Find("click(Clone)"));
        Item ammo = Game.Item("ammo", -84, -2, "Ammo");
        ammo.AmmoNumb = 3;
        ammo.Falling = true;
        Send(gun, "OnTriggerStay2D", ammo);
        Assert.Equal(3, gun.AmmoNumb);
        Assert.Equal(-20, ammo.transform.position.y);
    }
}
