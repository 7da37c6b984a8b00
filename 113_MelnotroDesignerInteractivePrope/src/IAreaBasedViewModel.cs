namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    #region

    #endregion

    /// <summary>
    /// Provide view model area.
    /// </summary>
    public interface IAreaBasedViewModel
    {
        /// <summary>
        /// Gets the area view model.
        /// </summary>
        double Area { get; }
    }
}
