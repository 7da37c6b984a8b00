/*
 * IUdmConfiguration implementation whose class body declares no members at all.
 */
namespace Melnotro.Sch.Compilation.Compiler.Configuration
{
    public class UdmConfigurationOn : IUdmConfiguration
    {
    }
}
