/*
 * Drives Unit behaviours selected by the type strings passed to Game.Unit. Contacts come from Send
 * for trigger messages and from Bump for collisions. Each test then checks positions, velocities,
 * targets, hit points and held items after a counted number of Run calls. Several tests rely on
 * level objects such as the player, the goblin and the bed, and on fixed step sizes per Run such
 * as 0.1 or 0.2 units, so speed changes break exact assertions.
 */
using UnityEngine;
using Xunit;

public class UnitTests : LevelTest
{
    /// <summary>
    /// SendMessage reaches every component on the unit's GameObject that defines
    /// OnCollisionEnter2D, with a Collision2D built around the other object.
    /// </summary>
    static void Bump(Unit unit, GameObject other) => unit.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));

    [Fact]
    public void U1_Enemy()
    {
        Unit enemy = Game.Unit("enemy", -60, -2, "Enemy");
        Run();
        Assert.Null(enemy.Target);
        // With no target, one Run moves the enemy from -60 to -59.9, a step of 0.1. Bumping a wall
        // at -59 turns it so that the next Run brings it back to -60.
        Assert.Equal(-59.9f, enemy.transform.position.x, 3);
        Bump(enemy, Game.Make("wall", -59, -2));
        Run();
        Assert.Equal(-60, enemy.transform.position.x, 3);

        // At -78 the enemy takes the player as Target, and a bump while chasing gives it upward
        // velocity. Moving it to -72, or up to y 4, drops the target.
        Put(enemy, -78, -2);
        Run();
        Assert.Same(player.gameObject, enemy.Target);
        Bump(enemy, Game.Make("crate", -80, -2));
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y > 0);
        Put(enemy, -72, -2);
        Run();
        Assert.Null(enemy.Target);
        Put(enemy, -80, 4);
        Run();
        Assert.Null(enemy.Target);

        float x = enemy.transform.position.x;
        // An inactive enemy disables its collider and stays put. Restoring Active with _Hp 0 makes
        // one Run switch it off again.
        enemy.Active = false;
        Run();
        Assert.False(enemy.GetComponent<Collider2D>().enabled);
        Assert.Equal(x, enemy.transform.position.x);
        enemy.Active = true;
        enemy._Hp = 0;
        Run();
        Assert.False(enemy.Active);
    }

    [Fact]
    public void U5_Spawner()
    {
        // Only an item whose Condition equals "Seed" activates the hidden tree. The tree then
        // moves from its starting y -20 to (40, -2), over the two Land colliders built here.
        Unit spawner = Game.Unit("spawner", 40, 0, "BottonCreat");
        spawner.Condition = "Seed";
        GameObject tree = Game.Sprite("tree", 0, -20);
        tree.SetActive(false);
        spawner._Items.Add(tree);
        foreach (float y in new[] { -3f, -7f })
        {
            GameObject land = Game.Make("land", 40, y);
            land.tag = "Land";
            land.AddComponent<Collider2D>().size = new Vector2(4, 1);
        }
        Item rock = Game.Item("rock", 40, 0), seed = Game.Item("seed", 40, 0);
        seed.Condition = "Seed";
        Run();
        Send(spawner, "OnTriggerEnter2D", rock);
        Assert.False(tree.activeSelf);
        Send(spawner, "OnTriggerEnter2D", seed);
        Assert.True(tree.activeSelf);
        Assert.Equal(new Vector2(40, -2), (Vector2)tree.transform.position);
    }

    [Fact]
    public void U2_Joker()
    {
        Unit jester = Game.Unit("jester", -78, -2, "Enemy", "Joker");
        Run();
        // The Joker steps 0.2 left in one Run and faces left. At -82 it stops until a floor bump
        // starts it moving left again. At -84.3 the player ends with _Hp 2 and the Joker drops its
        // target.
        Assert.Equal(-78.2f, jester.transform.position.x, 3);
        Assert.Equal(-1, jester.transform.localScale.x);
        Put(jester, -82, -2);
        Run();
        Assert.Equal(0, jester.GetComponent<Rigidbody2D>().velocity.x);
        Bump(jester, Game.Make("floor", -82, -3));
        Run();
        Assert.True(jester.GetComponent<Rigidbody2D>().velocity.x < 0);
        Put(jester, -84.3f, -2);
        Run();
        Assert.Equal(2, player._Hp);
        Assert.Null(jester.Target);
    }

    [Fact]
    public void U3_OldMan()
    {
        Unit elder = Game.Unit("elder", -80, -2, "OldMan");
        elder.Target = Game.Make("chair", -79, -2);
        Run();
        // The OldMan steps 0.1 toward the chair at -79. Ten more Runs make it sit with action 4,
        // and a sit flag cleared by hand stays false on the next Run.
        Assert.Equal(-79.9f, elder.transform.position.x, 3);
        Animator body = elder.GetComponent<Animator>();
        Assert.False(body.GetBool("sit"));
        Run(10);
        Assert.True(body.GetBool("sit"));
        Assert.Equal(4, body.GetInteger("action"));
        body.SetBool("sit", false);
        Run();
        Assert.False(body.GetBool("sit"));
    }

    [Fact]
    public void U4_Taker()
    {
        Unit goblin = Get<Unit>("goblin");
        Item cup = Game.Item("cup", -50, -2), bun = Game.Item("bun", -50, -2, "Food");
        bun.DestroyTime = 1;
        Run();
        // The goblin puts the cup under its handpoint and faces left. It still holds the cup after
        // nine Runs and has thrown it left after two more.
        Send(goblin, "OnTriggerEnter2D", cup);
        Assert.Same(goblin.handpoint.transform, cup.transform.parent);
        Assert.Equal(-1, goblin.transform.localScale.x);
        Run(9);
        Assert.Same(cup.gameObject, goblin._Item);
        Run(2);
        Assert.Null(goblin._Item);
        Assert.True(cup.GetComponent<Rigidbody2D>().velocity.x < 0);

        // Food with DestroyTime 1 is held for eight Runs and is at y -20 after three more. The
        // goblin then holds _Items[0] at its handpoint for nine Runs before throwing it left.
        Send(goblin, "OnTriggerEnter2D", bun);
        Run(8);
        Assert.Same(bun.gameObject, goblin._Item);
        Run(3);
        Assert.Equal(-20, bun.transform.position.y);
        GameObject snack = goblin._Items[0];
        Run();
        Assert.Same(snack, goblin._Item);
        Assert.Equal(goblin.handpoint.transform.position, snack.transform.position);
        Run(8);
        Assert.Same(snack, goblin._Item);
        Run();
        Assert.Null(goblin._Item);
        Assert.True(snack.GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    [Fact]
    public void U6_Weakness()
    {
        Unit ghost = Game.Unit("ghost", -60, -2, "Weakness");
        ghost.Condition = "salt";
        Item sugar = Game.Item("sugar", -60, -2), salt = Game.Item("salt", -60, -2);
        salt.Condition = "salt";
        Run();
        // Only the item whose Condition matches "salt" lowers _Hp from 1 to 0, and the next Run
        // sets Active false.
        Send(ghost, "OnTriggerEnter2D", sugar);
        Assert.Equal(1, ghost._Hp);
        Send(ghost, "OnTriggerEnter2D", salt);
        Run();
        Assert.Equal(0, ghost._Hp);
        Assert.False(ghost.Active);
    }

    [Fact]
    public void U7_BlowsAndBounces()
    {
        Unit dummy = Game.Unit("dummy", -83, -2, "HitBack"), zombie = Game.Unit("zombie", -60, -2, "Zombie");
        Item sword = Game.Item("sword", -84, -2, "Weapon");
        Hold(sword);
        Rigidbody2D body = dummy.GetComponent<Rigidbody2D>();
        for (int blow = 0; blow < 3; blow++)
        {
            body.velocity = new Vector2(0, 0);
            Send(dummy, "OnTriggerEnter2D", sword);
            // The first and third blows push the dummy to an x velocity of 6. The second blow, one
            // Run after the first, leaves it still, and eleven Runs pass before the third blow.
            Assert.Equal(blow == 1 ? 0 : 6, body.velocity.x, 3);
            Run(blow == 1 ? 11 : 1);
        }
        // Two bumps against the bed give the zombie an upward velocity of 8.
        Bump(zombie, Find("bed"));
        Bump(zombie, Find("bed"));
        Assert.Equal(8, zombie.GetComponent<Rigidbody2D>().velocity.y, 3);
    }
}
