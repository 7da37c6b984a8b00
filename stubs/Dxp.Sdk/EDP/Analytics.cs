// Stand-in for the host SDK's EDP.Analytics: there is no analytics server here, so features and failures are written to the error stream.
using System;

namespace EDP
{
    public static class Analytics
    {
        public static void TrackServerScopeFeature(string scope, string feature)
        {
            Console.Error.WriteLine($"Analytics: {scope} {feature}");
        }

        public static void TrackFeatureException(string scope, string feature, Exception exception)
        {
            Console.Error.WriteLine($"Analytics: {scope} {feature} {exception?.Message}");
        }
    }
}
