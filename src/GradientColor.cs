using UnityEngine;

/// <summary>
/// The shop's and the bundle popup's menu animation, which they switch on while open. The scenes
/// give it no gradient, so it changes nothing.
/// </summary>
public class GradientColor : MonoBehaviour
{
}
