// Stand-in for the small device plug-ins (screen density, network time) and the namespaces the game imports but does not use.
using System;

public static class DisplayMetricsAndroid
{
    // The resource folder for the screen's density.
    public static string AndroidScreenDensity() { return "xhdpi"; }
}

public static class DateTimeIntenet
{
    // No network here: the caller falls back to the local clock.
    public static DateTime GetNetworkTime() { throw new InvalidOperationException("No network time server is reachable."); }
}

// A namespace reaches the game's assembly only through a type in it.
namespace com.CYNORIX.User { internal static class Placeholder { } }
namespace VSFramework { internal static class Placeholder { } }
namespace EM { internal static class Placeholder { } }
namespace Prime31 { internal static class Placeholder { } }
namespace Assets.SimpleAndroidNotifications { internal static class Placeholder { } }
