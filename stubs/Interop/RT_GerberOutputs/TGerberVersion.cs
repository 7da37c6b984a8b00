// Stand-in for the host's interop enum RT_GerberOutputs.TGerberVersion.
namespace RT_GerberOutputs
{
    public enum TGerberVersion
    {
        gvX1,
        gvX2
    }
}
