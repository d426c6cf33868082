/*
 * Checks the rules the jobs rest on through the same Session commands: combo scoring, tower
 * refills, the first ring layout, best score, the one-time second chance, sound, the back-press
 * window, pickups and walls. The ad tests each build their own remote settings file with Config
 * and Android and hand its path to Start. Start can be called again inside one test to begin
 * afresh with other settings.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : Session
{
    /// <summary>
    /// Wraps the fragment in an ads object and writes it to a temp file with a fresh GUID in its
    /// name, so no test reads another test's settings.
    /// </summary>
    static string Config(string android)
    {
        string path = Path.Combine(Path.GetTempPath(), "remote-config-" + Guid.NewGuid() + ".json");
        File.WriteAllText(path, "{\"ads\": {" + android + "}}");
        return path;
    }

    /// <summary>
    /// Builds the android block. AdMob IDs are fixed as b, i and r, and the Facebook banner and
    /// interstitial share fbId. The tests pass an empty fbId where a Facebook load must fail, and
    /// the enable flags are strings.
    /// </summary>
    static string Android(string adsCat, string fbId, string enableBanner = "true", string enableInter = "true")
    {
        return "\"android\": {\"admob_bannerID\": \"b\", \"admob_interID\": \"i\", \"admob_rewardID\": \"r\", \"fb_bannerID\": \"" + fbId + "\", \"fb_interID\": \"" + fbId
            + "\", \"fb_rewardID\": \"\", \"enable_banner\": \"" + enableBanner + "\", \"enable_inter\": \"" + enableInter + "\", \"enable_reward\": \"true\", \"time_show_ads\": \"60000\", \"adsCat\": \"" + adsCat + "\"}";
    }

    [Fact]
    public void Gaps_in_a_row_score_one_two_three_then_twice_the_combo()
    {
        Start();
        Run("click ScenePlay PlayGame");
        // The increments are 1, 2, 3, then 8 and 10: from the fourth gap in a row each gap scores
        // twice the combo count, 2 × 4 and 2 × 5.
        foreach (int total in new[] { 1, 3, 6, 14, 24 })
        {
            Drop();
            Assert.Equal(total, ScoreManager.score);
        }
    }

    [Fact]
    public void The_tower_gets_five_rings_when_ten_or_fewer_are_left()
    {
        Start();
        Run("click ScenePlay PlayGame");
        // A ring leaves the tower one gap after its own, so ten gaps remove nine of the twenty and
        // leave 11. The eleventh gap leaves 10, which adds a batch of five for 15.
        for (int i = 0; i < 10; i++)
        {
            Drop();
        }
        Run("frames 1");
        Assert.Equal(11, Find("Tower").transform.childCount);
        Drop();
        Run("frames 1");
        Assert.Equal(15, Find("Tower").transform.childCount);
    }

    [Fact]
    public void The_first_batch_opens_its_top_rings_at_slots_0_1_8_9_with_no_hazard_in_its_top_four()
    {
        Start();
        Transform tower = Find("Tower").transform;
        // Only the top four rings of the first batch are checked: no deadly wing, no active wall,
        // no moving piece. The top two open exactly the wings with indices 0, 1, 8 and 9.
        for (int i = 0; i < 4; i++)
        {
            Transform ring = tower.GetChild(i);
            Assert.DoesNotContain(Contacts.Children(ring.GetChild(2)), Deadly);
            Assert.False(ring.GetChild(1).gameObject.activeSelf || ring.GetChild(3).childCount > 0);
            if (i < 2)
            {
                Assert.Equal(new[] { 0, 1, 8, 9 }, Contacts.Children(ring.GetChild(2)).FindAll(w => !Contacts.Solid(w)).ConvertAll(w => w.GetComponent<WingController>().index));
            }
        }
    }

    [Fact]
    public void The_best_score_only_rises_and_is_saved_as_highscore()
    {
        Start();
        // With a stored best of 1000, a lower run score changes neither the prefs nor the screen.
        PlayerPrefs.SetInt("highscore", 1000);
        Run("click ScenePlay PlayGame", "frames 1");
        Die();
        Run("click ScenePlay SkipSecondChange");
        Assert.Equal(1000, PlayerPrefs.GetInt("highscore"));
        Assert.Contains("HighScore: 1000", Program.Look());
    }

    [Fact]
    public void The_second_chance_comes_once_per_scene_load_and_skipping_or_time_running_out_ends_the_run()
    {
        // After the reward is used, a second death goes straight to game over. After a restart the
        // chance returns: it still shows at 590 frames, has turned to game over by 605, and
        // skipping it ends the run at once.
        Start();
        Run("click ScenePlay PlayGame");
        Die();
        Run("click ScenePlay ShowReward", "frames 2");
        Die();
        Assert.True(Find("GameOverPanel").activeSelf);
        Run("click ScenePlay Restart", "frames 2");
        Die();
        Run("frames 590");
        Assert.True(Find("SecondChancePanel").activeSelf);
        Run("frames 15");
        Assert.True(Find("GameOverPanel").activeSelf);
        Run("click ScenePlay Restart", "frames 2");
        Die();
        Run("click ScenePlay SkipSecondChange");
        Assert.True(Find("GameOverPanel").activeSelf);
        Assert.Null(Find("SecondChancePanel"));
    }

    [Fact]
    public void ShowInter_keeps_its_interval_and_tries_facebook_then_admob_then_unity()
    {
        // With Facebook as the category, the first restart after 125 frames shows its
        // interstitial. A second restart straight after shows none because the interval has not
        // passed, and Unity Ads is never reached.
        Start(Config(Android("fb", "f")));
        Run("frames 125", "click ScenePlay Restart", "frames 2");
        Assert.Contains("Audience Network: interstitial shown", Log);
        Run("click ScenePlay Restart", "frames 2");
        Assert.Equal(1, Count(Log, "interstitial shown"));
        Assert.DoesNotContain("Unity Ads", Log);
        Assert.Equal(3, Count(Log, "Load Reward"));

        // An empty Facebook ID fails with No fill, and AdMob shows the interstitial instead.
        Start(Config(Android("fb", "")));
        Run("frames 125", "click ScenePlay Restart", "frames 2");
        Assert.Contains("FB Interstitial failed to load with error: No fill", Log);
        Assert.Contains("Admob Interstitial Opening", Log);

        // With AdMob as the category and enable_inter false, Unity Ads plays a video, after two
        // reward loads.
        Start(Config(Android("admob", "f", "true", "false")));
        Run("frames 125", "click ScenePlay Restart", "frames 2");
        Assert.Contains("Unity Ads: video shown", Log);
        Assert.Equal(2, Count(Log, "Load Reward"));
    }

    [Fact]
    public void Remote_settings_leave_ads_off_for_True_for_no_file_and_for_no_android_block()
    {
        // The flag must be lowercase true: True leaves the banner off, while the interstitial,
        // still enabled, loads.
        Start(Config(Android("admob", "", "True")));
        Run("frames 125");
        Assert.DoesNotContain("BannerRequest", Log);
        Assert.Contains("Admob Interstitial loaded", Log);

        // A missing file loads no ads at all. A file without an android block loads but sets no
        // IDs.
        Start("no-such-file.json", "Fetch failed for unknown reason");
        Run("frames 125");
        Assert.DoesNotContain("BannerRequest", Log);
        Assert.DoesNotContain("Interstitial", Log);

        Start(Config("\"ios\": {}"), "Remote data loaded");
        Run("frames 125");
        Assert.DoesNotContain("fbbannerId", Log);
        Assert.DoesNotContain("Interstitial", Log);
    }

    [Fact]
    public void The_facebook_banner_hands_over_to_admob_at_its_fourth_failure()
    {
        Start(Config(Android("fb", "")));
        // Two clicks reach error 3, so one failure came before them; AdMob stays unused so far.
        // The third click gives error 4 and the AdMob banner with ID b.
        Run("frames 125", "click AdsManager FbBannerRequest", "frames 1", "click AdsManager FbBannerRequest", "frames 1");
        Assert.Contains("FB banner load error 3", Log);
        Assert.DoesNotContain("admob request banner", Log);
        Run("click AdsManager FbBannerRequest", "frames 2");
        Assert.Contains("FB banner load error 4", Log);
        Assert.Contains("AdMob: banner b shown at Bottom", Log);
    }

    [Fact]
    public void Sound_is_silent_on_the_start_screen_and_never_cuts_a_playing_clip()
    {
        Start();
        // The start-screen bounce is silent. In play, clip 2 starts, and clip 1, asked for 30
        // frames later, is dropped, so only the gameover sound is logged.
        Run("frames 200");
        Assert.True(Ball.GetComponent<Animator>().enabled);
        Assert.DoesNotContain("Sound:", Log);
        Run("click ScenePlay PlayGame", "click ScenePlay PlayAudio 2", "frames 30", "click ScenePlay PlayAudio 1");
        Assert.Equal(1, Count(Log, "Sound:"));
        Assert.Contains("Sound: gameover", Log);
    }

    [Fact]
    public void The_back_press_window_lapses_after_two_seconds()
    {
        Start();
        // 121 frames is just past two seconds, so the second press toasts again instead of
        // quitting.
        Run("back", "frames 121", "back");
        Assert.Equal(2, Count(Log, "Toast: Press back again to quit"));
        Assert.False(Player.quit);
    }

    [Fact]
    public void A_pickup_sets_the_falling_time_without_adding_and_caps_it_at_20()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Transform pickup = NextRing().GetChild(4);
        // The pickup is re-enabled before each trigger. The time reads 5, 6 and so on, reaches 20
        // at the sixteenth trigger (i = 15) and stays 20 at the seventeenth.
        for (int i = 0; i < 17; i++)
        {
            pickup.gameObject.SetActive(true);
            Ball.gameObject.SendMessage("OnTriggerEnter", pickup.GetComponent<Collider>());
            Assert.Equal(Math.Min(5 + i, 20), Jumping.timeFalling);
        }
    }

    [Fact]
    public void A_moving_wall_stops_at_game_over()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Transform wall = null;
        // Rings are generated until one has an active wall with moveCase 0. After game over, that
        // wall must hold its position for 60 frames and no error may be logged.
        while (wall == null)
        {
            Run("click Enviroment GenarateCylinder 1");
            Transform ring = Find("Tower").transform.GetChild(Find("Tower").transform.childCount - 1);
            wall = ring.GetChild(1).gameObject.activeSelf && ring.GetChild(1).GetComponent<WallMoving>().moveCase == 0 ? ring.GetChild(1) : null;
        }
        Run("frames 10", "click ScenePlay GameOver");
        Vector3 at = wall.localPosition;
        Run("frames 60");
        Assert.Equal(at, wall.localPosition);
        Assert.DoesNotContain("Error", Log);
    }
}
