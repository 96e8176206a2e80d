// The host's command loop: it runs the engine stand-in's player loop from StartScene on typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // The invariant culture makes every number Show prints, vectors and colours included, use
        // a dot as decimal mark.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Game.Boot();
        string line;
        // The loop ends when Engine.quit is set, when input runs out, or on the quit command.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so a blank or all-space line is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            if (!Command(words)) Console.WriteLine("? " + line);
        }
    }

    /// <summary>
    /// A key command takes exactly one letter or digit, as in "tap w", and that text is used as the
    /// keyboard's key name.
    /// </summary>
    static bool Key(string[] w) => w.Length == 2 && w[1].Length == 1 && char.IsLetterOrDigit(w[1][0]);
    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// Returns false for an unknown word or wrong arguments, which Main echoes after a question
    /// mark. Only tap, click and wait run frames; press, release, mouse, button and slider act at
    /// once and the next frame sees the result.
    /// </summary>
    static bool Command(string[] w)
    {
        float x = 0, y = 0;
        switch (w[0])
        {
            case "press" when Key(w): Keyboard.current[w[1]].Set(true); return true;
            case "release" when Key(w): Keyboard.current[w[1]].Set(false); return true;
            case "tap" when Key(w): Game.Tap(Keyboard.current[w[1]]); return true;
            case "click" when w.Length == 1: Game.Tap(Mouse.current.leftButton); return true;
            case "mouse" when w.Length == 3 && Number(w[1], out x) && Number(w[2], out y):
                Mouse.current.position.value = new Vector2(x, y);
                return true;
            // Seconds become whole 1/60 s frames, rounded: wait 1 runs 60 frames, wait 0.005 runs
            // none; paced sleeps so the frames keep to real time.
            case "wait" when w.Length == 2 && Number(w[1], out x) && x >= 0: Engine.Run(x, paced: true); return true;
            case "show" when w.Length == 1: Show(); return true;
            case "button" when w.Length == 2:
                if (!Game.Click(w[1])) Console.WriteLine("no button " + w[1] + " answers");
                return true;
            case "slider" when w.Length == 3 && Number(w[2], out x):
                // The true argument includes inactive objects, so sliders under a hidden panel can
                // be set too; the first of that name wins.
                var slider = UnityEngine.Object.FindObjectsOfType<Slider>(true).FirstOrDefault(s => s.name == w[1]);
                if (slider == null) Console.WriteLine("no slider " + w[1]);
                else slider.value = x;
                return true;
        }
        return false;
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}, time scale {Time.timeScale}");
        foreach (var root in Engine.Roots) Print(root.transform, "");
        // The list of played sounds is cleared after printing, so each show lists only those
        // played since the last one.
        Console.WriteLine("sounds: " + string.Join(", ", AudioSource.Played.Select(p => $"{p.clip?.name} at {p.volume:0.##}")));
        AudioSource.Played.Clear();
    }

    static void Print(Transform t, string indent)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeSelf) return;
        string text = indent + t.name + " " + (Vector2)t.position;
        Vector3 angles = t.rotation.eulerAngles;
        // Rotation is printed only when its angles add up to more than 0.01 degrees.
        if (Math.Abs(angles.x) + Math.Abs(angles.y) + Math.Abs(angles.z) > 0.01f) text += $" rotation ({angles.x:0}, {angles.y:0}, {angles.z:0})";
        foreach (var c in t.gameObject.GetComponents<Component>())
        {
            // Each component adds at most one fragment: sprites show alpha only below 1, music
            // only while playing, and an animator only with a non-empty state.
            text += c switch
            {
                Text label => $" text \"{label.text}\"",
                Slider slider => $" slider {slider.value:0.##}",
                Image image => $" image {image.sprite?.name} {image.color}",
                CanvasGroup group => $" alpha {group.alpha:0.##}",
                SpriteRenderer sprite when sprite.color.a < 1 => $" sprite alpha {sprite.color.a:0.##}",
                AudioSource music when music.isPlaying => $" music {music.clip?.name} at volume {music.volume:0.##}",
                Animator animator when animator.State != "" => " animator " + animator.State,
                _ => ""
            };
        }
        Console.WriteLine(text);
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
    }
}
