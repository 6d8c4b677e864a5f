/*
 * ListenForImpressions has an empty body and never invokes its callback.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;

public class GAAequusIntegration
{
    public static void ListenForImpressions(Action<string, string> callback)
    {

    }
}
