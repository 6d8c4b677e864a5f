/*
 * Ad formats such as Video, Interstitial and Banner; the default value 0 is Undefined.
 */
namespace GameAnalyticsSDK
{
    public enum GAAdType
    {
        Undefined,
        Video,
        RewardedVideo,
        Playable,
        Interstitial,
        OfferWall,
        Banner
    }
}
