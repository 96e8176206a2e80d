// The host's part, in place of the Unity editor's assets: the prefabs, blank art and clips under the paths
// that the scripts load, their clip events, and the two scenes with the objects that the scripts look up.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>Starts the program anew in StartScene, with its first frame run.</summary>
    public static void Boot()
    {
        // Reset comes first so a second Boot starts from nothing, and Prefabs must run before
        // either scene is built because both scenes load their music clips from Resources.
        Engine.Reset();
        Prefabs();
        SceneManager.Add("StartScene", StartScene);
        SceneManager.Add("MainScene", MainScene);
        // LoadScene only records the name: the first Frame finds no scripts, then builds
        // StartScene at its end and awakens it, and the second Frame runs Start for those scripts
        // and then their first FixedUpdate (time has reached 2/60 s, past one 0.02 s step) and
        // Update.
        SceneManager.LoadScene("StartScene");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>The host's click on the first button of that name that answers.</summary>
    public static bool Click(string name)
    {
        // Buttons are tried in the order the search returns them; a button of the right name whose
        // Click gives false does not end the search, and false comes back only when no button of
        // that name gives true.
        foreach (var button in Object.FindObjectsOfType<Button>())
            if (button.name == name && button.Click()) return true;
        return false;
    }

    /// <summary>A key or button down for one frame.</summary>
    public static void Tap(UnityEngine.InputSystem.ButtonControl control)
    {
        // The press is stamped for the coming frame, so during the one Frame run here the control
        // reads as pressed and as pressed this frame; releasing afterwards keeps it down for that
        // frame only.
        control.Set(true);
        Engine.Frame();
        control.Set(false);
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        // Without a parent the object is a root; the position is set after parenting, with z left
        // at 0.
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Makes a child object of the given name and returns the new component, so callers can set its
    /// fields in one expression.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component => Obj(name, parent).AddComponent<T>();

    static GameObject Prefab(string path, bool hidden, string tag = "Untagged")
    {
        // The object's name is the path's last part, "EnemyPrefab/Enemy_1" giving "Enemy_1"; a
        // path without a slash keeps its whole text because LastIndexOf gives -1 and the substring
        // starts at 0.
        var go = Obj(path.Substring(path.LastIndexOf('/') + 1), tag: tag);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "blank" };
        // A hidden template stays inactive, so its scripts get no Awake and the show command skips
        // it; Resources keeps it under the full path, not the short name.
        go.SetActive(!hidden);
        Resources.Add(path, go);
        return go;
    }

    static Animator Enemy<TScript, TBody, TProbe>(string name) where TScript : MonoBehaviour where TBody : Collider2D where TProbe : Collider2D
    {
        // Builds an inactive template tagged Enemy: a Rigidbody2D, a body collider of TBody, a
        // trigger child named Probe of TProbe, then the TScript script, and returns the Animator
        // so the caller can attach clip events to it.
        var enemy = Prefab("EnemyPrefab/" + name, true, "Enemy");
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<TBody>();
        Obj("Probe", enemy).AddComponent<TProbe>().isTrigger = true;
        enemy.AddComponent<TScript>();
        return enemy.AddComponent<Animator>();
    }

    static void Prefabs()
    {
        for (int face = 1; face <= 6; face++)
        {
            // Dice_1 to Dice_6 stay visible, each a trigger circle of radius 0.25 with its own
            // Rigidbody2D.
            var die = Prefab("DicePrefab/Dice_" + face, false, "Dice");
            die.AddComponent<Rigidbody2D>();
            var collider = die.AddComponent<CircleCollider2D>();
            collider.radius = 0.25f;
            collider.isTrigger = true;
        }
        // G differs from the dice by being hidden, tagged G, without a Rigidbody2D and with a
        // circle that is not a trigger.
        Prefab("DicePrefab/G", true, "G").AddComponent<CircleCollider2D>().radius = 0.25f;

        var enemy = Enemy<Enemy_1, BoxCollider2D, BoxCollider2D>("Enemy_1");
        // Each event names a clip and the script method it calls; Enemy_1's attack event carries
        // 0.48, and Enemy_5 below gets two events on the same IsAttack clip, at 1.0 and 2.0.
        enemy.AddEvent("IsAttack", "AnimationEventAttack", 0.48f);
        enemy.AddEvent("Death", "AnimationEventDeath");
        enemy = Enemy<Enemy_2, BoxCollider2D, CircleCollider2D>("Enemy_2");
        enemy.AddEvent("IsAttack", "AnimationEventAttack");
        enemy.AddEvent("Death", "AnimationEventDeath");
        enemy = Enemy<Enemy_3, BoxCollider2D, CapsuleCollider2D>("Enemy_3");
        enemy.AddEvent("IsAttack", "AnimationEventAttack");
        enemy.AddEvent("Death", "AnimationEventDeath");
        enemy = Enemy<Enemy_5, BoxCollider2D, BoxCollider2D>("Enemy_5");
        enemy.AddEvent("IsAttack", "AnimationEventAttackOne", 1.0f);
        enemy.AddEvent("IsAttack", "AnimationEventAttackTwo", 2.0f);
        enemy.AddEvent("Death", "AnimationEventDeath");
        // Enemy_6 gets only a Death event, and Entourage below gets none.
        Enemy<Enemy_6, CapsuleCollider2D, CapsuleCollider2D>("Enemy_6").AddEvent("Death", "AnimationEventDeath");
        enemy = Enemy<Enemy_7, CapsuleCollider2D, CapsuleCollider2D>("Enemy_7");
        enemy.AddEvent("IsAttack_1", "AnimationEventNormalAttack");
        // IsAttack_2 carries two events placed through the before and after arguments naming
        // Death, while this enemy's death event sits on Death2.
        enemy.AddEvent("IsAttack_2", "AnimationEventBulletAttack", before: "Death");
        enemy.AddEvent("IsAttack_2", "AnimationEventImpactCheck", after: "Death");
        enemy.AddEvent("Death2", "AnimationEventDeath");
        Enemy<Enemy_Entourage, CircleCollider2D, CircleCollider2D>("Entourage");

        foreach (var path in new[] { "BulletPrefab/002Bullet", "BulletPrefab/005Bullet", "BulletPrefab/007Bullet" })
            Prefab(path, true).AddComponent<Rigidbody2D>();
        // The 007 bullet's template is fetched back through Resources to add the Animator that the
        // other two bullets lack.
        Resources.Load<GameObject>("BulletPrefab/007Bullet").AddComponent<Animator>();
        foreach (var path in new[] { "BulletPrefab/WarningArea", "EnemyPrefab/Attack006", "Enemyprefab/GenerateSign" })
            Prefab(path, true);
        foreach (var path in new[] { "EnemyPrefab/NormalAttackSpecialEffect", "EnemyPrefab/SpecialAttackSpecialEffect" })
            Prefab(path, true).AddComponent<Animator>();

        // Unlike the hidden templates, the start menu is left visible, holding the Back and Load
        // buttons.
        var menu = Prefab("UIPrefab/StartMenu", false);
        Add<Button>("Back", menu);
        Add<Button>("Load", menu);

        // Clips are registered under AudioClips/ with their bare names, which is also what the
        // show command prints for each sound.
        foreach (var clip in new[] { "Shooting", "Click", "UsingSkill(G)", "NoBullets", "StartMusic", "MainMusic" })
            Resources.Add("AudioClips/" + clip, new AudioClip { name = clip });
    }

    static void StartScene()
    {
        // Objects may be created in any order here because Engine.Load sends Awake only after the
        // whole builder returns, so scripts that look objects up by name find them all;
        // SoundSlider starts at 1.
        var canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("AudioClips/StartMusic");
        canvas.AddComponent<UIStartScene>();
        foreach (var name in new[] { "StartButton", "InstructionButton", "QuitButton" }) Add<Button>(name, canvas);
        Add<Slider>("SoundSlider", canvas).value = 1;
        var instructions = Obj("InstructionBg", canvas);
        instructions.AddComponent<CanvasGroup>();
        Add<Button>("EnterButton", instructions);
        Add<Button>("BackButton", instructions);
        Obj("UIRoot").AddComponent<UIManager.UIRoot>();
    }

    static void MainScene()
    {
        // The camera sits at (0, -1.5), the middle of the walled box: the top wall's inner edge is
        // at 5.5 - 0.5 = 5, the bottom's at -8.5 + 0.5 = -8, and (5 + -8) / 2 = -1.5.
        Obj("Main Camera", null, 0, -1.5f, "MainCamera").AddComponent<Camera>();
        var player = Obj("Player", tag: "Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CapsuleCollider2D>().size = new Vector2(1.2f, 1.2f);
        player.AddComponent<Animator>();
        Obj("Body", player);
        Obj("Weapon", player);
        player.AddComponent<PlayerManager.PlayerManager>();

        var manager = Obj("BackGroundManager");
        manager.AddComponent<AudioSource>();
        manager.AddComponent<BackGroundManager.BackGroundManager>();
        // The four walls close a 30 by 13 space from x -15 to 15 and y -8 to 5; the 32 wide walls
        // reach x ±16 and cover the corners of the 14 high side walls, which span y -8.5 to 5.5.
        Obj("Wall", null, 0, 5.5f, "Wall").AddComponent<BoxCollider2D>().size = new Vector2(32, 1);
        Obj("Wall", null, 0, -8.5f, "Wall").AddComponent<BoxCollider2D>().size = new Vector2(32, 1);
        Obj("Wall", null, -15.5f, -1.5f, "Wall").AddComponent<BoxCollider2D>().size = new Vector2(1, 14);
        Obj("Wall", null, 15.5f, -1.5f, "Wall").AddComponent<BoxCollider2D>().size = new Vector2(1, 14);
        Obj("Wave").AddComponent<Wave>();
        Obj("EnemyManager").AddComponent<EnemyManager.EnemyManager>();
        // The floor lies below the bottom wall; badObject starts between them, its 0.5 box
        // spanning y -10.05 to -9.55, under the bottom wall's lower edge at -9 and above the
        // floor's top edge at -10.5, moving down at 1 unit per second.
        Obj("floor", null, 0, -11, "floor").AddComponent<BoxCollider2D>().size = new Vector2(32, 1);
        var falling = Obj("badObject", null, 0, -9.8f);
        falling.AddComponent<Rigidbody2D>().velocity = Vector2.down;
        falling.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        falling.AddComponent<badObject>();

        var canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("AudioClips/MainMusic");
        // UIMainScene gets its widgets through fields set here rather than by lookup; the settings
        // and game-over controls sit under settingBg and gameOverBg.
        var ui = canvas.AddComponent<UIMainScene>();
        ui.hpSlider = Add<Slider>("hpSlider", canvas);
        ui.hpText = Add<Text>("hpText", canvas);
        ui.bulletSlider = Add<Slider>("bulletSlider", canvas);
        ui.bulletAmount = Add<Text>("bulletAmount", canvas);
        ui.skillAmount = Add<Text>("skillAmount", canvas);
        ui.scoreText = Add<Text>("scoreText", canvas);
        ui.nextBullet = Add<Image>("nextBullet", canvas);
        ui.settingBtn = Add<Button>("settingBtn", canvas);
        ui.settingBg = Obj("settingBg", canvas);
        ui.resumeBtn = Add<Button>("resumeBtn", ui.settingBg);
        ui.exitBtn = Add<Button>("exitBtn", ui.settingBg);
        ui.continueBtn = Add<Button>("continueBtn", ui.settingBg);
        ui.soundSlider = Add<Slider>("soundSlider", ui.settingBg);
        ui.soundSlider.value = 1;
        ui.gameOverBg = Obj("gameOverBg", canvas);
        ui.gameOver = Obj("gameOver", ui.gameOverBg);
        ui.youWin = Obj("youWin", ui.gameOverBg);
        ui.newGameBtn = Add<Button>("newGameBtn", ui.gameOverBg);
        ui.exitButton = Add<Button>("exitButton", ui.gameOverBg);
        ui.bulletImgs = new System.Collections.Generic.List<Sprite>();
        // Six sprites named Dice_1 to Dice_6 go in face order, so face n sits at index n - 1.
        for (int face = 1; face <= 6; face++) ui.bulletImgs.Add(new Sprite { name = "Dice_" + face });
    }
}
