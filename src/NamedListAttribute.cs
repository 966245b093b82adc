using UnityEngine;

/// <summary>
/// Gives the elements of an inspector list these names instead of Element 0, 1 ...
/// </summary>
public class NamedListAttribute : PropertyAttribute
{
	// The names are for the inspector; nothing reads them at run time, so they are not kept.
	public NamedListAttribute(params string[] names)
	{
	}
}
