// Stand-in for the GameAnalytics reporting plug-in: every call is accepted and nothing is sent.
namespace GA
{
    public class GA_Business
    {
        public void NewEvent(string eventName, string currency, int amount) { }
    }

    public class GA_Design
    {
        public void NewEvent(string eventName) { }
    }

    public class GA_Quality
    {
        public void NewEvent(string eventName) { }
    }

    public class API
    {
        public static readonly GA_Business Business = new GA_Business();
        public static readonly GA_Design Design = new GA_Design();
        public static readonly GA_Quality Quality = new GA_Quality();
    }

    public static class SettingsGA
    {
        public static void SetCustomUserID(string customID) { }
    }
}

public static class GA_Queue
{
    public static void ForceSubmit() { }
}
