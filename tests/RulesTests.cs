using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game rests on: the battery band, the save's error path, rentals,
/// duplicates, the pinball refund, Gentleman coins, the level-up reward cycle and the purchase
/// gates of character select, played through the host's scenes and the live managers.
/// </summary>
public class RulesTests : HostFixture
{
    /// <summary>Boots a completed-tutorial save (today's daily wheel already used) into Main.</summary>
    void BootMain(Action<SaveData> change = null, float battery = -1f)
    {
        BootCompleted(change);
        if (battery >= 0f)
        {
            Run("battery " + battery.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        Run("wait 6");
        Assert.Equal("Main", Scene);
    }

    /// <summary>Closes the app as a phone does and starts it again on the same data folder.</summary>
    void Restart()
    {
        Run("quit");
        Engine.Reset();
        Boot();
        Run("wait 6");
    }

    static int[] Coins(Currency c)
    {
        return new[] { c.green, c.yellow, c.red, c.universal };
    }

    /// <summary>Starts a run held in the middle (the first sheet keeps coins there) for the given seconds.</summary>
    void HoldRun(float seconds)
    {
        Run("click \"Touch To Start\"", "touch 540 1200", "wait " + seconds);
    }

    [Fact]
    public void TheBatteryBandSetsTheCoinColourAndTheSpecialCadence()
    {
        // Below a third is the red band: coins credit red and specials come every 5 sheets.
        BootMain(battery: 0.2f);
        Assert.Equal(5, ObstacleManager.SPECIAL_FREQUENCY);
        HoldRun(2.5f);
        Run("release");
        for (int i = 0; i < 20 && !Player.instance.gameOver; i++)
        {
            Run("wait 0.5");
        }
        Assert.True(Player.instance.gameOver, "the run ends");
        Run("wait 2", "click \"No Thanks\"", "wait 3");
        Currency low = CurrencyManager.instance.Currency;
        Assert.True(low.red > 0, "coins are credited red");
        Assert.Equal(new[] { 0, 0, low.red, 0 }, Coins(low));

        // Charged to a half, the next run is in the yellow band: yellow coins, specials every 6 sheets.
        Run("battery 0.5", "click Restart", "wait 3");
        Assert.Equal(6, ObstacleManager.SPECIAL_FREQUENCY);
        HoldRun(2.5f);
        Currency half = CurrencyManager.instance.Currency;
        Assert.True(half.yellow > 0, "coins are credited yellow");
        Assert.Equal(new[] { 0, half.yellow, low.red, 0 }, Coins(half));
    }

    [Fact]
    public void GentlemanDoublesEveryCoin()
    {
        // Owned, and put on in character select.
        BootMain(save => save.player_unlocks["A_000006"] = true);
        Run("click Customize", "wait 4", "click \"Accessories Tab\"", "wait 1");
        UnityEngine.Object.FindObjectsOfType<ItemTogglePrefab>().First(item => item.unlockId == "A_000006").toggle.isOn = true;
        Run("wait 1", "click \"Close Popup\"", "wait 1", "click \"Play Button\"", "wait 4");
        Assert.Equal("Main", Scene);
        Assert.Equal("A_000006", Player.instance.CharacterRig.EquippedAccessory.unlockId);

        // Every credit in the run, frame by frame, is two coins (one coin alone would add 1).
        Run("click \"Touch To Start\"", "touch 540 1200");
        List<int> credits = new List<int>();
        int total = CurrencyManager.instance.Currency.GetTotal();
        for (int frame = 0; frame < 150; frame++)
        {
            Run("wait 0.0167");
            int now = CurrencyManager.instance.Currency.GetTotal();
            if (now != total)
            {
                credits.Add(now - total);
                total = now;
            }
        }
        Assert.NotEmpty(credits);
        Assert.All(credits, credit => Assert.True(credit >= 2 && credit % 2 == 0, "credits: " + string.Join(",", credits)));
    }

    [Fact]
    public void ACorruptSaveIsReplacedByANewGame()
    {
        File.WriteAllBytes(GLOBALS.PATH_SAVE_DATA, new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        Boot();
        Run("wait 6");

        Assert.Equal("Tutorial", Scene);
        Assert.Equal(TutorialStep.Intro, SaveManager.instance.saveData.tutorialStep);
        SaveData saved = SavedOnDisk();
        Assert.Equal(TutorialStep.Intro, saved.tutorialStep);
    }

    [Fact]
    public void ARentalCountsAsOwnedUntilTheAppRestarts()
    {
        // Everything but the crown is owned, so the rental wheel offers only the crown.
        BootMain(save =>
        {
            foreach (string id in new[] { "C_000001", "C_000002", "C_000003", "S_000010", "S_000011", "S_000012", "S_000013",
                "T_000001", "A_000001", "A_000002", "A_000003", "A_000005" })
            {
                save.player_unlocks[id] = true;
            }
        });
        Run("click Customize", "wait 4", "click \"Rental Ad\"", "wait 2",
            "drag \"Prize Wheel\" 0 900 900 500", "wait 9");
        RewardObject rented = PrizeManager.instance.currentRewards[0];
        Assert.Equal("A_000004", rented.unlockId);
        Assert.True(UnlocksManager.instance.CheckUnlocked(rented), "a rental counts as owned");
        Assert.False(UnlocksManager.instance.CheckUnlocked(rented, true), "but is not bought");
        Assert.False(SaveManager.instance.saveData.player_unlocks["A_000004"]);

        // Equip puts it on and plays.
        Run("click \"Prize Button 1\"", "wait 4");
        Assert.Equal("Main", Scene);
        Assert.Equal("A_000004", SavedOnDisk().player_characters["C_000000"].character_accessory);
        Assert.Equal("A_000004", Player.instance.CharacterRig.EquippedAccessory.unlockId);

        // The next start takes the rented crown off and it is no longer owned.
        Restart();
        Assert.False(UnlocksManager.instance.CheckUnlocked(rented.unlockId));
        Assert.Equal("A_000000", SaveManager.instance.saveData.player_characters["C_000000"].character_accessory);
        Assert.Equal("A_000000", Player.instance.CharacterRig.EquippedAccessory.unlockId);
    }

    [Fact]
    public void ARentedCharacterGoesBackToItsDefaultGearWhenTheAppRestarts()
    {
        // Everything but Battery Bot is owned, so the rental wheel offers only Bot.
        BootMain(save =>
        {
            foreach (string id in new[] { "C_000001", "C_000002", "S_000010", "S_000011", "S_000012", "S_000013",
                "T_000001", "A_000001", "A_000002", "A_000003", "A_000004", "A_000005" })
            {
                save.player_unlocks[id] = true;
            }
        });
        Run("click Customize", "wait 4", "click \"Rental Ad\"", "wait 2",
            "drag \"Prize Wheel\" 0 900 900 500", "wait 9");
        Assert.Equal("C_000003", PrizeManager.instance.currentRewards[0].unlockId);

        // Equip picks Bot and plays; back in character select Bot puts on the owned Shades and plays.
        Run("click \"Prize Button 1\"", "wait 4", "click Customize", "wait 4", "click \"Accessories Tab\"", "wait 1");
        UnityEngine.Object.FindObjectsOfType<ItemTogglePrefab>().First(item => item.unlockId == "A_000001").toggle.isOn = true;
        Run("wait 1", "click \"Close Popup\"", "wait 1", "click \"Play Button\"", "wait 4");
        Assert.Equal("A_000001", SavedOnDisk().player_characters["C_000003"].character_accessory);

        // The next start takes the rented Bot's Shades off.
        Restart();
        Assert.Equal("A_000000", SaveManager.instance.saveData.player_characters["C_000003"].character_accessory);
    }

    [Fact]
    public void QuittingDuringACaseRefundsWhatItTook()
    {
        // 70 green and 40 universal pay the green case (100 green) with 30 universal coins; no other case is affordable.
        BootMain(save => save.player_currency = new Currency(70, 0, 0, 40));
        Run("click Pinball", "wait 4", "click \"Play Button\"", "wait 1");
        Assert.Equal(CaseHandler.CaseType.Green, PinballController.instance.currentCase.type);
        Assert.Equal(new[] { 0, 0, 0, 10 }, Coins(CurrencyManager.instance.Currency));

        Run("quit");
        Assert.Equal(new[] { 70, 0, 0, 40 }, Coins(SavedOnDisk().player_currency));
    }

    [Fact]
    public void AnAlreadyOwnedPinballPrizeIsPaidAsUniversalCoins()
    {
        // Every prize of today's green case is owned already; each costs 300, worth 25 universal coins.
        BootMain(save =>
        {
            save.player_currency = new Currency(100, 0, 0, 0);
            save.startEasyCaseIndex = 0;
            save.greenCaseRewards = new List<string> { "A_000003", "A_000004", "C_000001" };
            save.yellowCaseRewards = new List<string> { "A_000001", "A_000002", "C_000002" };
            save.redCaseRewards = new List<string> { "A_000001", "A_000002", "C_000002" };
            save.multiCaseRewards = new List<string> { "A_000001", "A_000002", "A_000003", "A_000004", "C_000002", "C_000003" };
            foreach (string id in save.greenCaseRewards)
            {
                save.player_unlocks[id] = true;
            }
        });
        Run("click Pinball", "wait 4", "click \"Play Button\"", "wait 1");
        Run("touch 900 700", "touch 900 300", "release", "wait 1");
        PinballController table = PinballController.instance;
        Assert.True(table.ballFired, "the ball passed the closing wall");

        Bumper bumper = table.currentCase.obstacleParent.GetComponentsInChildren<Bumper>()[0];
        Vector3 at = bumper.transform.position;
        for (int hit = 0; hit < bumper.maxTimesHit; hit++)
        {
            Run("move Ball " + at.x + " " + at.y + " " + at.z, "wait 0.5");
        }
        Run("wait 3");
        Assert.True(PrizeManager.instance.duplicateText.gameObject.activeInHierarchy, "the prize shows as a duplicate");

        Run("click \"Prize Button 0\"", "wait 4");
        Assert.Equal(new[] { 0, 0, 0, 25 }, Coins(CurrencyManager.instance.Currency));
        Assert.Equal(25, SavedOnDisk().player_currency.universal);
    }

    [Fact]
    public void GainingTwoLevelsQueuesBothRewardsOfTheCycleAndPaysThemOnClose()
    {
        // 290 exp is level 3; 220 more reach level 5 (500): level 4 pays 50 red, level 5 100 universal.
        BootMain(save => save.currentExp = 290);
        LevelManager.instance.StartCoroutine(LevelManager.instance.GiveExpRoutine(220));
        Run("wait 5");
        Assert.Equal(5, LevelManager.instance.GetCurrentLevel());
        Assert.Equal(510, SavedOnDisk().currentExp);
        CoinRewardObject first = (CoinRewardObject)PrizeManager.instance.currentRewards[0];
        Assert.Equal((BatteryState.RedBattery, 50), (first.color, first.amount));

        // Continue shows the next level's reward; nothing is credited until the last closes.
        Run("click \"Prize Button 0\"", "wait 2");
        CoinRewardObject second = (CoinRewardObject)PrizeManager.instance.currentRewards[0];
        Assert.Equal((BatteryState.None, 100), (second.color, second.amount));
        Assert.Equal(0, CurrencyManager.instance.Currency.GetTotal());

        Run("click \"Prize Button 0\"", "wait 2");
        Assert.Equal(new[] { 0, 0, 50, 100 }, Coins(CurrencyManager.instance.Currency));
        Assert.Equal(new[] { 0, 0, 50, 100 }, Coins(SavedOnDisk().player_currency));
    }

    [Fact]
    public void QuittingOnAPrizePopupKeepsEachCoinRewardOnce()
    {
        // One level gained (1 to 2, 100 green); the app closes while its prize shows.
        BootMain(save => save.currentExp = 48);
        LevelManager.instance.StartCoroutine(LevelManager.instance.GiveExpRoutine(5));
        Run("wait 5");
        Assert.Contains("Sub Text: x100", Screen);
        Run("quit");
        Assert.Equal(new[] { 100, 0, 0, 0 }, Coins(SavedOnDisk().player_currency));

        // Three levels gained (2 to 5: 100 yellow, 50 red, 100 universal), closed on the first.
        Engine.Reset();
        Boot();
        Run("wait 6");
        LevelManager.instance.StartCoroutine(LevelManager.instance.GiveExpRoutine(500 - 53));
        Run("wait 5");
        Assert.Equal(3, PrizeManager.instance.currentRewards.Count);
        Run("quit");
        Assert.Equal(new[] { 100, 100, 50, 100 }, Coins(SavedOnDisk().player_currency));
    }

    [Fact]
    public void ABundleWithAnItemOwnedLeavesItOutOfThePriceAndPaysNoDuplicateCoins()
    {
        // The Royal bundle (crown, top hat, Electro Hip-Hop, 100 universal coins) with the top hat owned.
        BootMain(save =>
        {
            save.player_first_open = DateTime.Now.AddDays(-10);
            save.lastBundlePicked = DateTime.Now.AddDays(-10);
            save.currentBundleID = string.Empty;
            save.player_currency = new Currency(0, 0, 0, 1500);
            save.player_unlocks["A_000003"] = true;
        });
        Assert.Contains("Bundle Title: Royal Bundle", Screen);
        Run("click \"Bundle Group\"", "wait 1", "click \"Bundle Purchase Button\"", "wait 2");
        Assert.Equal(700, CurrencyManager.instance.Currency.universal);

        for (int i = 0; i < 4; i++)
        {
            Assert.DoesNotContain("Duplicate", Screen);
            Run("click \"Prize Button 0\"", "wait 2");
        }
        Assert.Equal(800, CurrencyManager.instance.Currency.universal);
        Assert.Equal(800, SavedOnDisk().player_currency.universal);
    }

    [Fact]
    public void DuringTheTutorialALockBuysNothingAndPlayOnALockedCharacterOffersItInstead()
    {
        // The tutorial's last step in character select, with coins enough for anything.
        BootMain(save =>
        {
            save.tutorialStep = TutorialStep.CharacterSelectEnd;
            save.player_currency = new Currency(0, 0, 0, 5000);
        });
        Run("click Customize", "wait 4", "click \"Accessories Tab\"", "wait 1");
        Assert.Equal("CharacterSelect", Scene);
        ItemTogglePrefab locked = UnityEngine.Object.FindObjectsOfType<ItemTogglePrefab>().First(item => item.locked.gameObject.activeSelf);
        locked.locked.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Run("wait 1");
        Assert.False(PurchasePopup.instance.IsOpen, "no purchase popup before the tutorial is complete");

        // Play on a locked character opens its purchase popup and neither plays nor ends the tutorial.
        Run("click \"Close Popup\"", "wait 1", "drag \"Platform Drag\" -300 0", "wait 1");
        Assert.False(UnlocksManager.instance.CheckUnlocked(CharacterManager.instance.currentCharacter.charId));
        Run("click \"Play Button\"", "wait 4");
        Assert.Equal("CharacterSelect", Scene);
        Assert.True(PurchasePopup.instance.IsOpen, "the purchase popup opens");
        Assert.Equal(TutorialStep.CharacterSelectEnd, SaveManager.instance.saveData.tutorialStep);
        Assert.Equal(5000, CurrencyManager.instance.Currency.universal);
    }
}
