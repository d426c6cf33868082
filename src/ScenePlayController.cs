/*
 * Runs the play scene's menus and round flow. Awake links the ad components, applies KeyPre
 * colours, pools ten score popups and one combo popup, and restores the sound icon. It starts play
 * at once if the static isplayed flag is already set; otherwise it waits on the start panel.
 * During play, ScoreAni and Comboo reuse the pooled popups, and ScoreAnimation hides them again
 * when their lifeTime runs out. When SecondChance allows it, SetSecondChange shows a ten-second
 * offer that ends in GameOver on expiry or skip, or hands over to the ad through ShowReward.
 * ResumeGameAfterWatchAds clears the current cylinder and relaunches the ball.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ToastPlugin;
using UnityEngine.Advertisements;
using Firebase.Analytics;

public class ScenePlayController : MonoBehaviour
{
    // button sound
    public Sprite[] sprite;
    public AudioClip[] auClip;
    /// <summary>
    /// Static, so the mute choice survives reloads of this scene and is shared by any instance;
    /// DefaultSound reads it to pick the icon.
    /// </summary>
    static bool isMute;
    bool isPause;
    public GameObject btn_sound;
    public GameObject btn_sound_over;
    //UI start game
    public GameObject uiStartGmame;
    public GameObject scorePrefab;
    public GameObject combooPrefab;
    public GameObject bg;
    public GameObject ballJump;
    public GameObject scoreText;
    public GameObject highScore;
    public GameObject best;
    public GameObject combooParent;
    public GameObject scoreAniparent;
    
    [HideInInspector]
    public bool isMoveCamera = false;
    /// <summary>
    /// Static, so once any round has started, later loads of this scene skip the start panel in
    /// Awake.
    /// </summary>
    public static bool isplayed = false;
    
    KeyPre key;
    public GameObject UiGameOver;
    public GameObject seconChanceObj;

    // this variable use to check player clicked back 2 times for quit app
    bool isBackPressed = false;
    public bool usedSecondChance = false;
    /// <summary>
    /// Seconds left in which a second Escape press quits; each first press resets it to 2.
    /// </summary>
    float delayShowMss = 2f;
    /// <summary>
    /// Countdown for the second-chance offer in seconds; Update divides it by 10 to drive the fill
    /// image.
    /// </summary>
    float lifeTimeSeconchance = 10f;
    AdsManager ads;
    AdmobLoadAds admobAds;
    public bool rewardWatched = false;
    GameObject adsCanvas;
    [HideInInspector]
    public bool allowRotate = false;
    void Awake()
    {
        

        // Both ad components must sit on one active object named AdsManager when Awake runs, or
        // Find returns null and these lines throw.
        ads = GameObject.Find("AdsManager").GetComponent<AdsManager>();
        admobAds = GameObject.Find("AdsManager").GetComponent<AdmobLoadAds>();
        key = GetComponent<KeyPre>();
        key.setDefautColor(bg, ballJump, scoreText, highScore, best);
        UiGameOver.SetActive(false);
        // PlayGame runs before the score is reset and before the popups are pooled, and it does
        // not depend on either.
        if (isplayed)
        {
            PlayGame();
        }
        ScoreManager.score = 0;
        Resources.UnloadUnusedAssets();
        InstanParentScoreAndScoreAni();
        // Runs after the new copy of the scene is set up, so it can detect copies left by additive
        // reloads.
        RemoveOldScene();
        seconChanceObj.SetActive(false);
        DefaultSound();
        ActiveAds();
        
    }

    void Start()
    {
        // ActiveAds has already run in Awake, so with a network connection the component is
        // enabled by now and a rewarded ad is requested.
        if (ads.isActiveAndEnabled)
        {
            ads.RewairdRequest();
        }
    }

    /// <summary>
    /// Loading scene 0 in single mode unloads every loaded scene. This clears stacked copies when
    /// more than two scenes are counted.
    /// </summary>
    void RemoveOldScene()
    {
        if (SceneManager.sceneCount > 2)
        {
            SceneManager.LoadScene(0);
        }
    }

    void Update()
    {
        // check player clicked back button 2 times for quit app
        if (UiGameOver.activeSelf || uiStartGmame.activeSelf)
        {
            // The back-press timer only ticks while a menu panel is shown, so the quit window is
            // frozen during play.
            QuitGame();
        }

        if (seconChanceObj.activeSelf)
        {
            lifeTimeSeconchance -= Time.deltaTime;
            // The child path is fixed by the panel hierarchy; for example, with 4 seconds left the
            // fill is 0.4.
            seconChanceObj.transform.GetChild(4).GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = lifeTimeSeconchance / 10;
            // On expiry the panel is hidden and the round ends as if the player had skipped.
            if (lifeTimeSeconchance < 0)
            {
                seconChanceObj.SetActive(false);
                GameOver();
                
            }
                
        }
        
    }

    /// <summary>
    /// With ten pooled popups, at most ten can show at once; ScoreAni drops a request when all are
    /// active.
    /// </summary>
    void InstanParentScoreAndScoreAni()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject scores = Instantiate(scorePrefab, scorePrefab.transform.localPosition, Quaternion.identity);
            scores.GetComponent<Text>().color = GetComponent<KeyPre>().defaultScoreTextAni;
            scores.SetActive(false);
            // worldPositionStays is false, so the clone keeps the prefab's local position relative
            // to the new parent.
            scores.transform.SetParent(scoreAniparent.transform, false);
        }

        GameObject combooo = Instantiate(combooPrefab, combooPrefab.transform.localPosition, Quaternion.identity);
        combooo.GetComponent<Text>().color = GetComponent<KeyPre>().defaultTextComboo;
        combooo.SetActive(false);
        combooo.transform.SetParent(combooParent.transform, false);
    }

    /// <summary>
    /// The first Escape press shows a toast and arms isBackPressed for 2 seconds. A second press
    /// within that window quits. For example, presses 1.5 s apart quit; presses 2.5 s apart show
    /// the toast again.
    /// </summary>
    void QuitGame()
    {
        delayShowMss -= Time.deltaTime;
        if (delayShowMss < 0)
        {
            isBackPressed = false;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isBackPressed == true)
            {
                Application.Quit();
                print("App quit");
            }

            else
            {
                ToastHelper.ShowToast("Press back again to quit", false);
                delayShowMss = 2f;
                isBackPressed = true;
            }
        }
    }
    public void Restart()
    {
        
        showInter();
        
        
    }
    /// <summary>
    /// The unload is asynchronous, so the new copy's Awake may still count the old one;
    /// RemoveOldScene handles the case of more than two scenes.
    /// </summary>
    public void LoadScene()
    {
        SceneManager.UnloadSceneAsync(1);
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
        
    }

    public void RateUs()
    {
        // Opens the Android store page for the app id stored in KeyPre.
        Application.OpenURL("market://details?id=" + GetComponent<KeyPre>().rate_id_android);
    }


    /// <summary>
    /// sprite[0] means sound on and sprite[1] means muted; the in-game and game-over buttons are
    /// kept in step.
    /// </summary>
    void DefaultSound()
    {
        if (isMute == false)
        {
            btn_sound.GetComponent<Image>().sprite = sprite[0];
            btn_sound_over.GetComponent<Image>().sprite = sprite[0];
        }
        else
        {
            btn_sound.GetComponent<Image>().sprite = sprite[1];
            btn_sound_over.GetComponent<Image>().sprite = sprite[1];
        }
    }

    /// <summary>
    /// Flips isMute and swaps both icons. PlayAudio reads the same flag, so the change takes effect
    /// on the next clip.
    /// </summary>
    public void SoundChange()
    {
        if (isMute == true)
        {
            btn_sound.GetComponent<Image>().sprite = sprite[0];
            btn_sound_over.GetComponent<Image>().sprite = sprite[0];
            isMute = false;
        }
        else
        {
            btn_sound.GetComponent<Image>().sprite = sprite[1];
            btn_sound_over.GetComponent<Image>().sprite = sprite[1];
            isMute = true;
        }
    }

    /// <summary>
    /// Without a network the ads component keeps its current enabled state; otherwise it is enabled
    /// before Start checks it.
    /// </summary>
    void ActiveAds()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Error. Check internet connection!");
        }
        else
        {
            if (ads.isActiveAndEnabled == false)
            {
                ads.enabled = true;
            }
        }
    }
    

    /// <summary>
    /// Hides the start panel and turns on camera movement and rotation. Setting isplayed makes
    /// later loads of this scene start directly.
    /// </summary>
    public void PlayGame()
    {
        uiStartGmame.SetActive(false);
        scoreText.SetActive(true);
        isMoveCamera = true;
        isplayed = true;
        scoreText.SetActive(true);
        allowRotate = true;
    }

    /// <summary>
    /// Uses the first inactive pooled popup. For example, comboo 3 shows "+3" for 0.8 s until
    /// ScoreAnimation hides it. If all popups are busy, nothing is shown.
    /// </summary>
    public void ScoreAni(int comboo)
    {
        for (int i = 0; i < scoreAniparent.transform.childCount; i++)
        {
            if (scoreAniparent.transform.GetChild(i).gameObject.activeSelf == false)
            {
                scoreAniparent.transform.GetChild(i).gameObject.SetActive(true);
                scoreAniparent.transform.GetChild(i).GetComponent<ScoreAnimation>().lifeTime = 0.8f;
                scoreAniparent.transform.GetChild(i).GetComponent<Text>().text = "+" + comboo;
                scoreAniparent.transform.GetChild(i).GetComponent<Animator>().enabled = true;
                return;
            }
        }
    }

    public void Comboo()
    {
        // Random.Range with int bounds excludes the maximum, so the index is 0 to Length-1.
        int radNo = Random.Range(0, GetComponent<KeyPre>().textComboo.Length);
        // The single combo popup is reused, so a new combo restarts it with a fresh phrase and a
        // one-second life.
        combooParent.transform.GetChild(0).gameObject.SetActive(true);
        combooParent.transform.GetChild(0).GetComponent<Text>().text = GetComponent<KeyPre>().textComboo[radNo];
        combooParent.transform.GetChild(0).GetComponent<Animator>().enabled = true;
        combooParent.transform.GetChild(0).GetComponent<ScoreAnimation>().lifeTime = 1f;
    }

   /// <summary>
   /// Returns true at most once per scene load, because usedSecondChance is an instance field. It
   /// also requires a rewarded ad to be ready from AdMob or Unity Ads. Setting the flag on success
   /// makes later calls return false.
   /// </summary>
   public bool SecondChance()
    {
        if (usedSecondChance == false)
        {
            if (admobAds.admobRewardLoaded == true || Advertisement.IsReady("rewardedVideo"))
            {
                usedSecondChance = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops rotation and fills the offer panel. Children 1 to 3 hold the score, the label and the
    /// best score in KeyPre's colours. The game-over panel is hidden while the offer is up.
    /// </summary>
    public void SetSecondChange()
    {
        allowRotate = false;
        seconChanceObj.SetActive(true);
        seconChanceObj.transform.GetChild(1).GetComponent<Text>().color = GetComponent<KeyPre>().defaltTextColor;
        seconChanceObj.transform.GetChild(1).GetComponent<Outline>().effectColor = GetComponent<KeyPre>().defaultOutLineTextColor;
        seconChanceObj.transform.GetChild(1).GetComponent<Text>().text = ScoreManager.score.ToString();
        seconChanceObj.transform.GetChild(2).GetComponent<Text>().color = GetComponent<KeyPre>().defaltTextColor;
        seconChanceObj.transform.GetChild(2).GetComponent<Outline>().effectColor = GetComponent<KeyPre>().defaultOutLineTextColor;
        seconChanceObj.transform.GetChild(2).GetComponent<Text>().text = "BEST";
        seconChanceObj.transform.GetChild(3).GetComponent<Text>().color = GetComponent<KeyPre>().defaltTextColor;
        seconChanceObj.transform.GetChild(3).GetComponent<Outline>().effectColor = GetComponent<KeyPre>().defaultOutLineTextColor;
        seconChanceObj.transform.GetChild(3).GetComponent<Text>().text = ScoreManager.highScore.ToString();
        UiGameOver.SetActive(false);
    }

    public void SkipSecondChange()
    {
        // Zeroing the countdown ends the offer at once; clip 2 is the game-over sound.
        lifeTimeSeconchance = 0;
        PlayAudio(2);
        GameOver();
        
    }
    
    public void ShowReward()
    {
        // Both panels are hidden before AdsManager plays the rewarded ad.
        UiGameOver.SetActive(false);
        seconChanceObj.SetActive(false);
        ads.ShowReward();
    }

    public void GameOver()
    {
        // Runs first so that highScore already includes this round's score before it is saved to
        // PlayerPrefs and shown on child 6.
        GetComponentInChildren<ScoreManager>().setUIScore();
        PlayerPrefs.SetInt(GetComponent<KeyPre>().highScore, ScoreManager.highScore);
        allowRotate = false;
        isMoveCamera = false;
        UiGameOver.transform.GetChild(6).GetComponent<Text>().text = "" + ScoreManager.highScore;
        int combo = combooParent.transform.childCount;
        for (int i = 0; i < combo; i++)
        {
            combooParent.transform.GetChild(i).gameObject.SetActive(false);
        }
        ballJump.transform.GetChild(1).gameObject.SetActive(true);
        ballJump.transform.GetChild(0).gameObject.SetActive(false);
        ballJump.transform.GetChild(3).gameObject.SetActive(false);
        // BallJumping's isGameOver flag is also what WallMoving checks to stop walls moving.
        ballJump.GetComponent<BallJumping>().isGameOver = true;
        seconChanceObj.SetActive(false);
        UiGameOver.SetActive(true);
        LeaderBoard.AddScoreToLearderBoard(ScoreManager.score);
    }

    void showInter()
    {
        // After a watched reward the scene reloads directly; otherwise ads.ShowInter is called and
        // LoadScene is not called here.
        if (rewardWatched == false)
        {
            ads.ShowInter();
        }
        else
        {
            LoadScene();
        }
    }
    public void ResumeGameAfterWatchAds()
    {
        allowRotate = true;
        FirebaseAnalytics.LogEvent("Reward_clicked");
        // Clears the cylinder the ball is on. Children 1, 3 and 4 are hidden, everything under
        // child 5 is destroyed, and the wings under child 2 stop blinking and get the default
        // colour back.
        GameObject cylenderObj = ballJump.GetComponent<BallJumping>().cylender;
        cylenderObj.transform.GetChild(1).gameObject.SetActive(false);
        cylenderObj.transform.GetChild(3).gameObject.SetActive(false);
        cylenderObj.transform.GetChild(4).gameObject.SetActive(false);
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs.
        for(int i = 0; i < cylenderObj.transform.GetChild(5).transform.childCount; i++)
        {
            Destroy(cylenderObj.transform.GetChild(5).transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < cylenderObj.transform.GetChild(2).transform.childCount; i++)
        {
            cylenderObj.transform.GetChild(2).transform.GetChild(i).GetComponent<WingController>().isCurrentChangeColor = false;
            cylenderObj.transform.GetChild(2).transform.GetChild(i).transform.GetChild(0).GetComponent<MeshRenderer>().material.color = GetComponentInParent<KeyPre>().defaultBoxColor;
        }
        ballJump.transform.GetChild(0).gameObject.SetActive(true);
        ballJump.transform.GetChild(3).gameObject.SetActive(true);
        // Turning physics back on and setting an upward speed of 6 relaunches the ball from where
        // it stopped.
        ballJump.GetComponent<Rigidbody>().isKinematic = false;
        ballJump.GetComponent<Rigidbody>().velocity = new Vector3(0, 6, 0);
    }


    /// <summary>
    /// Toggles Time.timeScale between 0 and 1. At 0, FixedUpdate stops and Time.deltaTime is 0, so
    /// every countdown here freezes.
    /// </summary>
    public void Pause()
    {
        if (isPause == false)
        {
            Time.timeScale = 0;
            isPause = true;
        }
        else
        {
            Time.timeScale = 1;
            isPause = false;
        }
    }

    public void PlayAudio(int index) // 0: start audio, 1 increase audio, 2 game over audio, 3 popup scale , 4 popup change scene
    {
        // Stays silent while the start panel is shown or sound is muted.
        if (uiStartGmame.activeSelf == true || isMute)
        {
            return;
        }
        // A request made while a clip is still playing is dropped, not queued.
        if (GetComponent<AudioSource>().isPlaying == false)
        {
            GetComponent<AudioSource>().clip = auClip[index];
            GetComponent<AudioSource>().Play();
        }
    }
}
