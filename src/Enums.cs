/// <summary>
/// Shared enumerations for rewards, coin battery bands, particles, sound effects, notifications,
/// languages, tutorial progress, wheels and special obstacles. Several start at -1, so a none or
/// special value sits below the zero-based members.
/// </summary>
public enum RewardType
{
    Currency = -1,
    None,
    Accessory,
    Skin,
    Character,
    Track
}

public enum RewardTheme { All = 0, Face, Hats, Eyewear, Footwear, Halloween }
/// <summary>
/// Free is 0 because None takes -1.
/// </summary>
public enum RewardTier { None = -1, Free, Common, Rare, Epic, Legendary, Premium }

/// <summary>
/// Coin colour and battery band. None is -1, the universal coin, so GreenBattery is 0.
/// </summary>
public enum BatteryState { None = -1, GreenBattery, YellowBattery, RedBattery }

public enum ParticleAnimation
{
    None,
    Quarter,
    Half,
    Full,
    OnDash
}

public enum SFXType
{
    Lose,
    Game_Voice,
    Collision,
    UI_Button,
    Dash,
    Start_Game,
    Collect,
    pb_paddle,
    pb_bumper,
    pb_plunger,
    pb_pump,
    pb_wall,
    pb_goodPrize,
    pb_badPrize,
    zap,
    charge_up,
    charge_blast,
    Splash_Screen
}

public enum NotificationUniqueID
{
    CoinReward,
    DailyBonus24,
    DailyBonus48,
    DailyBonus72
}

/// <summary>
/// Tutorial casts these values to index per-language string lists, so those lists need one entry
/// per member in this order.
/// </summary>
public enum Language
{
    English = 0,
    ChineseSimplified,
    ChineseTraditional,
    Spanish, 
    Arabic
}

/// <summary>
/// TutorialPlayer moves a saved Intro to Game, and Tutorial stops reporting the step once it is
/// Complete.
/// </summary>
public enum TutorialStep
{
    Intro,
    Game,
    Spinner,
    Pinball,
    CharacterSelectStart,
    CharacterSelectEnd,
    Complete
}

public enum WheelType
{
    NormalCoins,
    LargeCoins,
    Rentals
}

internal enum SpecialObstacles
{
    None = -1,
    Portal,
    PowerUp,
    /// <summary>
    /// Count follows the real members and so equals their number, 2.
    /// </summary>
    Count
}
