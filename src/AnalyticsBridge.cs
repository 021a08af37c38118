/*
 * Holds the category and event name strings for two chapters and forwards progression events to
 * GameAnalytics through one static method. The caller's category becomes the first progression
 * level and the event name the second, for example cat_chapter1 with ev_Chapter1BookFound. The
 * method keeps no instance state, so it does not depend on a component being in a scene.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class AnalyticsBridge : MonoBehaviour {

    /// <summary>
    /// Status chosen by the caller; in logEvent, None and Started both end up as a Start event.
    /// </summary>
    public enum Progression
    {
        None,
        Completed,
        Failed,
        Started,        
    }

    public const string cat_chapter1 = "Chapter1";
    public const string cat_chapter2 = "Chapter2";

    public const string ev_Chapter1begin = "StartedHorrorHouse";
    public const string ev_Chapter1BookFound = "BookFound";
    public const string ev_Chapter1BookCompleted = "BookCompleted";
    public const string ev_Chapter1Completed = "Completed";

    public const string ev_Chapter2begin = "StartedPyramid";
    public const string ev_Chapter2Spider = "SpiderChamber";
    public const string ev_Chapter2Bat = "BatChamber";
    public const string ev_Chapter2Reptile = "ReptileChamber";
    public const string ev_Chapter2Snake = "SnakeChamber";
    public const string ev_Chapter2Anubis = "AnubisChamber";
    public const string ev_Chapter2Osiris = "OsirisChamber";

	void Awake () {
	      
	}
	
    public static void logEvent(string categoryName, string eventName, string additionalMsg = "No Label", long optionalValue = 1, Progression logProgression = Progression.None)
    {
        // Only Completed and Failed are mapped explicitly. The default branch catches None and
        // Started, so a call that omits logProgression reports a Start.
        switch(logProgression)
        {
            case Progression.Completed:
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, categoryName, eventName);
                break;
            case Progression.Failed:
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, categoryName, eventName);
                break;
            default:
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, categoryName, eventName);
                break;
        }
    }

}
