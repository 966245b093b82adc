/// <summary>
/// Customisation screen tabs; None is -1, so Track starts at 0.
/// </summary>
public enum CustomSelectState
{
    None = -1,
    Track,
    Skins,
    Accessory
}
