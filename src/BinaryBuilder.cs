/*
 * Builds a build configuration from inspector toggles. prepareBuild runs the pre-build events, and
 * for a final build the final-build events as well. It then gathers the chosen scene asset paths
 * into scenes and composes buildName from a fixed prefix, a platform suffix, one suffix per chosen
 * chapter and a Test suffix for non-final builds. The results stay in the public fields for the
 * build step to read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class BinaryBuilder : MonoBehaviour
{
    public bool home;
    public bool chapter1;
    public bool chapter2;
    public bool chapter3;
    public bool gearVR;

    public UnityEvent preBuildInvokes;

    public bool finalBuild;

    public UnityEvent preFinalBuildInvokes;

    [HideInInspector]
    public string[] scenes = new string[] { };

    [HideInInspector]
    public string buildPath = string.Empty;
    [HideInInspector]
    public string buildName = "build";
    [HideInInspector]
    public string buildExt = "apk";

    List<string> scenesList = new List<string> { };

    public void prepareBuild()
    {
        if(preBuildInvokes != null)
        {
            preBuildInvokes.Invoke();
        }    
        if (finalBuild)
        {
            preFinalBuildInvokes.Invoke();
            // buildPath is not reset in this method, so the suffix is appended again on every call
            // with finalBuild set.
            buildPath += "/finals";
        }

        scenesList.Clear();

        if (home)
        {
            scenesList.Add("Assets/5_Scenes/home.unity");
        }

        // buildName is rebuilt from scratch on every call, and the home scene adds no suffix. For
        // example, gearVR with chapter1 and chapter2 and no final build gives
        // SilentHomeGVR_Chapter1_Chapter2Test.
        buildName = "SilentHome";
        if (gearVR)
        {
            buildName += "GVR";
        }
        else
        {
            buildName += "CB";
        }


        if (chapter1)
        {
            scenesList.Add("Assets/5_Scenes/chapter1.unity");
            buildName += "_Chapter1";
        }

        if (chapter2)
        {
            scenesList.Add("Assets/5_Scenes/chapter2.unity");
            buildName += "_Chapter2";
        }

        if (chapter3)
        {
            scenesList.Add("Assets/5_Scenes/chapter3.unity");
            buildName += "_Chapter3";
        }

        if (!finalBuild)
        {
            buildName += "Test";
        }

        scenes = scenesList.ToArray();
    }

}
