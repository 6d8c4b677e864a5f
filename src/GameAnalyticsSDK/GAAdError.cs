/*
 * Ad error kinds, from Unknown to UnableToPrecache; the default value 0 is Undefined.
 */
namespace GameAnalyticsSDK
{
    public enum GAAdError
    {
        Undefined,
        Unknown,
        Offline,
        NoFill,
        InternalError,
        InvalidRequest,
        UnableToPrecache
    }
}
