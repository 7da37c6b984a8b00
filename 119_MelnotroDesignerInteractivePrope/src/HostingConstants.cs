/*
 * Holds this server's fixed name as a compile-time string constant.
 */
namespace Melnotro.Designer.InteractiveProperties.Server;

public static class HostingConstants
{
    public const string ServerName = "InteractiveProperties";
}
