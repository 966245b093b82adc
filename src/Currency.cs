using System;

/// <summary>
/// Coins by colour: a balance or an amount. Universal coins can stand in for any colour when
/// paying. A class, so the + and - results are new objects and old references keep their values.
/// </summary>
[Serializable]
public class Currency
{
	public int green;
	public int yellow;
	public int red;
	public int universal;

	public Currency()
	{
	}

	public Currency(int green, int yellow, int red, int universal)
	{
		this.green = green;
		this.yellow = yellow;
		this.red = red;
		this.universal = universal;
	}

	/// <summary>
	/// Universal coins pay the cost's own universal part and cover what each colour lacks: 7 red
	/// and 3 universal pay a cost of 10 red.
	/// </summary>
	public bool CanPurchase(Currency cost)
	{
		return universal - cost.universal >= GetShortfall(cost);
	}

	/// <summary>
	/// The part of this balance that pays cost: each colour first, then universal coins for the
	/// cost's universal part and the colour shortfalls. Never more than the balance holds, so an
	/// unaffordable cost gives only what there is.
	/// </summary>
	public Currency GetSpend(Currency cost)
	{
		Currency spend = new Currency(
			Math.Max(0, Math.Min(cost.green, green)),
			Math.Max(0, Math.Min(cost.yellow, yellow)),
			Math.Max(0, Math.Min(cost.red, red)),
			0);

		spend.universal = Math.Max(0, Math.Min(universal, cost.universal + GetShortfall(cost)));

		return spend;
	}

	/// <summary>
	/// Called on balance minus cost: the coins missing, that is the negative parts added up as a
	/// positive number.
	/// </summary>
	public int GetDeficitTotal()
	{
		return Math.Max(0, -green) + Math.Max(0, -yellow) + Math.Max(0, -red) + Math.Max(0, -universal);
	}

	public int GetTotal()
	{
		return green + yellow + red + universal;
	}

	/// <summary>
	/// One coin of the state's colour, times multiplier; None is a universal coin.
	/// </summary>
	public void SetToState(BatteryState state, int multiplier)
	{
		green = yellow = red = universal = 0;

		switch (state)
		{
			case BatteryState.GreenBattery:
				green = multiplier;
				break;
			case BatteryState.YellowBattery:
				yellow = multiplier;
				break;
			case BatteryState.RedBattery:
				red = multiplier;
				break;
			default:
				universal = multiplier;
				break;
		}
	}

	int GetShortfall(Currency cost)
	{
		return Math.Max(0, cost.green - green) + Math.Max(0, cost.yellow - yellow) + Math.Max(0, cost.red - red);
	}

	public static Currency operator +(Currency a, Currency b)
	{
		return new Currency(a.green + b.green, a.yellow + b.yellow, a.red + b.red, a.universal + b.universal);
	}

	/// <summary>
	/// Parts may go negative; GetDeficitTotal reads them.
	/// </summary>
	public static Currency operator -(Currency a, Currency b)
	{
		return new Currency(a.green - b.green, a.yellow - b.yellow, a.red - b.red, a.universal - b.universal);
	}
}
