/*
 * Resource flow direction, Source or Sink, with Undefined as the default value 0.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    }
}
