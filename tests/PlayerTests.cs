/*
 * Drives the player in MainScene, with waves and enemies hidden by Play.Alone, through simulated
 * keys and mouse, and checks movement speed and facing, weapon aim, throwing and its cooldown,
 * dice landing and pickup, G item pickup and the G skill's spread shots. A second class calls
 * CommandFactory directly to check which input vectors and attack mode names yield commands.
 * Engine.Run steps game time; paced runs are used wherever real-time delays, such as the throw
 * cooldown and the skill's Task.Delay, must pass.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

/// <summary>The player's side of MainScene: moving, aiming, throwing, picking up and the G skill.</summary>
public class PlayerTests
{
    static Keyboard Keys => Keyboard.current;

    [Fact]
    public void WasdMovesAtSpeedFiveInEightDirectionsAndTurnsTheSprite()
    {
        var player = Play.Alone();
        var animator = player.GetComponent<Animator>();
        // 0.5 s at speed 5 gives 2.5 units, with the sprite facing right at y rotation 0.
        Keys["d"].Set(true);
        Engine.Run(0.5f);
        Keys["d"].Set(false);
        Assert.Equal(2.5f, player.transform.position.x, 1);
        Assert.Equal(0, player.transform.rotation.eulerAngles.y, 1);
        Assert.True(animator.GetBool("IsMove"));

        Vector3 from = player.transform.position;
        // Diagonal input moves 5 per second on each axis, so 1 s gives -5 in x and +5 in y; moving
        // left turns the sprite to 180.
        Keys["a"].Set(true);
        Keys["w"].Set(true);
        Engine.Run(1);
        Vector3 moved = player.transform.position - from;
        Assert.Equal(-5, moved.x, 0);
        Assert.Equal(5, moved.y, 0);
        Assert.Equal(180, player.transform.rotation.eulerAngles.y, 1);

        Keys["a"].Set(false);
        Keys["w"].Set(false);
        // One frame after the keys are released the stop takes effect, and the sprite keeps its
        // last facing.
        Engine.Frame();
        from = player.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(from, player.transform.position);
        Assert.False(animator.GetBool("IsMove"));
        Assert.Equal(180, player.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void WeaponTurnsTowardTheCursor()
    {
        var player = Play.Alone();
        // Child 1 is the weapon: aiming at (0,4.5), above the player at the origin, gives 90
        // degrees, and aiming at (-3,0) gives 180.
        Play.Aim(0, 4.5f);
        Engine.Frame();
        Assert.Equal(90, player.transform.GetChild(1).rotation.eulerAngles.z, 1);
        Play.Aim(-3, 0);
        Engine.Frame();
        Assert.Equal(180, player.transform.GetChild(1).rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void ClickThrowsTheLastDieOncePerCooldownAndNothingWithoutDice()
    {
        var player = Play.Alone();
        var last = player.Link_Dice.Last.Value;
        Play.Aim(0, 4);
        // Two clicks in one frame throw only once because of the cooldown, leaving 9 dice and a
        // single Shooting sound.
        Play.Click();
        Play.Click();
        Engine.Run(0.05f);
        Assert.Equal(9, player.Link_Dice.Count);
        Assert.Equal(new[] { "Shooting" }, Play.Sounds());
        Assert.True(last.gameObject.activeSelf);
        // The die flies at speed 10, almost straight up.
        Assert.Equal(10, last.velocity.magnitude, 3);
        Assert.True(last.velocity.y > 9.9f);

        Engine.Run(0.7f, paced: true);
        Play.Click();
        Assert.Equal(8, player.Link_Dice.Count);

        Engine.Run(0.7f, paced: true);
        // With the list emptied, a click plays NoBullets and adds no die to the scene.
        player.Link_Dice.Clear();
        AudioSource.Played.Clear();
        int thrown = Play.Dice().Length;
        Play.Click();
        Assert.Equal(new[] { "NoBullets" }, Play.Sounds());
        Assert.Equal(thrown, Play.Dice().Length);
    }

    [Fact]
    public void ADieStopsSolidOnAWallAndIsPickedUpAgain()
    {
        var player = Play.Alone();
        var die = player.Link_Dice.Last.Value;
        Play.Aim(0, 4);
        Play.Click();
        // Thrown upward, the die reaches the top wall within 0.8 s and stops: zero velocity, a
        // solid collider, no longer in LaunchedDice and above y 4.8.
        Engine.Run(0.8f);
        Assert.Equal(Vector2.zero, die.velocity);
        Assert.False(die.GetComponent<CircleCollider2D>().isTrigger);
        Assert.DoesNotContain(die, BackGroundManager.BackGroundManager.Instance.LaunchedDice);
        Assert.True(die.transform.position.y > 4.8f);

        AudioSource.Played.Clear();
        // Walking up for 1 s reaches the die; it is hidden, made a trigger again and put at the
        // list's front, which throws last because throws take from the end; a Click sound plays.
        Keys["w"].Set(true);
        Engine.Run(1);
        Keys["w"].Set(false);
        Assert.False(die.gameObject.activeSelf);
        Assert.Equal(10, player.Link_Dice.Count);
        Assert.Same(die, player.Link_Dice.First.Value);
        Assert.True(die.GetComponent<CircleCollider2D>().isTrigger);
        Assert.Contains("Click", Play.Sounds());
    }

    [Fact]
    public void ADieOnAnEnemyIsReplacedByAFreshDieThatPopsUpAndBack()
    {
        var player = Play.Alone();
        var enemy = Object.Instantiate(Resources.Load<GameObject>("EnemyPrefab/Enemy_3"));
        // The enemy sits at (0,3), on the path of a throw aimed at (0,4).
        enemy.transform.position = new Vector3(0, 3);
        enemy.SetActive(true);
        Engine.Run(2.3f);
        var die = player.Link_Dice.Last.Value;
        Play.Aim(0, 4);
        Play.Click();
        Engine.Run(0.3f);
        // The thrown die is destroyed, which Unity's == null reports, and exactly one new solid
        // die is left.
        Assert.True(die == null);
        var fresh = Assert.Single(Play.Dice());
        Assert.False(fresh.GetComponent<CircleCollider2D>().isTrigger);
        // After 0.6 s the new die should rest about 0.6 below the enemy, with a face of 1 to 6 at
        // name index 5.
        float hitY = enemy.transform.position.y - 0.6f;
        Engine.Run(0.6f);
        Assert.Equal(hitY, fresh.transform.position.y, 0);
        Assert.InRange(int.Parse(fresh.name[5].ToString()), 1, 6);
    }

    [Fact]
    public void TouchingAGAddsAChargeUpToFive()
    {
        var player = Play.Alone();
        var items = BackGroundManager.BackGroundManager.Instance.G.Take(6).ToArray();
        for (int i = 0; i < 6; i++)
        {
            // Items stand at y 1 to 6; walking up for 1.3 s at speed 5 covers 6.5 units and
            // touches all six, but the charges stop at 5, so the fifth item is taken and the sixth
            // stays shown.
            items[i].transform.position = new Vector3(0, 1 + i);
            items[i].SetActive(true);
        }
        Keys["w"].Set(true);
        Engine.Run(1.3f);
        Keys["w"].Set(false);
        Assert.Equal(5, player.RemainingSkillCount);
        Assert.Equal(5, Play.Sounds().Count(s => s == "Click"));
        Assert.False(items[4].activeSelf);
        Assert.True(items[5].activeSelf);
        Assert.Equal("5", Play.Find<Text>("skillAmount").text);
    }

    [Fact]
    public void GSpendsAChargeForFiveSecondsOfSpreadShots()
    {
        var player = Play.Alone();
        // With no charges, G does nothing and plays no skill sound.
        Game.Tap(Keys["g"]);
        Assert.DoesNotContain("UsingSkill(G)", Play.Sounds());

        // With one charge, G spends it; a click aimed at (4,0) then throws three dice at -30, 0
        // and 30 degrees, while only one die leaves the list.
        player.RemainingSkillCount = 1;
        Play.Aim(4, 0);
        Game.Tap(Keys["g"]);
        Assert.Equal(0, player.RemainingSkillCount);
        Assert.Contains("UsingSkill(G)", Play.Sounds());
        Play.Click();
        Engine.Run(0.1f);
        var shots = Play.Dice().Select(d => Mathf.Atan2(d.velocity.y, d.velocity.x) * Mathf.Rad2Deg).OrderBy(a => a).ToArray();
        Assert.Equal(3, shots.Length);
        Assert.Equal(-30, shots[0], 0);
        Assert.Equal(0, shots[1], 0);
        Assert.Equal(30, shots[2], 0);
        Assert.Equal(9, player.Link_Dice.Count);

        Engine.Run(1.5f);
        // After 1.5 s only one die body is left in the scene.
        Assert.Single(Play.Dice());
        // The skill's 5 s is a real-time Task.Delay from the G press: wait past it with a clear margin.
        Engine.Run(6, paced: true);
        // Once the skill has ended, a click throws a single die, making two in the scene.
        Play.Aim(0, 4);
        Play.Click();
        Engine.Run(0.1f);
        Assert.Equal(2, Play.Dice().Length);
    }
}

/// <summary>The factories' branches: exact axes first, other vectors by the signs of x and y.</summary>
public class CommandFactoryTests
{
    /// <summary>
    /// Each row gives the input, the expected velocity at speed 5 and whether the sprite faces
    /// left; (0.5,0) is not an exact axis, so it is sorted by signs and gives (5,-5), the same as
    /// the lower-right diagonal.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 0, false)]
    [InlineData(0, -1, 0, -5, false)]
    [InlineData(-0.7071f, -0.7071f, -5, -5, true)]
    [InlineData(0.7071f, -0.7071f, 5, -5, false)]
    [InlineData(0.5f, 0, 5, -5, false)]
    public void MoveCommandsSetVelocityAndFacing(float x, float y, float vx, float vy, bool left)
    {
        var player = Play.Alone();
        var body = player.GetComponent<Rigidbody2D>();
        PlayerManager.CommandFactory.Create_PlayerMovement(new Vector2(x, y)).PlayerMoveExecute(body, 5, player.GetComponent<Animator>());
        Assert.Equal(new Vector2(vx, vy), body.velocity);
        Assert.Equal(left ? 180 : 0, player.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(x != 0 || y != 0, player.GetComponent<Animator>().GetBool("IsMove"));
    }

    [Fact]
    public void PartialTiltOnOneAxisAndUnknownAttackModesGiveNoCommand()
    {
        // (0,0.5) matches neither an exact axis nor a sign branch, so no command is made; an
        // unknown attack name also gives null, while SkillAttack gives a PlayerSkillAttack.
        Assert.Null(PlayerManager.CommandFactory.Create_PlayerMovement(new Vector2(0, 0.5f)));
        Assert.Null(PlayerManager.CommandFactory.Create_PlayerAttack("Unknown"));
        Assert.IsType<PlayerAttack.PlayerSkillAttack>(PlayerManager.CommandFactory.Create_PlayerAttack("SkillAttack"));
    }
}
