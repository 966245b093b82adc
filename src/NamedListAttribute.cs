using UnityEngine;

/// <summary>
/// Gives the elements of an inspector list these names instead of Element 0, 1 ...
/// </summary>
public class NamedListAttribute : PropertyAttribute
{
	public readonly string[] names;

	public NamedListAttribute(params string[] names)
	{
		this.names = names;
	}
}
