/*
 * Component whose only member is an empty public constructor.
 */
using UnityEngine;

public class PeriodicReward : MonoBehaviour
{
    public PeriodicReward()
    {

    }
}
