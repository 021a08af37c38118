/*
 * Stores one build's settings; prepareBuild turns the scene checklist into the scene path list and
 * build name, rebuilding both from scenesList on every call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildPreset : MonoBehaviour {

    public string projectName;   
    public string gameName;
    public string gamePackageName;
    public string buildVersion;
    public int buildNumber;
    public bool vr;
    public bool testBuild;


    [HideInInspector]
    public List<Scene> scenesList = new List<Scene>();
    [HideInInspector]
    public string buildExt = "apk";	//file type
    [HideInInspector]
    public string buildName = "build";
    public string buildPath = string.Empty;
    [HideInInspector]
    public List<string> includedScenesPaths = new List<string>();

    [System.Serializable]
    public class Scene
    {
        public string name;
        public bool include;
        public string path;
    }

    /// <summary>
    /// Example: with projectName "Game", scene A included and scene B excluded, and testBuild on,
    /// includedScenesPaths becomes [A's path] and buildName becomes "GameATest". With testBuild
    /// off, the name stays "Game". Included scenes with an empty name add nothing to the name.
    /// </summary>
    public void prepareBuild()
    {
        buildName = projectName;
        includedScenesPaths.Clear();
        for (int i = 0; i < scenesList.Count; i++)
        {            
            if(scenesList[i].include)
            {
                includedScenesPaths.Add(scenesList[i].path);
                if (testBuild && !string.IsNullOrEmpty(scenesList[i].name))
                {
                    buildName += scenesList[i].name;
                }
            }
        }
        if (testBuild)
        {
            buildName += "Test";
        }           
    }

}
