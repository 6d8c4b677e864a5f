/*
 * ListenForImpressions has an empty body and never invokes its callback.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;

public class GAIronSourceIntegration
{
    public static void ListenForImpressions(Action<String> callback)
    {
        
    }
}
