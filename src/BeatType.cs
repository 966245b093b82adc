/// <summary>
/// Beat lengths run from 1 to 3, so no member has the default value zero.
/// </summary>
public enum BeatType
{
    Quarter = 1,
    Half = 2,
    Full = 3
}
