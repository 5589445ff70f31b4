using UnityEngine;
using Xunit;

public class UnitTests : LevelTest
{
    static void Bump(Unit unit, GameObject other) => unit.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));

    [Fact]
    public void U1_Enemy()
    {
        Unit enemy = Game.Unit("enemy", -60, -2, "Enemy");
        Run();
        Assert.Null(enemy.Target);
        Assert.Equal(-59.9f, enemy.transform.position.x, 3);
        Bump(enemy, Game.Make("wall", -59, -2));
        Run();
        Assert.Equal(-60, enemy.transform.position.x, 3);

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
}
