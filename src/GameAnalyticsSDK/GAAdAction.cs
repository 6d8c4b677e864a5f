/*
 * Ad event actions, from Clicked to Loaded; Undefined is value 0, so it is the default.
 */
namespace GameAnalyticsSDK
{
    public enum GAAdAction
    {
        Undefined,
        Clicked,
        Show,
        FailedShow,
        RewardReceived,
        Request,
        Loaded
    }
}
