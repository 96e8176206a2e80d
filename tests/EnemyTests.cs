using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Each enemy placed from its prefab beside the lone player.</summary>
public class EnemyTests
{
    static PlayerManager.PlayerManager Player => PlayerManager.PlayerManager.Instance;

    static Rigidbody2D[] Active(string prefab) =>
        Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.name == prefab + "(Clone)").ToArray();

    /// <summary>Kills it with a die of that face, makes its death drop a G, and checks it is hidden.</summary>
    static void KillAndDrop(GameObject enemy, int face)
    {
        Play.Hold(face);
        // Throwing at the enemy's own position aims the die at it; the face held just before sets
        // the throw's value.
        Play.Throw(enemy.transform.position.x, enemy.transform.position.y);
        // State joins the true bools and the set triggers into one string, so this substring check
        // passes whether "Death" is a bool or a trigger.
        Assert.True(Play.Until(() => enemy.GetComponent<Animator>().State.Contains("Death"), 2));
        Play.Lucky();
        Engine.Run(0.6f);
        Assert.False(enemy.activeSelf);
        // The dropped G is expected among BackGroundManager's G objects as one that is now active.
        Assert.Contains(BackGroundManager.BackGroundManager.Instance.G, g => g.activeSelf);
    }

    [Fact]
    public void Enemy1FadesInChasesChargesAndDiesToOneDie()
    {
        Play.Alone();
        var enemy = Play.Spawn("Enemy_1", 8, 0);
        Engine.Run(1);
        // One second in, the alpha sits strictly between 0.1 and 0.9, so it is partway through
        // fading in, and the colliders on the body and on its first child are both still off.
        Assert.InRange(enemy.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
        Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
        Assert.False(enemy.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled);
        // Time adds up across runs: 1 + 1.4 = 2.4 s after spawning, it is fully opaque, solid, and
        // moving left at 2 toward the player near the origin.
        Engine.Run(1.4f);
        Assert.Equal(1, enemy.GetComponent<SpriteRenderer>().color.a);
        Assert.True(enemy.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(new Vector2(-2, 0), enemy.GetComponent<Rigidbody2D>().velocity);
        KillAndDrop(enemy, 1);

        // Spawned only 3 units away, this one raises IsAttack by 1.75 s, moves at speed 8 (to
        // three decimals) 0.5 s later, and 0.5 s after that HP is somewhere from 7 to 9.
        var charger = Play.Spawn("Enemy_1", 3, 0);
        Engine.Run(1.75f);
        Assert.True(charger.GetComponent<Animator>().GetBool("IsAttack"));
        Engine.Run(0.5f);
        Assert.Equal(8, charger.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Engine.Run(0.5f);
        Assert.InRange(Player.HP, 7, 9);
    }

    [Fact]
    public void Enemy2ShootsBulletsThatHurtOrVanishOnWallsAndItsDeathHurtsNearby()
    {
        Play.Alone();
        var enemy = Play.Spawn("Enemy_2", 4, 0);
        // From x = 4 at 6 units per second, a bullet needs about 4 / 6 ≈ 0.67 s to reach the
        // origin, which fits the one-second wait for it to vanish and the drop to 9 HP.
        Assert.True(Play.Until(() => Active("002Bullet").Length == 1, 3.5f));
        Assert.Equal(new Vector2(-6, 0), Active("002Bullet")[0].velocity);
        Assert.True(Play.Until(() => Active("002Bullet").Length == 0, 1));
        Assert.Equal(9, Player.HP);

        Assert.True(Play.Until(() => Active("002Bullet").Length == 1, 1.5f));
        var bullet = Active("002Bullet")[0];
        // Standing at y = 3 takes the player off the bullet's line at y = 0, so the bullet only
        // goes inactive once it is past x = -14, and HP stays at 9.
        Player.transform.position = new Vector3(-8, 3);
        Assert.True(Play.Until(() => !bullet.gameObject.activeSelf, 4));
        Assert.True(bullet.transform.position.x < -14);
        Assert.Equal(9, Player.HP);

        Player.transform.position = new Vector3(-8, 0);
        // The test waits for a quiet moment with no bullet and no attack; one face-1 hit leaves it
        // alive and a second kills it.
        Assert.True(Play.Until(() => Active("002Bullet").Length == 0 && !enemy.GetComponent<Animator>().GetBool("IsAttack"), 3));
        Play.Hold(1);
        Play.Throw(enemy.transform.position.x, 0);
        Assert.DoesNotContain("Death", enemy.GetComponent<Animator>().State);
        Play.Hold(1);
        Play.Throw(enemy.transform.position.x, 0);
        Assert.Contains("Death", enemy.GetComponent<Animator>().State);
        // Standing one unit left of the dying enemy costs exactly 1 HP during the 0.6 s run.
        Player.transform.position = enemy.transform.position + new Vector3(-1, 0);
        int hp = Player.HP;
        Engine.Run(0.6f);
        Assert.False(enemy.activeSelf);
        Assert.Equal(hp - 1, Player.HP);
    }

    [Fact]
    public void Enemy3ChasesSlowlyAndHitsWithinOneAndTakesTheFaceValue()
    {
        Play.Alone();
        var enemy = Play.Spawn("Enemy_3", 3, 0);
        Engine.Run(2.5f);
        // After 2.5 s it creeps left at 0.8, and 3.5 s later it has stopped between 0.9 and 1 from
        // the player at the origin and has hurt them.
        Assert.Equal(new Vector2(-0.8f, 0), enemy.GetComponent<Rigidbody2D>().velocity);
        Engine.Run(3.5f);
        Assert.InRange(enemy.transform.position.x, 0.9f, 1);
        Assert.True(Player.HP < 10);

        // A face-2 hit leaves it alive and a face-1 hit afterwards kills it.
        Play.Hold(2);
        Play.Throw(1, 0);
        Assert.True(enemy.activeSelf);
        KillAndDrop(enemy, 1);
    }

    [Fact]
    public void Enemy5FiresTwoFourWayPatternsAndTakesFiveHp()
    {
        Play.Alone();
        var enemy = Play.Spawn("Enemy_5", 5, 0);
        // It stands still at 1.55 s; by 2.65 s four bullets fly in a cross, left and up among
        // them, each at speed 6.
        Engine.Run(1.55f);
        Assert.Equal(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
        Engine.Run(1.1f);
        var first = Active("005Bullet").Select(b => b.velocity).ToArray();
        Assert.Equal(4, first.Length);
        Assert.Contains(new Vector2(-6, 0), first);
        Assert.Contains(new Vector2(0, 6), first);
        Engine.Run(1);
        Assert.Equal(9, Player.HP);
        // A bullet going up and to the left with both parts past 4.2 belongs to a diagonal
        // pattern: 6 · cos 45° ≈ 4.24.
        Assert.Contains(Active("005Bullet"), b => b.velocity.x < -4.2f && b.velocity.y > 4.2f);

        Play.Hold(4);
        Play.Throw(5, 0);
        Assert.True(enemy.activeSelf);

        // Out of the bullets' lines, it kills the enemy while a left-going bullet is still in flight.
        Player.transform.position = new Vector3(0, 3);
        // A left-going bullet still right of x = 4 has only just left the enemy at x = 5; once the
        // enemy dies, no 005Bullet stays active.
        Assert.True(Play.Until(() => Active("005Bullet").Any(b => b.velocity == new Vector2(-6, 0) && b.transform.position.x > 4), 7));
        KillAndDrop(enemy, 1);
        Assert.Empty(Active("005Bullet"));
    }

    [Fact]
    public void Enemy6StrikesWhereThePlayerStoodAndSummonsMinions()
    {
        Play.Alone();
        var enemy = Play.Spawn("Enemy_6", 6, 0);
        Engine.Run(1.65f);
        // The single strike lands at (0, -0.4), below where the player stood at the origin, and
        // three minions appear with it.
        var strike = Object.FindObjectsOfType<Transform>().Single(t => t.name == "Attack006(Clone)");
        Assert.Equal(new Vector2(0, -0.4f), (Vector2)strike.position);
        Assert.Equal(3, Active("Entourage").Length);
        Engine.Run(0.7f);
        Assert.Equal(9, Player.HP);

        // While the player is away at (0, 3) and then (-3, 3), HP stays at 9.
        Player.transform.position = new Vector3(0, 3);
        Engine.Run(2.4f);
        Player.transform.position = new Vector3(-3, 3);
        Engine.Run(0.8f);
        Assert.Equal(9, Player.HP);

        var minions = Active("Entourage");
        // Every minion moves at speed 3; 1.5 s later HP is 6 to 8 and six minions are active, so a
        // second group has come.
        Assert.All(minions, m => Assert.Equal(3, m.velocity.magnitude, 3));
        Engine.Run(1.5f);
        Assert.InRange(Player.HP, 6, 8);
        Assert.Equal(6, Active("Entourage").Length);

        var minion = minions[0];
        Play.Throw(minion.transform.position.x, minion.transform.position.y);
        Engine.Run(0.5f);
        Assert.False(minion.gameObject.activeSelf);

        // The other minions are turned off so that only the enemy can be hit; a face-5 hit leaves
        // it alive.
        foreach (var other in Active("Entourage")) other.gameObject.SetActive(false);
        Play.Hold(5);
        Play.Throw(6, 0);
        Assert.True(enemy.activeSelf);
        KillAndDrop(enemy, 1);
    }

    [Fact]
    public void Enemy7BombsHitsHardThenChargesAndDiesAtZero()
    {
        Play.Alone();
        var enemy = Play.Spawn("Enemy_7", 5, 0);
        Engine.Run(2.8f);
        var area = Object.FindObjectsOfType<Transform>().Single(t => t.name == "WarningArea(Clone)");
        // The warning marker lies at (0, -0.5), under the player at the origin, and exactly one
        // bomb is in flight toward it.
        Assert.Equal(new Vector2(0, -0.5f), (Vector2)area.position);
        Assert.Single(Active("007Bullet"));
        Engine.Run(2);
        Assert.Equal(9, Player.HP);
        Assert.Empty(Active("007Bullet"));

        Assert.True(Play.Until(() => enemy.GetComponent<Animator>().GetBool("IsAttack_1"), 5));
        Engine.Run(0.55f);
        // 0.55 s after IsAttack_1 turns on, HP goes from 9 to 7.
        Assert.Equal(7, Player.HP);

        Player.transform.position = new Vector3(-8, 0);
        Play.Hold(6);
        Play.Throw(enemy.transform.position.x, enemy.transform.position.y);
        Play.Hold(6);
        Play.Throw(enemy.transform.position.x, enemy.transform.position.y);
        // With the player away at x = -8, two face-6 hits lead within 12 s to a charge faster than
        // 9.9, which comes to a full stop within one more second.
        Assert.True(Play.Until(() => enemy.GetComponent<Rigidbody2D>().velocity.magnitude > 9.9f, 12));
        Assert.True(Play.Until(() => enemy.GetComponent<Rigidbody2D>().velocity == Vector2.zero, 1));

        for (int i = 0; i < 2; i++)
        {
            Play.Hold(6);
            Play.Throw(enemy.transform.position.x, enemy.transform.position.y);
        }
        Assert.True(Play.Until(() => !enemy.activeSelf, 0.6f));
    }

    [Fact]
    public void Enemy7BombStoppedShortOfItsMarkerStillExplodesThere()
    {
        Play.Alone();
        Play.Spawn("Enemy_7", 5, 0);
        Assert.True(Play.Until(() => Active("007Bullet").Length == 1, 3));
        var bomb = Active("007Bullet")[0];
        // Zeroing the bomb's velocity stops it short of the marker; it still goes inactive within
        // 1.5 s, and HP ends at 9, the same as when the bomb flew freely.
        bomb.velocity = Vector2.zero;
        Engine.Run(1.5f);
        Assert.False(bomb.gameObject.activeSelf);
        Assert.Equal(9, Player.HP);
    }
}
