/*
 * Declares the usage reports sent to the host's analytics monitor. A property change is keyed by a
 * view model, by a data object with its type name, or by a log prefix in the new workflow. Editing
 * and command times arrive as long values, preview display as a bool, and any other feature as a
 * raw scope and name pair.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Reports how the panel is used to the host's analytics monitor.
    /// </summary>
    public interface IAnalyticsService
    {
        bool Enabled { get; }

        void ReportPropertyValueChanged(IViewModel viewModel, string propertyName);

        void ReportPropertyValueChanged(IDataObject dataObject, string objectTypeName, string propertyName);

        void ReportPropertyValueChangedNewWorkflow(string logPrefix, string propertyName);

        void ReportCombinedSelectionPropertyEditing(IViewModel viewModel, string propertyName);

        void ReportPropertyEditingTimeNewWorkflow(string logPrefix, string propertyName, long value);

        void ReportCommandExecutingTime(IViewModel viewModel, string propertyName, string parameters, long value);

        void ReportPrimitivePreviewShown(string documentType, string primitive, bool value);

        void TrackRawFeature(string scope, string feature);
    }
}
