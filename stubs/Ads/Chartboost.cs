// Stand-in for the Chartboost interstitial-advert plug-in: calls are accepted and nothing shows.
namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string location;

        CBLocation(string location) { this.location = location; }
        public override string ToString() { return location; }
    }

    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location) { }
        public static void showInterstitial(CBLocation location) { }
    }
}
