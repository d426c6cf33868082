/*
 * Builds in code every object the game's scripts expect, then hands the two scene builders to
 * Player. Register first makes the parentless prefab roots (ring, wing, moving piece, splash and
 * two popups), then registers BuildAds as scene 0 and BuildPlay as scene 1; both read the prefab
 * fields when their scene loads. Children are created in a fixed order because Contacts, Program
 * and the scripts reach them by index, so inserting or reordering a child shifts every index after
 * it. Components are wired by setting their public fields directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes and its prefabs, built in code in the child order the scripts index,
/// with plain placeholder colours, sprites and clips.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Filled by BuildPrefabs during Register, so they are set before either builder runs.
    /// </summary>
    static GameObject ring, wing, movingPiece, splash, scorePopup, comboText;

    public static void Register()
    {
        BuildPrefabs();
        Player.RegisterScene(0, BuildAds);
        Player.RegisterScene(1, BuildPlay);
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            // With false the child keeps its local values, so it starts at its parent's origin.
            g.transform.SetParent(parent.transform, false);
        }
        // Active state is set after parenting. An inactive child is missed by GameObject.Find and
        // fails activeInHierarchy checks in Contacts.
        g.SetActive(active);
        return g;
    }

    static GameObject Label(GameObject parent, string name, string text)
    {
        GameObject g = Child(parent, name);
        g.AddComponent<Text>().text = text;
        g.AddComponent<Outline>();
        return g;
    }

    static GameObject Solid(GameObject parent, string name, string tag)
    {
        GameObject g = Child(parent, name);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<MeshCollider>();
        g.tag = tag;
        return g;
    }

    static void BuildPrefabs()
    {
        // Ring child indices used elsewhere: 0 GapTrigger, 1 Wall, 2 Wings, 3 MovingPieces, 4
        // Pickup, then Effects at 5 and Pole at 6.
        ring = Child(null, "Ring");
        GameObject gap = Child(ring, "GapTrigger");
        gap.AddComponent<BoxCollider>();
        gap.tag = "wingtrigger";
        // Wall and Pickup start inactive, so Contacts and Look ignore them until a script
        // activates them.
        GameObject wall = Child(ring, "Wall", false);
        wall.AddComponent<WallMoving>();
        Solid(wall, "WallLeft", "wall");
        Solid(wall, "WallRight", "wall");
        Child(ring, "Wings");
        Child(ring, "MovingPieces");
        GameObject pickup = Child(ring, "Pickup", false);
        pickup.AddComponent<BoxCollider>();
        pickup.tag = "reve";
        Child(ring, "Effects");
        Child(ring, "Pole").AddComponent<MeshRenderer>();

        wing = Child(null, "Wing");
        wing.AddComponent<WingController>();
        // Wing child 0 is the mesh, whose active state and material colour Contacts.Solid and
        // Program.Ring read. Child 1 is the collider, which Hits returns and which gets its tag
        // here by index.
        GameObject mesh = Child(wing, "Mesh");
        mesh.AddComponent<MeshRenderer>();
        mesh.AddComponent<Rigidbody>().isKinematic = true;
        Child(wing, "Collider").AddComponent<MeshCollider>();
        wing.transform.GetChild(1).gameObject.tag = "wing";

        movingPiece = Child(null, "MovingPiece");
        movingPiece.AddComponent<WingBreakMoving>();
        // The moving piece's child 0 is the collider transform that Contacts.Hits adds for it.
        Solid(movingPiece, "Mesh", "break");

        splash = Child(null, "Splash");
        Child(splash, "Sprite").AddComponent<SpriteRenderer>();

        scorePopup = Popup("ScorePopup");
        comboText = Popup("ComboText");
    }

    static GameObject Popup(string name)
    {
        GameObject g = Child(null, name);
        g.AddComponent<Text>();
        g.AddComponent<ScoreAnimation>();
        g.AddComponent<Animator>();
        return g;
    }

    static void BuildAds()
    {
        GameObject ads = Child(null, "AdsManager");
        // The manager is added disabled, and all three network loaders point at this one instance,
        // so every ad callback lands on the same manager.
        AdsManager manager = ads.AddComponent<AdsManager>();
        manager.enabled = false;
        manager.showBannerAtBottom = true;
        ads.AddComponent<AdmobLoadAds>().adsManager = manager;
        ads.AddComponent<FacebookLoadAds>().adsManager = manager;
        ads.AddComponent<UnityLoadAds>().adsManager = manager;
        Child(null, "Fps").AddComponent<Fps>();
        Child(null, "AppstoreHandler").AddComponent<AppstoreHandler>();
    }

    static Color[] Palette(Color first, Color second)
    {
        return new[] { first, second };
    }

    static void BuildPlay()
    {
        GameObject play = Child(null, "ScenePlay");
        KeyPre key = play.AddComponent<KeyPre>();
        // Every palette here has exactly two entries.
        key.bgColor = Palette(new Color(0.1f, 0.1f, 0.3f), new Color(0.3f, 0.1f, 0.2f));
        key.boxColor = Palette(new Color(0.9f, 0.9f, 0.9f), new Color(0.3f, 0.8f, 0.9f));
        key.boxAlphaColor = Palette(new Color(0.9f, 0.9f, 0.9f, 0.5f), new Color(0.3f, 0.8f, 0.9f, 0.5f));
        key.deathColor = Palette(new Color(1, 0, 0), new Color(0.1f, 0.1f, 0.1f));
        key.ballColor = Palette(new Color(1, 0.8f, 0), new Color(1, 1, 1));
        // balleffect is the same array object as ballColor, so writing an element through either
        // field changes both.
        key.balleffect = key.ballColor;
        key.cylenderColor = Palette(new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.2f, 0.6f));
        key.textColor = Palette(new Color(1, 1, 1), new Color(1, 1, 0.8f));
        key.outlineTextColor = Palette(new Color(0, 0, 0), new Color(0.2f, 0, 0.2f));
        key.ColorTextAni = Palette(new Color(1, 1, 0), new Color(0, 1, 1));
        key.ColorTextComboo = Palette(new Color(1, 0.5f, 0), new Color(1, 0, 1));
        key.defautCombooColor = new Color(1, 0.5f, 0);
        key.textComboo = new[] { "PERFECT", "AWESOME", "GREAT" };
        key.rate_id_android = "com.example.towerball";
        ScenePlayController controller = play.AddComponent<ScenePlayController>();
        play.AddComponent<AudioSource>();

        GameObject environment = Child(play, "Enviroment");
        // Tower must stay the first child of Enviroment, because Contacts and Look find it as
        // child 0 of the ball's parent.
        GameObject tower = Child(environment, "Tower");
        GameObject ball = Child(environment, "Ball");
        // The ball starts at x 0, z -1.5, so Contacts.Angle, atan2(x, z), gives it 180 degrees.
        ball.transform.localPosition = new Vector3(0, 1, -1.5f);
        BallJumping jumping = ball.AddComponent<BallJumping>();
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Animator>();
        Child(ball, "Trail").AddComponent<TrailRenderer>();
        Child(ball, "GameOverLook", false);
        Child(Child(ball, "ComboParticles", false), "Particles").AddComponent<ParticleSystemRenderer>();
        Child(ball, "BallMesh").AddComponent<MeshRenderer>();
        tower.AddComponent<RotateWing>().ballJump = ball;

        GameObject cam = Child(play, "Camera");
        cam.transform.localPosition = new Vector3(0, 3, -5);
        cam.AddComponent<Camera>().fieldOfView = 160;
        cam.AddComponent<CameraController>().player = ball;

        Enviroment enviroment = environment.AddComponent<Enviroment>();
        enviroment.cylinePrefab = ring;
        enviroment.wingPrefab = wing;
        enviroment.mainCam = cam;
        enviroment.ballJump = ball;
        enviroment.controllerWing = tower;
        enviroment.breakPreafab = movingPiece;
        enviroment.effectPrefab = new[] { splash };
        enviroment.AlphaMode = new Material();

        GameObject ui = Child(play, "UI");
        GameObject bg = Child(ui, "Background");
        bg.AddComponent<Image>();
        GameObject score = Label(ui, "Score", "0");
        ScoreManager scoreManager = score.AddComponent<ScoreManager>();
        // Deactivated after ScoreManager is added, so Texts skips the score label and Find misses
        // it until a script shows it.
        score.SetActive(false);
        // All three panels start active. Look lists them by name while they stay active.
        GameObject start = Child(ui, "StartPanel");
        Label(start, "PlayButton", "PLAY");
        GameObject sound = Child(start, "SoundButton");
        sound.AddComponent<Image>();
        GameObject over = Child(ui, "GameOverPanel");
        Label(over, "GameOverTitle", "GAME OVER");
        Label(over, "RestartButton", "RESTART");
        Label(over, "RateButton", "RATE");
        Label(over, "LeaderboardButton", "LEADERBOARD");
        GameObject soundOver = Child(over, "SoundButtonOver");
        soundOver.AddComponent<Image>();
        GameObject best = Label(over, "Best", "BEST");
        GameObject highScore = Label(over, "HighScore", "0");
        // Its four labels take indices 0 to 3, which puts Countdown at child 4, the index Look
        // uses for the countdown fill.
        GameObject chance = Child(ui, "SecondChancePanel");
        Label(chance, "WatchAdButton", "CONTINUE?");
        Label(chance, "ChanceScore", "");
        Label(chance, "ChanceBestLabel", "");
        Label(chance, "ChanceBest", "");
        Child(Child(Child(chance, "Countdown"), "Ring"), "Fill").AddComponent<Image>();
        GameObject combo = Child(ui, "Combo");
        GameObject popups = Child(ui, "Popups");
        GameObject falling = Label(ui, "FallingTime", "");
        // With no parent, LeaderBoard sits outside ScenePlay, where Texts never reaches it.
        Child(null, "LeaderBoard").AddComponent<LeaderBoard>();

        jumping.cam = cam;
        jumping.reveText = falling.GetComponent<Text>();
        jumping.scoreText = scoreManager;

        controller.sprite = new[] { new Sprite { name = "sound_on" }, new Sprite { name = "sound_off" } };
        // Each clip is a mono 44100 Hz buffer of the given length, with no sample data written.
        controller.auClip = new[] { Clip("bounce", 0.2f), Clip("score", 0.3f), Clip("gameover", 1), Clip("pickup", 0.5f), Clip("change", 0.5f) };
        controller.btn_sound = sound;
        controller.btn_sound_over = soundOver;
        controller.uiStartGmame = start;
        controller.scorePrefab = scorePopup;
        controller.combooPrefab = comboText;
        controller.bg = bg;
        controller.ballJump = ball;
        controller.scoreText = score;
        controller.highScore = highScore;
        controller.best = best;
        controller.combooParent = combo;
        controller.scoreAniparent = popups;
        controller.UiGameOver = over;
        controller.seconChanceObj = chance;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Length is in samples, truncated: 0.5 seconds gives 22050.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
