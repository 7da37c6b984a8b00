// Stand-in for the host's interop enum RT_Workspace.TVariantGraphics.
namespace RT_Workspace
{
    public enum TVariantGraphics
    {
        vgX
    }
}
