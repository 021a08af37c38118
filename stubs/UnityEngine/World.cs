// Part of the Unity stand-in (not a Unity API): the objects of the running game, their life
// messages, the frame loop, destruction and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<GameObject> pendingActivation = new List<GameObject>();
        static int deferDepth;
        static string sceneToLoad;
        static AsyncOperation loadOperation;
        internal static string loadedScene = "";

        internal static void Clear()
        {
            deferDepth = 0;
            foreach (GameObject go in Objects.ToArray())
                if (!go.destroyed && go.transform.parent == null)
                    DestroyNow(go);
            Objects.Clear();
            destroyQueue.Clear();
            pendingActivation.Clear();
            Scheduler.Clear();
            Scenes.Clear();
            sceneToLoad = null;
            loadOperation = null;
            loadedScene = "";
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        internal static void BeginDefer()
        {
            deferDepth++;
        }

        /// <summary>Ends a build: objects made meanwhile get Awake and OnEnable now.</summary>
        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth > 0)
                return;
            List<GameObject> list = new List<GameObject>(pendingActivation);
            pendingActivation.Clear();
            foreach (GameObject go in list)
                if (go.activeInHierarchy)
                    Activate(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour))
                return;
            if (deferDepth > 0)
            {
                if (!pendingActivation.Contains(c.gameObject))
                    pendingActivation.Add(c.gameObject);
                return;
            }
            if (c.gameObject.activeInHierarchy)
                Activate(c.gameObject);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy)
                    continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Messages.Call(mb, "Awake");
                    if (mb.enabled && go.activeInHierarchy && !mb.destroyed)
                        Messages.Call(mb, "OnEnable");
                }
            }
        }

        /// <summary>
        /// Makes a change to the tree under root and sends the life messages of every object whose
        /// activeInHierarchy it turned.
        /// </summary>
        internal static void ChangeTree(Transform root, Action change)
        {
            List<GameObject> tree = root.TreeObjects();
            List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < tree.Count; i++)
                if (tree[i].activeInHierarchy != before[i])
                    ActiveChanged(tree[i], !before[i]);
        }

        static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (deferDepth > 0)
            {
                if (nowActive && !pendingActivation.Contains(go))
                    pendingActivation.Add(go);
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (nowActive)
                {
                    if (!go.activeInHierarchy)
                        return;
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Messages.Call(mb, "Awake");
                    }
                    if (mb.enabled && go.activeInHierarchy)
                        Messages.Call(mb, "OnEnable");
                }
                else
                {
                    Scheduler.StopOwner(mb);
                    if (mb.enabled && mb.awoken)
                        Messages.Call(mb, "OnDisable");
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.awoken || !mb.gameObject.activeInHierarchy)
                return;
            Messages.Call(mb, mb.enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Every script of an active object, in the order the objects were made.</summary>
        static List<MonoBehaviour> ActiveScripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.enabled && mb.awoken && !mb.destroyed)
                        list.Add(mb);
                }
            }
            return list;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in ActiveScripts())
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in ActiveScripts())
                if (mb.started && mb.isActiveAndEnabled)
                    Messages.Call(mb, message);
        }

        /// <summary>One frame: fixed steps with physics, Update, coroutines, OnGUI, end of frame.</summary>
        internal static void Frame()
        {
            Input.BeginFrame();
            Time.BeginFrame();
            RunStarts();
            // Runs as many fixed steps as virtual time has passed, with no cap. Unity limits this
            // catch-up through Time.maximumDeltaTime.
            while (Time.fixedTimeAsDouble + Time.fixedDeltaTime <= Time.timeAsDouble + 1e-9)
            {
                Time.BeginFixedStep();
                Broadcast("FixedUpdate");
                Physics.Step();
                Scheduler.ResumeFixed();
                Time.EndFixedStep();
            }
            RunStarts();
            Broadcast("Update");
            Scheduler.ResumeFrame();
            Broadcast("LateUpdate");
            // Sends OnGUI once per frame, with no event. Unity calls OnGUI several times per
            // frame, once for each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            Scheduler.ResumeEndOfFrame();
            RunDestroys();
            // A requested load, whether immediate or asynchronous with activation allowed,
            // finishes at the end of the frame in which it was asked for, and then isDone turns
            // true. Unity's asynchronous loads usually span several frames.
            if (sceneToLoad != null && (loadOperation == null || loadOperation.allowSceneActivation))
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadNow(name);
                if (loadOperation != null)
                    loadOperation.isDone = true;
                loadOperation = null;
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in destroyQueue.ToArray())
                if (entry.Value <= Time.time + 1e-5f)
                {
                    destroyQueue.Remove(entry);
                    if (entry.Key)
                        DestroyNow(entry.Key);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (ReferenceEquals(go, null))
            {
                Component c = (Component)obj;
                // Destroying a Transform does nothing here and logs nothing. Unity refuses it and
                // logs an error.
                if (c is Transform)
                    return;
                Retire(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (GameObject g in go.transform.TreeObjects())
            {
                foreach (Component c in g.components.ToArray())
                    Retire(c);
                g.destroyed = true;
                Objects.Remove(g);
            }
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
        }

        static void Retire(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                Scheduler.StopOwner(mb);
                if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                    Messages.Call(mb, "OnDisable");
                if (mb.awoken)
                    Messages.Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            sceneToLoad = name;
            loadOperation = async ? new AsyncOperation() : null;
            return loadOperation;
        }

        /// <summary>Drops every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        internal static void LoadNow(string name)
        {
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            foreach (GameObject go in Objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
                    DestroyNow(go);
            loadedScene = name;
            Time.LevelLoaded();
            Driver.Report("Loaded scene " + name);
            BeginDefer();
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }
    }
}
