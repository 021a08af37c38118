using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// Each test is a new play session on the stand-in: no objects, time at zero, the game's
    /// statics back to their first values, and player data in a fresh folder.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath;

        protected GameTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
            Driver.Quiet = true;
            Driver.Reset(dataPath);
        }

        public void Dispose()
        {
            Driver.Reset();
            try { Directory.Delete(dataPath, true); } catch (IOException) { }
        }

        protected static bool Logged(string text)
        {
            foreach (string line in Driver.Log)
                if (line.Contains(text))
                    return true;
            return false;
        }
    }
}
