// Stand-in for the host's Layer Stack Manager engine type Melnotro.LayerStackManager.LayerSchema.LayerTypeExtensions.
namespace Melnotro.LayerStackManager.LayerSchema
{
    public static class LayerTypeExtensions
    {
        public static bool IsSurfaceFinish(this ILayerTypeMetadata metadata) { return metadata?.Kind == LayerKind.SurfaceFinish; }
        public static bool IsSolderMask(this ILayerTypeMetadata metadata) { return metadata?.Kind == LayerKind.SolderMask; }
        public static bool IsBikiniCoverlay(this ILayerTypeMetadata metadata) { return metadata?.Kind == LayerKind.BikiniCoverlay; }

        public static bool IsElectricPlane(this ILayer layer) { return layer.TypeMetadata?.Kind == LayerKind.ElectricPlane; }
        public static bool IsElectricSignals(this ILayer layer) { return layer.TypeMetadata?.Kind == LayerKind.ElectricSignal; }
        public static bool IsElectric(this ILayer layer) { return layer.IsElectricPlane() || layer.IsElectricSignals(); }
        public static bool IsIsolationCore(this ILayer layer) { return layer.TypeMetadata?.Kind == LayerKind.IsolationCore; }
        public static bool IsIsolationPrepreg(this ILayer layer) { return layer.TypeMetadata?.Kind == LayerKind.IsolationPrepreg; }
        public static bool IsOverlay(this ILayer layer) { return layer.TypeMetadata?.Kind == LayerKind.Overlay; }
        public static bool IsSolderMask(this ILayer layer) { return layer.TypeMetadata.IsSolderMask(); }
        public static bool IsBikiniCoverlay(this ILayer layer) { return layer.TypeMetadata.IsBikiniCoverlay(); }
    }
}
