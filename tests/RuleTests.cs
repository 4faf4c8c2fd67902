/*
 * Checks the rules behind the jobs one case at a time: payouts, platform placement and tilt,
 * bounce drift, speed-up, the ad and reward countdowns, gift dates, shop prices, back-button
 * order, panel fades, the object pool, touch routing, purchases and the start-up ad. Each test
 * builds its own Game and sets prefs directly, often calling controllers such as
 * GameController.instance or AdsController.instance rather than clicking, so a branch is reached
 * in a few frames. StartRound skips the tutorial before play, and Count counts literal matches in
 * the captured output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on, related cases together.</summary>
public class RuleTests
{
    /// <summary>
    /// Escape makes every character match literally, so '+' or '.' count as themselves; matches do
    /// not overlap.
    /// </summary>
    static int Count(string text, string what) => Regex.Matches(text, Regex.Escape(what)).Count;

    /// <summary>
    /// Setting TutorialPassed before Play starts a plain round; the 0.6 s wait gives it 36 frames
    /// to begin before a test scores or taps.
    /// </summary>
    static void StartRound(Game g)
    {
        Prefs.SetBool(Prefs.TutorialPassed, true);
        g.Click("Play");
        g.Wait(0.6f);
    }

    [Fact]
    public void GameOver_PaysTheRoundsDiamondsOnlyOnce_AndDoublesThemWithThePaidBall()
    {
        using var g = new Game();
        // The paid ball doubles the payout: 3 points give 6 diamonds.
        Prefs.SetInt(Prefs.CurrentBall, MainScene.PaidBall);
        StartRound(g);
        for (int i = 0; i < 3; i++)
            GameController.instance.AddScore(1);
        GameController.instance.GameOver();
        // A second GameOver must neither pay nor count again: diamonds stay 6 and GamesPlayed 1.
        GameController.instance.GameOver();
        Assert.Equal(6, Prefs.GetInt(Prefs.Diamonds));
        Assert.Equal(1, Prefs.GetInt(Prefs.GamesPlayed));
        g.Wait(1);
        // A second later the bonus label shows the doubled +6.
        Assert.Contains("Bonus Text: BONUS! +6", g.Show());
    }

    [Fact]
    public void Platforms_SitOnTheLineInsideTheEdges_AndABounceTiltsThemByFiveDegreesAUnitOffCentre()
    {
        using var g = new Game();
        StartRound(g);
        var platforms = Game.Find<PlatformController>();
        // A tap at pixel x 0, the far left, places a platform at minX on the platform line.
        g.Player.Tap(0, 700);
        // minX is expected at -2.8125 + 0.6 + 0.2 = -2.0125.
        Assert.Equal(-2.8125f + 0.6f + 0.2f, platforms.minX, 3);
        Assert.Equal(new Vector2(platforms.minX, MainScene.PlatformY), (Vector2)platforms.platformPool.activeObjects.Single().transform.position);
        g.Wait(0.6f);
        // An untouched platform is taken back within 0.6 s.
        Assert.Empty(platforms.platformPool.activeObjects);
        Ball ball = GameController.instance.ballSpawner.logoBall.GetComponent<Ball>();
        Assert.True(g.WaitUntil(() => ball.transform.position.y < MainScene.PlatformY + 1.2f));
        // Tapping half a unit left of the ball puts the platform centre 0.5 off the ball, so the
        // bounce tilts it 5 × 0.5 = 2.5 degrees, checked to 1 decimal place.
        g.TapAt(ball.transform.position.x - 0.5f);
        Assert.True(g.WaitUntil(() => ball.bounces == 1, 1));
        Assert.Equal(2.5f, platforms.platformPool.activeObjects.Single().transform.rotation.eulerAngles.z, 1);
    }

    [Fact]
    public void Opening_LeavesTheLogoBallAndASpawnedBallWithinReach_SoTheirFourthPlatformsStopTheSidewaysDrift()
    {
        using var g = new Game();
        Prefs.SetBool(Prefs.TutorialPassed, true);
        g.Relaunch(); // the logo ball is no tutorial ball
        Game.Find<BallSpawner>().totalBalls = 2; // the logo ball and one from the spawner
        List<GameObject> balls = Game.Find<BallSpawner>().ballsPool.activeObjects;
        g.Click("Play");
        Ball ball = null;
        // Loops until both balls are in play and each has bounced at least four times.
        while (balls.Count < 2 || balls.Any(b => b.GetComponent<Ball>().bounces < 4))
        {
            Assert.True(g.WaitUntil(() => (ball = Game.FallingBall()) != null));
            int bounces = ball.bounces;
            Vector2 v = ball.rigidbody2d.velocity;
            // hitX follows the ball's straight path down to the platform line: x + v.x × height /
            // -v.y; at x 1, 2 units above, falling at 4 with v.x 0.5, hitX = 1 + 0.5 × 2 / 4 =
            // 1.25.
            float hitX = ball.transform.position.x + v.x * (ball.transform.position.y - MainScene.PlatformY) / -v.y;
            // From the fourth bounce on, a push of 120 for one 0.02 s step changes the sideways speed by
            // 2.4 × offset / mass: the platform that stops the drift sits v.x × mass / 2.4 beside the ball.
            g.TapAt(hitX + (bounces == 3 ? v.x * ball.rigidbody2d.mass / 2.4f : 0));
            Assert.True(g.WaitUntil(() => ball.bounces > bounces, 1));
        }
        g.Wait(0.1f);
        // A tenth of a second later each ball's sideways speed must lie within ±0.2.
        Assert.All(balls, b => Assert.InRange(b.GetComponent<Rigidbody2D>().velocity.x, -0.2f, 0.2f));
    }

    [Fact]
    public void Speed_StaysNormalUpToFiftyPoints_ThenRisesLinearly_AndGameOverResetsIt()
    {
        using var g = new Game();
        StartRound(g);
        for (int i = 0; i < 50; i++)
            GameController.instance.AddScore(1);
        g.Player.Frames(1);
        // Fifty points keep the time scale at 1; a frame runs first so the game can apply it.
        Assert.Equal(1, Time.timeScale);
        for (int i = 50; i < 275; i++)
            GameController.instance.AddScore(1);
        g.Player.Frames(1);
        // At 275 points the scale is 1.5: a linear rise of 0.5 over the 225 points past 50, about
        // 0.0022 a point.
        Assert.Equal(1.5f, Time.timeScale, 3);
        GameController.instance.GameOver();
        // GameOver puts it back to 1 at once, with no frame in between.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void InterstitialCountdown_ShowsWhenDueAndReady_FetchesWhenNot_AndSkipsWhenAdsAreRemovedOrNoVideoIsDue()
    {
        using var g = new Game();
        AdsController ads = AdsController.instance;
        Prefs.SetInt(Prefs.GamesToVideo, 0);
        Prefs.SetInt(Prefs.GamesToInterstitial, 1);
        ads.HandleInterstitial();
        // With no video due (GamesToVideo 0) the countdown is left at 1.
        Assert.Equal(1, Prefs.GetInt(Prefs.GamesToInterstitial));
        Prefs.SetInt(Prefs.GamesToVideo, 1);
        ads.HandleInterstitial();
        Assert.Equal(1, Prefs.GetInt(Prefs.GamesToInterstitial));
        // With a video due but no ad loaded, the countdown still stays at 1 and an interstitial is
        // fetched.
        Assert.True(HZInterstitialAd.IsAvailable());
        Prefs.SetInt(Prefs.GamesToVideo, 5);
        ads.HandleInterstitial();
        // Due and loaded: the countdown restarts at 2 or 3 and the ad shows within 0.6 s.
        Assert.Contains(Prefs.GetInt(Prefs.GamesToInterstitial), new[] { 2, 3 });
        int shown = Count(g.Output, "interstitial: show");
        g.Wait(0.6f);
        Assert.Equal(shown + 1, Count(g.Output, "interstitial: show"));
        Prefs.SetInt(Prefs.GamesToInterstitial, 1);
        ads.HandleInterstitial();
        g.Wait(0.6f);
        Assert.Equal(0, Prefs.GetInt(Prefs.GamesToInterstitial));
        // With the countdown at 1 again it drops to 0, and no second ad shows within 0.6 s.
        Assert.Equal(shown + 1, Count(g.Output, "interstitial: show"));
        ObscuredPrefs.SetBool(Prefs.AdsRemoved, true);
        ads.HandleInterstitial();
        // With ads removed the countdown is not touched.
        Assert.Equal(0, Prefs.GetInt(Prefs.GamesToInterstitial));
    }

    [Fact]
    public void AnAdShowing_LeavesAVolumeBelowFullAsItWas_AndUnpauses()
    {
        using var g = new Game();
        g.LoadInterstitial();
        AudioListener.volume = 0.5f;
        AdsHeyzap.instance.ShowInterstitial();
        // A volume of 0.5 counts as not full: wasSoundEnabled is stored false, the volume is left
        // at 0.5 and time scale is 1.
        Assert.False(ObscuredPrefs.GetBool("wasSoundEnabled"));
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RewardButton_OffersTheGiftFirst_ThenAGameOnOddGamesAndAVideoOnEvenOnes_ThenTheLike_AndAnIgnoredOfferForcesAnInterstitial()
    {
        using var g = new Game();
        MiddleButtonController middle = AdsController.instance.mbc;
        // Closes and reopens Game Over with the three counters set, so the middle button picks its
        // offer afresh each time.
        void Offer(int gamesToVideo, int gamesPlayed, int gamesToLike)
        {
            GUIs.instance.SetActiveGUI("Game Over", false, GUIs.Transition.Cut);
            Prefs.SetInt(Prefs.GamesToVideo, gamesToVideo);
            Prefs.SetInt(Prefs.GamesPlayed, gamesPlayed);
            Prefs.SetInt(Prefs.GamesToLike, gamesToLike);
            GUIs.instance.SetActiveGUI("Game Over", true, GUIs.Transition.Cut);
        }
        Offer(9, 0, 9);
        // In a fresh save the gift is due, so it is offered first.
        Assert.True(middle.giftForCoins.activeSelf);
        // Moving the next gift an hour ahead makes it unavailable for the offers below.
        ObscuredPrefs.SetString(Prefs.NextGiftDate, DateTime.Now.AddHours(1).ToString());
        Offer(1, 1, 9);
        Assert.True(middle.videoForCoins.activeSelf);
        Assert.Same(middle.gameSprite, middle.videoIcon1.sprite);
        Assert.True(ObscuredPrefs.GetBool(Prefs.WasLastVideoGame));
        // A video due on an odd game count offers the rewarded game: game sprite, WasLastVideoGame
        // set and GamesToVideo restarting at 5.
        Assert.Equal(5, Prefs.GetInt(Prefs.GamesToVideo));
        Prefs.SetInt(Prefs.GamesToInterstitial, 7);
        Offer(1, 2, 9);
        // The offer from the last opening was left unused, so the interstitial countdown is forced
        // from 7 to 0; the even count brings the video sprite and clears WasLastVideoGame.
        Assert.Equal(0, Prefs.GetInt(Prefs.GamesToInterstitial));
        Assert.Same(middle.videoSprite, middle.videoIcon1.sprite);
        Assert.False(ObscuredPrefs.GetBool(Prefs.WasLastVideoGame));
        Offer(9, 2, 1);
        Assert.True(middle.likeForCoins.activeSelf);
        // No video due but GamesToLike 1: the like offer shows instead of the video.
        Assert.False(middle.videoForCoins.activeSelf);
        Offer(9, 2, 9);
        Assert.Equal("Idle", middle.middleButtonAnimator.lastTrigger);
        // Nothing due: the animator's last trigger is Idle and neither like nor gift shows.
        Assert.False(middle.likeForCoins.activeSelf || middle.giftForCoins.activeSelf);
    }

    [Fact]
    public void RewardedGameAndLike_PayTheirRewards_AndTheGameOffersABonusVideo()
    {
        using var g = new Game();
        MiddleButtonController middle = AdsController.instance.mbc;
        ObscuredPrefs.SetString(Prefs.NextGiftDate, DateTime.Now.AddHours(1).ToString());
        GUIs.instance.SetActiveGUI("Game Over", true, GUIs.Transition.Cut);
        GUIs.instance.SetActiveGUI("Game Over", false, GUIs.Transition.Cut);
        Prefs.SetInt(Prefs.GamesToVideo, 1);
        Prefs.SetInt(Prefs.GamesPlayed, 1);
        GUIs.instance.SetActiveGUI("Game Over", true, GUIs.Transition.Cut);
        // A video due on game 1 offers the rewarded game; clicking it pays 900 from 0 and offers a
        // bonus video with the video sprite.
        g.Click("Video");
        Assert.Equal(900, Prefs.GetInt(Prefs.Diamonds));
        Assert.True(middle.bonusVideoForCoins.activeSelf);
        Assert.Same(middle.videoSprite, middle.videoIcon2.sprite);
        Prefs.SetInt(Prefs.GamesToLike, 1);
        GUIs.instance.SetActiveGUI("Game Over", false, GUIs.Transition.Cut);
        GUIs.instance.SetActiveGUI("Game Over", true, GUIs.Transition.Cut);
        g.Click("Like");
        g.Wait(0.5f);
        // The like offer pays 300 (900 → 1200) within 0.5 s, is marked used and opens the Facebook
        // page.
        Assert.Equal(1200, Prefs.GetInt(Prefs.Diamonds));
        Assert.True(ObscuredPrefs.GetBool(Prefs.LikeForCoinsUsed));
        Assert.Contains("OpenURL: https://m.facebook.com/", g.Output);
    }

    [Fact]
    public void GiftDates_TheFirstGiftIsDueAtOnce_AndTheNextSixHoursAfterTheLastOpening()
    {
        using var g = new Game();
        GiftController gifts = GiftController.instance;
        // In a fresh save no gift has been opened, so one is due at once.
        Assert.True(gifts.IsGiftAvailable());
        Prefs.AddInt(Prefs.GiftsOpened, 1);
        gifts.SetLastGiftDate();
        gifts.SetNextGiftDate();
        Assert.Equal(DateTime.Parse(ObscuredPrefs.GetString(Prefs.LastGiftDate)).AddMinutes(360), DateTime.Parse(ObscuredPrefs.GetString(Prefs.NextGiftDate)));
        // After one opening the next date is the last one plus 360 minutes, six hours, so no gift
        // yet.
        Assert.False(gifts.IsGiftAvailable());
        ObscuredPrefs.SetString(Prefs.LastGiftDate, DateTime.Now.AddMinutes(-361).ToString());
        gifts.SetNextGiftDate();
        // Backdating the last opening by 361 minutes puts the next date a minute in the past, so
        // the gift is due.
        Assert.True(gifts.IsGiftAvailable());
    }

    [Fact]
    public void ShopRules_TooFewDiamondsChangeNothing_UnlocksCountTheDefaultBall_AndAnOwnedPaidBallIsSelected()
    {
        using var g = new Game();
        Prefs.SetInt(Prefs.Diamonds, 150);
        g.Click("Shop");
        g.Click("Slot(Clone) 20");
        Assert.Equal(150, Prefs.GetInt(Prefs.Diamonds));
        Assert.False(ObscuredPrefs.GetBool("BoughtBall20"));
        Assert.Equal(0, Prefs.GetInt(Prefs.CurrentBall));
        // Ball 20 costs more than 150: nothing is bought or selected and the shop stays open.
        Assert.True(GUIs.instance.isActiveGUI("Shop"));
        g.Click("Slot(Clone) 1");
        Assert.Equal(50, Prefs.GetInt(Prefs.Diamonds));
        Assert.Equal(2, Prefs.GetInt(Prefs.BallsUnlocked));
        // Ball 1 takes 150 down to 50 and is current after one click; BallsUnlocked reads 2
        // because the default ball counts.
        Assert.Equal(1, Prefs.GetInt(Prefs.CurrentBall));
        Prefs.SetInt(Prefs.Diamonds, 100);
        g.Click("Slot(Clone) 2");
        // Exactly 100 diamonds are enough for ball 2, which takes unlocks to 3.
        Assert.Equal(3, Prefs.GetInt(Prefs.BallsUnlocked));
        ObscuredPrefs.SetBool(Prefs.IAPBallPurchased, true);
        g.Click("Paid Ball Slot");
        // With the paid ball owned its slot selects it and closes the shop instead of opening the
        // popup; ?. and ?? allow for the shop object being gone.
        Assert.False(Game.Find<GUI_Shop>()?.iapBallPopup.activeSelf ?? false);
        Assert.Equal(MainScene.PaidBall, Prefs.GetInt(Prefs.CurrentBall));
        Assert.False(GUIs.instance.isActiveGUI("Shop"));
    }

    [Fact]
    public void BackButton_ClosesOnlyTheFirstOpenScreenInOrder_AndShowsAToastWhereNothingCloses()
    {
        using var g = new Game();
        // Opens a panel with Cut, so no fade delays the checks.
        void Open(string panel) => GUIs.instance.SetActiveGUI(panel, true, GUIs.Transition.Cut);
        void BackCloses(string closed, string stillOpen)
        {
            g.Player.Key("escape");
            Assert.False(GUIs.instance.isActiveGUI(closed));
            Assert.True(GUIs.instance.isActiveGUI(stillOpen));
        }
        Open("Shop");
        Open("Settings");
        BackCloses("Settings", "Shop");
        // Settings opened over Shop is closed first, then Shop, back to Main.
        BackCloses("Shop", "Main");
        Open("Game Over");
        Open("Rate");
        // Game Over closes before Rate though Rate opened later, so the order is fixed by panel,
        // not by recency.
        BackCloses("Game Over", "Rate");
        BackCloses("Rate", "Main");
        StartRound(g);
        g.Player.Key("escape");
        Assert.Contains("Toast: Back button is not available on this screen", g.Output);
        // During a round back closes nothing and prints a toast instead, without quitting.
        Assert.False(PlayerLoop.quitRequested);
    }

    [Fact]
    public void Panels_SwitchByName_FadeInAndOutBeforeTheyTurnOff_AndAnUnknownNameIsAnError()
    {
        using var g = new Game();
        Assert.Null(GUIs.instance.SetActiveGUI("Nope", true));
        // An unknown name returns null and prints an error carrying the name.
        Assert.Contains("ERROR: Nie znaleziono gui o nazwie Nope", g.Output);
        var group = GUIs.instance.SetActiveGUI("Settings", true, GUIs.Transition.Fade, 0.5f).GetComponent<CanvasGroup>();
        g.Wait(0.25f);
        // A 0.5 s fade is midway (alpha 0.3 to 0.7) after 0.25 s and complete after 0.55 s.
        Assert.InRange(group.alpha, 0.3f, 0.7f);
        g.Wait(0.3f);
        Assert.Equal(1, group.alpha);
        GUIs.instance.SetActiveGUI("Settings", false, GUIs.Transition.Fade, 0.5f);
        g.Wait(0.25f);
        Assert.True(GUIs.instance.isActiveGUI("Settings"));
        Assert.InRange(group.alpha, 0.3f, 0.7f);
        g.Wait(0.3f);
        // Fading out, the panel stays active until the fade ends, then turns off.
        Assert.False(GUIs.instance.isActiveGUI("Settings"));
        GUIs.instance.SetActiveGUI("Settings", true, GUIs.Transition.Cut);
        GUIs.instance.SetActiveGUI("Settings", false, GUIs.Transition.Fade, 0.5f);
        g.Wait(0.25f);
        GUIs.instance.SetActiveGUI("Settings", true, GUIs.Transition.Cut);
        g.Wait(0.3f);
        // Turning the panel on with Cut during a fade-out stops the fade from turning it off.
        Assert.True(GUIs.instance.isActiveGUI("Settings"));
        GUIs.instance.TurnOffAll();
        Assert.False(GUIs.instance.isActiveGUI("Main"));
        // TurnOffAll turns off Main too and leaves its alpha at 0.
        Assert.Equal(0, GUIs.instance.Get("Main").GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ObjectPool_HandsOutItsCopies_GrowsOnlyWhenAllowed_AndTakesEachBackOnce()
    {
        using var g = new Game();
        var template = new GameObject("Template");
        var pool = new ObjectPool(template, 2, false);
        // A pool of 2 that may not grow; copies are named Template(Clone) with their index and
        // start inactive.
        Assert.Equal(new[] { "Template(Clone) 0", "Template(Clone) 1" }, pool.freeObjects.Select(o => o.name));
        Assert.DoesNotContain(pool.freeObjects, o => o.activeSelf);
        GameObject a = pool.GetObject(), b = pool.GetObject();
        Assert.True(a.activeSelf && b.activeSelf);
        // With both copies handed out a third request returns null.
        Assert.Null(pool.GetObject());
        pool.ReturnObject(a);
        pool.ReturnObject(a);
        // Returning the same copy twice lists it free only once and deactivates it.
        Assert.Equal(new[] { a }, pool.freeObjects);
        Assert.False(a.activeSelf);
        pool.ReturnAllObjects();
        // ReturnAllObjects leaves no active copies.
        Assert.Empty(pool.activeObjects);
        Assert.Equal(2, pool.GetAllFreeObjects().Count(o => o.activeSelf));
        var growing = new ObjectPool(template, 1, true);
        growing.GetObject();
        GameObject extra = growing.GetObject();
        Assert.True(extra.activeSelf);
        // A growing pool of 1 makes an extra active copy on the second request, giving 2 active.
        Assert.Equal(2, growing.activeObjects.Count);
    }

    /// <summary>
    /// Records, in order, which of the four touch messages reach its object.
    /// </summary>
    public class TouchRecorder : MonoBehaviour
    {
        public readonly List<string> messages = new List<string>();
        void OnTouchDown(ACHtouch t) => messages.Add("down");
        void OnTouchDrag(ACHtouch t) => messages.Add("drag");
        void OnTap(ACHtouch t) => messages.Add("tap");
        void OnTouchUp(ACHtouch t) => messages.Add("up");
    }

    [Fact]
    public void TouchRouting_GoesToTheTouchedReceiver_OnceAFrameAndByFinger_OrToTheListenerInstead_AndNowhereWhileLocked()
    {
        using var g = new Game();
        var touch = Game.Find<ACHmultiTouch>();
        // The recorder goes on the first receiver, the log console, which sits under pixel (360,
        // 1203).
        var console = touch.receivers[0].AddComponent<TouchRecorder>();
        g.Player.Tap(360, 1203);
        Assert.Equal(new[] { "down", "tap", "up" }, console.messages);
        g.Player.Tap(360, 300);
        // A tap elsewhere adds nothing to the console's three messages.
        Assert.Equal(3, console.messages.Count);
        void Fingers(params (int id, TouchPhase phase, float y)[] fingers)
        {
            // Setting Input.touches directly lets fingers with chosen ids, phases and heights pass
            // through one frame at a time.
            Input.touches = fingers.Select(f => new Touch { fingerId = f.id, phase = f.phase, position = new Vector2(360, f.y) }).ToArray();
            g.Player.Frames(1);
        }
        // Sped up as past 50 points, frames run two fixed steps; a finger listed after another keeps
        // its own slot; a finger with no slot stops none of the others.
        Time.timeScale = 2;
        // One tap at double time scale must still give a single down, tap, up.
        g.Player.Tap(360, 1203);
        Time.timeScale = 1;
        // Finger 1 rests off the console while finger 0 taps it; then finger 5, which has no slot,
        // moves while finger 0 taps again. These two taps, the one at double speed and the first
        // make four triples.
        Fingers((1, TouchPhase.Stationary, 300), (0, TouchPhase.Began, 1203));
        Fingers((1, TouchPhase.Stationary, 300), (0, TouchPhase.Ended, 1203));
        Fingers((5, TouchPhase.Moved, 300), (0, TouchPhase.Began, 1203));
        Fingers((0, TouchPhase.Ended, 1203));
        Assert.Equal(Enumerable.Repeat(new[] { "down", "tap", "up" }, 4).SelectMany(m => m), console.messages);
        console.messages.Clear();
        var listener = new GameObject("Listener").AddComponent<TouchRecorder>();
        touch.SetListener(listener.gameObject);
        g.Player.Drag(360, 1203, 300, 1150);
        // With a listener set, a drag on the console goes to the listener as down, drag, up, and
        // the console gets nothing.
        Assert.Equal(new[] { "down", "drag", "up" }, listener.messages);
        Assert.Empty(console.messages);
        touch.Lock();
        g.Player.Tap(360, 1203);
        // Locked, the router sends nothing: the listener stays at 3 messages.
        Assert.Equal(3, listener.messages.Count);
    }

    [Fact]
    public void Purchases_StayUnpaidUnlessTheTestMakesTheStorePay_AndARestoreOnANewInstallUnlocksThemAgain()
    {
        // finally resets the store's static switch and transactions even if an assert fails, since
        // later tests share them.
        try
        {
            using var g = new Game();
            g.Click("No Ads");
            // Without paysForTesting the store does not pay, so ads stay on.
            Assert.False(ObscuredPrefs.GetBool(Prefs.AdsRemoved));
            Unibiller.paysForTesting = true;
            g.Click("No Ads");
            g.Click("Shop");
            g.Click("Paid Ball Slot");
            g.Click("Buy");
            Unibiller.paysForTesting = false;
            Assert.True(ObscuredPrefs.GetBool(Prefs.AdsRemoved));
            // With it on, both No Ads and the paid ball are bought.
            Assert.True(ObscuredPrefs.GetBool(Prefs.IAPBallPurchased));
            using var fresh = new Game();
            // A second Game has its own save folder, like a new install: ads are back on until
            // Restore unlocks both purchases from the store.
            Assert.False(ObscuredPrefs.GetBool(Prefs.AdsRemoved));
            fresh.Click("Settings");
            fresh.Click("Restore");
            Assert.True(ObscuredPrefs.GetBool(Prefs.AdsRemoved));
            Assert.True(ObscuredPrefs.GetBool(Prefs.IAPBallPurchased));
            fresh.Click("Close");
            fresh.Click("Reset");
            fresh.Click("Settings");
            fresh.Click("Restore");
            // After the debug Reset, Restore leaves ads on.
            Assert.False(ObscuredPrefs.GetBool(Prefs.AdsRemoved));
        }
        finally
        {
            Unibiller.paysForTesting = false;
            Unibiller.clearTransactions();
        }
    }

    [Fact]
    public void StartUpInterstitial_ShowsOnceAtLaunchInPortrait()
    {
        using var g = new Game(closePopup: false);
        // The host, run through a 7 s wait, must print the start-up interstitial exactly once.
        Assert.Equal(1, Count(g.RunHost("wait 7"), "Tapdaq: interstitial shown"));
    }
}
