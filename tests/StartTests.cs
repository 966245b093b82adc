/*
 * Boots the host either with no save or with a save written beforehand, waits out the splash, and
 * checks which scene opens. With no save, the Tutorial opens at its Intro step and a new save file
 * exists. A save marked Complete opens Main with the start screen up and the saved score and coins
 * shown on their labels.
 */
using System.IO;
using Xunit;

/// <summary>The start command plays the splash and opens the Tutorial or Main scene.</summary>
public class StartTests : HostFixture
{
    [Fact]
    public void FreshSaveRunsTheSplashIntoTheTutorialsFirstPage()
    {
        Boot();
        Run("wait 6");

        Assert.Equal("Tutorial", Scene);
        Assert.True(File.Exists(GLOBALS.PATH_SAVE_DATA), "a new save file is written");
        Assert.Equal(TutorialStep.Intro, SaveManager.instance.saveData.tutorialStep);
        string screen = Screen;
        Assert.Contains("Your battery runs on your phone's battery!", screen);
        Assert.Contains("% Battery", screen);
    }

    [Fact]
    public void CompletedTutorialRunsTheSplashIntoMainsStartScreen()
    {
        // The save is written before Boot so startup reads it, and the Complete step is what sends
        // the splash to Main instead of the Tutorial.
        WriteSave(save =>
        {
            save.tutorialStep = TutorialStep.Complete;
            save.player_highScore = 42;
            save.player_currency = new Currency(10, 20, 30, 40);
        });
        Boot();
        Run("wait 6");

        Assert.Equal("Main", Scene);
        Assert.True(StartScreen.instance != null && StartScreen.instance.isActiveAndEnabled, "the start screen is up");
        Assert.True(PersistentUI.instance.bestText.gameObject.activeInHierarchy, "the best label shows");
        string screen = Screen;
        Assert.Contains("Score Text: 42", screen);
        // Each Currency argument lands on its own label: 10 green, 20 yellow, 30 red and 40
        // universal.
        Assert.Contains("Green Coins Text: 10", screen);
        Assert.Contains("Yellow Coins Text: 20", screen);
        Assert.Contains("Red Coins Text: 30", screen);
        Assert.Contains("Universal Coins Text: 40", screen);
    }
}
