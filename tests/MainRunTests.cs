using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// A run in Main, with the shield track and the beat. Each test boots a save whose tutorial is complete into
/// Main's start screen, starts a run as the touch-to-start button does, and plays it with the host's
/// touch, release and wait commands.
/// </summary>
public class MainRunTests : HostFixture
{
    /// <summary>Boots into Main on a completed-tutorial save (today's daily wheel already used).</summary>
    void BootMain(Action<SaveData> change = null)
    {
        BootCompleted(change);
        Run("wait 6");
        Assert.Equal("Main", Scene);
    }

    /// <summary>Starts the run and holds a finger at screen x (1080 wide; 540 is the middle).</summary>
    void StartRun(float x = 540f)
    {
        Run("click \"Touch To Start\"", "touch " + x + " 1200");
    }

    /// <summary>Lets go and waits until the player has fallen out of the camera's view.</summary>
    void FallOut()
    {
        Run("release");
        for (int i = 0; i < 20 && !Player.instance.gameOver; i++)
        {
            Run("wait 0.5");
        }
        Assert.True(Player.instance.gameOver, "the player falls out of view and the run ends");
    }

    /// <summary>Refills the top sheet with the named power-up sheet, as the special cadence does; returns its height.</summary>
    static float PowerUpOnTop(string name)
    {
        ObstacleManager manager = ObstacleManager.instance;
        ObstacleSheet top = manager.sheetControllers[manager.sheetControllers.Count - 1];
        ObstacleSheet powerUp = manager.allSheets.Single(sheet => sheet.name == name);
        top.Reset();
        top.templateList = powerUp.templateList;
        top.height = powerUp.height;
        top.Setup();
        return top.transform.position.y;
    }

    static int Score
    {
        get { return PersistentUI.instance.score; }
    }

    [Fact]
    public void RunScoresAsThePlayerClimbsAndEndsOnAnObstacle()
    {
        BootMain();
        StartRun();
        Run("wait 1");
        int first = Score;
        Run("wait 1");
        int second = Score;
        Assert.True(first > 0, "the score rises from 0 (" + first + ")");
        Assert.True(second > first, "and keeps rising (" + first + " then " + second + ")");
        Assert.Contains("Score Text: " + second, Screen);

        // Steer hard left, still holding: every beginner sheet opens with walls on both sides.
        Run("touch 100 1200");
        for (int i = 0; i < 20 && !Player.instance.gameOver; i++)
        {
            Run("wait 0.25");
        }
        Assert.True(Player.instance.gameOver, "the run ends on an obstacle while the finger is still down");
        Assert.True(Score >= second, "the score is kept");

        // The revive is offered first (the ad is ready); declining it shows the game-over screen.
        Run("wait 2");
        Assert.Contains("Continue Text", Screen);
        Run("click \"No Thanks\"", "wait 3");
        string screen = Screen;
        Assert.Contains("Game Over Title: GAME OVER", screen);
        Assert.DoesNotContain("Continue Text", screen);
    }

    [Fact]
    public void CoinPickupCreditsCurrencyManagerAndTheSave()
    {
        BootMain();
        int before = CurrencyManager.instance.Currency.GetTotal();
        int savedBefore = SavedOnDisk().player_currency.GetTotal();

        // The first sheet keeps coins in the middle of the lane.
        StartRun();
        Run("wait 2.5");

        int after = CurrencyManager.instance.Currency.GetTotal();
        Assert.True(after > before, "collected coins are credited (" + before + " then " + after + ")");
        Assert.Equal(after, SaveManager.instance.saveData.player_currency.GetTotal());
        Assert.Equal(after, SavedOnDisk().player_currency.GetTotal());
        Assert.True(after > savedBefore);
    }

    [Fact]
    public void NewHighScoreIsSaved()
    {
        BootMain(save => save.player_highScore = 1);
        StartRun();
        Run("wait 2");
        FallOut();
        int score = Score;
        Assert.True(score > 1, "the run beats the old high score of 1 (" + score + ")");

        Run("wait 2", "click \"No Thanks\"", "wait 3");
        Assert.Equal(score, SaveManager.instance.saveData.player_highScore);
        Assert.Contains("New High Score Text", Screen);

        // Play again: the start screen shows the best score and writes the save.
        Run("click Restart", "wait 3");
        Assert.Equal("Main", Scene);
        Assert.Contains("Score Text: " + score, Screen);
        Assert.Equal(score, SavedOnDisk().player_highScore);
    }

    [Fact]
    public void LevelUpShowsItsPrizeAndCreditsItsCoins()
    {
        // Level 2 needs 50 exp; a run of a few points crosses it.
        BootMain(save => save.currentExp = 48);
        Assert.Equal(1, LevelManager.instance.GetCurrentLevel());
        StartRun();
        Run("wait 1.5");
        FallOut();
        Run("wait 4");

        Assert.Equal(2, LevelManager.instance.GetCurrentLevel());
        Assert.True(PrizeManager.instance.levelPanel.activeInHierarchy, "the level panel shows");
        string screen = Screen;
        Assert.Contains("Reward Name: Level 2!", screen);
        Assert.Contains("Sub Text: x100", screen);

        // Level 1 → 2 gives 100 green coins, credited when the prize is closed.
        int green = CurrencyManager.instance.Currency.green;
        Run("click \"Prize Button 0\"", "wait 1");
        Assert.Equal(green + 100, CurrencyManager.instance.Currency.green);
        Assert.Equal(green + 100, SavedOnDisk().player_currency.green);
        Assert.False(PrizeManager.instance.levelPanel.activeInHierarchy, "the popup closes");
    }

    [Fact]
    public void ABoostLiftsThePlayerAndTheRunGoesOn()
    {
        BootMain();
        StartRun();
        Run("wait 0.5");
        float boostY = PowerUpOnTop("Power-up Boost");

        for (int i = 0; i < 40 && !Boost.isBoosting && !Player.instance.gameOver; i++)
        {
            Run("wait 0.25");
        }
        Assert.True(Boost.isBoosting, "the player takes the boost");
        Run("wait 3");
        Assert.False(Player.instance.gameOver, "the run goes on through the boost");
        Assert.True(Player.instance.transform.position.y > boostY + 70f, "the boost lifts the player 75 units");
        int score = Score;
        Run("wait 1");
        Assert.True(Score > score, "and the score keeps rising");
        Assert.DoesNotContain("Continue Text", Screen);
    }

    /// <summary>A shield switches the character's track to its shield version until an obstacle breaks it.</summary>
    [Fact]
    public void AShieldPlaysTheShieldTrackUntilAHitBreaksIt()
    {
        BootMain();
        StartRun();
        Run("wait 0.5");
        PowerUpOnTop("Power-up Shield");
        TrackRewardObject track = CharacterManager.instance.currentCharacter.track;
        Assert.Equal(track.bgmType, RhythmManager.instance.currentBGMType);

        for (int i = 0; i < 40 && !Player.instance.isShielded; i++)
        {
            Run("wait 0.25");
        }
        Assert.True(Player.instance.isShielded, "the player takes the shield");
        Assert.Equal(track.shieldBgmType, RhythmManager.instance.currentBGMType);
        Assert.Equal("Shielded BB Theme", AudioManager.instance.BGMAudioSource.clip.name);

        // Steer hard left into the walls: the shield takes the hit and the run goes on.
        Run("touch 100 1200");
        for (int i = 0; i < 40 && Player.instance.isShielded; i++)
        {
            Run("wait 0.25");
        }
        Assert.False(Player.instance.isShielded, "an obstacle breaks the shield");
        Assert.False(Player.instance.gameOver);
        Assert.Equal(track.bgmType, RhythmManager.instance.currentBGMType);
        Assert.Equal("BB Theme", AudioManager.instance.BGMAudioSource.clip.name);
    }

    /// <summary>Over many beats the beat keeps the track's tempo (128 bpm, not a whole number of frames a beat).</summary>
    [Fact]
    public void TheBeatKeepsTheTracksTempo()
    {
        BootMain();
        int beats = RhythmManager.instance.BeatCounter;
        Run("wait 15");
        Assert.InRange(RhythmManager.instance.BeatCounter - beats, 15 / RhythmManager.instance.timePerBeat - 1, 15 / RhythmManager.instance.timePerBeat + 1);
    }

    [Fact]
    public void ReviveContinuesTheRunOnce()
    {
        BootMain();
        StartRun();
        Run("wait 1.5");
        FallOut();
        int score = Score;
        Run("wait 2");
        Assert.Contains("Continue Text", Screen);

        // The revive placement's rewarded ad finishes, and the run resumes at the height of the score.
        Assert.Contains("[Unity Ads] showing an ad: revive", Printed("click \"Watch Ad\"", "wait 3"));
        Assert.False(Player.instance.gameOver, "the run continues after the ad");
        Assert.Equal(score, Score);
        Assert.DoesNotContain("Continue Text", Screen);

        Run("touch 540 1200", "wait 1");
        Assert.True(Score > score, "the revived run scores on (" + score + " then " + Score + ")");

        // A second end offers no revive: the game-over screen comes at once.
        FallOut();
        Run("wait 4");
        string screen = Screen;
        Assert.DoesNotContain("Continue Text", screen);
        Assert.Contains("Game Over Title: GAME OVER", screen);
    }

    [Fact]
    public void NoReviveIsOfferedWhenTheReviveAdIsNotReady()
    {
        BootMain();
        Run("call UnityEngine.Advertisements.AdsStandIn.NoFill revive");
        StartRun();
        Run("wait 1.5");
        FallOut();
        Run("wait 4");
        string screen = Screen;
        Assert.DoesNotContain("Continue Text", screen);
        Assert.Contains("Game Over Title: GAME OVER", screen);
    }

    [Fact]
    public void AReviveAdThatCannotLoadSaysSoAndLeavesTheChoiceOpen()
    {
        BootMain();
        StartRun();
        Run("wait 1.5");
        FallOut();
        Run("wait 2");
        Assert.Contains("Continue Text", Screen);

        // The ad network has no revive ad by the time the player taps Watch Ad.
        Run("call UnityEngine.Advertisements.AdsStandIn.NoFill revive", "click \"Watch Ad\"", "wait 1");
        Assert.Contains("Continue Text: Can't Load", Screen);
        Run("click \"No Thanks\"", "wait 3");
        Assert.Contains("Game Over Title: GAME OVER", Screen);
    }
}
