using System;
using System.Collections.Generic;
using System.Linq;
using Notifications;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily cases, the pinball bonus game and the prize wheel, played
/// through the host's scenes and commands from a completed-tutorial save.
/// </summary>
public class PinballTests : HostFixture
{
    /// <summary>Boots into Main; daily=true leaves the last case generation on yesterday, so today's wheel and cases are due.</summary>
    void BootMain(bool daily, Currency coins = null)
    {
        BootCompleted(save =>
        {
            save.lastCaseGeneration = daily ? DateTime.Now.AddDays(-1) : DateTime.Now;
            save.player_currency = coins ?? new Currency();
        });
        Run("wait 6");
        Assert.Equal("Main", Scene);
    }

    static RewardObject Reward(string id)
    {
        return UnlocksManager.instance.GetAllRewards().Find(r => r.unlockId == id);
    }

    static List<string> Ids(List<RewardObject> rewards)
    {
        return rewards.Select(r => r.unlockId).ToList();
    }

    [Fact]
    public void DailyCasesAreGeneratedWithRemindersSavedAndRestoredWithTheirPrizes()
    {
        BootMain(true);
        SaveData save = SaveManager.instance.saveData;
        Assert.Equal(DateTime.Now.Date, save.lastCaseGeneration);
        // Easy cases: two Common-Epic prizes and one Rare/Epic; the multi case four Rare-Legendary and two Epic/Legendary.
        foreach (List<string> easy in new[] { save.greenCaseRewards, save.yellowCaseRewards, save.redCaseRewards })
        {
            Assert.Equal(3, easy.Count);
            Assert.All(easy.Take(2), id => Assert.InRange(Reward(id).tier, RewardTier.Common, RewardTier.Epic));
            Assert.InRange(Reward(easy[2]).tier, RewardTier.Rare, RewardTier.Epic);
        }
        Assert.Equal(6, save.multiCaseRewards.Count);
        Assert.All(save.multiCaseRewards.Take(4), id => Assert.InRange(Reward(id).tier, RewardTier.Rare, RewardTier.Legendary));
        Assert.All(save.multiCaseRewards.Skip(4), id => Assert.InRange(Reward(id).tier, RewardTier.Epic, RewardTier.Legendary));

        // Reminders 24, 48 and 72 hours on, moved into the hours 10 to 20.
        for (int day = 1; day <= 3; day++)
        {
            ScheduledNotification reminder = PhoneNotifications.Scheduled.Single(n => n.id == (int)NotificationUniqueID.DailyBonus24 + day - 1);
            Assert.InRange(reminder.fireTime, DateTime.Now.AddDays(day).AddMinutes(-2), DateTime.Now.AddDays(day).AddHours(14));
            Assert.InRange(reminder.fireTime.Hour, 10, 20);
        }
        List<string> green = new List<string>(save.greenCaseRewards), multi = new List<string>(save.multiCaseRewards);
        int easyIndex = save.startEasyCaseIndex;

        // A restart later the same day restores the saved cases instead of drawing new ones.
        Run("quit");
        Engine.Reset();
        Boot();
        Run("wait 6");
        PinballCaseManager cases = PinballCaseManager.instance;
        Assert.Equal(green, Ids(cases.currentGreenPrizes));
        Assert.Equal(multi, Ids(cases.currentMultiPrizes));
        Assert.Equal(easyIndex, SaveManager.instance.saveData.startEasyCaseIndex);

        // The pinball prompt's green card shows those prizes.
        Run("click Pinball", "wait 4");
        CaseHandlerUI card = PinballController.instance.pinballUI.caseList.Single(c => c.type == CaseHandler.CaseType.Green);
        Assert.Equal(green.Select(id => Reward(id).icon), card.prizeIcons.Select(i => i.sprite));
        Assert.Contains("Case Title: Green Coins", Screen);
    }

    [Fact]
    public void PlayingACaseSpendsItsCostAndABumperHitEnoughTimesGivesItsPrize()
    {
        // Only the green case (100 green) is affordable, so its play button is the one that takes a tap.
        BootMain(false, new Currency(100, 0, 20, 0));
        Run("click Pinball", "wait 4");
        Assert.Equal("Pinball", Scene);
        Run("click \"Play Button\"", "wait 1");
        PinballController table = PinballController.instance;
        Assert.Equal(CaseHandler.CaseType.Green, table.currentCase.type);
        Assert.Equal(0, CurrencyManager.instance.Currency.green);
        Assert.Equal(20, CurrencyManager.instance.Currency.red);

        // Pull the plunger down about 400 pixels and let go: the ball runs up the lane past the closing wall.
        Run("touch 900 700", "touch 900 300", "release", "wait 1");
        Assert.True(table.ballFired, "the ball passed the closing wall");

        Bumper bumper = table.currentCase.obstacleParent.GetComponentsInChildren<Bumper>()[0];
        RewardObject prize = bumper.reward;
        Vector3 at = bumper.transform.position;
        string move = "move Ball " + at.x + " " + at.y + " " + at.z;
        for (int hit = 1; hit < bumper.maxTimesHit; hit++)
        {
            Run(move, "wait 0.5");
        }
        Assert.Equal((uint)(bumper.maxTimesHit - 1), bumper.timesHit);
        Assert.DoesNotContain("Reward Name", Screen);
        Assert.False(UnlocksManager.instance.CheckUnlocked(prize, false));

        Run(move, "wait 3");
        Assert.Contains("Reward Name: " + prize.rewardName[0], Screen);
        Assert.True(UnlocksManager.instance.CheckUnlocked(prize, false), "the prize is unlocked");
        Assert.True(bumper == null, "the paying bumper is gone");

        // Continue plays again: the table reloads with the prompt.
        Run("click \"Prize Button 0\"", "wait 4");
        Assert.Equal("Pinball", Scene);
        Assert.Contains("Prompt Title: Daily Cases", Screen);
    }

    [Fact]
    public void AnUpwardDragOnThePlungerLaunchesNothingAndAPullAfterItDoes()
    {
        BootMain(false, new Currency(100, 0, 20, 0));
        Run("click Pinball", "wait 4", "click \"Play Button\"", "wait 1");
        Run("touch 900 300", "touch 900 700", "release", "wait 1");
        Assert.False(PinballController.instance.ballFired, "an upward drag is no pull");
        Run("touch 900 700", "touch 900 300", "release", "wait 1");
        Assert.True(PinballController.instance.ballFired, "the ball passed the closing wall");
    }

    [Fact]
    public void APumpBeforeTheLaunchStartsExtraBallsOnlyAfterFiveSecondsOfPlay()
    {
        BootMain(false, new Currency(100, 0, 20, 0));
        Run("click Pinball", "wait 4", "click \"Play Button\"", "wait 1", "click \"Pump Button\"", "wait 3");
        PinballUI pinballUI = PinballController.instance.pinballUI;
        Assert.Empty(pinballUI.spawnedBalls);
        Run("touch 900 700", "touch 900 300", "release", "wait 4");
        Assert.Empty(pinballUI.spawnedBalls);
        Run("wait 2");
        Assert.Single(pinballUI.spawnedBalls);
    }

    [Fact]
    public void TheDailyWheelShowsAtTheDaysFirstStartAndASpinPaysTheSlotItStopsOn()
    {
        BootMain(true);
        Assert.Contains("Spin Text: Spin!", Screen);

        // Flick the wheel: the drag's last step turns it faster than the spin threshold.
        Run("drag \"Prize Wheel\" 0 900 900 500", "wait 9");
        BonusManager bonus = BonusManager.instance;
        float z = bonus.wheelMovement.prizeWheel.transform.localEulerAngles.z;
        // The one slot lit up is the one turned to the pointer at the top (slot i is laid out at -60i degrees).
        WheelItem landed = bonus.wheelPrizes.Single(item => item.highlightGroup.alpha > 0.5f);
        float turn = ((z + landed.transform.localEulerAngles.z) % 360f + 360f) % 360f;
        Assert.InRange(Math.Min(turn, 360f - turn), 0f, 31f);
        CoinRewardObject coins = (CoinRewardObject)landed.reward;
        Assert.Contains("Sub Text: x" + coins.amount, Screen);

        Currency before = CurrencyManager.instance.Currency + new Currency();
        Run("click \"Prize Button 0\"", "wait 2");
        Currency gain = CurrencyManager.instance.Currency - before;
        Currency expected = new Currency();
        expected.SetToState(coins.color, coins.amount);
        Assert.Equal(new[] { expected.green, expected.yellow, expected.red, expected.universal }, new[] { gain.green, gain.yellow, gain.red, gain.universal });
    }

    [Fact]
    public void SpinTappedWhileASlowTurnCoastsIsTheSpinThatPaysWhenTheWheelStops()
    {
        BootMain(true);
        WheelMovement wheel = BonusManager.instance.wheelMovement;
        // A slow turn, under the spin threshold, coasts for a few seconds; Spin is tapped during it.
        Run("drag \"Prize Wheel\" 0 200 900 500", "wait 0.5", "click \"Spin Button\"", "wait 4");
        Assert.True(wheel.isSpinning, "the tapped spin still turns the wheel");
        Run("wait 6");
        Assert.True(wheel.finishedSpinning);
        Assert.Contains("Sub Text: x", Screen);
    }
}
