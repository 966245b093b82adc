using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using ArabicSupport;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings, languages, Play Games, Facebook, the credits and the
/// back button, played through Main's settings and start screen from a completed-tutorial save.
/// </summary>
public class SettingsSocialTests : HostFixture
{
    /// <summary>Boots into Main, closes the Facebook popup and, with settings=true, opens settings through the more buttons.</summary>
    void BootMain(Action<SaveData> change = null, bool settings = true)
    {
        BootCompleted(change);
        Run("wait 8", "click \"Facebook Close Button\"", "wait 1", "click \"More Buttons\"", "wait 1");
        Assert.Equal("Main", Scene);
        if (settings)
        {
            Run("click Settings", "wait 1");
            Assert.Contains("Settings Title: Settings", Screen);
        }
    }

    [Fact]
    public void TheArabicButtonReTextsEveryLanguageTextReshaped()
    {
        BootMain();
        Run("click Language", "wait 1", "click \"Language 4\"", "wait 1");

        Assert.Equal(Language.Arabic, SaveManager.instance.saveData.languageSetting);
        LanguageText[] texts = UnityEngine.Object.FindObjectsOfType<LanguageText>().Where(t => t.isActiveAndEnabled).ToArray();
        Assert.True(texts.Length > 20, "the screen holds many language texts");
        Assert.All(texts, t => Assert.Equal(ArabicFixer.Fix(t.languageText[4], true, true), t.text.text));
        // Reshaped: the letters are in their joined presentation forms.
        string title = Commands.Texts().Single(line => line.StartsWith("Settings Title: ")).Substring(16);
        Assert.All(title.Where(c => c != ' '), c => Assert.InRange(c, '\uFB50', '\uFEFF'));
    }

    [Fact]
    public void TheFourthResetPressClearsTheSaveAndStartsTheTutorial()
    {
        BootMain(save =>
        {
            save.player_highScore = 42;
            save.player_currency = new Currency(10, 20, 30, 40);
        });
        Run("click \"Reset Save\"", "click \"Reset Save\"", "click \"Reset Save\"");
        Assert.Contains("Click</color> <color=yellow>1</color>", Screen);
        Assert.Equal(42, SavedOnDisk().player_highScore);

        Run("click \"Reset Save\"", "wait 5");
        Assert.Equal("Tutorial", Scene);
        SaveData saved = SavedOnDisk();
        Assert.Equal(TutorialStep.Intro, saved.tutorialStep);
        Assert.Equal(0, saved.player_highScore);
        Assert.Equal(0, saved.player_currency.GetTotal());
        Assert.Contains("Score Text: 0", Screen);
    }

    [Fact]
    public void AfterAFacebookLoginTheLeaderboardShowsTheHighScoreThePlayerPosted()
    {
        FacebookStandIn.SetScore("2001", "Ann", 50);
        FacebookStandIn.SetScore("2002", "Bob", 12);
        BootMain(save => save.player_highScore = 5);
        Run("click \"Facebook Toggle\"", "wait 1");
        Assert.Contains("Facebook Toggle Text: Log out of Facebook", Screen);

        // A run held in the middle beats the high score of 5; the game over posts it.
        Run("click \"Settings Back\"", "wait 1", "click \"Touch To Start\"", "touch 540 1200", "wait 12", "release", "wait 8",
            "click \"No Thanks\"", "wait 4", "click Restart", "wait 4", "click \"More Buttons\"", "wait 1", "click Facebook", "wait 1");
        int best = SaveManager.instance.saveData.player_highScore;
        Assert.InRange(best, 13, 49);

        string[] board = Commands.Texts().SkipWhile(line => !line.StartsWith("Leaderboard Title")).Skip(1).Take(9).ToArray();
        Assert.Equal(new[]
        {
            "Rank: 1", "Display Name: Ann", "Entry Score: 50",
            "Rank: 2", "Display Name: Player", "Entry Score: " + best,
            "Rank: 3", "Display Name: Bob", "Entry Score: 12",
        }, board);
    }

    [Fact]
    public void ALoginFromThePopupAfterSettingsOpenedTwiceAndASceneChangeFetchesFriendsScores()
    {
        FacebookStandIn.SetScore("2001", "Ann", 50);
        BootCompleted();
        Run("wait 8", "click \"More Buttons\"", "wait 1", "click Settings", "wait 1", "click \"Settings Back\"", "wait 1",
            "click Settings", "wait 1", "click \"Settings Back\"", "wait 1",
            "click Customize", "wait 4", "click \"Play Button\"", "wait 4");
        Assert.Equal("Main", Scene);

        Run("click \"Facebook Login Button\"", "wait 2");
        Assert.Contains(FacebookManager.instance.FriendScores, score => score.name == "Ann" && score.score == 50);
        Assert.True(Commands.Find("Friends Parent").transform.childCount > 0, "the friends' markers are placed");
    }

    /// <summary>A run past 50 earns Battery Baby, and the more buttons report the high score to Play Games.</summary>
    [Fact]
    public void AFinishedRunsScoreAndAchievementReachPlayGames()
    {
        BootMain(settings: false);
        // The sheets are random, so a run held in the middle is played again until one passes 50.
        int best = 0;
        for (int run = 0; run < 5 && best < 50; run++)
        {
            Run("click \"Touch To Start\"", "touch 540 1200", "wait 25", "release", "wait 8",
                "click \"No Thanks\"", "wait 4", "click Restart", "wait 4");
            best = SaveManager.instance.saveData.player_highScore;
        }
        Assert.InRange(best, 50, 99);
        Run("click \"More Buttons\"", "wait 1");

        // The stand-in prints what its server keeps when the game opens its achievements and leaderboards.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Run("click Leaderboard", "click Achievements");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("achievements: GOOGLE_ACHIEVEMENT_ID_BATTERY_BABY 100%", printed.ToString());
        Assert.Contains("leaderboards: GOOGLE_LEADERBOARD_ID_SCORE " + best + ",", printed.ToString());
    }

    /// <summary>Credits from settings plays the credits climb, and falling off screen goes back to Main.</summary>
    [Fact]
    public void CreditsPlayTheCreditsSceneAndReturnToMain()
    {
        BootMain();
        Run("click Credits", "wait 3");
        Assert.Equal("Credits", Scene);
        Assert.Contains("Credits Text: Thanks for playing!", Screen);

        Run("touch 540 1200", "wait 5", "release", "wait 8");
        Assert.Equal("Main", Scene);
        Assert.Contains("Touch To Start Text: Touch to start", Screen);
    }

    [Fact]
    public void EscapeClosesTheOpenSettings()
    {
        BootMain();
        Run("drag \"SFX Slider\" -350 0", "key Escape", "wait 1");

        Assert.DoesNotContain("Settings Title", Screen);
        Assert.Contains("Touch To Start Text: Touch to start", Screen);
        // Closing saved the sound setting the slider set.
        Assert.Equal(0.5f, SaveManager.instance.saveData.sfxSetting, 3);
    }
}
