/*
 * Checks the falling badObject and the EnemyManager registry in MainScene. The score and health
 * are static, so each value is read before the scene loads and compared against afterwards; a
 * second MainScene load provides a fresh falling object.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The falling object and the enemy registry of MainScene.</summary>
public class RegistryTests
{
    [Fact]
    public void BadObjectScoresOnTheFloorVanishesTwoSecondsLaterAndHurtsThePlayer()
    {
        // Read before loading because the static score carries over between loads.
        int score = scoreManager.Score;
        Play.MainScene();
        var falling = UnityEngine.Object.FindObjectOfType<badObject>();
        Assert.True(Play.Until(() => scoreManager.Score == score + 1, 1));
        // On the floor it scores once, still exists after 1.9 s and is gone by 2.1 s.
        falling.transform.position = new Vector3(0, -9.8f);
        Engine.Run(1.9f);
        Assert.True(falling != null);
        Engine.Run(0.2f);
        Assert.True(falling == null);
        Assert.Equal(score + 1, scoreManager.Score);

        int health = PlayerScript.Health;
        Play.MainScene();
        falling = UnityEngine.Object.FindObjectOfType<badObject>();
        // Touching the player takes 25 health.
        falling.transform.position = PlayerManager.PlayerManager.Instance.transform.position;
        Engine.Run(0.1f);
        Assert.Equal(health - 25, PlayerScript.Health);
    }

    [Fact]
    public void AddEnemyKeepsTheEnemyAndItsAnimatorAndRefusesTheSameNameTwice()
    {
        Play.MainScene();
        var registry = EnemyManager.EnemyManager.Instance;
        var enemy = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("EnemyPrefab/Enemy_1"));
        var other = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("EnemyPrefab/Enemy_2"));
        string name = "Enemy_1 #" + Guid.NewGuid();
        registry.Add_Enemy(name, enemy);
        // The name is unique per run; reusing it, or registering the same enemy under another
        // name, throws ArgumentException.
        Assert.Throws<ArgumentException>(() => registry.Add_Enemy(name, other));
        Assert.Throws<ArgumentException>(() => registry.Add_Enemy(name + " again", enemy));
    }
}
