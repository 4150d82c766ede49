// Stands in for the outside servers as a whole: starts the stand-ins whose address settings are unset on
// loopback ports and points those settings at them (the host and tests call it before any game code runs).
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs.Servers
{
    public static class StubServers
    {
        static readonly List<(string setting, StubHttpServer server)> started = new List<(string, StubHttpServer)>();

        /// <summary>The game server stand-in when StartMissing started it, else null.</summary>
        public static GameServer Game { get; private set; }

        /// <summary>dataDir: the folder of the game server's users file, server_users.json.</summary>
        public static void StartMissing(string dataDir)
        {
            if (Unset("GAME_SERVER_URL"))
            {
                Game = new GameServer(Path.Combine(dataDir, "server_users.json"));
                Run("GAME_SERVER_URL", Game, "");
            }
            if (Unset("TIME_SERVER_URL"))
            {
                Run("TIME_SERVER_URL", new TimeServer(), "time");
            }
            if (Unset("QRCODE_SERVER_URL"))
            {
                Run("QRCODE_SERVER_URL", new QrCodeServer(), "api/qrcode/code");
            }
            if (Unset("SERVICE_TIME_URL"))
            {
                Run("SERVICE_TIME_URL", new ServiceTimeServer(), "game/servicetime");
            }
            if (Unset("AD_REWARD_CALLBACK_URL"))
            {
                // The game server takes the ad network's reward callback.
                Environment.SetEnvironmentVariable("AD_REWARD_CALLBACK_URL", Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "ad/reward");
                started.Add(("AD_REWARD_CALLBACK_URL", null));
            }
        }

        /// <summary>Stops what StartMissing started and unsets the settings it set.</summary>
        public static void StopAll()
        {
            foreach (var (setting, server) in started)
            {
                server?.Stop();
                Environment.SetEnvironmentVariable(setting, null);
            }
            started.Clear();
            Game = null;
        }

        static bool Unset(string setting) => string.IsNullOrEmpty(Environment.GetEnvironmentVariable(setting));

        static void Run(string setting, StubHttpServer server, string path)
        {
            Environment.SetEnvironmentVariable(setting, server.Start() + path);
            started.Add((setting, server));
        }
    }
}
