using System.Collections.Generic;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// ActiveDocumentOnly is first, so it is the enum's default value.
    /// </summary>
    public enum DocumentSelectionMode
    {
        ActiveDocumentOnly,
        OpenedDocumentsSameProject,
        MultiplePrimitives,
        SingleDocument = ActiveDocumentOnly, // The schematic provider's names for the two scopes
        MultiDocument = OpenedDocumentsSameProject
    };

    public interface IPropertyProvider
    {
        string Id { get; }

        string ServerName { get; }

        bool IsDialogSupported();

        bool IsSupportedEditingDuringInteractiveProcess();

        IEnumerable<string> GetNativeDocumentKinds();

        void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView);

        bool IsPrimitiveRecognized(object primitive);

        /// <summary>
        /// Gets the logical object that be displayed if given primitive selected
        /// </summary>
        object GetLogicalPrimitiveFromSelectedPrimitive(object primitive);

        /// <summary>
        /// The overload below omits the flag; implementations should keep both consistent.
        /// </summary>
        IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives);

        IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document);

        /// <summary>
        /// Takes and returns arrays, so the filtered result may differ from the input in length.
        /// </summary>
        object[] ApplyPostSelectionFilter(IServerDocument document, object[] primitives);

        bool SupportsMultiDocumentSelection(IServerDocument document);

        IDataObject CreateDataObjectFromExternalObject(object externalObject);

        /// <summary>
        /// Unlike the method above, this wraps a copy, so edits stay off the original until
        /// ApplyChangesFromDataObject.
        /// </summary>
        IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject);

        /// <summary>
        /// Apply and Cancel both take the original and the edited object; the trailing action is
        /// optional and defaults to null.
        /// </summary>
        void ApplyChangesFromDataObject(object originalObject, object newObject, System.Action action = null);

        void CancelChangesFromDataObject(object originalObject, object newObject, System.Action action = null);

        IDataObject CreateDataObjectFromExternalProcess(object externalProcess);

        ValueConverterRegistry GetValueConverterRegistry();

        /// <summary>
        /// Per-document mode, alongside the settable global mode below.
        /// </summary>
        DocumentSelectionMode GetDocumentSelectionMode(IServerDocument document);

        DocumentSelectionMode GlobalSelectionMode { get; set; }

        IViewProvider GetViewProvider();

        /// <summary>
        /// Also reports through the out parameter how many empty-selection entries were added.
        /// </summary>
        object GetEmptySelectionObject(IServerDocument document, out int emptySelectionAddedCount);

        void OnClosingDocument(IServerDocument document);

        bool IsExplicitlyEditingObjectProperties(IServerDocument document);

        /// <summary>
        /// Pairs with IsExplicitlyEditingObjectProperties and ResetExplicitlyEditedObject for the
        /// same document.
        /// </summary>
        object[] GetExplicitlyEditedObjects(IServerDocument document);

        /// <summary>
        ///     Returns an object from the active document's page based on the string specifying the type of the object, the children
        ///     recursively (if any)
        ///     and its properties.
        ///     The method is used by Health Check in order to show dialog and navigate to the object in problem.
        ///     Examples:
        ///     PcbPrimitive(Track[Layer=TopLayer,Locked=False],Solder Mask Sliver[Contracted=False])
        ///     NetDifferentialPairRule(Min=20)
        /// </summary>
        /// <param name="document">Active document</param>
        /// <param name="targetObject">String consisting of the type of the object, the children recursively and its properties.</param>
        /// <returns>An object from the active document's page</returns>
        object GetObjectByTargetObjectString(IServerDocument document, string targetObject);

        void ResetExplicitlyEditedObject(IServerDocument document);

        string GetInteractivePropertiesPanelViewId(IServerDocument document);

        void ResumeInteractiveProcess(IServerDocument document);

        void ToggleMeasurementSystem(IServerDocument document);

        void RegisterNotification(INotificationCodeList notificationCodeList);

        void ForceRefreshItem(IServerDocument document);

        /// <summary>
        /// Suspend and Resume are meant to be called in pairs.
        /// </summary>
        void Suspend();

        void Resume();

        /// <summary>
        /// Informs whether feature is enabled for this property provider or not.
        /// </summary>
        /// <param name="featureName">Feature name</param>
        /// <returns>True if feature is enabled.</returns>
        bool IsEnabledFeature(string featureName);
    }
}
