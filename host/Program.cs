using System;
using System.IO;
using GameServer;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: starts the game-server stand-in, builds the boot scene on the engine stand-in and runs frames
    /// until the boot loads its next scene. Exits 0 when that scene is the boot's next one, 1 when the boot
    /// stops short (Error, Maintenance, TokenError, BanError, or no scene within the frame limit).
    /// </summary>
    public static class Program
    {
        static readonly string[] StopScenes = { "Error", "Maintenance", "TokenError", "BanError" };

        public static int Main(string[] args)
        {
            string dataDir = Path.Combine(Directory.GetCurrentDirectory(), ".hostdata");
            Directory.CreateDirectory(dataDir);
            using (var server = GameServerHost.Start(dataDir))
            {
                server.Requested += line => Console.WriteLine("server: " + line);
                string settings = Path.Combine(AppContext.BaseDirectory, "settings.json");
                server.Maintenance = System.Text.Json.JsonDocument.Parse(File.ReadAllText(settings)).RootElement.GetProperty("Maintenance").GetBoolean();
                Console.WriteLine("server stand-in at " + server.BaseUrl);
                Application.persistentDataPath = Path.Combine(dataDir, "player");
                var scene = BootScene.Build(settings, server.BaseUrl,
                    Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
                scene.Start();
                bool loaded = scene.RunUntilSceneLoaded();
                string name = loaded ? UnityEngine.SceneManagement.SceneManager.LoadedScenes[0] : null;
                if (!loaded)
                {
                    Console.WriteLine("boot stopped short: no scene within " + scene.MaxFrames + " frames");
                    return 1;
                }
                if (Array.IndexOf(StopScenes, name) >= 0)
                {
                    Console.WriteLine("boot stopped short: " + name);
                    return 1;
                }
                Console.WriteLine("boot reached " + name);
                return 0;
            }
        }
    }
}
