/*
 * Writes a fresh SaveManager's data with Save, drops the in-memory copy, and checks that Load
 * restores the high score, the fourth Currency value as universal, and an unlock flag.
 */
using UnityEngine;
using Xunit;

/// <summary>SaveManager keeps the save through its BinaryFormatter file.</summary>
public class SaveTests : HostFixture
{
    [Fact]
    public void SaveThenLoadRoundTrips()
    {
        SaveManager manager = new GameObject("Save").AddComponent<SaveManager>();
        manager.saveData.player_highScore = 42;
        manager.saveData.player_currency = new Currency(1, 2, 3, 4);
        manager.saveData.player_unlocks["C_000000"] = true;
        manager.Save();

        // Clearing saveData first means the asserted values can only come from what Save wrote.
        manager.saveData = null;
        manager.Load();

        Assert.Equal(42, manager.saveData.player_highScore);
        Assert.Equal(4, manager.saveData.player_currency.universal);
        Assert.True(manager.saveData.player_unlocks["C_000000"]);
    }
}
