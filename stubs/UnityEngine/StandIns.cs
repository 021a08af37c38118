// Part of the Unity stand-in (not a Unity API): puts the other stand-ins' state back for a new
// play session.
namespace UnityEngine
{
    internal static class StandIns
    {
        internal static void ResetAll()
        {
            RenderSettings.Reset();
            Random.InitState(0);
            OnePF.OpenIAB.Reset();
            OnePF.OpenIABEventManager.Reset();
            GameAnalyticsSDK.GameAnalytics.Reset();
            Cardboard.SDK = null;
            GoogleAnalyticsV3.instance = null;
        }
    }
}
