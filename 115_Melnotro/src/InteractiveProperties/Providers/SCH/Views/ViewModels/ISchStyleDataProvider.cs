using System.Windows;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    /// <summary>
    /// Represent contract for providing styles for Schematic common viewmodels.
    /// </summary>
    public interface ISchStyleDataProvider
    {
        /// <summary>
        /// Run styles for alternative pin functions, split by highlighted or normal and by whether
        /// the run belongs to the current subpart.
        /// </summary>
        Style HighlightedAlternativePinFunctionCurrentSubPartRunStyle { get; }

        Style HighlightedAlternativePinFunctionRunStyle { get; }

        Style NormalAlternativePinFunctionCurrentSubPartRunStyle { get; }

        Style NormalAlternativePinFunctionRunStyle { get; }
    }
}
