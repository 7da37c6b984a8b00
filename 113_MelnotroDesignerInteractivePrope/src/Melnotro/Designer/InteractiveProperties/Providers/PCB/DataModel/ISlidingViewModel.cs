namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    /// <summary>
    /// Provides DiffPair status for sliding view models.
    /// </summary>
    public interface ISlidingViewModel
    {
        /// <summary>
        /// Gets a value indicating whether sliding objects are DiffPair.
        /// </summary>
        bool IsDiffPair { get; }

        /// <summary>
        /// Gets a value indicating whether DiffPair should be kept coupled.
        /// </summary>
        bool KeepCoupled { get; }
    }
}
