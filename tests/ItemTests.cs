/*
 * Exercises item behaviours in the level that LevelTest loads. Each test builds items with the
 * Game helpers near the player's start at x -84, sends contacts with SendMessage and presses keys
 * with Key, then reads back positions, flags and spawned clones. The physics stub runs no
 * simulation, so every contact is sent by hand. The order of the sends and the Run calls decides
 * the state that each message sees. Items that are stored or used up are expected at y -20, and
 * spawned effects and sounds are found by their "(Clone)" names.
 */
using UnityEngine;
using Xunit;

public class ItemTests : LevelTest
{
    [Fact]
    public void I1_Gun()
    {
        Item gun = Hold(Game.Item("gun", -84, -2, "Gun"));
        gun.AmmoNumb = 1;
        // The muzzle sits at y -2.2, the height that the two colliders below are measured against.
        gun.Point = Game.Make("muzzle", -83.5f, -2.2f, gun.transform);
        gun._Item.Add(Game.Sprite("spark", 0, -100));
        foreach (string sound in new[] { "thud", "load", "shot", "click" }) gun.Voice.Add(Game.Voice(sound));
        // Both use the stub's default 1 by 1 box. The target spans x -78.5 to -77.5, ahead of the
        // muzzle at -83.5. The box behind spans y -2.5 to -1.5, which also contains -2.2, so a ray
        // toward negative x would reach it; the log checks show that only the forward one is
        // reported.
        Game.Make("target", -78, -2.2f).AddComponent<Collider2D>();
        Game.Make("behind", -88, -2).AddComponent<Collider2D>();
        // Output is captured only around the single frame of the shot, then standard output is put
        // back with AutoFlush so that later writes still appear.
        var log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        Key(KeyCode.I);
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });

        Assert.Equal(0, gun.AmmoNumb);
        // The shot is expected to push the player toward negative x, away from the target side.
        Assert.True(player.rig.velocity.x < 0);
        Assert.Equal(0.5f, player._CD[0]);
        Assert.NotNull(Find("spark(Clone)"));
        Assert.NotNull(Find("shot(Clone)"));
        Assert.Contains("target", log.ToString());
        Assert.DoesNotContain("behind", log.ToString());
        Run();
        Assert.Null(Find("spark(Clone)"));

        Run(5);
        // With AmmoNumb at 0, the same key is expected to play the click sound instead of firing.
        Key(KeyCode.I);
        Assert.NotNull(Find("click(Clone)"));
        Item ammo = Game.Item("ammo", -84, -2, "Ammo");
        ammo.AmmoNumb = 3;
        ammo.Falling = true;
        // A falling ammo item touching the gun is expected to move its 3 rounds into the empty gun
        // and be put away at y -20.
        Send(gun, "OnTriggerStay2D", ammo);
        Assert.Equal(3, gun.AmmoNumb);
        Assert.Equal(-20, ammo.transform.position.y);
    }

    /// <summary>
    /// Makes a 1 by 1 collider at the player's start with the given tag, for tests that need only a
    /// tagged contact such as Fire or Water.
    /// </summary>
    static Collider2D Tagged(string name, string tag)
    {
        GameObject o = Game.Make(name, -84, -2);
        o.tag = tag;
        return o.AddComponent<Collider2D>();
    }

    [Fact]
    public void I2_Weapon()
    {
        Item sword = Hold(Game.Item("sword", -84, -2, "Weapon"));
        sword.Voice.AddRange(new[] { Game.Voice("thud"), Game.Voice("swing") });
        Key(KeyCode.I);
        // The animator stub's GetBool also reads triggers, so this holds whether attack is set as
        // a bool or as a trigger.
        Assert.True(player.an.GetBool("attack"));
        Assert.NotNull(Find("swing(Clone)"));
        Assert.Equal(0.5f, player._CD[0]);

        Item pot = Game.Item("pot", -83, -2, "HitBack", "HoldItem");
        pot._Item.Add(Game.Sprite("pot_flame", -83, -1, pot.transform));
        Unit dummy = Game.Unit("dummy", -83, -2, "HitBack");
        Run();
        // Pot and dummy stand at x -83, on the positive side of the player at -84, and are both
        // expected to be knocked toward positive x; the pot also falls and its flame sprite goes
        // out.
        Send(pot, "OnTriggerEnter2D", sword);
        Send(dummy, "OnTriggerEnter2D", sword);
        Assert.True(pot.Falling);
        Assert.True(pot.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.False(pot._Item[0].activeSelf);
        Assert.True(dummy.GetComponent<Rigidbody2D>().velocity.x > 0);
    }

    [Fact]
    public void I3_WaistTake()
    {
        Item belt = Game.Item("belt", -84, -2, "WaistTake");
        belt._Item.AddRange(new[] { Game.Sprite("lantern", 0, 0), Game.Sprite("pouch", 0, 0) });
        belt.OnOff.AddRange(new[] { true, false });
        Hold(belt);
        Key(KeyCode.I);
        Assert.False(belt._Item[0].activeSelf);
        Assert.True(belt._Item[1].activeSelf);
        Assert.Equal(new[] { false, true }, belt.OnOff);
    }

    [Fact]
    public void I4_Food()
    {
        Item bun = Hold(Game.Item("bun", -84, -2, "Food"));
        bun.DestroyTime = 1;
        Key(KeyCode.I);
        Assert.NotNull(Find("happy(Clone)"));
        Assert.True(bun.SelfDestroy);
        // With DestroyTime 1, within ten frames the eaten bun is expected to leave the hand, sit
        // at y -20 and have SelfDestroy cleared.
        Run(10);
        Assert.Null(player._Item);
        Assert.Equal(-20, bun.transform.position.y);
        Assert.False(bun.SelfDestroy);
    }

    [Fact]
    public void I5_Throw()
    {
        Item cup = Game.Item("cup", -84, -2);
        // The two throws show the gravity rule: a scale of 0 becomes 1 on release, while a scale
        // of 3 is left as it is.
        cup.GetComponent<Rigidbody2D>().gravityScale = 0;
        Hold(cup).Use();
        Assert.Null(player._Item);
        Assert.True(cup.Falling);
        Assert.Equal(1, cup.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(cup.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Null(cup.transform.parent);
        Item jar = Game.Item("jar", -84, -2);
        jar.GetComponent<Rigidbody2D>().gravityScale = 3;
        Hold(jar).Use();
        Assert.Equal(3, jar.GetComponent<Rigidbody2D>().gravityScale);
    }

    [Fact]
    public void I6_BoxItem()
    {
        Item chest = Game.Item("chest", -70, -2, "Box"), cup = Game.Item("cup", -70, -1.5f);
        Item rock = Game.Item("rock", -70, -1.5f, "Big"), pin = Game.Item("pin", -70, -2.5f);
        Run();
        // Only cup is expected to be taken in. Rock is marked Big, and pin differs from cup only
        // by lying at y -2.5, below the chest's -2, instead of -1.5.
        foreach (Item thing in new[] { cup, rock, pin })
        {
            thing.Falling = true;
            Send(chest, "OnTriggerStay2D", thing);
        }
        Assert.Equal(new[] { cup.gameObject }, chest._Item);
        Assert.Equal(-20, cup.transform.position.y);
        chest.Falling = true;
        // A falling chest hitting the bed is expected to empty and let cup out at y -1.
        chest.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(Find("bed")));
        Assert.Empty(chest._Item);
        Assert.Equal(-1, cup.transform.position.y);
    }

    [Fact]
    public void I7_Cooker()
    {
        Item pot = Game.Item("pot", -70, -2, "PointBox", "Cook"), cup = Game.Item("cup", -70, -2);
        // With Condition set to Food, the test expects meat, which has the Food buff, to be taken,
        // and cup, which has no buff, to be left out.
        pot.Condition = "Food";
        pot.OnOff.Add(false);
        pot.Effect = Game.Sprite("steam", -70, -1);
        pot.Effect.SetActive(false);
        pot.Point = Game.Make("pot_point", -70, -2, pot.transform);
        pot.ZaTime = 0.5f;
        Item meat = Game.Item("meat", -60, -2, "Food", "FreshFood"), steak = Game.Item("steak", -60, -2, "Food");
        meat.ZaTime = 1;
        // The steak in meat's _Item is what cooking is expected to replace meat with.
        meat._Item.Add(steak.gameObject);
        Run();
        cup.Falling = meat.Falling = true;
        Send(pot, "OnTriggerStay2D", cup);
        Send(pot, "OnTriggerStay2D", meat);
        Assert.Equal(new[] { meat.gameObject }, pot._Item);
        // After the Fire contact, steam is still off at 4 frames and shows by 8, when meat's blue
        // channel has dropped below 1; by 13 frames meat is at y -20 and steak is in the pot.
        Send(pot, "OnTriggerEnter2D", Tagged("stove", "Fire"));
        Run(4);
        Assert.False(pot.Effect.activeSelf);
        Run(4);
        Assert.True(pot.Effect.activeSelf);
        Assert.True(meat.GetComponent<SpriteRenderer>().color.b < 1);
        Run(5);
        Assert.Equal(-20, meat.transform.position.y);
        Assert.Equal(new[] { steak.gameObject }, pot._Item);
        Hold(pot);
        // Using the held pot is expected to hand out its content and clear steak's Keeped flag.
        Key(KeyCode.I);
        Assert.Empty(pot._Item);
        Assert.False(steak.Keeped);
    }

    [Fact]
    public void I8_FlameAndWater()
    {
        Item candle = Get<Item>("candle");
        GameObject flame = candle._Item[0];
        // The flame is expected to follow each contact in turn: Water puts it out, a staying Fire
        // lights it, being stored in a box puts it out, and using the candle from the hand puts it
        // out again.
        Send(candle, "OnTriggerEnter2D", Tagged("pond", "Water"));
        Assert.False(flame.activeSelf);
        Collider2D torch = Tagged("torch", "Fire");
        Send(candle, "OnTriggerStay2D", torch);
        Assert.True(flame.activeSelf);
        candle.Falling = true;
        Send(Game.Item("chest", -84, -2.5f, "Box"), "OnTriggerStay2D", candle);
        Assert.False(flame.activeSelf);
        Send(candle, "OnTriggerStay2D", torch);
        Hold(candle);
        Key(KeyCode.I);
        Assert.False(flame.activeSelf);

        Item bucket = Game.Item("bucket", -84, -2, "HoldItem");
        bucket.Condition = "Water";
        bucket._Item.Add(Game.Sprite("water", -84, -2, bucket.transform));
        bucket.Falling = true;
        // A falling bucket with Condition Water that hits the bed is expected to hide its water
        // sprite.
        bucket.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(Find("bed")));
        Assert.False(bucket._Item[0].activeSelf);
    }

    [Fact]
    public void I9_LandingAndRooms()
    {
        Item egg = Game.Item("egg", -78, -2, "CollitionAnime");
        egg._Item.AddRange(new[] { Game.Sprite("shell", 0, 0), Game.Sprite("yolk", 0, 0) });
        egg._Item[1].SetActive(false);
        egg.Voice.Add(Game.Voice("crack"));
        Run();
        egg.Falling = true;
        var floor = new Collision2D(Find("bed"));
        // After both landings, the asserts expect the crack sound, the yolk shown and Falling
        // cleared.
        egg.gameObject.SendMessage("OnCollisionEnter2D", floor);
        egg.gameObject.SendMessage("OnCollisionEnter2D", floor);
        Assert.NotNull(Find("crack(Clone)"));
        Assert.True(egg._Item[1].activeSelf);
        Assert.False(egg.Falling);

        GameObject room = Find("room");
        room.layer = LayerMask.NameToLayer("Player");
        // Send passes room.transform, and its collider is what arrives. Inside the room the egg is
        // expected to take the room as its parent and its layer, and to hide when the room's
        // sprite is hidden; leaving clears the parent and sets the House layer.
        Send(egg, "OnTriggerEnter2D", room.transform);
        Send(egg, "OnTriggerStay2D", room.transform);
        Assert.Same(room.transform, egg.transform.parent);
        Assert.Equal(room.layer, egg.gameObject.layer);
        room.GetComponent<SpriteRenderer>().enabled = false;
        Run();
        Assert.False(egg.GetComponent<SpriteRenderer>().enabled);
        Send(egg, "OnTriggerExit2D", room.transform);
        Assert.Null(egg.transform.parent);
        Assert.Equal(LayerMask.NameToLayer("House"), egg.gameObject.layer);

        Hold(egg);
        // Moved away while held, the egg is expected back on the hand point after one frame.
        Put(egg, 0, 0);
        Run();
        Assert.Equal(player._HandKeepWay.transform.position, egg.transform.position);
    }
}
