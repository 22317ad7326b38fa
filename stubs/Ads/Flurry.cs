// Stand-in for the Flurry analytics plug-in: a session singleton that accepts every call and sends nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public enum LogLevel { All }

    public interface IAnalytics
    {
        void StartSession(string iosApiKey, string androidApiKey);
        void LogEvent(string eventName);
        void LogEvent(string eventName, Dictionary<string, string> parameters);
        void SetLogLevel(LogLevel level);
    }

    // The first use makes the instance, on an object that outlives scene loads.
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }

    public class Flurry : MonoSingleton<Flurry>, IAnalytics
    {
        public void StartSession(string iosApiKey, string androidApiKey) { }
        public void LogEvent(string eventName) { }
        public void LogEvent(string eventName, Dictionary<string, string> parameters) { }
        public void SetLogLevel(LogLevel level) { }
    }
}
