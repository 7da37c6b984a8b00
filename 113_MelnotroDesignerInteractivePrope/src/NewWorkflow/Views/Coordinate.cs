namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views
{
    /// <summary>
    /// Describes a coordinate axis.
    /// </summary>
    public enum Coordinate
    {
        /// <summary>
        /// Only the two planar axes exist; there is no Z.
        /// </summary>
        X,
        Y
    }
}
