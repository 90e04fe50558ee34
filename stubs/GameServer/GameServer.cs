// Stand-in for the game's PHP backend (the real server is not available here): an in-memory HTTP service on 127.0.0.1 answering the requests PhpVersionTest sends.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class GameServer
{
    public class Item
    {
        public string _id;
        public int _count;
        public int _level;
    }

    public class Profile
    {
        public string id;
        public string name;
        public int money;
        public int gold;
        public int frags;
        public bool vip;
        public bool moderator;
        public string smx = string.Empty;
        public string fleet = string.Empty;
        public List<Item> items = new List<Item>();
    }

    public class Fleet
    {
        public string name;
        public List<string> players = new List<string>();
    }

    private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
    private static readonly Dictionary<string, Profile> Profiles = new Dictionary<string, Profile>();
    private static readonly Dictionary<string, Fleet> Fleets = new Dictionary<string, Fleet>();
    private static HttpListener _listener;

    // Starts an empty server on 127.0.0.1:port and returns its base URL.
    public static string Start(int port = 8080)
    {
        lock (Profiles)
        {
            Profiles.Clear();
            Fleets.Clear();
        }

        string url = "http://127.0.0.1:" + port + "/";
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        _listener = listener;
        new Thread(() => Serve(listener)) { IsBackground = true }.Start();
        return url;
    }

    public static void Stop()
    {
        _listener.Close();
        _listener = null;
    }

    // The stored profile of a player (made on first use), for the host to read or change.
    public static Profile GetProfile(string id)
    {
        lock (Profiles)
            return FindProfile(id);
    }

    private static Profile FindProfile(string id)
    {
        Profile profile;
        if (!Profiles.TryGetValue(id, out profile))
        {
            profile = new Profile { id = id, name = id };
            Profiles[id] = profile;
        }
        return profile;
    }

    private static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // closed by Stop
            }

            NameValueCollection form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
                form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            string page = context.Request.Url.AbsolutePath.Trim('/');

            int status;
            string body;
            lock (Profiles)
            {
                try
                {
                    status = Answer(page, form, out body);
                }
                catch (Exception e)
                {
                    status = 400;
                    body = e.Message;
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            try
            {
                context.Response.StatusCode = status;
                context.Response.KeepAlive = false;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // Stop closed the listener while this answer was being written.
            }
        }
    }

    private static int Answer(string page, NameValueCollection form, out string body)
    {
        body = "ok";
        switch (page)
        {
            case "profile.php":
                body = JsonSerializer.Serialize(FindProfile(form["id"]), Json);
                return 200;

            case "buy.php":
            {
                Profile profile = FindProfile(form["id"]);
                int price = int.Parse(form["price"]);
                int gold = int.Parse(form["gold"]);
                if (profile.money < price || profile.gold < gold)
                {
                    body = "not enough money";
                    return 403;
                }
                profile.money -= price;
                profile.gold -= gold;
                AddItem(profile, form["idx"], int.Parse(form["cnt"]));
                return 200;
            }

            case "additem.php":
                AddItem(FindProfile(form["id"]), form["idx"], int.Parse(form["cnt"]));
                return 200;

            case "smx.php":
                FindProfile(form["id"]).smx = form["smx"];
                return 200;

            case "reward.php":
            {
                Profile profile = FindProfile(form["id"]);
                profile.frags += int.Parse(form["frags"]);
                profile.money += int.Parse(form["money"]);
                return 200;
            }

            case "leaders.php":
                body = JsonSerializer.Serialize(new { players = Profiles.Values.OrderByDescending(p => p.frags).Take(10).ToList() }, Json);
                return 200;

            case "fleet.php":
            {
                Profile profile = FindProfile(form["id"]);
                if (profile.fleet == string.Empty)
                {
                    body = "no fleet";
                    return 404;
                }
                body = JsonSerializer.Serialize(Fleets[profile.fleet], Json);
                return 200;
            }

            case "createfleet.php":
            {
                Profile profile = FindProfile(form["id"]);
                string name = form["name"];
                if (profile.fleet != string.Empty || Fleets.ContainsKey(name))
                {
                    body = "fleet not created";
                    return 409;
                }
                Fleet fleet = new Fleet { name = name };
                fleet.players.Add(profile.id);
                Fleets[name] = fleet;
                profile.fleet = name;
                return 200;
            }
        }

        body = "unknown request";
        return 404;
    }

    private static void AddItem(Profile profile, string idx, int count)
    {
        Item item = profile.items.Find(i => i._id == idx);
        if (item == null)
        {
            item = new Item { _id = idx };
            profile.items.Add(item);
        }
        item._count += count;
    }
}
