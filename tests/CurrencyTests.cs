using Xunit;

/// <summary>Issue 2: the Currency rules that purchases rest on.</summary>
public class CurrencyTests
{
    [Fact]
    public void UniversalCoinsCoverAColourShortfall()
    {
        Currency balance = new Currency(0, 0, 7, 3);
        Currency cost = new Currency(0, 0, 10, 0);

        Assert.True(balance.CanPurchase(cost));

        Currency spend = balance.GetSpend(cost);
        Assert.Equal((0, 0, 7, 3), (spend.green, spend.yellow, spend.red, spend.universal));
        Currency left = balance - spend;
        Assert.Equal(0, left.GetTotal());
    }

    [Fact]
    public void AShortfallBeyondTheUniversalCoinsCannotBePaid()
    {
        Currency balance = new Currency(2, 0, 7, 3);
        Currency cost = new Currency(4, 0, 10, 0);

        Assert.False(balance.CanPurchase(cost));
        // What PinballUI shows: the coins still missing after the universal ones.
        Assert.Equal(2, (balance - cost).GetDeficitTotal() - balance.universal);
    }

    [Fact]
    public void GetSpendTakesColoursFirstAndLeavesTheRest()
    {
        Currency balance = new Currency(10, 5, 0, 8);
        Currency spend = balance.GetSpend(new Currency(4, 6, 2, 1));

        Assert.Equal((4, 5, 0, 4), (spend.green, spend.yellow, spend.red, spend.universal));
        Currency left = balance - spend;
        Assert.Equal((6, 0, 0, 4), (left.green, left.yellow, left.red, left.universal));
    }
}
