// Stands in for the Facebook SDK for Unity (FB, FBResult, HttpMethod) as ServiceFacebook.cs calls it.
// A local graph (facebook-graph.json: the app id, the user, the friends, their scores and picture
// URLs) answers the Graph API queries; Init, Login and API results arrive on a later frame.
// Test switch: FB.CancelNextLoginForTest().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using StandInSupport;

namespace Facebook
{
    public enum HttpMethod { GET, POST }

    public class FBResult
    {
        public string Text { get; }
        public string Error { get; }   // null when the call worked; Text is null when it did not

        internal FBResult(string text, string error = null) { Text = text; Error = error; }

        public override string ToString() => Error ?? Text;
    }

    public static class FB
    {
        sealed class Person { public string Id { get; set; } public string Name { get; set; } public string Picture { get; set; } public int Score { get; set; } }
        sealed class Graph { public string AppId { get; set; } public Person Me { get; set; } public List<Person> Friends { get; set; } = new(); }

        static Graph graph;
        static Graph Data => graph ??= DataFile.Load<Graph>("facebook-graph.json");

        static readonly HashSet<string> granted = new();
        static bool cancelNextLogin;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static string AppId => Data.AppId;

        /// <summary>For tests only: the next Login ends cancelled (not logged in).</summary>
        public static void CancelNextLoginForTest() => cancelNextLogin = true;

        // The hide-unity callback is for native dialogs covering the game; the local login shows none.
        public static void Init(Action onInitComplete, Action<bool> onHideUnity)
        {
            Engine.Later(0, () =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() => Debug.Log("[FB] app activated: " + AppId);

        public static void Login(string scope, Action<FBResult> callback)
        {
            bool cancel = cancelNextLogin;
            cancelNextLogin = false;
            Engine.Later(0, () =>
            {
                FBResult result;
                if (!IsInitialized)
                    result = new FBResult(null, "FB.Init has not completed");
                else if (cancel)
                {
                    IsLoggedIn = false;
                    granted.Clear();
                    result = new FBResult(JsonCodec.Serialize(new Dictionary<string, object> { ["cancelled"] = true }));
                }
                else
                {
                    IsLoggedIn = true;
                    granted.Clear();
                    // Every requested permission is granted. On a device the user can decline
                    // some, and granted_scopes then lists only the ones accepted.
                    foreach (var s in (scope ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) granted.Add(s);
                    result = new FBResult(JsonCodec.Serialize(new Dictionary<string, object>
                    {
                        ["user_id"] = Data.Me.Id,
                        ["granted_scopes"] = string.Join(",", granted),
                    }));
                }
                callback?.Invoke(result);
            });
        }

        public static void Logout()
        {
            IsLoggedIn = false;
            granted.Clear();
        }

        public static void API(string query, HttpMethod method, Action<FBResult> callback)
        {
            Engine.Later(0, () =>
            {
                var result = Answer(query ?? "", method);
                callback?.Invoke(result);
            });
        }

        static FBResult Fail(string error) => new FBResult(null, error);
        static FBResult Ok(object body) => new FBResult(JsonCodec.Serialize(body));

        static FBResult Answer(string query, HttpMethod method)
        {
            if (!IsLoggedIn) return Fail("no active session");

            int q = query.IndexOf('?');
            string path = (q < 0 ? query : query.Substring(0, q)).Trim('/');
            var args = new Dictionary<string, string>();
            if (q >= 0)
                foreach (var pair in query.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                    args[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            var parts = path.Split('/');

            if (parts.Length == 1 && method == HttpMethod.GET)
            {
                var who = Find(parts[0]);
                if (who == null) return Fail("unknown object: " + parts[0]);
                return Fields(who, args.TryGetValue("fields", out var f) ? f : "id,name", out var body) ? Ok(body) : Fail("unsupported field in: " + f);
            }
            if (parts.Length == 2 && parts[1] == "picture" && method == HttpMethod.GET)
            {
                var who = Find(parts[0]);
                if (who == null) return Fail("unknown object: " + parts[0]);
                // The Graph API serves the picture edge without redirect=false as a redirect to
                // the image itself. This stub answers only the JSON form and fails otherwise.
                if (!args.TryGetValue("redirect", out var r) || r != "false") return Fail("only redirect=false is served");
                // The data holds only is_silhouette and url. The Graph API's JSON form also gives
                // the picture's height and width.
                return Ok(new Dictionary<string, object> { ["data"] = Picture(who) });
            }
            if (parts.Length == 2 && parts[1] == "scores")
            {
                if (method == HttpMethod.GET && parts[0] == Data.AppId)
                {
                    var players = new List<Person> { Data.Me };
                    if (granted.Contains("user_friends")) players.AddRange(Data.Friends);
                    return Ok(new Dictionary<string, object> { ["data"] = players.OrderByDescending(p => p.Score).Select(ScoreEntry).ToList() });
                }
                var who = Find(parts[0]);
                if (who == null) return Fail("unknown object: " + parts[0]);
                if (method == HttpMethod.GET)
                    return Ok(new Dictionary<string, object> { ["data"] = new List<object> { ScoreEntry(who) } });
                if (who != Data.Me) return Fail("scores can only be posted for the user");
                if (!granted.Contains("publish_actions")) return Fail("publish_actions permission missing");
                if (!args.TryGetValue("score", out var s) || !int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int score))
                    return Fail("score parameter missing or not an integer");
                who.Score = score;
                return Ok(new Dictionary<string, object> { ["success"] = true });
            }
            return Fail("unsupported query: " + method + " " + query);
        }

        static Person Find(string id) =>
            id == "me" || id == Data.Me.Id ? Data.Me : Data.Friends.FirstOrDefault(p => p.Id == id);

        static Dictionary<string, object> Picture(Person p) => new()
        {
            ["is_silhouette"] = string.IsNullOrEmpty(p.Picture),
            ["url"] = string.IsNullOrEmpty(p.Picture) ? "" : p.Picture,
        };

        static Dictionary<string, object> ScoreEntry(Person p) => new()
        {
            ["user"] = new Dictionary<string, object> { ["id"] = p.Id, ["name"] = p.Name },
            ["score"] = p.Score,
            ["application"] = new Dictionary<string, object> { ["id"] = Data.AppId },
        };

        // fields=id,name,friends{id,name},picture ; braces select the fields of each friend.
        static bool Fields(Person p, string spec, out Dictionary<string, object> body)
        {
            body = new Dictionary<string, object>();
            foreach (var field in SplitTopLevel(spec))
            {
                int brace = field.IndexOf('{');
                string name = (brace < 0 ? field : field.Substring(0, brace)).Trim();
                string sub = brace < 0 ? "id,name" : field.Substring(brace + 1).TrimEnd('}');
                switch (name)
                {
                    case "id": body["id"] = p.Id; break;
                    case "name": body["name"] = p.Name; break;
                    case "picture": body["picture"] = new Dictionary<string, object> { ["data"] = Picture(p) }; break;
                    case "friends":
                        var list = new List<object>();
                        if (p == Data.Me && granted.Contains("user_friends"))
                            foreach (var friend in Data.Friends)
                            {
                                if (!Fields(friend, sub, out var fb)) return false;
                                list.Add(fb);
                            }
                        body["friends"] = new Dictionary<string, object>
                        {
                            ["data"] = list,
                            ["summary"] = new Dictionary<string, object> { ["total_count"] = list.Count },
                        };
                        break;
                    default: return false;
                }
            }
            return true;
        }

        static IEnumerable<string> SplitTopLevel(string spec)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= spec.Length; i++)
            {
                if (i == spec.Length || (spec[i] == ',' && depth == 0))
                {
                    if (i > start) yield return spec.Substring(start, i - start);
                    start = i + 1;
                }
                else if (spec[i] == '{') depth++;
                else if (spec[i] == '}') depth--;
            }
        }
    }
}
