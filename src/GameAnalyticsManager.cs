/*
 * Starts GameAnalytics and forwards resource events to it. On iPhone, Start asks for tracking
 * authorization first, and each of the four answer callbacks initializes the SDK, so it starts
 * whatever the user chooses. Other platforms initialize directly. SetData passes the flow type
 * along with the currency, amount, item type and id from its data object.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GameAnalyticsManager : MonoBehaviour, IGameAnalyticsATTListener
{
    public static GameAnalyticsManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameAnalytics.RequestTrackingAuthorization(this);
        }
        else
        {
            GameAnalytics.Initialize();
        }
    }

    public void SetData(GAResourceFlowType type, gameAnalyticsEventData data)
    {
        GameAnalytics.NewResourceEvent(type
            , data.currencyName
            , data.amount
            , data.type
            , data.id);
    }


    public void GameAnalyticsATTListenerNotDetermined()
    {
        GameAnalytics.Initialize();
    }

    public void GameAnalyticsATTListenerRestricted()
    {
        GameAnalytics.Initialize();
    }

    public void GameAnalyticsATTListenerDenied()
    {
        GameAnalytics.Initialize();
    }

    public void GameAnalyticsATTListenerAuthorized()
    {
        GameAnalytics.Initialize();
    }
}
