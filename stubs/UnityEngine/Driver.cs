// The stand-in's driver (not a Unity API): what tests and the example use to play the host. It
// clears the world, registers scenes built in code, loads them, steps frames in virtual time,
// sets the next frame's input, seeds Random and keeps the log.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Driver
    {
        static readonly List<string> log = new List<string>();
        internal static bool quitRequested;

        /// <summary>Every line logged since the last Reset.</summary>
        public static IReadOnlyList<string> Log { get { return log; } }

        /// <summary>When set, log lines are kept but not written to the console.</summary>
        public static bool Quiet;

        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>
        /// A new play session: no objects, no scenes, time and input at rest, the game's static
        /// fields back to their first values (as Unity's domain reload does), and the player data
        /// kept under dataPath when one is given.
        /// </summary>
        public static void Reset(string dataPath = null)
        {
            World.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            log.Clear();
            quitRequested = false;
            if (dataPath != null)
                Application.persistentDataPath = dataPath;
            PlayerPrefs.Reload();
            StandIns.ResetAll();
            ResetScriptStatics();
        }

        static void ResetScriptStatics()
        {
            Assembly engine = typeof(Driver).Assembly;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == engine || asm.IsDynamic || !References(asm, engine))
                    continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                {
                    if (t.IsGenericTypeDefinition || !typeof(MonoBehaviour).IsAssignableFrom(t) && t.Namespace != null)
                        continue;
                    bool any = false;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly)
                        {
                            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                            any = true;
                        }
                    if (any && t.TypeInitializer != null)
                        t.TypeInitializer.Invoke(null, null);
                }
            }
        }

        static bool References(Assembly asm, Assembly engine)
        {
            foreach (AssemblyName n in asm.GetReferencedAssemblies())
                if (n.Name == engine.GetName().Name)
                    return true;
            return false;
        }

        public static void RegisterScene(string name, Action build)
        {
            World.Scenes[name] = build;
        }

        /// <summary>Loads a registered scene now, as a scene load at the end of a frame does.</summary>
        public static void LoadScene(string name)
        {
            World.LoadNow(name);
        }

        /// <summary>Builds objects in code as one scene piece: Awake and OnEnable run after build.</summary>
        public static void Build(Action build)
        {
            World.BeginDefer();
            try
            {
                build();
            }
            finally
            {
                World.EndDefer();
            }
        }

        public static string LoadedScene { get { return World.loadedScene; } }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                World.Frame();
        }

        /// <summary>Runs frames of 1/60 s until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            Step((int)Math.Ceiling(seconds * 60f - 1e-4));
        }

        public static void Seed(int seed)
        {
            Random.InitState(seed);
        }

        /// <summary>The key goes down next frame and stays held until ReleaseKey.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        /// <summary>The key comes up next frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            Input.Release(key);
        }

        /// <summary>Presses the key for one frame and releases it the next (two frames run).</summary>
        public static void TapKey(KeyCode key)
        {
            Input.Press(key);
            Step();
            Input.Release(key);
            Step();
        }

        public static void SetAxis(string axis, float value)
        {
            Input.SetAxis(axis, value);
        }

        public static void SetJoystickNames(params string[] names)
        {
            Input.joystickNames = names;
        }

        /// <summary>The screen positions touched from the next frame on; none for no touch.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            Input.SetTouches(positions);
        }

        public static void ClickMouse(int button = 0)
        {
            Input.ClickMouse(button);
        }

        internal static void Report(string line)
        {
            log.Add(line);
            if (!Quiet)
                Console.WriteLine(line);
        }
    }
}
