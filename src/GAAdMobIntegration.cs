/*
 * Declares a class with no members, so it holds no behaviour.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GAAdMobIntegration
{
    
}
