// Stand-in for Google Analytics' GoogleAnalyticsV3 behaviour: the instance and its dryRun flag.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    public bool dryRun;

    void Awake()
    {
        instance = this;
    }
}
