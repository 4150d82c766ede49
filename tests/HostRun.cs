using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Stubs.Servers;

/// <summary>
/// Plays the game as a person does: runs the host (its own scene, stand-in servers on loopback) with typed
/// commands, in a fresh data folder that later runs of the same player share.
/// </summary>
public sealed class HostRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
    TimeServer clock;
    int offset;

    /// <summary>
    /// One start of the game, in an afternoon (Afternoon): the commands, then the end of input; what it printed.
    /// </summary>
    public string Run(params string[] commands)
    {
        if (clock == null)
            Afternoon();
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["GAME_DATA_DIR"] = DataDir;
        foreach (var setting in Settings)
            start.Environment[setting.Key] = setting.Value;
        using (var host = Process.Start(start))
        {
            var error = host.StandardError.ReadToEndAsync();
            var output = host.StandardOutput.ReadToEndAsync();
            foreach (string command in commands)
                host.StandardInput.WriteLine(command);
            host.StandardInput.Close();
            if (!host.WaitForExit(120000))
            {
                host.Kill(true);
                throw new TimeoutException("the host did not quit");
            }
            return output.Result + error.Result;
        }
    }

    /// <summary>
    /// The lines of one `screen` command in the output: the last one, or the one n-th from the end.
    /// </summary>
    public static string[] Screen(string output, int fromEnd = 1)
    {
        string[] shots = output.Split("> screen\n");
        return shots[shots.Length - fromEnd].Split('\n').TakeWhile(l => !l.StartsWith("> ")).ToArray();
    }

    /// <summary>
    /// The text a screen shows at the object whose path ends with path, or null where it isn't shown.
    /// </summary>
    public static string Text(string[] screen, string path)
    {
        string line = Line(screen, path);
        if (line == null || !line.Contains('"'))
            return null;
        int from = line.IndexOf('"') + 1;
        return line.Substring(from, line.IndexOf('"', from) - from);
    }

    /// <summary>
    /// The line of a screen showing the object whose path ends with path, or null.
    /// </summary>
    public static string Line(string[] screen, string path)
    {
        return screen.FirstOrDefault(l => l.Split(' ')[0].EndsWith(path));
    }

    /// <summary>
    /// A saved PlayerPrefs value, as the game saved it.
    /// </summary>
    public JToken Pref(string key)
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json")))[key];
    }

    /// <summary>
    /// The saved asset record (RegeditDataCenter's ASSET_INFO).
    /// </summary>
    public JObject Asset()
    {
        return JObject.Parse((string)Pref("ASSET_INFO"));
    }

    /// <summary>
    /// An asset record as the game saves it, for a player's progress written before a run.
    /// </summary>
    public static string AssetRecord(int pass = 0, int stars = 10, int energy = 20, float rate = 1, int beans = 0, float golds = 0)
    {
        return new JObject
        {
            ["golds"] = golds, ["curCustomsPass"] = pass, ["star"] = stars, ["enengy"] = energy, ["randomPackReward"] = 0.3,
            ["slotRate"] = 1.0, ["selectRate"] = rate, ["goldenBean"] = beans, ["buildLevelUpTimes"] = 0,
        }.ToString(Newtonsoft.Json.Formatting.None);
    }

    /// <summary>
    /// Changes a saved file of the data folder (PlayerPrefs.json, server_users.json) before a run; an absent one starts empty.
    /// </summary>
    public void Edit(string file, Action<JObject> edit)
    {
        string path = Path.Combine(DataDir, file);
        Directory.CreateDirectory(DataDir);
        var json = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        edit(json);
        File.WriteAllText(path, json.ToString());
    }

    /// <summary>
    /// Sets saved PlayerPrefs values before a run.
    /// </summary>
    public void SetPrefs(params (string key, object value)[] values)
    {
        Edit("PlayerPrefs.json", prefs =>
        {
            foreach (var (key, value) in values)
                prefs[key] = JToken.FromObject(value);
        });
    }

    /// <summary>
    /// The game server's saved record of the user uid.
    /// </summary>
    public JObject ServerUser(string uid)
    {
        return (JObject)JObject.Parse(File.ReadAllText(Path.Combine(DataDir, "server_users.json")))["users"][uid];
    }

    /// <summary>
    /// Puts the runs in an afternoon of the test's own day: the local clock (TZ), and the time address, which answers
    /// that same moment (TimerCenter reads it as Beijing time) or the fixed moment server. The morning hours give free
    /// energy (FreeTimeSlot), which would otherwise change with the hour the tests run at.
    /// </summary>
    public void Afternoon(DateTimeOffset? server = null)
    {
        DateTime now = DateTime.Now, utc = DateTime.UtcNow;
        offset = Enumerable.Range(-12, 27).Where(o => utc.AddHours(o).Hour > 12)
            .OrderBy(o => (utc.AddHours(o).Date == now.Date ? 0 : 100) + Math.Abs((utc.AddHours(o) - now).TotalHours)).First();
        Settings["TZ"] = offset >= 0 ? "Etc/GMT-" + offset : "Etc/GMT+" + -offset;
        clock = new TimeServer { Now = () => server ?? DateTimeOffset.UtcNow.AddHours(offset - 8) };
        Settings["TIME_SERVER_URL"] = clock.Start();
    }

    /// <summary>
    /// The runs' local clock.
    /// </summary>
    public DateTime Now => DateTime.UtcNow.AddHours(offset);

    public void Dispose()
    {
        clock?.Stop();
        if (Directory.Exists(DataDir))
            Directory.Delete(DataDir, true);
    }
}

/// <summary>
/// Base of the tests that call the game's classes in process: a fresh data folder for PlayerPrefs, and no objects
/// left from another test. The game keeps static state, so these tests share one collection and never run at once.
/// </summary>
public abstract class InProcessTest : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected InProcessTest()
    {
        UnityEngine.Player.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        UnityEngine.PlayerPrefs.Reload();
    }

    /// <summary>
    /// A new object named name under parent, holding a T.
    /// </summary>
    protected static T Under<T>(UnityEngine.GameObject parent, string name) where T : UnityEngine.Component
    {
        var child = new UnityEngine.GameObject(name).AddComponent<T>();
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            UnityEngine.Player.Frame(1f / 30);
    }

    public void Dispose()
    {
        UnityEngine.Player.Reset();
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
    }
}
