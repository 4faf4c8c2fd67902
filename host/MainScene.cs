/*
 * Builds the game's whole scene in code, so every script finds the objects, components and field
 * values it expects without an editor-made scene. Build makes an inactive Assets holder for
 * template objects and an inactive Scene root. Under the root it adds the camera, audio, level
 * backgrounds, the canvas with its panels, the playfield, the controllers, the services and a
 * debug console, setting each field by hand. Small helpers each create one kind of object. The
 * root is activated only after every reference is set, so components wake with their fields
 * already filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds what Unity would load as the main scene: every object and component the scripts use, their fields
/// set as the inspector sets them, buttons pointed at the methods they call, blank sprites and silent clips.
/// It is built under an inactive root and then activated, as at a scene load. Prefab assets sit under an
/// inactive holder outside the scene.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Platforms, the platform line and the tutorial hand are placed from PlatformY. LogoBallY is
    /// -3 + 4.9 = 1.9, the height shared by the spawner, the ball prefab and the logo ball marker.
    /// </summary>
    public const float PlatformY = -3, LogoBallY = PlatformY + 4.9f;
    /// <summary>
    /// BallCount sizes the ball sprites, the bounce clips, the shop prices and trail colours, and
    /// the per-ball flag arrays on Ball. PaidBall is both the index of the paid slot's sprite and
    /// the first index priced at 1000.
    /// </summary>
    public const int BallCount = 62, PaidBall = 60;
    /// <summary>
    /// Joined into the Resources paths registered near the end of Build, for example
    /// "Levels/Winter/ballWinter".
    /// </summary>
    public const string Theme = "Winter";

    public static GameObject Build()
    {
        // The holder is not under the scene root and stays inactive, so the floating diamond and
        // the theme objects under it never run as part of the scene.
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        var root = new GameObject("Scene");
        // The root stays inactive while fields are set, so no component wakes against half-wired
        // references.
        root.SetActive(false);
        Transform scene = root.transform;

        // The MainCamera tag is what lets Camera.main find this camera. The z of -10 puts it in
        // front of the 2D content at z 0.
        GameObject camera = Make("Main Camera", scene, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject audio = Make("Audio", scene);
        var mixer = new AudioMixer { name = "Mixer" };
        var audioController = audio.AddComponent<AudioController>();
        audioController.mixer = mixer;
        // Both snapshots are built in code and tied to the same mixer that the controller holds.
        audioController.snapshotDefault = new AudioMixerSnapshot { name = "Default", audioMixer = mixer };
        audioController.snapshotMusicFaded = new AudioMixerSnapshot { name = "Music Faded", audioMixer = mixer };
        // There are 4 named clips plus bounce_0 to bounce_61, which makes 66 clips. Each is a
        // half-second silent clip from Silent.
        audioController.audioClips = new[] { "button_click", "dead", "diamond", "doliczenie_diamentow" }
            .Concat(Enumerable.Range(0, BallCount).Select(i => "bounce_" + i)).Select(Silent).ToArray();
        // A fixed pool of eight AudioSources, each on its own child of Audio.
        audioController.sourcePool = Enumerable.Range(0, 8).Select(i => Make("Source " + i, audio.transform).AddComponent<AudioSource>()).ToArray();
        var sounds = audio.AddComponent<SoundController>();
        // SoundController gets the same clip objects as the AudioController list, found by name,
        // so both refer to one clip. ballPop is a separate clip that is not in that list.
        sounds.bounce = audioController.audioClips.First(c => c.name == "bounce_0");
        sounds.gameOver = audioController.audioClips.First(c => c.name == "dead");
        sounds.ballPop = Silent("ball_pop");

        var levels = new List<GameObject>();
        // Two levels, each with four hex colours that become its colour list.
        foreach (var (name, palette) in new[] { ("Day", new[] { "6ec6ff", "9ccc65", "ffd54f", "ba68c8" }), ("Night", new[] { "303f9f", "00897b", "5d4037", "455a64" }) })
        {
            var level = Make("Level " + name, scene).AddComponent<Level>();
            // HexToColor turns each six-digit string into an opaque Color.
            level.colors = palette.Select(hex => hex.HexToColor()).ToList();
            level.background = Make("Background", level.transform).AddComponent<Image>();
            // The trail colour is the palette's second entry, and the trail material takes the
            // third.
            level.trailColor = level.colors[1];
            level.trailMaterial = new Material { name = "Trail " + name, color = level.colors[2] };
            levels.Add(level.gameObject);
        }

        // One 0.5 × 0.5 unit sprite per ball index. The shop, the ball prefab, the theme ball, the
        // paid slot and the Santa sprite all draw from this one list.
        List<Sprite> balls = Enumerable.Range(0, BallCount).Select(i => Blank("ball_" + i, 0.5f, 0.5f)).ToList();

        // The canvas: the panels GUIs switches, then what sits over them.
        GameObject canvas = Make("GUIs", scene, typeof(RectTransform));
        canvas.AddComponent<GUIs>().guis = new List<GUIplansza>();

        // Panel makes each panel inactive with a CanvasGroup, so all of them start hidden.
        var game = Panel<GUI_Game>(canvas, "Game");
        game.scoreText = Label("Score", game.transform, "0");
        game.timer = Label("Timer", game.transform, "");
        game.levels = levels;
        // The game starts on the first level, the Day palette.
        game.currentLevel = levels[0];

        var main = Panel<GUI_Main>(canvas, "Main");
        // Each MakeButton call registers the panel method as the button's persistent click
        // listener.
        main.play = MakeButton("Play", main.transform, main.Play).gameObject;
        Button shop = MakeButton("Shop", main.transform, main.GoToShop);
        main.shopBlink = shop.gameObject.AddComponent<BlinkingButton>();
        main.shopBlink.blinkColor = Color.yellow;
        main.replayKitButton = MakeButton("Replay Kit", main.transform, main.ButtonReplayKit).gameObject;
        Button noAds = MakeButton("No Ads", main.transform, main.NoAds);
        // The price label is a child of the No Ads button and carries GetIAPBallPrice.
        Label("No Ads Price", noAds.transform, "").gameObject.AddComponent<GetIAPBallPrice>();
        // The list holds ten buttons, including the Shop and No Ads buttons made above.
        main.buttons = new List<Button> { shop, MakeButton("Settings", main.transform, main.GoToSettings),
            MakeButton("Leaderboards", main.transform, main.Leaderboards), MakeButton("Achievements", main.transform, main.Trophy),
            MakeButton("Rate", main.transform, main.Rate), noAds,
            MakeButton("More Games", main.transform, main.MoreGames), MakeButton("Share", main.transform, main.ShareIOS),
            MakeButton("+1000", main.transform, main.AddDiamonds), MakeButton("Reset", main.transform, main.DebugReset) };

        var gameOver = Panel<GUI_GameOver>(canvas, "Game Over");
        gameOver.background = gameOver.gameObject.AddComponent<Image>();
        gameOver.score = Label("Score", gameOver.transform, "0");
        gameOver.highscore = Label("Best", gameOver.transform, "0");
        gameOver.highscoreSubtext = Label("Best Label", gameOver.transform, "BEST");
        gameOver.newBest = Label("New Best", gameOver.transform, "NEW BEST!");
        // The bonus text sits under its own Bonus object rather than directly on the panel.
        gameOver.bonusDiamondsText = Label("Bonus Text", Make("Bonus", gameOver.transform).transform, "");
        gameOver.buttonsGO = Make("Buttons", gameOver.transform);
        // RadialLayout sits on the Buttons object that parents the five buttons below.
        gameOver.radialLayout = gameOver.buttonsGO.AddComponent<RadialLayout>();
        gameOver.buttonNoAds = MakeButton("No Ads", gameOver.buttonsGO.transform, gameOver.NoAds);
        gameOver.buttonShareIOS = MakeButton("Share", gameOver.buttonsGO.transform, gameOver.ShareIOS);
        gameOver.buttonRate = MakeButton("Rate", gameOver.buttonsGO.transform, gameOver.Rate);
        gameOver.buttonAchievements = MakeButton("Achievements", gameOver.buttonsGO.transform, gameOver.Trophy);
        // This Settings button is held by no field and is reached only through its click.
        MakeButton("Settings", gameOver.buttonsGO.transform, gameOver.GoToSettings);
        gameOver.replayKitShare = MakeButton("Replay Kit Share", gameOver.transform, gameOver.ButtonReplayKitShare).gameObject;

        // The Animator is added by Make first, so GetComponent finds it on the next lines.
        var middle = Make("Middle Button", gameOver.transform, typeof(Animator)).AddComponent<MiddleButtonController>();
        gameOver.middleButtonController = middle;
        middle.middleButtonAnimator = middle.GetComponent<Animator>();
        middle.videoForCoins = MakeButton("Video", middle.transform, middle.ButtonVideo).gameObject;
        middle.videoIcon1 = Make("Video Icon", middle.videoForCoins.transform).AddComponent<Image>();
        middle.bonusVideoForCoins = MakeButton("Bonus Video", middle.transform, middle.ButtonBonusVideo).gameObject;
        middle.videoIcon2 = Make("Video Icon", middle.bonusVideoForCoins.transform).AddComponent<Image>();
        middle.likeForCoins = MakeButton("Like", middle.transform, middle.ButtonLike).gameObject;
        middle.giftForCoins = MakeButton("Gift", middle.transform, middle.ButtonGift).gameObject;
        middle.giftTimer = Make("Gift Timer", middle.transform);
        middle.giftTimerText = Label("Gift Time", middle.giftTimer.transform, "");
        Label("Colon", middle.giftTimer.transform, ":").gameObject.AddComponent<BlinkColon>();
        middle.gemReward = Make("Gem Reward", middle.transform);
        middle.gemRewardText = Label("Reward", middle.gemReward.transform, "");
        // The gem reward starts hidden.
        middle.gemReward.SetActive(false);
        middle.videoSprite = Blank("video_icon", 1, 1);
        middle.gameSprite = Blank("game_icon", 1, 1);

        var shopPanel = Panel<GUI_Shop>(canvas, "Shop");
        // Balls, trail colours and prices all have BallCount entries, one per ball index. Prices
        // run 100 × (1 + i / 10) with integer division, so indices 1–9 cost 100, 10–19 cost 200,
        // and 50–59 cost 600.
        shopPanel.balls = balls;
        // Integer remainders are divided into 0–1 channels. Ball 7 gets (7 % 3 / 2, 7 % 5 / 4, 7 %
        // 7 / 6), which is (0.5, 0.5, 0).
        shopPanel.trailColors = Enumerable.Range(0, BallCount).Select(i => new Color(i % 3 / 2f, i % 5 / 4f, i % 7 / 6f)).ToList();
        // Ball 0 is free; the paid ball and the Christmas ball carry 1000, the price the shop's blink leaves out.
        shopPanel.prices = Enumerable.Range(0, BallCount).Select(i => i == 0 ? 0 : i >= PaidBall ? 1000 : 100 * (1 + i / 10)).ToArray();
        // The Scroll object carries both ScrollRect and ScrollRectEnsureVisible.
        var scroll = Make("Scroll", shopPanel.transform, typeof(ScrollRect), typeof(ScrollRectEnsureVisible)).GetComponent<ScrollRect>();
        shopPanel.scroll = scroll;
        // These casts hold because Make gives a RectTransform to any child of a RectTransform, and
        // everything under the canvas is one.
        scroll.content = (RectTransform)Make("Content", scroll.transform).transform;
        shopPanel.scrollTarget = (RectTransform)Make("Scroll Target", shopPanel.transform).transform;
        shopPanel.diamondAnimator = shopPanel.gameObject.AddComponent<Animator>();
        MakeButton("Close", shopPanel.transform, shopPanel.CloseShop);
        shopPanel.iapBallPopup = Make("IAP Ball Popup", shopPanel.transform);
        MakeButton("Buy", shopPanel.iapBallPopup.transform, shopPanel.PurchaseIAPBall);
        MakeButton("Close", shopPanel.iapBallPopup.transform, shopPanel.HideIAPBallPopup);
        // The loading object starts hidden inside the popup and is handed to the paid slot's
        // ParticleBlinkBlink below.
        GameObject loadingIAP = Make("Loading", shopPanel.iapBallPopup.transform);
        loadingIAP.SetActive(false);
        shopPanel.iapBallPopup.SetActive(false);
        // slotWzor is an ordinary slot object placed inside the scroll content.
        shopPanel.slotWzor = MakeSlot("Slot", scroll.content).gameObject;
        // The paid slot shows sprite 60, opens the IAP popup and carries the particles.
        // currentSlot starts on it.
        Slot paidSlot = MakeSlot("Paid Ball Slot", scroll.content);
        paidSlot.isIAPBall = true;
        paidSlot.image.sprite = balls[PaidBall];
        paidSlot.iapBallPopup = shopPanel.iapBallPopup;
        paidSlot.ballParticles = Make("Particles", paidSlot.transform, typeof(ParticleSystem), typeof(ParticleBlinkBlink));
        paidSlot.ballParticles.GetComponent<ParticleBlinkBlink>().loadingIAP = loadingIAP;
        shopPanel.currentSlot = paidSlot;

        var settings = Panel<GUI_Settings>(canvas, "Settings");
        settings.audioOn = Blank("audio_on", 1, 1);
        settings.audioOff = Blank("audio_off", 1, 1);
        // audioImage is the Image that MakeButton put on the Sound button.
        settings.audioImage = MakeButton("Sound", settings.transform, settings.AudioToggle).GetComponent<Image>();
        settings.googleButtons = Make("Google", settings.transform);
        Button logIn = MakeButton("Log In", settings.googleButtons.transform, settings.ButtonLogIn);
        settings.loginText = Label("Log In Text", logIn.transform, "LOG IN");
        // Each of the three buttons gets a PlatformDependantIcon with a sprite named after the
        // button, for example "icon_google_Log In".
        foreach (Button b in new[] { logIn, MakeButton("Leaderboards", settings.googleButtons.transform, settings.ButtonLeaderboards),
            MakeButton("Achievements", settings.googleButtons.transform, settings.ButtonAchievements) })
            b.gameObject.AddComponent<PlatformDependantIcon>().iconGoogle = Blank("icon_google_" + b.name, 1, 1);
        // Cloud and Restore each keep their button and a sibling text label as separate GameObject
        // fields.
        settings.cloud = MakeButton("Cloud", settings.transform, settings.ButtonCloudLoad).gameObject;
        settings.cloudTxt = Label("Cloud Text", settings.transform, "CLOUD").gameObject;
        settings.restore = MakeButton("Restore", settings.transform, settings.Restore).gameObject;
        settings.restoreTxt = Label("Restore Text", settings.transform, "RESTORE").gameObject;
        MakeButton("Close", settings.transform, settings.CloseSettings);

        var tutorial = Panel<GUI_Tutorial>(canvas, "Tutorial");
        // The hand is placed in world space at y = -3 - 0.8 = -3.8, just under the platform.
        tutorial.hand = Make("Hand", tutorial.transform, typeof(SpriteRenderer));
        tutorial.hand.GetComponent<SpriteRenderer>().sprite = Blank("hand", 0.6f, 0.6f);
        tutorial.hand.transform.position = new Vector3(0, PlatformY - 0.8f);
        tutorial.debugStop = Make("Debug Stop", tutorial.transform).AddComponent<SpriteRenderer>();

        var rate = Panel<GUIplansza>(canvas, "Rate");
        MakeButton("Rate", rate.transform, rate.Rate);
        MakeButton("Close", rate.transform, rate.Close);

        // The diamond strip sits directly on the canvas rather than in a panel, so it is active
        // from the start.
        var diamonds = Make("Diamonds", canvas.transform, typeof(CanvasGroup)).AddComponent<GUI_Diamonds>();
        diamonds.stripTransform = (RectTransform)Make("Strip", diamonds.transform).transform;
        diamonds.diamondsText = Label("Diamonds", diamonds.stripTransform, "0");
        GameObject diamondIcon = Make("Diamond Icon", diamonds.stripTransform, typeof(Image));
        // The shop and the strip share one Text for the diamond count.
        shopPanel.diamondsText = diamonds.diamondsText;

        // The floating diamond is kept under the inactive Assets holder and handed to
        // ScoreToDiamonds as its template.
        var floatingDiamond = Make("Floating Diamond", assets.transform, typeof(Image), typeof(FloatingDiamond));
        // ScoreToDiamonds is wired to the game over score label, the diamond icon's transform and
        // the shared diamond count text.
        var scoreToDiamonds = gameOver.gameObject.AddComponent<ScoreToDiamonds>();
        scoreToDiamonds.floatingDiamond = floatingDiamond;
        scoreToDiamonds.scoreText = gameOver.score;
        scoreToDiamonds.diamondsIcon = diamondIcon.transform;
        scoreToDiamonds.diamondsText = diamonds.diamondsText;

        var pause = Make("Pause", canvas.transform).AddComponent<CanvasGroup>();
        var popup = Make("New Update Popup", canvas.transform).AddComponent<NewBallsPopup>();
        popup.popupImage = popup.gameObject.AddComponent<Image>();
        MakeButton("Close", popup.transform, popup.ButtonClose);
        MakeButton("Shop", popup.transform, popup.ButtonShop);
        // The popup starts hidden. Its sprite is registered under "dj_update_popup" so a Resources
        // lookup by that name finds it.
        popup.gameObject.SetActive(false);
        Resources.Register("dj_update_popup", Blank("dj_update_popup", 4, 6));

        // The controller must exist before the game over Play button, because the button's
        // listener targets controller.GoToMainMenu.
        var controller = Make("GameController", scene).AddComponent<GameController>();
        gameOver.playButton = MakeButton("Play", gameOver.transform, controller.GoToMainMenu).gameObject;

        // The playfield: platforms, balls, the floor and the death burst.
        var platforms = Make("Platforms", scene).AddComponent<PlatformController>();
        // Only platformA is set on the PlatformController.
        platforms.platformA = MakePlatform("Platform", platforms.transform, controller);
        // The line is 5.6 units wide and 0.02 tall, at the same height as the platform.
        GameObject platformLine = Make("Platform Line", scene, typeof(SpriteRenderer));
        platformLine.GetComponent<SpriteRenderer>().sprite = Blank("platform_line", 5.6f, 0.02f);
        platformLine.transform.position = new Vector3(0, PlatformY);

        var burst = Make("Death Burst", scene, typeof(ParticleSystem)).AddComponent<ParticlesPhysics>();
        // wzor is a hidden particle template with Rigidbody2D and SpriteRenderer, held under the
        // burst object.
        burst.wzor = Make("Particle", burst.transform, typeof(Rigidbody2D), typeof(SpriteRenderer));
        burst.wzor.GetComponent<SpriteRenderer>().sprite = Blank("particle", 0.08f, 0.08f);
        burst.wzor.SetActive(false);
        burst.ile = 20;
        burst.force = 150;
        burst.time = 1;
        burst.radius = 0.3f;
        // The burst starts inactive. The spawner holds both its ParticleSystem and its
        // ParticlesPhysics.
        burst.gameObject.SetActive(false);

        var spawner = Make("Ball Spawner", scene).AddComponent<BallSpawner>();
        // The spawner sits at x 0.6, while the ball prefab and the logo marker sit at x 0. All
        // three are at y 1.9.
        spawner.transform.position = new Vector3(0.6f, LogoBallY);
        // The ball prefab lives in the scene under Balls and uses sprite 0.
        spawner.ballPrefab = MakeBall("Ball", Make("Balls", scene).transform, balls[0]);
        spawner.ballPrefab.transform.position = new Vector3(0, LogoBallY);
        spawner.fxDamage = burst.GetComponent<ParticleSystem>();
        spawner.particlesPhysics = burst;
        spawner.vSpeedBounce = 12;
        spawner.totalBalls = 6;
        spawner.prewarm = 0.6f;
        spawner.logoBallTransform = Make("Logo Ball Position", scene).transform;
        spawner.logoBallTransform.position = new Vector3(0, LogoBallY);

        // The box spans y -5.5 to -5.0 across 20 units, 2 units below the platform line. It is
        // tagged "gameover".
        GameObject floor = Make("Floor", scene, typeof(BoxCollider2D));
        floor.tag = "gameover";
        floor.transform.position = new Vector3(0, -5.25f);
        floor.GetComponent<BoxCollider2D>().size = new Vector2(20, 0.5f);
        Make("World", scene, typeof(World));

        controller.platformController = platforms;
        controller.ballSpawner = spawner;
        controller.guiGame = game;
        controller.guiTutorial = tutorial;
        controller.guiShop = shopPanel;
        controller.guiMain = main;
        controller.pause = pause;
        controller.platformLine = platformLine;
        controller.newUpdatePopup = popup.gameObject;
        // The Santa sprite is the last ball, index 61, one of the two priced at 1000.
        controller.santaBallSprite = balls[61];

        // Services.
        var ads = Make("Ads", scene, typeof(AdsHeyzap), typeof(AdsMNectar), typeof(AdsTapdaqOnBootup)).AddComponent<AdsController>();
        ads.mbc = middle;
        Make("Social", scene, typeof(SocialController));
        Make("Gift", scene, typeof(GiftController));
        // Three notification texts are given to NotificationsController.
        Make("Notifications", scene).AddComponent<NotificationsController>().notificationTexts =
            new[] { "Your gift is waiting!", "The balls miss you.", "Come back and beat your best!" };
        Make("Share", scene, typeof(ShareController));
        Make("Billing", scene, typeof(UnibillIntegration));
        Make("Replay Kit", scene, typeof(ReplayKitController));
        var theme = Make("Theme", scene).AddComponent<ThemeController>();
        theme.platformController = platforms;
        theme.ballSpawner = spawner;
        // The theme's world, ball and platform are made under the inactive Assets holder and
        // registered under "Levels/Winter/" plus their own names. The theme ball uses sprite 1,
        // and the theme platform points at the same GameController.
        foreach (GameObject asset in new[] { Make("world" + Theme, assets.transform, typeof(World)),
            MakeBall("ball" + Theme, assets.transform, balls[1]), MakePlatform("platform" + Theme, assets.transform, controller) })
            Resources.Register("Levels/" + Theme + "/" + asset.name, asset);

        // The debug console: the log with FPS, dragged by touch through ACHmultiTouch.
        var console = Make("Debug Console", scene, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(TouchMover), typeof(fpsCounter)).AddComponent<LogACH>();
        // The sprite and the collider are both 3 × 0.8, so the touch area matches what is drawn.
        // The console sits at y 4.4.
        console.GetComponent<SpriteRenderer>().sprite = Blank("console", 3, 0.8f);
        console.transform.position = new Vector3(0, 4.4f);
        console.GetComponent<BoxCollider2D>().size = new Vector2(3, 0.8f);
        // fps_counter is the fpsCounter that Make put on the same object.
        console.fps_counter = console.GetComponent<fpsCounter>();
        console.fpsLabel = Label("Frame Rate", console.transform, "");
        console.log = Make("Log", console.transform);
        console.logLabel = Label("Log Text", console.log.transform, "");
        console.logBarLabel = Label("Log Bar", console.log.transform, "LOG");
        console.logScrollView = console.log.AddComponent<ScrollRect>();
        MakeButton("Switch", console.transform, console.Switch);
        // ACHmultiTouch lists only the console as a receiver. It has 2D colliders enabled and a
        // limit of five touches.
        var touch = Make("Touch", scene).AddComponent<ACHmultiTouch>();
        touch.receivers = new List<GameObject> { console.gameObject };
        touch.colliders2D = true;
        touch.maxTouches = 5;

        // Activating the root wakes every component under it at once, as a scene load does.
        root.SetActive(true);
        // Only the scene root is returned. The Assets holder stays alive on its own, outside it.
        return root;
    }

    /// <summary>
    /// A RectTransform is used when the parent has one or when one is asked for. So anything under
    /// the canvas is UI, while "Main Camera" under the plain Scene transform is not. SetParent with
    /// false keeps the new object's local values at their defaults. Positions set afterwards are
    /// therefore world positions. RectTransform is filtered from the AddComponent loop because it
    /// is already the object's transform.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        bool ui = parent is RectTransform || components.Contains(typeof(RectTransform));
        var go = new GameObject(name, ui ? new[] { typeof(RectTransform) } : new Type[0]);
        go.transform.SetParent(parent, false);
        foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// T must be a GUIplansza. It is added after the CanvasGroup, and the panel is deactivated
    /// before it is returned.
    /// </summary>
    static T Panel<T>(GameObject canvas, string name) where T : GUIplansza
    {
        GameObject panel = Make(name, canvas.transform, typeof(CanvasGroup), typeof(T));
        panel.SetActive(false);
        return panel.GetComponent<T>();
    }

    /// <summary>
    /// The label's object is UI only if the parent is, as decided by Make.
    /// </summary>
    static Text Label(string name, Transform parent, string text)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A button whose click calls the method, as an inspector event does, and plays the click sound.</summary>
    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        // The Image is added before the Button, so the button has a graphic, and the Sound
        // button's Image can be fetched later.
        var button = Make(name, parent, typeof(Image)).AddComponent<Button>();
        // The listener is stored as a persistent one, as an inspector event is. Invoking onClick
        // therefore calls the given method.
        UnityEventTools.AddPersistentListener(button.onClick, onClick);
        button.gameObject.AddComponent<ButtonClickSound>();
        return button;
    }

    static Slot MakeSlot(string name, Transform parent)
    {
        // Slots are built like MakeButton, but the click target is slot.Select and the ball image
        // is a child object. The stroke starts hidden.
        var slot = Make(name, parent, typeof(Image)).AddComponent<Slot>();
        Button button = slot.gameObject.AddComponent<Button>();
        UnityEventTools.AddPersistentListener(button.onClick, slot.Select);
        slot.gameObject.AddComponent<ButtonClickSound>();
        slot.image = Make("Ball", slot.transform).AddComponent<Image>();
        slot.ball = slot.image.gameObject;
        slot.priceGO = Make("Price", slot.transform);
        slot.priceText = Label("Price", slot.priceGO.transform, "");
        slot.stroke = Make("Stroke", slot.transform, typeof(Image));
        slot.stroke.SetActive(false);
        return slot;
    }

    static GameObject MakePlatform(string name, Transform parent, GameController controller)
    {
        // Platforms carry the "platform" tag and a trigger collider sized 1.2 × 0.25 like their
        // sprite. Each is placed at PlatformY and given the GameController.
        GameObject platform = Make(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D));
        platform.tag = "platform";
        platform.transform.position = new Vector3(0, PlatformY);
        platform.GetComponent<SpriteRenderer>().sprite = Blank("platform", 1.2f, 0.25f);
        var collider = platform.GetComponent<BoxCollider2D>();
        collider.isTrigger = true;
        collider.size = new Vector2(1.2f, 0.25f);
        platform.AddComponent<Platform>().gameController = controller;
        return platform;
    }

    static GameObject MakeBall(string name, Transform parent, Sprite sprite)
    {
        // Make adds the physics, sprite and trail components in one call. The Ball fields below
        // are read back from them.
        GameObject go = Make(name, parent, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(TrailRenderer));
        go.GetComponent<CircleCollider2D>().radius = 0.25f;
        // Mass 3 keeps the opening's fixed pushes within the platforms' reach.
        go.GetComponent<Rigidbody2D>().mass = 3;
        var ball = go.AddComponent<Ball>();
        ball.rigidbody2d = go.GetComponent<Rigidbody2D>();
        ball.spriteRenderer = go.GetComponent<SpriteRenderer>();
        ball.spriteRenderer.sprite = sprite;
        ball.trailRenderer = go.GetComponent<TrailRenderer>();
        ball.trailRenderer.material = new Material { name = "Trail" };
        ball.spriteRendererWnetrze = Make("Inside", go.transform).AddComponent<SpriteRenderer>();
        ball.iapBallParticle = Make("Paid Ball Particles", go.transform).AddComponent<ParticleSystem>();
        // Odd balls spin on a bounce; the last ten bounce with a lowered pitch.
        ball.canRotate = Enumerable.Range(0, BallCount).Select(i => i % 2 == 1).ToArray();
        ball.loweredPitch = Enumerable.Range(0, BallCount).Select(i => i >= 52).ToArray();
        return go;
    }

    static Sprite Blank(string name, float width, float height)
    {
        // The rect is in pixels at 100 pixels per unit, so a 0.5 unit side becomes a 50 pixel
        // side. The pivot is the centre.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// 22050 mono samples at 44100 Hz make a half-second clip. Nothing is written to its data.
    /// </summary>
    static AudioClip Silent(string name) => AudioClip.Create(name, 22050, 1, 44100, false);
}
