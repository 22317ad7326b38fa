// Stand-in for the Facebook sign-in SDK: one local user with a plain profile and no friends, its liked pages and incoming
// requests read from the file that GAME_FACEBOOK_FILE names when asked for (none without one; a deleted request leaves it), recorded app requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);

    public delegate void InitDelegate();

    public enum HttpMethod { GET }

    public class OGActionType { }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }

    public override string ToString() => Error ?? Text;
}

// Callbacks come after the calling code returns, on the frame loop (as the network answers later), before the next frame.
public static class FB
{
    public class AppRequestRecord
    {
        public string Id;
        public string Message;
        public string[] To;
        public string Title;
        public string Data;
    }

    public const string LocalUserId = "100000000000001";
    public const string LocalFirstName = "Local";
    public const string LocalName = "Local Player";
    private const string LocalAccessToken = "local-access-token";

    // Every AppRequest the game sent, in order.
    public static readonly List<AppRequestRecord> SentRequests = new List<AppRequestRecord>();
    // The local account as the file that GAME_FACEBOOK_FILE names holds it at the time of asking:
    // {"likes": [page ids], "apprequests": [requests]} (see README); empty without one.
    static readonly string AccountFile = Environment.GetEnvironmentVariable("GAME_FACEBOOK_FILE") ?? "";
    static Dictionary<string, object> Account()
    {
        return File.Exists(AccountFile) ? (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(AccountFile)) : new Dictionary<string, object>();
    }
    // Page ids the local user likes (answered on "/me/likes/ID"), besides the file's: those a test adds.
    public static readonly List<string> TestLikedPages = new List<string>();
    // Requests the local user received (answered on "/me/apprequests"), each an object with "id", "message",
    // "from" {"id","name"}, "to", "application", besides the file's: those a test adds.
    public static readonly List<Dictionary<string, object>> TestRequests = new List<Dictionary<string, object>>();

    static List<T> Listed<T>(Dictionary<string, object> account, string key, List<T> added)
    {
        object list;
        return (account.TryGetValue(key, out list) ? ((List<object>)list).Cast<T>() : Enumerable.Empty<T>()).Concat(added).ToList();
    }

    // A deleted request is gone from the test's list, or from the account's file.
    static bool DeleteRequest(string id)
    {
        if (TestRequests.RemoveAll(r => Equals(r["id"], id)) > 0) return true;
        Dictionary<string, object> account = Account();
        List<Dictionary<string, object>> requests = Listed(account, "apprequests", new List<Dictionary<string, object>>());
        if (requests.RemoveAll(r => Equals(r["id"], id)) == 0) return false;
        account["apprequests"] = requests;
        File.WriteAllText(AccountFile, JsonSerializer.Serialize(account, WriteOptions));
        return true;
    }

    private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; } = "";
    public static string AccessToken { get; private set; } = "";

    public static void Init(InitDelegate onInitComplete) => Later(() => onInitComplete?.Invoke());

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        IsLoggedIn = true;
        UserId = LocalUserId;
        AccessToken = LocalAccessToken;
        Answer(callback, new Dictionary<string, object>
        {
            { "is_logged_in", true },
            { "user_id", UserId },
            { "access_token", AccessToken }
        });
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = "";
        AccessToken = "";
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        string path = query;
        string arguments = "";
        int mark = query.IndexOf('?');
        if (mark >= 0)
        {
            path = query.Substring(0, mark);
            arguments = query.Substring(mark + 1);
        }
        path = path.Trim('/');

        if (!IsLoggedIn)
        {
            Fail(callback, "An active access token must be used to query information about the current user.");
        }
        else if (path == "me")
        {
            Answer(callback, new Dictionary<string, object>
            {
                { "id", UserId },
                { "first_name", LocalFirstName },
                { "name", LocalName },
                { "friends", Data(new List<object>()) }
            });
        }
        else if (path == "me/apprequests")
        {
            Answer(callback, Data(new List<object>(Listed(Account(), "apprequests", TestRequests))));
        }
        else if (path.StartsWith("me/likes/", StringComparison.Ordinal))
        {
            string page = path.Substring("me/likes/".Length);
            List<object> likes = new List<object>();
            if (Listed(Account(), "likes", TestLikedPages).Contains(page))
            {
                likes.Add(new Dictionary<string, object> { { "id", page }, { "name", page } });
            }
            Answer(callback, Data(likes));
        }
        else if (arguments.Contains("method=delete") && DeleteRequest(path))
        {
            Answer(callback, new Dictionary<string, object> { { "success", true } });
        }
        else
        {
            Fail(callback, "Unsupported get request: " + query);
        }
    }

    // Used as AppRequest(message, (OGActionType)null, objectId, to, data, title, callback).
    public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Record(message, to, data, title, callback);
    }

    // Used with the names message:, to:, title:, callback:, or with all eight positions.
    public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
    {
        Record(message, to, data, title, callback);
    }

    private static void Record(string message, string[] to, string data, string title, FacebookDelegate callback)
    {
        AppRequestRecord record = new AppRequestRecord
        {
            Id = (200000000000000L + SentRequests.Count + 1).ToString(),
            Message = message,
            To = to ?? new string[0],
            Title = title,
            Data = data
        };
        SentRequests.Add(record);
        UnityEngine.Debug.Log("Facebook: app request \"" + message + "\" to [" + string.Join(",", record.To) + "]");
        Answer(callback, new Dictionary<string, object>
        {
            { "request", record.Id },
            { "to", new List<object>(record.To) }
        });
    }

    private static Dictionary<string, object> Data(List<object> items) => new Dictionary<string, object> { { "data", items } };

    private static void Answer(FacebookDelegate callback, Dictionary<string, object> body)
    {
        FBResult result = new FBResult(JsonSerializer.Serialize(body, WriteOptions));
        Later(() => callback?.Invoke(result));
    }

    private static void Fail(FacebookDelegate callback, string error)
    {
        FBResult result = new FBResult("{\"error\":{\"message\":" + JsonSerializer.Serialize(error) + "}}", error);
        Later(() => callback?.Invoke(result));
    }

    // Queued on the frame loop's scheduler when called from it; at once otherwise (a test's direct call).
    private static void Later(Action answer)
    {
        if (TaskScheduler.Current == TaskScheduler.Default)
        {
            answer();
            return;
        }
        Task.Factory.StartNew(() =>
        {
            try { answer(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Current);
    }
}
