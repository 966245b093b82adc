/// <summary>
/// OutlineAnimation on a text, such as the new high score label: the Text is the outline Graphic.
/// </summary>
public class OutlineTextAnimation : OutlineAnimation
{
}
