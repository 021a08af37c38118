// Stand-in for the GameAnalytics SDK's GAProgressionStatus.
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
