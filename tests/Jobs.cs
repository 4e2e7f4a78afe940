/*
 * Drives the whole game through text commands and checks what each step prints. Playing gives
 * every test the same building blocks. Start begins a new game after removing saved PlayerPrefs.
 * InGame goes on from there into the game scene, and Photo takes a photo and posts it. Jobs holds
 * one xUnit fact per feature of the game. Play runs each command through Game.Do and joins the
 * printed screens, so one assertion can search every step at once. The tests share static state
 * (MainSceneManager.INSTANCE, Host, the PlayerPrefs file), so parallel runs are turned off for the
 * assembly and every Jobs test begins with Start or InGame.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through player/'s scenes and commands, each test from a new start.</summary>
public abstract class Playing
{
    /// <summary>The screen pixel of each item's centre, as player/ lays out the street.</summary>
    protected const string Dog = "mouse 960 891", CatAndGhost = "mouse 474 715", Empty = "mouse 1608 540";

    /// <summary>
    /// The running MainSceneManager singleton, read for the player's name, post likes, followers,
    /// the current trend and the photo state.
    /// </summary>
    protected static MainSceneManager Main => MainSceneManager.INSTANCE;

    protected static string Play(params string[] commands) => string.Concat(commands.Select(Game.Do));

    /// <summary>A first start, with no saved PlayerPrefs.</summary>
    protected static string Start()
    {
        // Removing the file makes saved settings such as sound start from their defaults;
        // File.Delete does nothing when the file is absent.
        File.Delete(PlayerPrefs.File);
        return Game.Start();
    }

    protected static string InGame()
    {
        Start();
        // A name must be typed before LoadLevel, or the menu stays put, as the name test shows;
        // LoadIngamescene then leaves the tutorial for the game scenes.
        return Play("type Ana", "click MainMenuManager.LoadLevel", "click MainMenuManager.LoadIngamescene");
    }

    /// <summary>A photo with the phone opened at the aim; the post shows it once its likes have counted up.</summary>
    protected static string Photo(string aim) => Play("right", aim, "left", "wait 1.1", "right");
}

/// <summary>One test a job of the game.</summary>
public class Jobs : Playing
{
    [Fact]
    public void Start_loads_the_menu_and_plays_music()
    {
        var shown = Start();
        // A first start lists the loaded scenes first, then shows the music at half volume while
        // the sound button reads Sounds OFF.
        Assert.StartsWith("[MainApp, MainMenu]", shown);
        Assert.Contains("Music: playing, volume 0.5", shown);
        Assert.Contains("SoundButton: Sounds OFF", shown);
    }

    [Fact]
    public void Name_and_play_needs_a_name_and_keeps_it()
    {
        Start();
        // Clicking play with no name typed must leave only the menu scenes loaded.
        Assert.StartsWith("[MainApp, MainMenu]", Play("click MainMenuManager.LoadLevel"));
        var log = new StringWriter();
        // The console is captured only around the named click, to catch the name written by
        // Debug.Log, and it is put back before the asserts run.
        var console = Console.Out;
        Console.SetOut(log);
        var shown = Play("type Ana", "click MainMenuManager.LoadLevel");
        Console.SetOut(console);
        Assert.Contains("[MainApp, Tutorial]", shown);
        Assert.Equal("Ana", Main._instagramname);
        Assert.Contains("Ana", log.ToString());
    }

    [Fact]
    public void Sound_toggles_and_is_saved_across_a_restart()
    {
        Start();
        Assert.Contains("SoundButton: Sounds ON", Play("click MainMenuManager.ChangeAppVolume"));
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.Equal(0f, source.volume));
        // Game.Start, not Start, keeps the PlayerPrefs file, so the muted state must be read back
        // from it; a second click then brings the volume back to 0.5.
        var restarted = Game.Start();
        Assert.Contains("SoundButton: Sounds ON", restarted);
        Assert.Contains("Music: playing, volume 0", restarted);
        var on = Play("click MainMenuManager.ChangeAppVolume");
        Assert.Contains("SoundButton: Sounds OFF", on);
        Assert.Contains("Music: playing, volume 0.5", on);
    }

    [Fact]
    public void Exit_quits()
    {
        Start();
        Play("click MainMenuManager.OnExit");
        // Application.Quit only sets Host.Quitting, so that flag is the whole effect to check.
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void Tutorial_continues_into_the_game()
    {
        var shown = InGame();
        Assert.Contains("[MainApp, InGame, UIScene]", shown);
        Assert.Contains("UserName: @Ana", shown);
        // A new player starts at 0 followers, and a car is already driving when the game scene
        // opens.
        Assert.Contains("Followers: 0 followers", shown);
        Assert.Contains("Car driving left at", shown);
    }

    [Fact]
    public void Phone_opens_follows_the_mouse_clamped_and_closes()
    {
        InGame();
        // Mouse (0, 0) puts the frame at (250, 255) and mouse (960, 540) puts it at (960, 545).
        // Both fit a position held at least 250 px inside the screen, with the frame 5 px higher
        // in y.
        var open = Play("right", "mouse 0 0");
        Assert.Contains("PhoneFrame at (250, 255)", open);
        Assert.Contains("(cursor hidden)", open);
        Assert.Contains("PhoneFrame at (960, 545)", Play("mouse 960 540"));
        // A second right click closes the phone, removing both the frame and the hidden-cursor
        // mark.
        var closed = Play("right");
        Assert.DoesNotContain("PhoneFrame", closed);
        Assert.DoesNotContain("(cursor hidden)", closed);
    }

    [Fact]
    public void Photo_flashes_snaps_and_scores_a_framed_item_perfect()
    {
        InGame();
        var shot = Play("right", Dog, "left");
        Assert.Contains("CameraSnap: playing", shot);
        Assert.Contains("Description: Who's a good boy? This dog is!", shot);
        Assert.Contains("GoodBadge", shot);
        Assert.Contains("Photo 500x500 photo, colour (0.07, 0.67, 1.00)", shot);
        // The flash must be a line of its own 0.05 s after the snap and gone one second later.
        Assert.Matches(@"\nFlash\n", Play("wait 0.05"));
        Assert.DoesNotContain("Flash", Play("wait 1"));
    }

    [Fact]
    public void Post_counts_likes_up_and_back_counts_the_followers()
    {
        InGame();
        Play("right", Dog, "left");
        int likes = Main._mylikesonpost, followers = (int)Main._newfollowers;
        // Likes and followers are read at the snap. After 0.1 s the shown count must lie strictly
        // between 0 and the final value, which needs the post to earn at least 2 likes.
        int counting = int.Parse(Regex.Match(Play("wait 0.1"), @"Likes: (\d+)").Groups[1].Value);
        Assert.InRange(counting, 1, likes - 1);
        var post = Play("wait 1");
        Assert.Contains($"Likes: {likes}\n", post);
        Assert.Contains($"FollowerGain: +{followers} followers", post);
        Assert.Contains("PostName: @Ana", post);
        // The back button hides the phone, the followers total catches up within a second, and a
        // left click brings the phone back.
        Assert.DoesNotContain("\nPhone\n", Play("click UIPhoto.OnButtonPhoneBack"));
        Assert.Contains($"Followers: {followers} Followers", Play("wait 1"));
        Assert.Contains("\nPhone\n", Play("left"));
    }

    [Fact]
    public void Trend_pops_in_counts_down_and_ends()
    {
        InGame();
        // The trend panel must appear between 4.9 and 5.1 s into the game.
        Assert.DoesNotContain("TrendPanel", Play("wait 4.9"));
        var trend = Play("wait 0.2");
        Assert.Contains("TrendPanel scale", trend);
        Assert.Contains($"Trend: {Main.trendstuff.GetTaskName()}", trend);
        // The panel popped within the last 0.2 s. For a 10 s trend, after the 9.5 s wait it has
        // run 9.5 to 9.7 s and is still up, and one more second ends it.
        int seconds = int.Parse(Regex.Match(trend, @"TrendTime: 00:(10|20|25)\n").Groups[1].Value);
        Assert.Contains("TrendPanel", Play($"wait {seconds - 0.5f}"));
        Assert.DoesNotContain("TrendPanel", Play("wait 1"));
    }

    [Fact]
    public void Pause_stops_the_trend_clock_tweens_and_photos()
    {
        InGame();
        Play("right", Dog, "left");
        // Ten paused seconds must neither finish the like count nor start the trend, whose first
        // pop is due 5 s in.
        var paused = Play("esc", "wait 10");
        Assert.Contains("PauseMenu", paused);
        Assert.DoesNotContain($"Likes: {Main._mylikesonpost}", paused);
        Assert.Null(Main.trendstuff);
        // Going back and clicking left while paused must not take a photo.
        Play("click UIPhoto.OnButtonPhoneBack", "left");
        Assert.False(Main.phototaken);
        Assert.DoesNotContain("PauseMenu", Play("click PhotoManager.OnbuttonPause"));
        // After unpausing, the trend must still appear within 5 s.
        Assert.Contains("TrendPanel", Play("wait 5"));
    }

    [Fact]
    public void Back_to_main_menu_starts_a_new_round_that_posts()
    {
        InGame();
        Photo(Dog);
        Play("esc");
        var menu = Play("click PauseMenu.BackToMainMenu");
        Assert.StartsWith("[MainApp, MainMenu]", menu);
        // The music line must appear exactly once after returning to the menu.
        Assert.Single(Regex.Matches(menu, "Music: playing"));
        Play("type Bo", "click MainMenuManager.LoadLevel", "click MainMenuManager.LoadIngamescene");
        // The second round must post under the newly typed name.
        Assert.Contains("PostName: @Bo", Photo(Dog));
    }

    [Fact]
    public void Cars_come_and_go_and_can_be_photographed()
    {
        Assert.Contains("Car driving left at (2040, 135)", InGame());
        var driven = Play("wait 1");
        // Worked numbers: the left car moves from x 2040 to 1608 in one second, which is 432 px/s.
        Assert.Contains("Car driving left at (1608, 135)", driven);
        Assert.Contains("Car driving right at (312, 135)", driven);
        Assert.Contains("Description: Nice ride!", Photo("mouse 1608 135"));
        // Two seconds later both cars must be gone.
        Assert.DoesNotContain("Car driving", Play("wait 2"));
        // The count starts at 250 and the loop stops at 700, so a new left car at x 2040 must show
        // after 45 to 355 more wait 0 steps. If none comes, the cap ends the loop and the range
        // check fails.
        int frames = 250;
        while (!Play("wait 0").Contains("Car driving left at (2040, 135)") && frames < 700) frames++;
        Assert.InRange(frames, 295, 605);
    }
}
