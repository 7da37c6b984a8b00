namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Base of the view models of objects drawn as a run of vertices (polylines, wires, buses);
    /// each names its own data object type and properties.
    /// </summary>
    public abstract class SchPolygonViewModel : SchGraphicalObjectViewModel
    {
    }
}
