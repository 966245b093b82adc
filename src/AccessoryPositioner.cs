/*
 * Component that holds one AccessoryPart and has no behaviour of its own.
 */
using UnityEngine;

public class AccessoryPositioner : MonoBehaviour
{
    public AccessoryPart accessory;
}
