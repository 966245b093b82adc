/// <summary>
/// Achievement identifier strings gathered as constants. Being const, their values are substituted
/// into calling code at compile time.
/// </summary>
public static class GPGSIds
{
    public const string achievement_battery_boy = "ACHIEVEMENT_ID_BATTERY_BOY";
    public const string achievement_threes_a_party = "ACHIEVEMENT_ID_THREES_A_PARTY";
    public const string achievement_forgot_to_charge = "ACHIEVEMENT_ID_FORGOT_TO_CHARGE";
    public const string achievement_whoops = "ACHIEVEMENT_ID_WHOOPS";
    public const string achievement_battery_baby = "ACHIEVEMENT_ID_BATTERY_BABY";
    public const string achievement_cirque_du_sollit = "ACHIEVEMENT_ID_CIRQUE_DU_SOLLIT";
    public const string achievement_absolute_zero = "ACHIEVEMENT_ID_ABSOLUTE_ZERO";
    /// <summary>
    /// The field name has a double underscore; callers must spell it that way.
    /// </summary>
    public const string achievement__my_mixtape = "ACHIEVEMENT_ID_MY_MIXTAPE";
    public const string achievement_the_collector = "ACHIEVEMENT_ID_THE_COLLECTOR";
    public const string achievement_battery_man = "ACHIEVEMENT_ID_BATTERY_MAN";
    public const string achievement_pyramid_scheme = "ACHIEVEMENT_ID_PYRAMID_SCHEME";
    public const string achievement_21 = "ACHIEVEMENT_ID_21";
}
