// Stand-in for the GameAnalytics SDK (telemetry): each event the game sends is printed as one line.
// The SDK's enums are in src (GameAnalyticsSDK/GAEnums.cs), which stubs cannot see, so the flow type is taken as an Enum.
using System;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("[GameAnalytics] design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("[GameAnalytics] design " + eventName + " = " + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewResourceEvent(Enum flowType, string currency, float amount, string itemType, string itemId)
        {
            Debug.Log("[GameAnalytics] resource " + flowType + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency + " " + itemType + "/" + itemId);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("[GameAnalytics] business " + amount + " " + currency + " " + itemType + "/" + itemId + " cart " + cartType
                + (string.IsNullOrEmpty(receipt) ? " (no receipt)" : " (receipt signed)"));
        }
    }
}
