using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts on a fresh engine stand-in with its own persistent data folder, and with no request
    /// of the game's under way: ToukenAppServerRequest's static flag of one stays set where a test ended with
    /// the request's object destroyed, and would hold every request of the tests after it.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath;

        protected EngineTest()
        {
            PlayerLoop.Reset();
            typeof(TORVATRA.Game.Touken.Common.ToukenAppServerRequest)
                .GetField("sending", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
            DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataPath;
        }

        public virtual void Dispose()
        {
            PlayerLoop.Reset();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
