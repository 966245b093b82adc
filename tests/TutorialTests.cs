using Xunit;

/// <summary>The tutorial from a fresh save, played through the host's scenes and commands.</summary>
public class TutorialTests : HostFixture
{
    static TutorialStep Step
    {
        get { return SaveManager.instance.saveData.tutorialStep; }
    }

    [Fact]
    public void AFreshSavePlaysTheTutorialThroughMainPinballAndCharacterSelectToComplete()
    {
        Boot();
        // The two battery pages, then the guided climb: hold in the middle, steer right past the
        // first wall and left past the second, let go under the gate until it slides away, climb on
        // through the portal; the score past 20 loads Main.
        Run("wait 9", "click \"First Page Continue\"", "wait 9", "click \"Second Page Continue\"", "wait 2",
            "touch 540 1200", "wait 2.2", "touch 810 1200", "wait 0.8", "touch 270 1200", "wait 1.5",
            "touch 540 1200", "wait 1.3", "release", "wait 3", "touch 540 1200", "wait 6");
        Assert.Equal("Main", Scene);
        Assert.Equal(TutorialStep.Game, Step);

        // Runs in Main until the player reaches level 2; that run's game over (after the level-up
        // prize) moves on to pinball.
        for (int run = 0; run < 4 && Step == TutorialStep.Game; run++)
        {
            Run("click \"Touch To Start\"", "touch 540 1200", "wait 12", "release", "wait 8");
            if (Step == TutorialStep.Pinball)
            {
                Run("click \"Prize Button 0\"", "wait 1");
            }
            Run("click Restart", "wait 4");
        }
        Assert.Equal(TutorialStep.Pinball, Step);

        // Pinball: the green case, the ball launched and put onto a small prize bumper three times.
        Run("click Pinball", "wait 5", "click \"Play Button\"", "wait 1", "touch 900 600", "touch 900 400", "release", "wait 1");
        for (int hit = 0; hit < 3; hit++)
        {
            Run("move Ball -1.5 12 0.13", "wait 0.1", "move Ball 0 8 0.13", "wait 0.1");
        }
        Run("wait 2");
        Assert.Equal(TutorialStep.CharacterSelectStart, Step);

        // Back in Main the customize button leads to character select: pick an accessory, then play.
        Run("click \"Prize Button 0\"", "wait 5", "click Customize", "wait 5", "click \"Accessories Tab\"", "wait 1", "click \"Item Toggle(Clone)\"", "wait 1");
        Assert.Equal(TutorialStep.CharacterSelectEnd, Step);
        Run("click \"Close Popup\"", "wait 1", "click \"Play Button\"", "wait 5");
        Assert.Equal("Main", Scene);
        Assert.Equal(TutorialStep.Complete, Step);
        Assert.Contains("Touch To Start Text: Touch to start", Screen);
    }
}
