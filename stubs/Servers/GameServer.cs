// Stands in for the game's own server (every path HTTPStr builds, plus the ad network's reward callback):
// users kept in a JSON file, answers shaped as the client's classes read them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StbImageWriteSharp;

namespace Stubs.Servers
{
    public class GameServer : StubHttpServer
    {
        const string DateFormat = "yyyy-MM-dd";

        class User
        {
            public string account;
            public string firstDay;      // first sign-in, yyyy-MM-dd
            public int ads2;             // completed rewarded videos: 100 diamonds each
            public int cost_ads;         // diamonds spent, in hundreds
            public int packTotal;        // opened pack money, thousandths of a yuan
            public bool nextDayTaken;
            public int[][] taked;        // [0] the withdraw tiers, [1..7] the seven days' tiers
            public List<string> invited = new List<string>();
        }

        class State
        {
            public int nextUid = 10001;
            public Dictionary<string, User> users = new Dictionary<string, User>();
        }

        static readonly string[] UserRoutes = { "role/login", "red/video2", "ad/reward", "red/video", "red/take", "red/visit",
            "red/takenextday", "red/take2", "red/take2day", "role/share", "red/takeadsnum" };

        readonly string file;
        readonly object gate = new object();
        readonly Random random = new Random();

        /// <summary>file: where the users are kept (created on the first sign-in).</summary>
        public GameServer(string file)
        {
            this.file = file;
        }

        // Tier set 0 is take_money_config…, set d (1..7) is take_money_config{d + 1}…: amounts in hundredths of a
        // yuan, times per tier, and per tier the diamonds (in hundreds) for each take.
        static int[] Money(int set) => set == 0 ? new[] { 30, 100, 300, 500 } : new[] { 30, 50, 100 };
        static int[] Times(int set) => set == 0 ? new[] { 1, 2, 2, 1 } : new[] { 1, 1, 1 };
        static int[][] Ads(int set) => set == 0
            ? new[] { new[] { 1 }, new[] { 2, 3 }, new[] { 5, 8 }, new[] { 15 } }
            : new[] { new[] { set }, new[] { 2 * set }, new[] { 3 * set } };

        /// <summary>Moves the user's first day back, as if they had signed in that many days earlier.</summary>
        public void MoveDayBack(string uid, int days = 1)
        {
            Change(uid, u => u.firstDay = Date(u.firstDay).AddDays(-days).ToString(DateFormat));
        }

        /// <summary>Counts completed rewarded videos (100 diamonds each), as the reward callback does.</summary>
        public void AddVideos(string uid, int count)
        {
            Change(uid, u => u.ads2 += count);
        }

        void Change(string uid, Action<User> change)
        {
            lock (gate)
            {
                var state = Load();
                change(state.users[uid]);
                Save(state);
            }
        }

        protected override (int status, string type, byte[] body)? Handle(HttpListenerRequest request)
        {
            var seg = request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            if (seg.Length == 2 && seg[0] == "head")
            {
                return (200, "image/png", Avatar(seg[1]));
            }
            if (seg.Length < 2)
            {
                return null;
            }
            // The rest of a path is name/value pairs: uid/{uid}/index/{i}…
            var arg = new Dictionary<string, string>();
            for (int i = 2; i + 1 < seg.Length; i += 2)
            {
                arg[seg[i]] = seg[i + 1];
            }
            string route = (seg[0] + "/" + seg[1]).ToLowerInvariant();
            if (route == "ad/reward")
            {
                arg["uid"] = request.QueryString["user_id"];
            }
            lock (gate)
            {
                var state = Load();
                var answer = Answer(state, route, arg);
                if (answer == null)
                {
                    return null;
                }
                Save(state);
                return Text(200, "application/json", answer.ToString(Formatting.None));
            }
        }

        JObject Answer(State state, string route, Dictionary<string, string> arg)
        {
            if (route == "role/codelogin")
            {
                // A WeChat code is "<account>.<random hex>".
                string code = arg.GetValueOrDefault("code") ?? "";
                int dot = code.IndexOf('.');
                if (dot <= 0)
                {
                    return Fail("invalid code");
                }
                string account = code.Substring(0, dot);
                string uid = state.users.FirstOrDefault(p => p.Value.account == account).Key;
                if (uid == null)
                {
                    uid = (state.nextUid++).ToString();
                    state.users[uid] = new User
                    {
                        account = account,
                        firstDay = DateTime.Today.ToString(DateFormat),
                        taked = Enumerable.Range(0, 8).Select(set => new int[Money(set).Length]).ToArray()
                    };
                }
                return Ok(new JObject { ["uid"] = uid });
            }
            if (!UserRoutes.Contains(route))
            {
                return null;
            }
            string id = arg.GetValueOrDefault("uid") ?? "";
            if (!state.users.TryGetValue(id, out var u))
            {
                return Fail("no such user");
            }
            int day = (DateTime.Today - Date(u.firstDay)).Days + 1;
            int diamonds = u.ads2 - u.cost_ads;
            switch (route)
            {
                case "role/login":
                    return Ok(UserData(id, u, day));
                case "red/video2":
                    return Ok(new JObject { ["ads2"] = u.ads2 });
                case "ad/reward":
                    u.ads2++;
                    return Ok(new JObject { ["ads2"] = u.ads2 });
                case "red/video":
                    int v = random.Next(10, 121);
                    u.packTotal += v;
                    return Ok(new JObject { ["v"] = v, ["total"] = u.packTotal });
                case "red/take":
                    if (u.packTotal < 300)
                    {
                        return Fail("takes out from 0.3 yuan");
                    }
                    int taken = u.packTotal;
                    u.packTotal = 0;
                    return Ok(new JObject { ["v"] = taken, ["total"] = 0 });
                case "red/visit":
                    return Ok(new JObject { ["day"] = day });
                case "red/takenextday":
                    if (day < 2 || u.nextDayTaken)
                    {
                        return Fail(day < 2 ? "come back tomorrow" : "already taken");
                    }
                    u.nextDayTaken = true;
                    return Ok(new JObject { ["v"] = 30 });
                case "red/take2":
                case "red/take2day":
                    // Day d of the seven (2..8, as the client counts it) takes the set of take_money_config{d}
                    int set = route == "red/take2" ? 0 : Number(arg, "day") - 1;
                    int index = Number(arg, "index");
                    if (set < (route == "red/take2" ? 0 : 1) || set > 7 || index < 0 || index >= Money(set).Length)
                    {
                        return Fail("no such tier");
                    }
                    if (u.taked[set][index] >= Times(set)[index])
                    {
                        return Fail("no times left");
                    }
                    // The cost the client shows: the entry for the takes so far minus one, the first one at least.
                    int cost = Ads(set)[index][Math.Max(0, u.taked[set][index] - 1)];
                    if (diamonds < cost)
                    {
                        return Fail("not enough diamonds");
                    }
                    u.taked[set][index]++;
                    u.cost_ads += cost;
                    return Ok(new JObject { ["cost"] = cost, ["money"] = Money(set)[index], ["index"] = index });
                case "role/share":
                    string invitee = arg.GetValueOrDefault("myUid");
                    if (invitee == null || invitee == id || u.invited.Contains(invitee))
                    {
                        return Fail("no credit for this invite");
                    }
                    u.invited.Add(invitee);
                    u.ads2++;
                    return Ok(new JObject { ["ads2"] = u.ads2 });
                case "red/takeadsnum":
                    int num = Number(arg, "num");
                    if (num < 0 || diamonds < num)
                    {
                        return Fail(num < 0 ? "bad num" : "not enough diamonds");
                    }
                    u.cost_ads += num;
                    return Ok(new JObject { ["cost"] = num });
            }
            return null;
        }

        JObject UserData(string uid, User u, int day)
        {
            var data = new JObject
            {
                ["ext"] = new JObject { ["nickname"] = u.account, ["headimgurl"] = BaseUrl + "head/" + uid + ".png" },
                ["uid"] = uid,
                ["red"] = 1,
                ["ads2"] = u.ads2,
                ["cost_ads"] = u.cost_ads,
                ["regDay"] = day
            };
            for (int set = 0; set < 8; set++)
            {
                string suffix = set == 0 ? "" : (set + 1).ToString();
                data["take_money_config" + suffix] = JArray.FromObject(Money(set));
                data["take_num_config" + suffix] = JArray.FromObject(Times(set));
                data["take_ads_config" + suffix] = JArray.FromObject(Ads(set));
                data["taked" + suffix] = JArray.FromObject(u.taked[set]);
            }
            return data;
        }

        static JObject Ok(JObject data) => new JObject { ["success"] = true, ["data"] = data };

        static JObject Fail(string msg) => new JObject { ["success"] = false, ["msg"] = msg };

        static int Number(Dictionary<string, string> arg, string name)
        {
            return int.TryParse(arg.GetValueOrDefault(name), out int n) ? n : -1;
        }

        static DateTime Date(string text) => DateTime.ParseExact(text, DateFormat, CultureInfo.InvariantCulture);

        // A plain square in a colour of the uid.
        static byte[] Avatar(string name)
        {
            int hash = name.Aggregate(17, (h, c) => h * 31 + c) & 0xFFFFFF;
            var pixels = new byte[64 * 64 * 3];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = (byte)(hash >> (8 * (i % 3)));
            }
            using (var png = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, 64, 64, ColorComponents.RedGreenBlue, png);
                return png.ToArray();
            }
        }

        State Load()
        {
            return File.Exists(file) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(file)) : new State();
        }

        void Save(State state)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonConvert.SerializeObject(state, Formatting.Indented));
        }
    }
}
