/*
 * Base obstacle component; its Setup does nothing unless a subclass overrides it.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleBlock : MonoBehaviour
{

    public ObstacleBlock()
    {
    }

    public virtual void Setup(ObstacleBlock _block)
    {
    }
}
