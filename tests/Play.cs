/*
 * Runs the game as `dotnet run --project host` does, with its saves in a fresh temporary folder,
 * and plays typed commands; it records every exception the engine or a library logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Play : IDisposable
    {
        public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Errors = new List<string>();
        public Game Game;
        /// <summary>What the start printed.</summary>
        public string Started;

        public Play(string scene = "FieldScene", int seed = 1, bool debugDelete = false)
        {
            Debug.unityLogger.logEnabled = false;
            Application.logMessageReceived += Record;
            Start(scene, seed, debugDelete);
        }

        void Record(string message, string stack, LogType type)
        {
            if (type == LogType.Exception) Errors.Add(message);
        }

        /// <summary>Starts the app again (a new run) on the same saves.</summary>
        public void Start(string scene = "FieldScene", int seed = 1, bool debugDelete = false)
        {
            UnityEngine.Random.InitState(seed);
            Started = Game.Capture(() => Game = new Game(SaveFolder, scene, debugDelete));
        }

        /// <summary>Runs each command line and returns what they printed.</summary>
        public string Do(params string[] lines)
        {
            return string.Concat(lines.Select(l => Game.Do(l)));
        }

        public string Show() { return Game.Do("show"); }

        public void Dispose()
        {
            Application.logMessageReceived -= Record;
            EngineLoop.Reset();
            if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        }
    }
}
