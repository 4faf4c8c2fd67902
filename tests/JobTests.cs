/*
 * Drives each job of the game end to end through a fresh Game per test. The scene is built, then
 * the player clicks, taps, sends keys and waits frames. Each test asserts on the screen text from
 * Show, on the console output that Game captures, on prefs, or on components found in the scene.
 * Every test holds its Game in a using, so the console is restored and the save folder deleted.
 * The assembly attribute in Game.cs runs the tests one at a time because they share static state
 * such as GUIs.instance, Prefs and the redirected console.
 */
using System.Collections;
using System.IO;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, run through the scene as the host builds and drives it.</summary>
public class JobTests
{
    [Fact]
    public void Launch_ShowsTheMenuDiamondsAndLogoBall_AndTheShopBlinksOnceABallIsAffordable()
    {
        using var g = new Game();
        string screen = g.Show();
        Assert.Contains("[Play]", screen);
        Assert.Contains("Diamonds: 0", screen);
        // The logo ball is a numbered clone resting at x 0.00, y 1.90 when the menu first shows.
        Assert.Matches(@"Ball\(Clone\) \d+ at \(0\.00, 1\.90\)", screen);
        // The first-launch popup that Game's constructor closed is gone from the scene.
        Assert.Null(Game.Find<NewBallsPopup>());
        BlinkingButton blink = Game.Find<GUI_Main>().shopBlink;
        Assert.False(blink.isBlinking);
        // The blink is checked after a round trip through Settings, which brings the main menu
        // back once 1000 diamonds are owned.
        g.Click("+1000");
        g.Click("Settings");
        g.Click("Close");
        Assert.True(blink.isBlinking);
    }

    [Fact]
    public void FirstRound_TheTutorialStopsTheBallForATap_AndThreeBouncesPassIt()
    {
        using var g = new Game();
        g.Click("Play");
        var tutorial = Game.Find<GUI_Tutorial>();
        Ball ball = tutorial.tutorialBall;
        // In the first round the tutorial freezes its ball (kinematic) and shows the hand;
        // WaitUntil allows its default 10 seconds, 600 frames.
        Assert.True(g.WaitUntil(() => tutorial.hand.activeSelf));
        Assert.True(ball.rigidbody2d.isKinematic);
        g.Wait(0.6f);
        // A tap 0.6 s after the hand appears, at the pixel under the frozen ball, must give
        // exactly one bounce within a second (60 frames).
        g.TapAt(ball.transform.position.x);
        Assert.True(g.WaitUntil(() => ball.bounces == 1, 1));
        Assert.True(g.WaitUntil(() => tutorial.hand.activeSelf, 3));
        g.Wait(0.6f);
        g.TapAt(ball.transform.position.x);
        Assert.True(g.WaitUntil(() => ball.bounces == 2, 1));
        // After two guided bounces the tutorial panel is gone, so the third bounce comes from a
        // normal tap under the falling ball.
        Assert.False(GUIs.instance.isActiveGUI("Tutorial"));
        Assert.True(g.TapUnderFallingBall());
        Assert.True(g.WaitUntil(() => ball.bounces == 3, 1));
        // The third bounce marks the tutorial passed, and the spawner is then expected to add
        // balls.
        Assert.True(Prefs.GetBool(Prefs.TutorialPassed));
        Assert.True(g.WaitUntil(() => Game.Find<BallSpawner>().ballsSpawned > 0));
    }

    [Fact]
    public void Round_BouncesScoreAndAddBalls_AndTheFirstBallOnTheFloorEndsItWithTheGameOverScreen()
    {
        using var g = new Game();
        // PlayRound taps under falling balls until the score reaches 5 or no ball falls within 5
        // s, then stops tapping, so a ball reaches the floor.
        g.PlayRound(5);
        Assert.True(Game.Find<BallSpawner>().ballsSpawned > 0);
        // Up to 15 s (900 frames) are allowed for an untouched ball to end the round.
        Assert.True(g.WaitUntil(() => GUIs.instance.isActiveGUI("Game Over"), 15));
        int score = GameController.instance.GetScore();
        string screen = g.Show();
        // On a first round the score is also the best, marked new, and the bonus equals the score.
        Assert.Contains("Score: " + score, screen);
        Assert.Contains("Best: " + score, screen);
        Assert.Contains("New Best: NEW BEST!", screen);
        Assert.Contains("Bonus Text: BONUS! +" + score, screen);
        Assert.Contains("Particle(Clone)", screen);
        // The game-over particles must all turn kinematic within a second.
        Assert.True(g.WaitUntil(() => Game.Find<ParticlesPhysics>().partPool.activeObjects.All(p => p.GetComponent<Rigidbody2D>().isKinematic), 1));
        // A fresh save folder starts at 0 diamonds, so after one round they equal the score, and
        // exactly one game is counted.
        Assert.Equal(score, Prefs.GetInt(Prefs.Diamonds));
        Assert.Equal(1, Prefs.GetInt(Prefs.GamesPlayed));
        Color background = Game.Find<GUI_Game>().currentLevel.GetComponent<Level>().background.color;
        // Only the green channel of the level background is compared with the hex colour, to 3
        // decimal places.
        Assert.Equal("f76161".HexToColor().g, background.g, 3);
    }

    [Fact]
    public void BackButton_ClosesSettingsToTheMenu_AndQuitsFromTheMenu()
    {
        using var g = new Game();
        g.Click("Settings");
        // Escape acts as the Android back button: from Settings it returns to Main without
        // quitting.
        g.Player.Key("escape");
        Assert.True(GUIs.instance.isActiveGUI("Main"));
        Assert.False(GUIs.instance.isActiveGUI("Settings"));
        Assert.False(PlayerLoop.quitRequested);
        // From the main menu the same key asks PlayerLoop to quit instead of closing a panel.
        g.Player.Key("escape");
        Assert.True(PlayerLoop.quitRequested);
    }

    [Fact]
    public void Shop_BuysABallWithDiamonds_SelectsItWhenOwned_AndThePaidBallStaysUnpaid()
    {
        using var g = new Game();
        g.Click("+1000");
        g.Click("Shop");
        // Slot 3 takes 1000 diamonds down to 900, stores BoughtBall3 and leaves the shop open.
        g.Click("Slot(Clone) 3");
        Assert.Contains("Diamonds: 900", g.Show());
        Assert.True(ObscuredPrefs.GetBool("BoughtBall3"));
        Assert.True(GUIs.instance.isActiveGUI("Shop"));
        // A second click on the owned ball makes it the current ball and closes the shop.
        g.Click("Slot(Clone) 3");
        Assert.False(GUIs.instance.isActiveGUI("Shop"));
        Assert.Equal(3, Prefs.GetInt(Prefs.CurrentBall));
        g.Click("Shop");
        g.Click("Paid Ball Slot");
        Assert.True(Game.Find<GUI_Shop>().iapBallPopup.activeSelf);
        // Buy goes to the store, which does not pay unless Unibiller.paysForTesting is set, so the
        // ball stays unpaid and the failure is printed with its item id.
        g.Click("Buy");
        Assert.False(ObscuredPrefs.GetBool(Prefs.IAPBallPurchased));
        Assert.Contains("purchase of " + UnibillIntegration.BALL_ITEM + " failed", g.Output);
    }

    [Fact]
    public void Settings_SoundOffAndOn_SignOutAndIn_BoardsCloudLoadAndClose()
    {
        using var g = new Game();
        g.Click("Settings");
        // Sound sets the Muted pref and drives the mixer's Volume parameter to -100 while muted; a
        // second click clears Muted.
        g.Click("Sound");
        Assert.True(ObscuredPrefs.GetBool(Prefs.Muted));
        Assert.True(Game.Find<AudioController>().mixer.GetFloat("Volume", out float volume) && volume == -100);
        g.Click("Sound");
        Assert.False(ObscuredPrefs.GetBool(Prefs.Muted));
        // The player starts signed in, so the first Log In click signs out and the label offers
        // LOG IN; the second signs back in. Each label is read 0.6 s after its click.
        g.Click("Log In");
        g.Wait(0.6f);
        Assert.Contains("Log In Text: LOG IN", g.Show());
        g.Click("Log In");
        g.Wait(0.6f);
        Assert.Contains("Log In Text: LOG OUT", g.Show());
        g.Click("Leaderboards");
        g.Click("Achievements");
        // Both board buttons are seen only through what PlayGames prints.
        Assert.Contains("PlayGames: leaderboard", g.Output);
        Assert.Contains("PlayGames: achievements", g.Output);
        // Send calls ButtonCloudLoad by name on the Settings object; cloud loading is unsupported
        // here, so its message must be the last line printed.
        g.Player.Send("Settings", "ButtonCloudLoad", null);
        Assert.EndsWith("iCloud not supported on this platform", g.Output.TrimEnd());
        g.Click("Close");
        Assert.True(GUIs.instance.isActiveGUI("Main"));
    }

    [Fact]
    public void RewardButton_TheGiftGives500AndSchedulesTheReminder_ThenTheBonusVideoGives900()
    {
        using var g = new Game();
        g.PlayRound(1);
        Assert.True(g.WaitUntil(() => GUIs.instance.isActiveGUI("Game Over"), 15));
        int diamonds = Prefs.GetInt(Prefs.Diamonds);
        // The gift adds 500, becomes unavailable and schedules notification 6 after 6 × 60 × 60 =
        // 21600 seconds, six hours.
        g.Click("Gift");
        Assert.Equal(diamonds + 500, Prefs.GetInt(Prefs.Diamonds));
        Assert.Contains("Reward: GIFT! +500", g.Show());
        Assert.False(GiftController.instance.IsGiftAvailable());
        Assert.Contains(ELANManager.scheduled, n => n.ID == 6 && n.delay == 6 * 60 * 60);
        // With the gift taken, the bonus video pays 900 more: 500 + 900 = 1400 above the diamonds
        // after the round.
        g.Click("Bonus Video");
        Assert.Equal(diamonds + 1400, Prefs.GetInt(Prefs.Diamonds));
    }

    [Fact]
    public void Ads_AnInterstitialShowsAtGameOverWhenDue_AndTheBannerShowsAndHides()
    {
        using var g = new Game();
        // LoadInterstitial fetches an ad through the countdown with none due; setting
        // GamesToInterstitial to 1 then makes the coming game over the one where it is due.
        g.LoadInterstitial();
        Prefs.SetInt(Prefs.GamesToInterstitial, 1);
        g.PlayRound(1);
        Assert.True(g.WaitUntil(() => GUIs.instance.isActiveGUI("Game Over"), 15));
        Assert.Contains("Heyzap interstitial: show", g.Output);
        // A full volume is recorded as wasSoundEnabled true, and volume and time scale are at 1
        // again after the ad.
        Assert.True(ObscuredPrefs.GetBool("wasSoundEnabled"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, Time.timeScale);
        g.Player.Send("Ads", "ShowBanner", null);
        // The banner is checked after 1.1 s at the top position; HideBanner clears it without a
        // wait.
        g.Wait(1.1f);
        Assert.Equal(HZBannerShowOptions.POSITION_TOP, HZBannerAd.shownAt);
        g.Player.Send("Ads", "HideBanner", null);
        Assert.Null(HZBannerAd.shownAt);
    }

    [Fact]
    public void SignIn_HappensAtLaunch_AndGameOverReportsTheBestScoreAndAchievements()
    {
        // Signing out before the Game exists shows that the launch itself signs the player in.
        PlayGamesPlatform.Instance.SignOut();
        using var g = new Game();
        Assert.True(Social.localUser.authenticated);
        // Five unlocked balls reach the five-balls achievement, reported at 100 with the highscore
        // at game over.
        Prefs.SetInt(Prefs.BallsUnlocked, 5);
        g.PlayRound(1);
        Assert.True(g.WaitUntil(() => GUIs.instance.isActiveGUI("Game Over"), 15));
        Assert.Contains("score " + Prefs.GetInt(Prefs.Highscore) + " LEADERBOARD_ID_PLACEHOLDER", PlayGamesPlatform.Instance.reported);
        Assert.Contains("achievement ACHIEVEMENT_ID_BALLS_5_PLACEHOLDER 100", PlayGamesPlatform.Instance.reported);
    }

    [Fact]
    public void Share_SavesAPngOfTheScreenInTheSaveFolder_AndStartsTheShareIntent()
    {
        using var g = new Game();
        g.Click("Share");
        // Single fails unless exactly one PNG file was written in the save folder.
        byte[] png = File.ReadAllBytes(Directory.GetFiles(g.Save, "*.png").Single());
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
        Assert.Equal(new byte[] { 0, 0, 2, 208, 0, 0, 5, 0 }, png.Skip(16).Take(8));
        // The share goes through AndroidJavaObject, whose calls are printed, and must reach
        // startActivity with a chooser intent.
        Assert.Contains("startActivity(android.content.Intent.createChooser)", g.Output);
    }

    [Fact]
    public void RateMoreGamesRemoveAdsAndRestore_OpenTheStore_AndNothingIsPaid()
    {
        using var g = new Game();
        g.Click("Rate");
        // Rate opens the store page; RateClicked is set within 1.1 s.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", g.Output);
        g.Wait(1.1f);
        Assert.True(ObscuredPrefs.GetBool(Prefs.RateClicked));
        g.Click("More Games");
        Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=", g.Output);
        // No Ads goes to the store, which does not pay here, so ads stay on, and Restore finds no
        // purchase to restore.
        g.Click("No Ads");
        Assert.False(ObscuredPrefs.GetBool(Prefs.AdsRemoved));
        g.Click("Settings");
        g.Click("Restore");
        Assert.Contains("Unibiller: restoring 0 purchase(s)", g.Output);
    }

    [Fact]
    public void NewUpdatePopup_ShowsOnlyAtTheFirstLaunch_AndItsShopButtonOpensTheShop()
    {
        // closePopup false keeps the popup that the first launch on a fresh save folder shows.
        using var g = new Game(closePopup: false);
        Assert.NotNull(Game.Find<NewBallsPopup>());
        // The popup's own Shop button opens the shop in place of the menu and removes the popup.
        g.Click("Shop");
        Assert.True(GUIs.instance.isActiveGUI("Shop"));
        Assert.False(GUIs.instance.isActiveGUI("Main"));
        Assert.Null(Game.Find<NewBallsPopup>());
        // Relaunch saves the prefs and launches on the same folder; as this is no longer a first
        // launch, no popup appears.
        g.Relaunch();
        Assert.Null(Game.Find<NewBallsPopup>());
    }

    [Fact]
    public void Debug_AddsDiamondsResetsEverything_ShowsTheLogWithFps_AndTheConsoleIsDraggedByTouch()
    {
        using var g = new Game();
        g.Click("+1000");
        Assert.Contains("Diamonds: 1000", g.Show());
        // Reset deletes the saved keys, so Diamonds has no key at all rather than a zero.
        g.Click("Reset");
        Assert.False(ObscuredPrefs.HasKey(Prefs.Diamonds));
        g.Wait(1);
        // After one second at 60 frames a second the frame-rate label reads 60.
        Assert.Contains("Frame Rate: FPS: 60", g.Show());
        g.Click("Switch");
        Assert.Contains("Aktywuj Log", Game.Find<LogACH>().logLabel.text);
        Transform console = Game.Find<LogACH>().transform;
        // Dragging from the console's pixel (360, 1203) to (100, 1000) puts the console at the
        // world point under the end pixel, to 3 decimal places in x and y.
        g.Player.Drag(360, 1203, 100, 1000);
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 1000)).x, console.position.x, 3);
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(100, 1000)).y, console.position.y, 3);
    }

    [Fact]
    public void ThemeSwitch_HandsOnTheThemesPrefabs_AndReplacesTheWorld()
    {
        using var g = new Game();
        World world = Game.Find<World>();
        // SetTheme is sent with the scene's theme name; the platform and ball prefabs then carry
        // that name as a suffix.
        g.Player.Send("Theme", "SetTheme", MainScene.Theme);
        Assert.Equal("platform" + MainScene.Theme, Game.Find<PlatformController>().platformA.name);
        Assert.Equal("ball" + MainScene.Theme, Game.Find<BallSpawner>().ballPrefab.name);
        // == is used because a Unity object compares equal to null once destroyed; the old world
        // must be gone and a new clone present.
        Assert.True(world == null);
        Assert.Equal("world" + MainScene.Theme + "(Clone)", Game.Find<World>().name);
    }

    [Fact]
    public void ScoreToDiamonds_FliesOneDiamondAPointFromTheScoreToTheDiamondCounter()
    {
        using var g = new Game();
        g.PlayRound(2);
        Assert.True(g.WaitUntil(() => GUIs.instance.isActiveGUI("Game Over"), 15));
        int score = GameController.instance.GetScore(), diamonds = Prefs.GetInt(Prefs.Diamonds);
        // The score goes in as text; within 2 s the score reads 0, the shown counter reads the
        // saved diamonds plus the score, and no flying diamond is left.
        g.Player.Send("Game Over", "TranslatePointsToDiamonds", score.ToString());
        Assert.NotNull(Game.Find<FloatingDiamond>());
        g.Wait(2);
        Assert.Contains("Score: 0", g.Show());
        Assert.Contains("Diamonds: " + (diamonds + score), g.Show());
        Assert.Null(Game.Find<FloatingDiamond>());
    }

    [Fact]
    public void Notifications_RemoveAndSendLeavesOneSixHourReminder()
    {
        using var g = new Game();
        g.Player.Send("Notifications", "RemoveAndSend", null);
        g.Player.Send("Notifications", "RemoveAndSend", null);
        // Two RemoveAndSend calls leave a single scheduled notification: ID 6, six hours ahead,
        // its message one of the controller's texts.
        ELANNotification reminder = Assert.Single(ELANManager.scheduled);
        Assert.Equal(6, reminder.ID);
        Assert.Equal(6 * 60 * 60, reminder.delay);
        Assert.Contains(reminder.message, Game.Find<NotificationsController>().notificationTexts);
    }

    [Fact]
    public void Sounds_ThePoolPlaysEachClipOnAFreeSource_AndSoundControllerPlaysItsClipsOnce()
    {
        using var g = new Game();
        var audio = Game.Find<AudioController>();
        // Stopping every source first leaves the two plays as the only ones playing, listed in
        // pool order.
        audio.StopAllSources();
        audio.Play("bounce_3", 0.5f, 1.2f);
        audio.Play("dead");
        Assert.Equal(new[] { "bounce_3", "dead" }, audio.sourcePool.Where(s => s.isPlaying).Select(s => s.clip.name));
        g.Player.Send("Audio", "PlayBounce", null);
        // PlayBounce plays bounce_0 on a temporary object named One shot audio, which is gone 0.6
        // s later.
        Assert.Equal("bounce_0", Player.Named("One shot audio").GetComponent<AudioSource>().clip.name);
        g.Wait(0.6f);
        Assert.Null(Player.Named("One shot audio"));
    }

    [Fact]
    public void Task_RunsACoroutineThatPausesResumesAndStops_AndReportsHowItFinished()
    {
        using var g = new Game();
        int steps = 0;
        bool? manual = null;
        // Count yields once a frame and adds to steps after each resume, so steps tracks the
        // frames the coroutine has run.
        IEnumerator Count(int n) { for (int i = 0; i < n; i++, steps++) yield return null; }
        // The task runs without a Start call: constructing it is enough.
        var task = new Task(Count(1000));
        task.Finished += m => manual = m;
        g.Player.Frames(3);
        task.Pause();
        int paused = steps;
        g.Player.Frames(3);
        Assert.True(task.Paused);
        // While paused, three more frames leave steps unchanged.
        Assert.Equal(paused, steps);
        task.Unpause();
        g.Player.Frames(3);
        Assert.True(steps > paused);
        task.Stop();
        g.Player.Frames(2);
        Assert.False(task.Running);
        // Stop ends the coroutine within two frames, and Finished reports true for a manual stop.
        Assert.True(manual);
        var done = new Task(Count(2));
        done.Finished += m => manual = m;
        g.Player.Frames(4);
        // A two-step coroutine left alone finishes within four frames and Finished reports false.
        Assert.False(manual);
    }

    [Fact]
    public void Progress_DiamondsBallsAndSettingsAreKeptFromOneLaunchToTheNext()
    {
        using var g = new Game(closePopup: false);
        // RunHost starts the host in its own process on this save folder, one command per line:
        // close the popup, buy ball 3, mute, and leave with escapes, the last one from the menu
        // quitting.
        g.RunHost("click Close", "click +1000", "click Shop", "click Slot(Clone) 3", "key escape",
            "click Settings", "click Sound", "key escape", "key escape", "show");
        // Launch, unlike Relaunch, does not save this process's prefs first, so everything
        // asserted next comes from what the host left in the folder.
        g.Launch();
        Assert.Contains("Diamonds: 900", g.Show());
        Assert.Null(Game.Find<NewBallsPopup>());
        Assert.True(ObscuredPrefs.GetBool("BoughtBall3"));
        Assert.Equal(3, Prefs.GetInt(Prefs.CurrentBall));
        Assert.True(ObscuredPrefs.GetBool(Prefs.Muted));
    }

    [Fact]
    public void SmallBehaviours_ClickSoundIconsPriceParticlesBlinkingButtonAndColon()
    {
        using var g = new Game();
        var audio = Game.Find<AudioController>();
        audio.StopAllSources();
        g.Click("Settings");
        // Any button click is expected to play button_click on a pool source.
        Assert.Contains(audio.sourcePool, s => s.isPlaying && s.clip.name == "button_click");
        Assert.Equal("icon_google_Leaderboards", Player.Named("Leaderboards").GetComponent<Image>().sprite.name);
        g.Click("Close");
        // The No Ads button shows the store's price.
        Assert.Contains("No Ads Price: " + UnibillIntegration.removeAdsPrice, g.Show());
        g.Click("+1000");
        g.Click("Shop");
        var particles = Game.Find<ParticleBlinkBlink>();
        g.Wait(0.1f);
        // With the shop open the particle blink emits 3; turning loadingIAP on drops emission to 0
        // within 0.1 s.
        Assert.Equal(3, particles.GetComponent<ParticleSystem>().emissionRate);
        particles.loadingIAP.SetActive(true);
        g.Wait(0.1f);
        Assert.Equal(0, particles.GetComponent<ParticleSystem>().emissionRate);
        g.Click("Close");
        Image shop = Game.Find<GUI_Main>().shopBlink.GetComponent<Image>();
        // The shop button's blink dims blue below half and comes back to full, each within a
        // second.
        Assert.True(g.WaitUntil(() => shop.color.b < 0.5f, 1));
        Assert.True(g.WaitUntil(() => shop.color.b == 1, 1));
        GUIs.instance.SetActiveGUI("Game Over", true, GUIs.Transition.Cut);
        g.Click("Gift");
        MiddleButtonController middle = Game.Find<MiddleButtonController>();
        middle.giftTimer.SetActive(true);
        g.Wait(0.1f);
        // Once the gift is taken the timer text shows hours then minutes, 05 or 06 followed by 00
        // to 59.
        Assert.Matches("^0[56] [0-5][0-9]$", middle.giftTimerText.text);
        Text colon = Player.Named("Colon").GetComponent<Text>();
        // The colon between them blinks: off, then on again, each within 1.1 s.
        Assert.True(g.WaitUntil(() => !colon.enabled, 1.1f));
        Assert.True(g.WaitUntil(() => colon.enabled, 1.1f));
    }
}
