using UnityEngine;
using Xunit;

public class PlayerTests : LevelTest
{
    [Fact]
    public void P1_Walk()
    {
        Key(KeyCode.A, 2);
        Assert.Equal(-85, player.transform.position.x, 3);
        Assert.Equal(-1, player.transform.localScale.x);
        Key(KeyCode.D);
        Assert.Equal(-84.5f, player.transform.position.x, 3);
        Assert.Equal(1, player.transform.localScale.x);

        Item candle = Get<Item>("candle");
        candle.GetComponent<Rigidbody2D>().mass = 2;
        player._LoadItem = candle.gameObject;
        Key(KeyCode.U);
        Touch("B_Right", 2);
        Assert.Equal(-83.7f, player.transform.position.x, 3);
        Touch("B_Left");
        Assert.Equal(-84.1f, player.transform.position.x, 3);
        Assert.Equal(-1, player.transform.localScale.x);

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
}
