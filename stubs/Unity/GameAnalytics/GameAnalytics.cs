// Stand-in for the GameAnalytics SDK's static class (GameAnalyticsSDK.GameAnalytics). The SDK's
// enums and IGameAnalyticsATTListener are the game's own files in src/GameAnalyticsSDK, which this
// engine assembly cannot reference (the game references it), so the parameters that carry them
// are typed loosely here: the flow type as an Enum, the ATT listener as an object implementing
// GameAnalyticsSDK.IGameAnalyticsATTListener. Nothing is sent anywhere: each event is kept in a
// list and written to the log. The SDK must be initialized before events are sent; an event
// before Initialize is dropped with a warning.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        private static bool s_Initialized;
        private static List<string> s_Events;

        public static void Initialize()
        {
            if (s_Initialized) return;
            s_Initialized = true;
            Debug.Log("GameAnalytics: initialized");
        }

        /// <summary>There is no App Tracking Transparency prompt here, so the listener hears "not determined".</summary>
        public static void RequestTrackingAuthorization(object listener)
        {
            Type listenerInterface = listener.GetType().GetInterface("GameAnalyticsSDK.IGameAnalyticsATTListener")
                ?? throw new ArgumentException("The listener must implement GameAnalyticsSDK.IGameAnalyticsATTListener.", nameof(listener));
            listenerInterface.GetMethod("GameAnalyticsATTListenerNotDetermined").Invoke(listener, null);
        }

        /// <summary>flowType is a GameAnalyticsSDK.GAResourceFlowType.</summary>
        public static void NewResourceEvent(Enum flowType, string currency, float amount, string itemType, string itemId)
        {
            string e = $"resource {flowType} {currency} {amount.ToString(CultureInfo.InvariantCulture)} {itemType} {itemId}";
            if (!s_Initialized)
            {
                Debug.LogWarning($"GameAnalytics: not initialized, event dropped: {e}");
                return;
            }
            (s_Events ??= new List<string>()).Add(e);
            Debug.Log($"GameAnalytics: {e}");
        }
    }
}
