/*
 * Picks the single reward offer shown in the middle button each time it is enabled. The order is
 * an available gift, then a rewarded game or video once the video countdown runs out, then a
 * one-time like offer, else the idle animation. The countdowns GamesToVideo and GamesToLike live
 * in Prefs and drop by one per enable. Offering a video sets the static penaltyInterstitial, and
 * if the button is then disabled without a click, GamesToInterstitial is zeroed. Rewards pay
 * diamonds through Reward.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;

public class MiddleButtonController : MonoBehaviour
{
    const int LIKE_EVERY_GAMES = 16;

    const int VIDEO_EVERY_GAMES = 5;

    const int REWARD_LIKE = 300;

    const int REWARD_VIDEO = 900;

    const int REWARD_GIFT = 500;

    [Header("Possible Buttons")]
    public GameObject videoForCoins;
    public GameObject bonusVideoForCoins;
    public GameObject likeForCoins;
    public GameObject giftForCoins;

    public GameObject giftTimer;

    public GameObject gemReward;

    public Text gemRewardText;

    public Text giftTimerText;

    public Animator middleButtonAnimator;

    /// <summary>
    /// Static, so it is shared across instances. It is set when a video offer appears and cleared
    /// by clicking the offer or by the penalty check.
    /// </summary>
    public static bool penaltyInterstitial = false;

    private System.TimeSpan timeToGift;

    /// <summary>
    /// Limits bonus offers to one per enable; only OnEnable clears it.
    /// </summary>
    private bool bonusVideoThisGame;

    public Image videoIcon1;

    public Image videoIcon2;

    public Sprite videoSprite;

    public Sprite gameSprite;

    void OnEnable()
    {
        bonusVideoThisGame = false;
        CheckFirstLaunch();
        SetMiddleButton();
    }

    void OnDisable()
    {
        CheckForPenaltyInterstitial();
    }



    void Update()
    {
        if(giftTimer.activeSelf)
        {
            UpdateGiftTimer();
        }
    }

    /// <summary>
    /// Shows the remaining hours and minutes as two-digit pairs, so 5 h 7 min left reads 05 07.
    /// Once the time is up, the timer is swapped for the gift button.
    /// </summary>
    void UpdateGiftTimer()
    {
        timeToGift = System.DateTime.Parse(ObscuredPrefs.GetString("NextGiftDate")) - System.DateTime.Now;

        if(timeToGift.TotalSeconds > 0)
        {
            giftTimerText.text = timeToGift.Hours.ToString("00") + " " + timeToGift.Minutes.ToString("00");
        }
        else
        {
            giftTimer.SetActive(false);
            giftForCoins.SetActive(true);
        }
    }

    /// <summary>
    /// Seeds the countdowns once: video after 5 enables, like after 8, and GamesToInterstitial a
    /// random 7 to 9, because Random.Range excludes its int upper bound.
    /// </summary>
    void CheckFirstLaunch()
    {
        if(!ObscuredPrefs.GetBool("MiddleButtonsFirstLaunch"))
        {
            ObscuredPrefs.SetBool("MiddleButtonsFirstLaunch", true);

            Debug.Log("Setting first launch middle buttoon prefs");

            Prefs.SetInt("GamesToVideo", VIDEO_EVERY_GAMES);
            Prefs.SetInt("GamesToLike", LIKE_EVERY_GAMES / 2);
            Prefs.SetInt("GamesToInterstitial", Random.Range(7, 10));
        }
    }

    public void SetMiddleButton()
    {
        ResetAllButtons();
        // Counters are decremented before the checks, so the seeded 5 reaches 0 on the fifth
        // enable. Adding the interval to a value that fell below zero shortens the next wait: from
        // -3, adding 5 leaves 2.
        Prefs.AddInt("GamesToVideo", -1);
        Prefs.AddInt("GamesToLike", -1);

        bool spawnGameTwice;

        // An odd GamesPlayed count allows the rewarded game; on even counts only the rewarded
        // video can be offered.
        if(Prefs.GetInt("GamesPlayed") % 2 == 0)
        {
            spawnGameTwice = false;
        }
        else
        {
            spawnGameTwice = true;
        }

        Debug.Log("Revarded game availability = " + AdsController.instance.IsRewardedGameAvailable());
        Debug.Log("Revarded video availability = " + AdsController.instance.IsRewardedVideoAvailable());

        if(GiftController.instance.IsGiftAvailable())
        {
            middleButtonAnimator.SetTrigger("Active");
            giftForCoins.SetActive(true);
        }
        else if(Prefs.GetInt("GamesToVideo") <= 0 && spawnGameTwice == true && AdsController.instance.IsRewardedGameAvailable())
        {
            middleButtonAnimator.SetTrigger("Active");
            videoForCoins.SetActive(true);
            videoIcon1.sprite = gameSprite;
            penaltyInterstitial = true;
            Prefs.AddInt("GamesToVideo", VIDEO_EVERY_GAMES);
            // WasLastVideoGame records which ad kind was offered, so ButtonVideo and
            // ButtonBonusVideo show the matching one.
            ObscuredPrefs.SetBool("WasLastVideoGame", true);
        }
        else if(Prefs.GetInt("GamesToVideo") <= 0 && AdsController.instance.IsRewardedVideoAvailable())
        {
            middleButtonAnimator.SetTrigger("Active");
            videoForCoins.SetActive(true);
            videoIcon1.sprite = videoSprite;

            penaltyInterstitial = true;
            Prefs.AddInt("GamesToVideo", VIDEO_EVERY_GAMES);
            ObscuredPrefs.SetBool("WasLastVideoGame", false);
        }
        else if(!ObscuredPrefs.GetBool("likeForCoinsUsed") && Prefs.GetInt("GamesToLike") <= 0)
        {
            middleButtonAnimator.SetTrigger("Active");
            likeForCoins.SetActive(true);
            Prefs.AddInt("GamesToLike", LIKE_EVERY_GAMES);
        }
        else
        {
            middleButtonAnimator.SetTrigger("Idle");
        }
    }

    /// <summary>
    /// Runs on disable. If an offered video was never clicked, GamesToInterstitial is forced to 0
    /// unless ads are removed. The flag is then cleared so the penalty applies once.
    /// </summary>
    void CheckForPenaltyInterstitial()
    {
        if(penaltyInterstitial && !ObscuredPrefs.GetBool("AdsRemoved"))
        {
            Prefs.SetInt("GamesToInterstitial", 0);
            GameAnalytics.NewDesignEvent("IgnoredRewardedVideo");
            penaltyInterstitial = false;
        }
    }

    /// <summary>
    /// Hides every offer and restores the interactability that the click handlers switch off.
    /// </summary>
    void ResetAllButtons()
    {
        bonusVideoForCoins.SetActive(false);
        videoForCoins.SetActive(false);
        likeForCoins.SetActive(false);
        giftForCoins.SetActive(false);
        giftTimer.SetActive(false);

        likeForCoins.GetComponent<Button>().interactable = true;
        videoForCoins.GetComponent<Button>().interactable = true;
        giftForCoins.GetComponent<Button>().interactable = true;
        bonusVideoForCoins.GetComponent<Button>().interactable = true;
    }

    public void ButtonVideo()
    {
        penaltyInterstitial = false;

        if(ObscuredPrefs.GetBool("WasLastVideoGame"))
        {
            Debug.Log("ButtonVideo() should show game");
            AdsController.instance.ShowRewardedGame();
            GameAnalytics.NewDesignEvent("ClickRewardedGame");
        }
        else
        {
            Debug.Log("ButtonVideo() should show video");
            AdsController.instance.ShowRewardedVideo();
            GameAnalytics.NewDesignEvent("ClickRewardedVideo");
        }
    }

    public void ButtonBonusVideo()
    {
        bonusVideoThisGame = true;
        penaltyInterstitial = false;

        if(ObscuredPrefs.GetBool("WasLastVideoGame"))
        {
            GameAnalytics.NewDesignEvent("ClickRewardedGameBONUS");
            AdsController.instance.ShowRewardedGame();
        }
        else
        {
            GameAnalytics.NewDesignEvent("ClickRewardedVideoBONUS");
            AdsController.instance.ShowRewardedVideo();
        }
    }

    /// <summary>
    /// The button is disabled at once against repeat taps. GiftsOpened is raised before the dates
    /// are set, so SetNextGiftDate takes its 360-minute branch. The last date is stored first
    /// because the next date is computed from it.
    /// </summary>
    public void ButtonGift()
    {
        giftForCoins.GetComponent<Button>().interactable = false;

        Prefs.AddInt("GiftsOpened", 1);
        GiftController.instance.SetLastGiftDate();
        GiftController.instance.SetNextGiftDate();

        GameAnalytics.NewDesignEvent("GiftOpened");
        Reward(REWARD_GIFT, "GIFT! +");

        // Setting bonusVideoThisGame here stops VideoCompleted from offering a second bonus after
        // this one.
        if(AdsController.instance.IsRewardedVideoAvailable())
        {
            bonusVideoForCoins.SetActive(true);
            bonusVideoThisGame = true;
            ObscuredPrefs.SetBool("WasLastVideoGame", false);
        }
    }

    /// <summary>
    /// Opens the page 0.1 s after the tap and pays 0.35 s after opening; the button becomes
    /// non-interactive immediately.
    /// </summary>
    public void ButtonLike()
    {
        Debug.Log("LikeForCoins");
        Invoke("LikeForCoinsInvoke", 0.1f);
        likeForCoins.GetComponent<Button>().interactable = false;
    }

    void LikeForCoinsInvoke()
    {
        Application.OpenURL("https://m.facebook.com/ixbedor");
        Invoke("LikeForCoinsPost", 0.35f);
    }

    /// <summary>
    /// Marks the like reward as used for good, saves prefs right away, and sends the Buttons
    /// message to the Main and Game Over GUIs.
    /// </summary>
    void LikeForCoinsPost()
    {
        Reward(REWARD_LIKE, "REWARD! +");
        ObscuredPrefs.SetBool("likeForCoinsUsed", true);
        ObscuredPrefs.Save();
        GUIs.instance.Send("Buttons", new string[]
        {
            "Main", "Game Over"
        });
    }

    /// <summary>
    /// Pays 900 diamonds, then offers at most one bonus. It offers a rewarded game if the previous
    /// ad was a video and a game is available, otherwise a rewarded video if one is available.
    /// </summary>
    public void VideoCompleted()
    {
        Reward(REWARD_VIDEO, "REWARD! +");

        if(!bonusVideoThisGame && AdsController.instance.IsRewardedGameAvailable()
            && !ObscuredPrefs.GetBool("WasLastVideoGame"))
        {
            bonusVideoForCoins.SetActive(true);
            videoIcon2.sprite = gameSprite;
            bonusVideoThisGame = true;
            ObscuredPrefs.SetBool("WasLastVideoGame", true);
        }
        else if(!bonusVideoThisGame && AdsController.instance.IsRewardedVideoAvailable())
        {
            bonusVideoForCoins.SetActive(true);
            videoIcon2.sprite = videoSprite;
            bonusVideoThisGame = true;
            ObscuredPrefs.SetBool("WasLastVideoGame", false);
        }
    }

    /// <summary>
    /// Hides all offers and shows the label with the amount appended, so "GIFT! +" and 500 give
    /// "GIFT! +500".
    /// </summary>
    public void Reward(int amount, string source)
    {
        videoForCoins.SetActive(false);
        bonusVideoForCoins.SetActive(false);
        likeForCoins.SetActive(false);
        giftForCoins.SetActive(false);
        gemReward.SetActive(true);
        gemRewardText.text = source + amount;
        Prefs.AddInt("Diamonds", amount);
        AudioController.instance.Play("doliczenie_diamentow", 1, 1);

        GUI_Diamonds.instance.UpdateDiamondsText();
    }
}
