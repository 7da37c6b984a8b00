// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.LayerSchema.LayerKind.
namespace Melnotro.LayerStackManager.LayerSchema
{
    public enum LayerKind
    {
        Other,
        ElectricSignal,
        ElectricPlane,
        IsolationCore,
        IsolationPrepreg,
        SurfaceFinish,
        SolderMask,
        BikiniCoverlay,
        Overlay,
    }
}
