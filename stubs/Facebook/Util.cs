// Stand-in for the Util helpers of the Facebook SDK's sample code: logging and reading "/me" answers.
using System.Collections.Generic;
using Facebook.MiniJSON;

public static class Util
{
    public static void Log(string message)
    {
        UnityEngine.Debug.Log(message);
    }

    public static void LogError(string message)
    {
        UnityEngine.Debug.LogError(message);
    }

    // The top-level string fields of a "/me" answer (id, first_name, name, ...).
    public static Dictionary<string, string> DeserializeJSONProfile(string response)
    {
        Dictionary<string, string> profile = new Dictionary<string, string>();
        Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
        if (answer != null)
        {
            foreach (KeyValuePair<string, object> pair in answer)
            {
                if (pair.Value is string)
                {
                    profile[pair.Key] = (string)pair.Value;
                }
            }
        }
        return profile;
    }

    // The entries of "friends"."data" in a "/me" answer; empty when there are none.
    public static List<object> DeserializeJSONFriends(string response)
    {
        Dictionary<string, object> answer = Json.Deserialize(response) as Dictionary<string, object>;
        object friends;
        object data;
        if (answer != null && answer.TryGetValue("friends", out friends)
            && friends is Dictionary<string, object> && ((Dictionary<string, object>)friends).TryGetValue("data", out data)
            && data is List<object>)
        {
            return (List<object>)data;
        }
        return new List<object>();
    }
}
