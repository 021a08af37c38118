/*
 * Keys reach the loop through one queue from either of two readers. In a terminal, Console.ReadKey
 * is polled on the main thread each frame; with redirected input, a background thread reads whole
 * lines. Both readers go through Enqueue, which keeps only names that parse to a defined KeyCode.
 * The loop alternates press and release and paces frames to 60 a second against a stopwatch. After
 * each step, Watch compares what it checks with the last state in seen and prints only changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host's part: registers the build's scenes, loads the first, runs the frame loop in real
    /// time and turns the keyboard into the device's input, one key a frame. Log lines, new texts
    /// and scene loads are printed by the stand-in; this adds what the player sees of some sprites,
    /// the button looked at, the way faced and walking.
    /// </summary>
    public static class Program
    {
        static readonly ConcurrentQueue<KeyCode> keys = new ConcurrentQueue<KeyCode>();
        static volatile bool inputEnded;
        static readonly List<tk2dBaseSprite> watched = new List<tk2dBaseSprite>();
        /// <summary>
        /// Last state recorded per object, compared by reference rather than by any equality the
        /// objects define; an object not yet here counts as having been false.
        /// </summary>
        static readonly Dictionary<UnityEngine.Object, object> seen = new Dictionary<UnityEngine.Object, object>(ReferenceEqualityComparer.Instance);

        public static void Main(string[] args)
        {
            Driver.RegisterScene("home", HomeScene.Build);
            Driver.RegisterScene("chapter1", Chapter1Scene.Build);
            Driver.RegisterScene("chapter2", Chapter2Scene.Build);
            Driver.RegisterScene("chapter3", Chapter3Scene.Build);
            Driver.LoadScene(args.Length > 0 ? args[0] : "home");

            bool terminal = !Console.IsInputRedirected;
            if (!terminal)
                new Thread(ReadLines) { IsBackground = true }.Start();
            Watch();
            Stopwatch clock = Stopwatch.StartNew();
            KeyCode? held = null;
            for (long frame = 1; !Driver.QuitRequested; frame++)
            {
                while (terminal && Console.KeyAvailable)
                    ReadKey(Console.ReadKey(true));
                KeyCode key;
                // A held key is released on the next frame and nothing is pressed that frame:
                // queued A then B gives press A, release A, press B, release B over four frames.
                if (held != null)
                {
                    Driver.ReleaseKey(held.Value);
                    held = null;
                }
                else if (keys.TryDequeue(out key))
                {
                    Driver.PressKey(key);
                    held = key;
                }
                else if (inputEnded)
                    break;
                Driver.Step();
                Watch();
                // Deadline on a fixed 60-a-second schedule: frame 3 targets 50 ms, so at 42 ms
                // elapsed it sleeps 8; a late frame does not sleep, so later frames catch up.
                long wait = frame * 1000 / 60 - clock.ElapsedMilliseconds;
                if (wait > 0)
                    Thread.Sleep((int)wait);
            }
        }

        static void ReadLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                Enqueue(line.Trim());
            inputEnded = true;
        }

        static void ReadKey(ConsoleKeyInfo info)
        {
            if (info.Key == ConsoleKey.D && (info.Modifiers & ConsoleModifiers.Control) != 0)
                inputEnded = true;
            else
                Enqueue(info.Key == ConsoleKey.Spacebar ? "Space" : info.Key.ToString());
        }

        static void Enqueue(string name)
        {
            KeyCode key;
            if (Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key))
                keys.Enqueue(key);
            else if (name.Length > 0)
                Console.WriteLine("(no key " + name + ")");
        }

        /// <summary>A sprite whose showing (active and mostly opaque) the console tells of.</summary>
        public static void Show(tk2dBaseSprite sprite)
        {
            watched.Add(sprite);
        }

        static void Watch()
        {
            watched.RemoveAll(s => s == null);
            foreach (tk2dBaseSprite s in watched)
            {
                bool shown = s.gameObject.activeInHierarchy && s.color.a >= 0.5f;
                Changed(s, shown, "[" + s.name + "] " + (shown ? "shown" : "hidden"));
            }
            foreach (gazeInteract g in UnityEngine.Object.FindObjectsOfType<gazeInteract>())
                Changed(g, g.gazed, g.gazed ? "(looking at " + g.name + ")" : null);
            controller c = UnityEngine.Object.FindObjectOfType<controller>();
            if (c != null)
            {
                // Yaw is rounded to the nearest 15 degrees and wrapped: 358 / 15 rounds to 24, 24
                // * 15 = 360, and 360 % 360 = 0.
                int facing = (int)Math.Round(c.target.eulerAngles.y / 15f) * 15 % 360;
                Changed(c, facing, "(facing " + facing + "°)");
            }
            Character ch = Character.instance;
            if (ch != null)
                Changed(ch, ch.isWalking, ch.isWalking ? "(walking)" : "(standing at " + ch.transform.position.x.ToString("0.0") + ", " + ch.transform.position.z.ToString("0.0") + ")");
        }

        /// <summary>Prints line when the object's state differs from the last one seen.</summary>
        static void Changed(UnityEngine.Object o, object state, string line)
        {
            object was;
            if (seen.TryGetValue(o, out was) ? was.Equals(state) : state.Equals(false))
                return;
            seen[o] = state;
            if (line != null)
                Console.WriteLine(line);
        }
    }
}
