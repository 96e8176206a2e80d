/*
 * Runs MainScene's waves to the end, for up to 400 game seconds, hiding each top-level enemy as it
 * appears and recording when, where and which one it was, and whether a spawn sign sits 0.7 below
 * it. The record is then checked: 212 enemies in all, each one marked, the first four Enemy_1 a
 * second apart and followed by a gap, the first 120 at four fixed points, later ones anywhere
 * within bounds, and Enemy_6 and Enemy_7 at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
    /// <summary>
    /// The four spawn points that every one of the first 120 enemies must use.
    /// </summary>
    static readonly Vector2[] FixedPoints = { new Vector2(-11, 2), new Vector2(10, 2), new Vector2(-11, -5), new Vector2(10, -5) };

    /// <summary>MainScene's waves, hiding each enemy as it is shown, until the last wave is cleared: 212 enemies.</summary>
    [Fact]
    public void EveryWaveShowsItsEnemiesOneASecondThenTheWinShows()
    {
        Play.MainScene();
        var shown = new List<(float time, string name, Vector2 at, bool marked)>();
        Play.Until(() =>
        {
            foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.CompareTag("Enemy") && t.parent == null))
            {
                // Marked means a GenerateSign clone stands exactly 0.7 below the enemy's position.
                bool marked = UnityEngine.Object.FindObjectsOfType<Transform>()
                    .Any(t => t.name == "GenerateSign(Clone)" && (Vector2)t.position == (Vector2)enemy.position + new Vector2(0, -0.7f));
                shown.Add((Time.time, enemy.name, enemy.position, marked));
                // Hiding it keeps it out of later searches, which skip inactive objects, so each
                // enemy is recorded once.
                enemy.gameObject.SetActive(false);
            }
            return Wave.isGameOver;
        }, 400);

        Assert.True(Wave.isGameOver);
        Assert.Equal(212, shown.Count);
        Assert.All(shown, s => Assert.True(s.marked));
        Assert.Equal(Enumerable.Repeat("Enemy_1(Clone)", 4), shown.Take(4).Select(s => s.name));
        for (int i = 2; i < 4; i++) Assert.Equal(1, shown[i].time - shown[i - 1].time, 1);
        // After the fourth enemy the gap is at least 4 s, the 1 s spacing plus 3 s, and at most
        // 4.2 s.
        Assert.InRange(shown[4].time - shown[3].time, 1 + 3, 4.2f);
        Assert.Equal("Enemy_3(Clone)", shown[8].name);

        Assert.All(shown.Take(120), s => Assert.Contains(s.at, FixedPoints));
        var late = shown.Skip(120).ToArray();
        Assert.Contains(late, s => !FixedPoints.Contains(s.at));
        Assert.All(late, s => Assert.True(Math.Abs(s.at.x) <= 14 && s.at.y >= -7 && s.at.y <= 4));
        Assert.All(shown.Skip(206).Take(3), s => Assert.Equal("Enemy_6(Clone)", s.name));
        Assert.Equal("Enemy_7(Clone)", shown[209].name);

        Engine.Run(0.1f);
        Assert.True(Play.Find("youWin").activeInHierarchy);
    }
}
