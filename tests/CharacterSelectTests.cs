using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Character select, buying with coins, customising, the shop and bundles, played through the
/// host's scenes and commands.
/// </summary>
public class CharacterSelectTests : HostFixture
{
    /// <summary>Boots a completed-tutorial save into Main; select=true then opens character select as the Customize button does.</summary>
    void BootWith(Action<SaveData> change, bool select = true)
    {
        BootCompleted(change);
        Run("wait 6");
        if (select)
        {
            Run("click Customize", "wait 4");
            Assert.Equal("CharacterSelect", Scene);
        }
    }

    /// <summary>The live item toggle of a popup for the given item.</summary>
    static ItemTogglePrefab Item(string unlockId)
    {
        return UnityEngine.Object.FindObjectsOfType<ItemTogglePrefab>().First(item => item.unlockId == unlockId);
    }

    /// <summary>A tap on an item's lock: its purchase popup opens; then the purchase button.</summary>
    void Buy(string unlockId)
    {
        Item(unlockId).locked.GetComponent<Button>().onClick.Invoke();
        Run("wait 1", "click \"Purchase Button\"", "wait 2");
    }

    [Fact]
    public void BuyingWithEnoughCoinsUnlocksAndSpendsAndWithTooFewOpensTheShop()
    {
        BootWith(save => save.player_currency = new Currency(200, 0, 0, 0));
        Run("click \"Accessories Tab\"", "wait 1");

        // Shades cost 150 green.
        Buy("A_000001");
        Assert.True(UnlocksManager.instance.CheckUnlocked("A_000001"));
        Assert.Equal(50, CurrencyManager.instance.Currency.green);
        Assert.Contains("Reward Name: Shades", Screen);
        SaveData saved = SavedOnDisk();
        Assert.True(saved.player_unlocks["A_000001"]);
        Assert.Equal(50, saved.player_currency.green);
        Run("click \"Prize Button 0\"", "wait 1");

        // Sneakers cost 150 yellow: nothing is spent or unlocked, and the shop opens.
        Buy("A_000002");
        Assert.False(UnlocksManager.instance.CheckUnlocked("A_000002"));
        Assert.Equal(new Currency(50, 0, 0, 0).GetTotal(), CurrencyManager.instance.Currency.GetTotal());
        Assert.Contains("Shop Title: Shop", Screen);
        Assert.False(SavedOnDisk().player_unlocks["A_000002"]);
    }

    [Fact]
    public void BrowsingToAnOwnedCharacterAndEquippingSavesItsGearWhenPlayed()
    {
        BootWith(save =>
        {
            save.player_unlocks["C_000001"] = true;
            save.player_unlocks["A_000001"] = true;
        });
        Assert.Contains("Character Name: Volt", Screen);
        Run("drag \"Platform Drag\" -300 0", "wait 1");
        string screen = Screen;
        Assert.Contains("Character Name: Battery Girl", screen);
        Assert.Contains("Play Text: Play", screen);

        // A tap on the Shades toggle equips them.
        Run("click \"Accessories Tab\"", "wait 1");
        Item("A_000001").toggle.isOn = true;
        Run("wait 1", "click \"Close Popup\"", "wait 1", "click \"Play Button\"", "wait 4");

        Assert.Equal("Main", Scene);
        SaveData saved = SavedOnDisk();
        Assert.Equal("C_000001", saved.player_characterSelected);
        Assert.Equal("A_000001", saved.player_characters["C_000001"].character_accessory);
        Assert.Equal("A_000000", saved.player_characters["C_000000"].character_accessory);
    }

    [Fact]
    public void ASkinGroupIsTitledWithItsOwnTheme()
    {
        // Volt's skins fill the All and Halloween groups; the empty groups between are left out.
        BootWith(null);
        Run("click \"Skins Tab\"", "wait 1", "click \"Theme Button(Clone)\" 1", "wait 1");
        Assert.Contains("Customize Title: Customize <size=32>: Halloween</size>", Screen);
    }

    [Fact]
    public void ASkinWithoutParticlesTakesOffTheParticlesOfTheLastOne()
    {
        BootWith(save =>
        {
            save.player_unlocks["S_000010"] = true;
            save.player_unlocks["S_000012"] = true;
        });
        // Pumpkin gives off particles; Gold has none.
        SkinRewardObject pumpkin = UnlocksManager.instance.skins.Find(skin => skin.unlockId == "S_000012");
        pumpkin.particles = new[] { new CharacterParticle { system = pumpkin.loseParticles, animation = new List<ParticleAnimation>() } };
        Run("click \"Skins Tab\"", "wait 1");
        Item("S_000012").toggle.isOn = true;
        Run("wait 1");
        Assert.Single(CharacterSelect.instance.platformHolder.GetCurrentCharacterRig().particles);
        Item("S_000010").toggle.isOn = true;
        Run("wait 1");
        Assert.Empty(CharacterSelect.instance.platformHolder.GetCurrentCharacterRig().particles);
    }

    [Fact]
    public void ShopGrantsNothingUnpaidAndThePackWhenTheStorePays()
    {
        BootWith(save => save.player_currency = new Currency());
        Run("click \"Shop Button\"", "wait 1", "click \"Coins Small Button\"", "wait 2");
        Assert.Equal(0, CurrencyManager.instance.Currency.GetTotal());
        Assert.Equal(0f, LoadingManager.instance.miniLoadGroup.alpha);
        Assert.DoesNotContain("Prize Button 0 Text", Screen);

        Store.answerPaid = true;
        Assert.Contains("[GameAnalytics] business 99 USD Coin Pack/Coins Small", Printed("click \"Coins Small Button\"", "wait 2"));
        Assert.Contains("Prize Button 0 Text: Continue", Screen);
        Run("click \"Prize Button 0\"", "wait 2");
        Assert.Equal(200, CurrencyManager.instance.Currency.universal);
        Assert.Equal(200, SavedOnDisk().player_currency.universal);
    }

    [Fact]
    public void VirtualBundleUnlocksItsItemsAndChargesItsPrice()
    {
        // Past the first week the banner offers the Royal bundle (crown, top hat, Electro Hip-Hop
        // and 100 universal coins) for 1200 universal coins.
        BootWith(save =>
        {
            save.player_first_open = DateTime.Now.AddDays(-10);
            save.lastBundlePicked = DateTime.Now.AddDays(-10);
            save.currentBundleID = string.Empty;
            save.player_currency = new Currency(0, 0, 0, 1500);
        }, false);
        Assert.Contains("Bundle Title: Royal Bundle", Screen);
        Run("click \"Bundle Group\"", "wait 1", "click \"Bundle Purchase Button\"", "wait 2");

        Assert.Equal(300, CurrencyManager.instance.Currency.universal);

        // The prize popup shows the pieces one by one; each is given as it shows.
        for (int i = 0; i < 4; i++)
        {
            Run("click \"Prize Button 0\"", "wait 2");
        }
        SaveData saved = SavedOnDisk();
        foreach (string id in new[] { "A_000004", "A_000003", "T_000001" })
        {
            Assert.True(saved.player_unlocks[id], id + " is unlocked");
        }
        Assert.True(saved.player_bundles["B_2"]);
        Assert.Equal(400, saved.player_currency.universal);
        Assert.Equal(400, CurrencyManager.instance.Currency.universal);
    }
}
