// Stand-in for the Facebook SDK for Unity (sign-in service and a server): Init, sign-in that grants the permissions
// asked, sign-out, and Graph calls answered from scores kept in memory; answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static readonly List<KeyValuePair<float, Action>> pending = new List<KeyValuePair<float, Action>>();
        private static FacebookRunner runner;
        private static int requests;
        private static bool initialized;

        // The SDK lives as long as the app: an engine reset (its runner gone) leaves it uninitialized and signed out.
        public static bool IsInitialized
        {
            get { return initialized && runner != null; }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && runner != null; }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Later(() =>
            {
                initialized = true;
                Debug.Log("[Facebook] initialized");
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        /// <summary>
        /// Only writes to the console here, whereas the SDK also sends an app activation event to
        /// Facebook.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("[Facebook] app activated");
        }

        /// <summary>
        /// No dialog opens here: after one frame every asked permission is granted and added to
        /// those already held. In the SDK, the user sees a login dialog where they can cancel or
        /// decline permissions.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] logged out");
        }

        // Graph API: /me/scores (POST stores the player's score, GET reads it), /<id>/scores (GET: every score),
        // <id>/picture (a blank picture of the asked size).
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Later(() =>
            {
                FacebookResult result = Graph(query, method, formData);
                Debug.Log("[Facebook] " + method + " " + query + " -> " + (result.Error ?? result.RawResult));
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        // The request dialog: the player sends it to the given friends.
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // No dialog opens here, and filters, excludeIds, maxRecipients, data and title are
            // ignored: the request goes to the given friends when it is answered. The SDK instead
            // shows a request dialog that the player can cancel.
            List<string> recipients = to == null ? new List<string>() : to.ToList();
            Later(() =>
            {
                FacebookResult result = new FacebookResult();
                if (!IsInitialized || !IsLoggedIn)
                {
                    result.Error = "An active access token must be used to send requests.";
                }
                else
                {
                    requests++;
                    result.RawResult = JsonSerializer.Serialize(new { request = requests.ToString(), to = recipients });
                    Debug.Log("[Facebook] app request \"" + message + "\" sent");
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        internal static void ResetState()
        {
            initialized = false;
            AccessToken.CurrentAccessToken = null;
            pending.Clear();
            requests = 0;
        }

        // Called each frame by the runner: answers what was asked on an earlier frame.
        internal static void Advance()
        {
            float now = Time.time;
            List<KeyValuePair<float, Action>> due = pending.Where(p => p.Key < now).ToList();
            pending.RemoveAll(p => p.Key < now);
            foreach (KeyValuePair<float, Action> p in due)
            {
                p.Value();
            }
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            List<string> asked = permissions == null ? new List<string>() : permissions.ToList();
            Later(() =>
            {
                FacebookResult result = new FacebookResult();
                if (!IsInitialized)
                {
                    result.Error = "FB.Init has not been called.";
                }
                else
                {
                    List<string> granted = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions.ToList() : new List<string>();
                    granted.AddRange(asked.Where(p => !granted.Contains(p)));
                    AccessToken.CurrentAccessToken = new AccessToken(FacebookStandIn.playerId, granted);
                    result.RawResult = JsonSerializer.Serialize(new { user_id = FacebookStandIn.playerId, granted_permissions = string.Join(",", granted) });
                    Debug.Log("[Facebook] logged in as " + FacebookStandIn.playerName + " with " + string.Join(", ", granted));
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        private static FacebookResult Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            FacebookResult result = new FacebookResult();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called.";
                return result;
            }

            string path = query.TrimStart('/');
            string arguments = string.Empty;
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                arguments = path.Substring(q + 1);
                path = path.Substring(0, q);
            }
            string[] parts = path.Split('/');
            string node = parts[0];
            string edge = parts.Length > 1 ? parts[1] : string.Empty;

            if (node == "me" && !IsLoggedIn)
            {
                result.Error = "An active access token must be used to query information about the current user.";
                return result;
            }

            if (edge == "picture" && method == HttpMethod.GET)
            {
                result.Texture = new Texture2D(Argument(arguments, "width", 50), Argument(arguments, "height", 50));
                result.RawResult = string.Empty;
                return result;
            }

            if (edge == "scores" && method == HttpMethod.POST && node == "me")
            {
                int score;
                if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                {
                    result.Error = "(#200) Requires extended permission: publish_actions";
                }
                else if (formData == null || !formData.ContainsKey("score") || !int.TryParse(formData["score"], out score))
                {
                    result.Error = "(#100) The parameter score is required";
                }
                else
                {
                    FacebookStandIn.SetScore(FacebookStandIn.playerId, FacebookStandIn.playerName, score);
                    result.RawResult = JsonSerializer.Serialize(new { success = true });
                }
                return result;
            }

            if (edge == "scores" && method == HttpMethod.GET)
            {
                IEnumerable<FacebookScore> rows = FacebookStandIn.scores;
                if (node == "me")
                {
                    rows = rows.Where(s => s.userId == AccessToken.CurrentAccessToken.UserId);
                }
                var data = rows.OrderByDescending(s => s.score)
                    .Select(s => new { score = s.score, user = new { name = s.name, id = s.userId } })
                    .ToList();
                result.RawResult = JsonSerializer.Serialize(new { data = data });
                return result;
            }

            // Any other path or method gets this error here, where the SDK would send the request
            // to the Graph API.
            result.Error = "(#803) Unsupported " + method + " request: " + query;
            return result;
        }

        private static int Argument(string arguments, string name, int fallback)
        {
            foreach (string pair in arguments.Split('&'))
            {
                string[] kv = pair.Split('=');
                int value;
                if (kv.Length == 2 && kv[0] == name && int.TryParse(kv[1], out value) && value > 0)
                {
                    return value;
                }
            }
            return fallback;
        }

        private static void Later(Action answer)
        {
            // A reset engine has dropped the runner, the app's sign-in and whatever was waiting.
            if (runner == null)
            {
                ResetState();
                GameObject holder = new GameObject("~Facebook");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                runner = holder.AddComponent<FacebookRunner>();
            }
            pending.Add(new KeyValuePair<float, Action>(Time.time, answer));
        }
    }

    internal sealed class FacebookRunner : MonoBehaviour
    {
        private void Update()
        {
            FB.Advance();
        }
    }
}
