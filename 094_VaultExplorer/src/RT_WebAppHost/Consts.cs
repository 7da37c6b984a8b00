/*
 * Holds one compile-time string constant, cWebAppHost, whose value is WebAppHost.
 */
namespace RT_WebAppHost
{
    public class Consts
    {
        public const string cWebAppHost = "WebAppHost";
    }
}
