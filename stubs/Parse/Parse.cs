// Stand-in for the Parse cloud-data SDK: its server's users and objects kept in a file in a folder that GAME_SERVER_PATH
// names (by default "server" beside the save folder), the signed-in user in the save folder, as the SDK keeps it on the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Parse
{
    // The store behind the stand-in. Every task it hands out is already complete.
    public static class ParseStore
    {
        internal class Row
        {
            public string ClassName;
            public string ObjectId;
            public Dictionary<string, object> Data;
        }

        // The server's file: the last id given, each user as [id, name, password, address, Facebook id], the objects.
        class Saved
        {
            public int LastId;
            public List<string[]> Users;
            public List<Row> Rows;
        }

        private static readonly List<Row> rows = new List<Row>();
        private static readonly List<ParseUser> users = new List<ParseUser>();
        private static ParseUser current;
        private static int lastId;
        private static bool loaded;
        internal static List<Row> Rows { get { Load(); return rows; } }
        internal static List<ParseUser> Users { get { Load(); return users; } }
        internal static ParseUser Current { get { Load(); return current; } set { Load(); current = value; Save(); } }

        // The server's folder: GAME_SERVER_PATH, or "server" beside the save folder, so that a fresh save folder is a new install.
        static string ServerFolder => Environment.GetEnvironmentVariable("GAME_SERVER_PATH")
            ?? Path.Combine(Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(Path.GetFullPath(UnityEngine.Application.persistentDataPath))), "server");
        static string ServerFile => Path.Combine(ServerFolder, "parse.json");
        static string CurrentUserFile => Path.Combine(UnityEngine.Application.persistentDataPath, "ParseCurrentUser.txt");

        // Addresses for which a password reset was requested, in order.
        public static readonly List<string> PasswordResetRequests = new List<string>();

        public static void Reset()
        {
            rows.Clear(); users.Clear(); PasswordResetRequests.Clear(); current = null; lastId = 0; loaded = false;
        }

        // Read once a process, when the game first asks: the server's file, then the device's signed-in user.
        static void Load()
        {
            if (loaded) return;
            loaded = true;
            if (File.Exists(ServerFile))
            {
                Saved saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(ServerFile), Options);
                lastId = saved.LastId;
                users.AddRange(saved.Users.ConvertAll(u => new ParseUser { ObjectId = u[0], Username = u[1], Password = u[2], Email = u[3], FacebookId = u[4], IsDirty = false }));
                foreach (Row row in saved.Rows)
                {
                    foreach (string key in new List<string>(row.Data.Keys))
                    {
                        row.Data[key] = Value(row.Data[key]);
                    }
                    rows.Add(row);
                }
            }
            if (File.Exists(CurrentUserFile)) current = users.Find(u => u.ObjectId == File.ReadAllText(CurrentUserFile));
        }

        // Written after every change: the server's file, and the signed-in user's id in the save folder.
        internal static void Save()
        {
            Directory.CreateDirectory(ServerFolder);
            File.WriteAllText(ServerFile, JsonSerializer.Serialize(new Saved { LastId = lastId, Users = users.ConvertAll(u => new[] { u.ObjectId, u.Username, u.Password, u.Email, u.FacebookId }), Rows = rows }, Options));
            if (current == null) File.Delete(CurrentUserFile); else File.WriteAllText(CurrentUserFile, current.ObjectId);
        }

        // Values come back as the SDK decodes them: numbers as long or double (a null stays null).
        static object Value(object value) => !(value is JsonElement json) ? value : json.ValueKind switch
        {
            JsonValueKind.String => json.GetString(),
            JsonValueKind.Number => json.TryGetInt64(out long whole) ? whole : (object)json.GetDouble(),
            JsonValueKind.True or JsonValueKind.False => json.GetBoolean(),
            _ => null
        };

        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        internal static string NewId()
        {
            Load();
            lastId++;
            return "o" + lastId.ToString("D9", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Failures fault with an InvalidOperationException that carries only a message, whereas
        /// the Parse SDK faults its tasks with a ParseException that carries an error code, so code
        /// that checks the exception type or code sees something different here.
        /// </summary>
        internal static Task Fail(string message) => Task.FromException(new InvalidOperationException(message));
        internal static Task<T> Fail<T>(string message) => Task.FromException<T>(new InvalidOperationException(message));
        internal static ParseUser FindUser(Predicate<ParseUser> match) => Users.Find(match);

        internal static void AddUser(ParseUser user)
        {
            user.ObjectId = NewId();
            user.IsDirty = false;
            Users.Add(user);
            Save();
        }
    }

    public class ParseObject
    {
        private Dictionary<string, object> data = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            ClassName = className;
            IsDirty = true;
        }

        public string ClassName { get; private set; }
        public string ObjectId { get; internal set; }
        public bool IsDirty { get; internal set; }

        // A missing key throws KeyNotFoundException, as the game's comments expect.
        public object this[string key]
        {
            get { return data[key]; }
            set
            {
                data[key] = value;
                IsDirty = true;
            }
        }

        public bool ContainsKey(string key) => data.ContainsKey(key);

        public T Get<T>(string key)
        {
            object value = data[key];
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        // The store keeps a copy, so later changes stay local until the next save.
        public Task SaveAsync()
        {
            ParseStore.Row row = null;
            if (ObjectId == null)
            {
                ObjectId = ParseStore.NewId();
            }
            else
            {
                row = ParseStore.Rows.Find(r => r.ObjectId == ObjectId);
            }
            if (row == null)
            {
                row = new ParseStore.Row { ClassName = ClassName, ObjectId = ObjectId };
                ParseStore.Rows.Add(row);
            }
            row.Data = new Dictionary<string, object>(data);
            IsDirty = false;
            ParseStore.Save();
            return Task.CompletedTask;
        }

        public static ParseQuery<ParseObject> GetQuery(string className) =>
            new ParseQuery<ParseObject>(className, new List<KeyValuePair<string, object>>());

        internal static ParseObject FromRow(ParseStore.Row row)
        {
            ParseObject obj = new ParseObject(row.ClassName);
            obj.data = new Dictionary<string, object>(row.Data);
            obj.ObjectId = row.ObjectId;
            obj.IsDirty = false;
            return obj;
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private readonly List<KeyValuePair<string, object>> conditions;

        internal ParseQuery(string className, List<KeyValuePair<string, object>> conditions)
        {
            this.className = className;
            this.conditions = conditions;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            List<KeyValuePair<string, object>> more = new List<KeyValuePair<string, object>>(conditions);
            more.Add(new KeyValuePair<string, object>(key, value));
            return new ParseQuery<T>(className, more);
        }

        // Faults when nothing matches.
        public Task<T> FirstAsync()
        {
            foreach (ParseStore.Row row in ParseStore.Rows)
            {
                if (row.ClassName == className && Matches(row))
                {
                    return Task.FromResult((T)ParseObject.FromRow(row));
                }
            }
            return ParseStore.Fail<T>("no results found for query");
        }

        public Task<T> GetAsync(string objectId)
        {
            ParseStore.Row row = ParseStore.Rows.Find(r => r.ClassName == className && r.ObjectId == objectId);
            if (row == null)
            {
                return ParseStore.Fail<T>("object not found: " + objectId);
            }
            return Task.FromResult((T)ParseObject.FromRow(row));
        }

        private bool Matches(ParseStore.Row row)
        {
            foreach (KeyValuePair<string, object> condition in conditions)
            {
                object value;
                if (!row.Data.TryGetValue(condition.Key, out value) || !Equals(value, condition.Value))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class ParseUser : ParseObject
    {
        internal string FacebookId;

        public ParseUser() : base("_User") { }

        public string Username { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }

        public static ParseUser CurrentUser => ParseStore.Current;

        // Faults when the address is malformed, or the name or the address is already taken.
        public Task SignUpAsync()
        {
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                return ParseStore.Fail("username and password are required");
            }
            if (!string.IsNullOrEmpty(Email) && !Regex.IsMatch(Email, "^.+@.+$"))
            {
                return ParseStore.Fail("invalid email address " + Email);
            }
            if (ParseStore.FindUser(u => u.Username == Username) != null)
            {
                return ParseStore.Fail("username " + Username + " already taken");
            }
            if (!string.IsNullOrEmpty(Email) && FindByEmail(Email) != null)
            {
                return ParseStore.Fail("email " + Email + " already taken");
            }
            ParseStore.AddUser(this);
            ParseStore.Current = this;
            return Task.CompletedTask;
        }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            ParseUser user = ParseStore.FindUser(u => u.Username == username && u.Password == password);
            if (user == null)
            {
                return ParseStore.Fail<ParseUser>("invalid login parameters");
            }
            ParseStore.Current = user;
            return Task.FromResult(user);
        }

        public static void LogOut() => ParseStore.Current = null;

        // Faults for an unknown address; a known one is recorded in ParseStore.PasswordResetRequests.
        public static Task RequestPasswordResetAsync(string email)
        {
            if (string.IsNullOrEmpty(email) || FindByEmail(email) == null)
            {
                return ParseStore.Fail("no user found with email " + email);
            }
            // Only the address is recorded and logged, and no mail goes out, whereas in the SDK
            // the Parse server sends the reset mail.
            ParseStore.PasswordResetRequests.Add(email);
            UnityEngine.Debug.Log("Parse: password-reset mail sent to " + email);
            return Task.CompletedTask;
        }

        private static ParseUser FindByEmail(string email) =>
            ParseStore.FindUser(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
    }

    public static class ParseFacebookUtils
    {
        public static bool IsLinked(ParseUser user) => user != null && user.FacebookId != null;

        // Faults when the Facebook id is empty or linked to another user.
        public static Task LinkAsync(ParseUser user, string facebookId, string accessToken, DateTime expiration)
        {
            if (string.IsNullOrEmpty(facebookId))
            {
                return ParseStore.Fail("no Facebook id");
            }
            ParseUser owner = ParseStore.FindUser(u => u.FacebookId == facebookId);
            if (owner != null && owner != user)
            {
                return ParseStore.Fail("this Facebook account is already linked to another user");
            }
            // The access token and expiry are ignored here, whereas the SDK sends them to the
            // Parse server, which checks them with Facebook before it links the account.
            user.FacebookId = facebookId;
            ParseStore.Save();
            return Task.CompletedTask;
        }

        // Signs in the user linked to this Facebook id, creating one named after the id when there is none.
        public static Task<ParseUser> LogInAsync(string facebookId, string accessToken, DateTime expiration)
        {
            if (string.IsNullOrEmpty(facebookId))
            {
                return ParseStore.Fail<ParseUser>("no Facebook id");
            }
            // The token and expiry go unchecked here too, so any non-empty id signs in, unlike the
            // SDK, which has the server check them with Facebook first.
            ParseUser user = ParseStore.FindUser(u => u.FacebookId == facebookId);
            if (user == null)
            {
                user = new ParseUser { Username = facebookId, FacebookId = facebookId };
                ParseStore.AddUser(user);
            }
            ParseStore.Current = user;
            return Task.FromResult(user);
        }
    }

    public static class ParseAnalytics
    {
        /// <summary>
        /// Completes at once and sends nothing, whereas the SDK records an app-open event on the
        /// Parse server.
        /// </summary>
        public static Task TrackAppOpenedAsync() => Task.CompletedTask;
    }
}
