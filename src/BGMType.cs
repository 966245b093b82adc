/// <summary>
/// Background music tracks numbered from zero; each track has a Shielded_ counterpart.
/// </summary>
public enum BGMType
{
    Main_Theme = 0,
    Shielded_Main_Theme,
    Electro_Hiphop,
    Shielded_Electro_Hiphop,
}
