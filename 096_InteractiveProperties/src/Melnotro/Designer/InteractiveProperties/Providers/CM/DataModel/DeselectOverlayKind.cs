namespace Melnotro.Designer.InteractiveProperties.Providers.CM.DataModel
{
    /// <summary>
    /// How the objects outside the selection are drawn.
    /// </summary>
    public enum DeselectOverlayKind
    {
        NoOverlay,
        GrayOutColor,
        Crosshatch
    }
}
