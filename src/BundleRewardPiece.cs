/*
 * Holds the icon and label of one reward row in BundleUI.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundleRewardPiece : MonoBehaviour
{
    public Image image;
    public Text text;
}
