/*
 * Progression status Start, Complete or Fail, with Undefined as the default value 0.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
}
