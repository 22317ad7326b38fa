// Stand-in for the Parse cloud-data SDK: an in-memory store of users and objects, kept only for the life of the process.
using System;
using System.Collections.Generic;
using System.Globalization;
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

        internal static readonly List<Row> Rows = new List<Row>();
        internal static readonly List<ParseUser> Users = new List<ParseUser>();
        internal static ParseUser Current;
        private static int lastId;

        // Addresses for which a password reset was requested, in order.
        public static readonly List<string> PasswordResetRequests = new List<string>();

        public static void Reset()
        {
            Rows.Clear(); Users.Clear(); PasswordResetRequests.Clear(); Current = null; lastId = 0;
        }

        internal static string NewId()
        {
            lastId++;
            return "o" + lastId.ToString("D9", CultureInfo.InvariantCulture);
        }

        internal static Task Fail(string message) => Task.FromException(new InvalidOperationException(message));
        internal static Task<T> Fail<T>(string message) => Task.FromException<T>(new InvalidOperationException(message));
        internal static ParseUser FindUser(Predicate<ParseUser> match) => Users.Find(match);

        internal static void AddUser(ParseUser user)
        {
            user.ObjectId = NewId();
            user.IsDirty = false;
            Users.Add(user);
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

        // Faults when the name or the address is already taken.
        public Task SignUpAsync()
        {
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                return ParseStore.Fail("username and password are required");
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
            user.FacebookId = facebookId;
            return Task.CompletedTask;
        }

        // Signs in the user linked to this Facebook id, creating one named after the id when there is none.
        public static Task<ParseUser> LogInAsync(string facebookId, string accessToken, DateTime expiration)
        {
            if (string.IsNullOrEmpty(facebookId))
            {
                return ParseStore.Fail<ParseUser>("no Facebook id");
            }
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
        public static Task TrackAppOpenedAsync() => Task.CompletedTask;
    }
}
