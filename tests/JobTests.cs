/*
 * Plays the game end to end as a player would: most tests call Start, feed text commands to Run,
 * and then read game state, the screen text from Program.Look and the Log of platform calls. A
 * command names a key, a swipe, a count of frames, or an object and the method to click on it, so
 * timings are counted in frames. The fps test pins that rate at 60 per second. Rings are read by
 * child index: 1 is the wall, 2 holds the wings, 3 the moving pieces, 4 the pickup and 5 the
 * splashes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test for each job the game offers, run as a player runs it.
/// </summary>
public class JobTests : Session
{
    [Fact]
    public void Start_loads_both_scenes_with_a_palette_twenty_rings_and_a_bouncing_ball()
    {
        // Two hundred frames let the start-screen bounce run. The background must use the colour
        // KeyPre picked with its rdColor index.
        Start();
        Run("frames 200");
        KeyPre key = Play.GetComponent<KeyPre>();
        Assert.Equal(2, SceneManager.sceneCount);
        Assert.Equal(key.bgColor[key.rdColor], Find("Background").GetComponent<Image>().color);
        Assert.Equal(20, Find("Tower").transform.childCount);
        Assert.True(Find("StartPanel").activeSelf);
        Assert.True(Ball.position.y > 0 && Ball.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void Play_hides_the_start_panel_shows_the_score_lets_the_tower_turn_and_narrows_the_view()
    {
        Start();
        // Forty frames after PlayGame give the camera time to reach a field of view of 75.
        Run("click ScenePlay PlayGame", "frames 40");
        Assert.Null(Find("StartPanel"));
        Assert.Contains("Score: 0", Program.Look());
        Assert.True(Play.allowRotate);
        Assert.Equal(75, Find("Camera").GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void Turning_by_keys_and_swipe()
    {
        Start();
        Transform tower = Find("Tower").transform;
        // Input before PlayGame leaves the tower at 0 degrees. After it, the A input turns the
        // tower to 20. The D input takes it 40 back, to 340 (minus 20), and the swipe takes off
        // another 10, to 330. Angles are compared to three decimals.
        Run("key A 5");
        Assert.Equal(0, tower.eulerAngles.y, 3);
        Run("click ScenePlay PlayGame", "key A 5");
        Assert.Equal(20, tower.eulerAngles.y, 3);
        Run("key D 10");
        Assert.Equal(340, tower.eulerAngles.y, 3);
        Run("swipe 12 1");
        Assert.Equal(330, tower.eulerAngles.y, 3);
    }

    [Fact]
    public void Landing_bounces_splashes_blinks_the_ring_and_the_camera_follows_down()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Transform top = NextRing();
        // A landing on the wing picked by Safe sets the upward speed to 6, rounded to whole units.
        // It also leaves a splash under child 5 and sets the landed wing blinking.
        Land(Safe);
        Assert.Equal(6, Body.velocity.y, 0);
        Assert.True(top.GetChild(5).childCount > 0);
        Assert.True(top.GetChild(2).GetChild(0).GetComponent<WingController>().isCurrentChangeColor);
        // After a gap the next landing is lower, so the camera has followed below 0.
        Drop();
        Land(Safe);
        Assert.True(Find("Camera").transform.position.y < 0);
    }

    [Fact]
    public void A_gap_releases_the_wings_scores_by_combo_shows_a_popup_and_drops_the_top_ring()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Transform top = NextRing();
        // The first gap scores 1 and frees that ring's wings, but the ring stays in the tower. It
        // is destroyed only at the next gap, which leaves 19 of 20 rings and adds 2 for a score of
        // 3.
        Drop();
        Assert.Equal(1, ScoreManager.score);
        Assert.Contains("ScorePopup: +1", Program.Look());
        Assert.DoesNotContain(Contacts.Children(top.GetChild(2)), Contacts.Solid);
        Transform second = NextRing();
        Drop();
        Assert.Equal(3, ScoreManager.score);
        Assert.True(top == null);
        Assert.Equal(19, Find("Tower").transform.childCount);
        Run("frames 2");
        // The released wings fade. The same material instance is read two frames apart and its
        // alpha is below 1. After 150 more frames no wing is left.
        MeshRenderer flying = second.GetChild(2).GetChild(0).GetChild(0).GetComponent<MeshRenderer>();
        Material fading = flying.material;
        Run("frames 2");
        Assert.Same(fading, flying.material);
        Assert.True(fading.color.a < 1);
        Run("frames 150");
        Assert.Equal(0, second.GetChild(2).childCount);
    }

    [Fact]
    public void Three_gaps_in_a_row_smash_the_next_ring_and_show_a_combo_word()
    {
        Start();
        Run("click ScenePlay PlayGame");
        // Three gaps score 1 + 2 + 3 = 6. The next landing on a solid wing smashes that ring
        // instead of bouncing and adds nothing. The combo text must be one of KeyPre's textComboo
        // words.
        Drop();
        Drop();
        Drop();
        Transform ring = NextRing();
        Land(Contacts.Solid);
        Assert.Equal(6, ScoreManager.score);
        Assert.DoesNotContain(Contacts.Children(ring.GetChild(2)), Contacts.Solid);
        Assert.Contains(Find("Combo").transform.GetChild(0).GetComponent<Text>().text, Play.GetComponent<KeyPre>().textComboo);
    }

    [Fact]
    public void A_pickup_gives_falling_mode_with_a_countdown_lower_bounces_and_released_rings()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Transform ring = NextRing();
        Assert.True(Aim(ring, Safe));
        // Aim must succeed first. Then the pickup child is switched on and turned to 165 degrees
        // before the test waits for falling mode.
        ring.GetChild(4).gameObject.SetActive(true);
        ring.GetChild(4).rotation = Quaternion.Euler(0, 165, 0);
        Until(() => Jumping.FallingMode);
        // In falling mode the bounce speed is 5 instead of 6 and the ring's wings are released.
        // After 30 frames the label reads 4, and by 330 frames the mode has ended.
        Assert.Equal(5, Body.velocity.y, 0);
        Assert.DoesNotContain(Contacts.Children(ring.GetChild(2)), Contacts.Solid);
        Run("frames 30");
        Assert.Contains("FallingTime: 4", Program.Look());
        Run("frames 300");
        Assert.False(Jumping.FallingMode);
    }

    [Fact]
    public void Walls_and_moving_pieces_move_and_end_the_run()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Transform wall = null, piece = null;
        // Rings are generated one at a time until one has an active wall and one has a moving
        // piece. These may be two different rings.
        while (wall == null || piece == null)
        {
            Run("click Enviroment GenarateCylinder 1");
            Transform ring = Find("Tower").transform.GetChild(Find("Tower").transform.childCount - 1);
            wall = ring.GetChild(1).gameObject.activeSelf ? ring.GetChild(1) : wall;
            piece = ring.GetChild(3).childCount > 0 ? ring.GetChild(3).GetChild(0) : piece;
        }
        Vector3 wallAt = wall.localPosition;
        Quaternion wallTurn = wall.localRotation, pieceTurn = piece.localRotation;
        Run("frames 20");
        // Within 20 frames the wall must have moved or turned, and the piece must have turned.
        Assert.True(wallAt.x != wall.localPosition.x || wallAt.z != wall.localPosition.z || wallTurn.y != wall.localRotation.y);
        Assert.NotEqual(pieceTurn.y, piece.localRotation.y);
        // Collisions are sent as messages, not through physics. The first deadly hit freezes the
        // body and offers the second chance, and the reward resumes the run. The second hit goes
        // straight to game over because the chance is spent.
        Ball.gameObject.SendMessage("OnCollisionEnter", new Collision(wall.GetChild(0).GetComponent<Collider>()));
        Assert.True(Body.isKinematic && Find("SecondChancePanel").activeSelf);
        Run("click ScenePlay ShowReward", "frames 2");
        Ball.gameObject.SendMessage("OnCollisionEnter", new Collision(piece.GetChild(0).GetComponent<Collider>()));
        Assert.True(Body.isKinematic && Find("GameOverPanel").activeSelf);
    }

    [Fact]
    public void A_deadly_wing_brings_the_second_chance_and_the_rewarded_ad_resumes_the_run()
    {
        Start();
        Run("click ScenePlay PlayGame");
        Die();
        // The countdown loses 0.10 in 60 frames. RuleTests sees it end between 590 and 605 frames.
        Run("frames 60");
        string screen = Program.Look();
        Assert.Contains("SecondChancePanel (countdown 0.90)", screen);
        Assert.Contains("ChanceScore: " + ScoreManager.score, screen);
        Assert.Contains("ChanceBest: " + ScoreManager.highScore, screen);
        Assert.False(Play.allowRotate);
        Run("click ScenePlay ShowReward", "frames 2");
        Assert.Contains("Unity Ads: rewardedVideo shown", Log);
        Assert.Null(Find("SecondChancePanel"));
        // The rewarded ad resumes play: rotation is back on, the body is no longer kinematic and
        // it moves upward.
        Assert.True(Play.allowRotate && !Body.isKinematic && Body.velocity.y > 0);
    }

    [Fact]
    public void Game_over_raises_and_keeps_the_best_score_and_reports_it()
    {
        Start();
        // Opening the leaderboard before the run lets the score be reported at game over.
        Run("click ScenePlay PlayGame", "click LeaderBoard ShowLeaderBoard");
        Die();
        Run("click ScenePlay SkipSecondChange");
        int score = ScoreManager.score;
        Assert.True(score > 0);
        Assert.Equal(score, PlayerPrefs.GetInt("highscore"));
        Assert.Contains("HighScore: " + score, Program.Look());
        Assert.Contains("Reporting score " + score, Log);
        Assert.Contains("Reported score successfully", Log);
    }

    [Fact]
    public void Restart_shows_an_interstitial_then_reloads_the_play_scene_and_plays_at_once()
    {
        Start();
        Run("click ScenePlay PlayGame", "frames 120");
        Die();
        Run("click ScenePlay SkipSecondChange");
        // The old ScenePlay object is kept to prove a reload happened. After Restart it is
        // destroyed, the score is 0 and play starts without the start panel.
        GameObject before = Find("ScenePlay");
        Run("click ScenePlay Restart", "frames 2");
        Assert.Contains("Admob Interstitial Opening", Log);
        Assert.True(before == null);
        Assert.Equal(0, ScoreManager.score);
        Assert.Null(Find("StartPanel"));
        Assert.True(Play.allowRotate);
    }

    [Fact]
    public void Sound_toggle_flips_both_buttons_and_muted_plays_nothing()
    {
        Start();
        // Muting before play sets both sound buttons to sound_off. A gap and a landing then log no
        // Sound line, and a second toggle turns the buttons back on.
        Run("click ScenePlay SoundChange", "click ScenePlay PlayGame");
        Assert.Equal("sound_off", Play.btn_sound.GetComponent<Image>().sprite.name);
        Assert.Equal("sound_off", Play.btn_sound_over.GetComponent<Image>().sprite.name);
        Drop();
        Land(Safe);
        Assert.DoesNotContain("Sound:", Log);
        Run("click ScenePlay SoundChange");
        Assert.Equal("sound_on", Play.btn_sound_over.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void Pause_stops_the_game_and_goes_on()
    {
        Start();
        // While paused, the ball's height holds for 30 frames. A second Pause click lets it move
        // again.
        Run("click ScenePlay Pause", "frames 1");
        float y = Ball.position.y;
        Run("frames 30");
        Assert.Equal(y, Ball.position.y);
        Run("click ScenePlay Pause", "frames 30");
        Assert.NotEqual(y, Ball.position.y);
    }

    [Fact]
    public void Rate_opens_the_store_page_of_the_android_id()
    {
        Start();
        Run("click ScenePlay RateUs");
        Assert.Contains("OpenURL: market://details?id=com.example.towerball", Log);
    }

    [Fact]
    public void Back_once_shows_a_toast_and_twice_within_two_seconds_quits()
    {
        Start();
        Run("back");
        Assert.Contains("Toast: Press back again to quit", Log);
        Assert.False(Player.quit);
        // The second press comes 60 frames, one second, after the first, inside the two-second
        // window, so the app quits.
        Run("frames 60", "back");
        Assert.True(Player.quit);
        Assert.Contains("App quit", Log);
    }

    [Fact]
    public void Leaderboard_signs_in_then_shows_the_board_with_the_scores_reported()
    {
        Start();
        Run("click LeaderBoard ShowLeaderBoard");
        Assert.Contains("Log in success", Log);
        Run("click ScenePlay PlayGame");
        Drop();
        Die();
        Run("click ScenePlay SkipSecondChange", "click LeaderBoard ShowLeaderBoard");
        Assert.Contains("Logged in", Log);
        Assert.Contains("YOUR_LEADERBOARD_ID: " + ScoreManager.score, Log);
    }

    [Fact]
    public void Ads_follow_the_fetched_settings_and_admob_loads_a_rewarded_video()
    {
        Start();
        // No banner is requested in the first 118 frames, and one is shown by frame 123. The AdMob
        // interstitial is loaded in the same span.
        Run("frames 118");
        Assert.DoesNotContain("admob BannerRequest", Log);
        Run("frames 5");
        Assert.Contains("AdMob: banner ca-app-pub-0000000000000000/1000000001 shown at Bottom", Log);
        Assert.Contains("Admob Interstitial loaded", Log);
        // A restart loads the AdMob rewarded video, and the reward button closes it within one
        // frame.
        Run("click ScenePlay Restart", "frames 3");
        Assert.Contains("Admob HandleRewardBasedVideoLoaded", Log);
        Run("click AdsManager buttonRewardCLick", "frames 1");
        Assert.Contains("Admob HandleRewardBasedVideoClosed", Log);
    }

    [Fact]
    public void Fps_label_shows_the_smoothed_frame_time_and_rate()
    {
        Start();
        Run("frames 100");
        // After 100 frames the label shows 16.7 ms, which is 1000 / 60, beside 60 fps.
        Assert.Contains("fps: 16.7 ms (60 fps)", Program.Look());
    }

    [Fact]
    public void GlobalCountDown_tells_the_time_left_never_below_zero_and_unix_milliseconds()
    {
        // Runs without a scene. A 5-second countdown reads between 4 and 5 seconds, a negative one
        // clamps to zero, and currentTimeMillis trails UTC now by less than a second.
        GlobalCountDown.StartCountDown(TimeSpan.FromSeconds(5));
        Assert.InRange(GlobalCountDown.TimeLeft.TotalSeconds, 4, 5);
        GlobalCountDown.StartCountDown(TimeSpan.FromSeconds(-5));
        Assert.Equal(TimeSpan.Zero, GlobalCountDown.TimeLeft);
        Assert.InRange(GlobalCountDown.currentTimeMillis() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -1000, 0);
    }

    [Fact]
    public void AppstoreHandler_opens_the_store_page_and_logs_when_closed()
    {
        Start();
        Run("click AppstoreHandler openAppInStore com.example.app", "click AppstoreHandler appstoreClosed");
        Assert.Contains("OpenURL: market://details?id=com.example.app", Log);
        Assert.Contains("AppstoreHandler:: Appstore closed.", Log);
    }
}
