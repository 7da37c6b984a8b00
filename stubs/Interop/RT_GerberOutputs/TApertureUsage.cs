// Stand-in for the host's interop enum RT_GerberOutputs.TApertureUsage.
namespace RT_GerberOutputs
{
    public enum TApertureUsage
    {
    }
}
