// Stand-in for the host's interop enum RT_PCB.T3DConfigurationColorKind.
namespace RT_PCB
{
    public enum T3DConfigurationColorKind
    {
        eBackgroundColorKind,
        eGridColorKind,
        eFineGridColorKind,
        eSolderMaskSurfaceColorKind,
        eSolderMaskThicknessKind,
        ePasteMaskSurfaceColorKind,
        eSilkscreenSurfaceColorKind,
        eSilkscreenThicknessKind,
        ePlatingColorKind,
        ePasteMaskThicknessKind,
        eMelnotroLicenseBarBackgroundColorKind,
        eMelnotroLicenseBarTextColorKind
    }
}
