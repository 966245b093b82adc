/*
 * Forwards ShowShop to the ShopUI singleton so that scene objects can open the shop.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    public void ShowShop()
    {
        ShopUI.instance.ShowShop();
    }
}
