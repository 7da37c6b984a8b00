/*
 * Holds one string constant, the AllowedNetworkActivity section name.
 */
namespace RT_NetworkActivityMonitor.Common
{
    public class Consts
    {
        public const string cAllowedNetworkActivity_IniSection = "AllowedNetworkActivity";
    }
}
