/*
 * Supplies default behaviour for property providers. Most members return neutral values (null,
 * false, true, the unchanged input or a new empty registry) or do nothing. The abstract members
 * make each concrete provider supply its identity, build data objects from external objects and
 * processes, name its document kinds, recognize primitives and read the selection. The only state
 * is a per-document flag that records whether the selection changed. Subclasses read and write it
 * through the protected helpers, and it is dropped when the document closes.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Basic IPropertyProvider implementation
    /// </summary>
    public abstract class BasePropertyProvider : IPropertyProvider
    {        
        /// <summary>
        /// Entries are created only by SetDocumentSelectionChanged and removed only by
        /// OnClosingDocument, so a document's flag stays in the map until that document closes. A
        /// null document key makes the dictionary throw ArgumentNullException.
        /// </summary>
        private readonly Dictionary<IServerDocument, bool> documentSelectionChanged = new Dictionary<IServerDocument, bool>();

        public const string PanelId = "InteractivePropertiesPanelView";

        public abstract string Id { get; }

        public abstract string ServerName { get; }

        public virtual IDataObject CreateDataObjectFromCopyOfExternalObject(object externalObject)
        {
            return null;
        }

        public abstract IDataObject CreateDataObjectFromExternalObject(object externalObject);

        public abstract IDataObject CreateDataObjectFromExternalProcess(object externalProcess);

        public virtual void ApplyChangesFromDataObject(object originalObject, object newObject, System.Action action = null)
        {
        }

        public virtual void CancelChangesFromDataObject(object originalObject, object newObject, System.Action action = null)
        {
        }

        public virtual DocumentSelectionMode GetDocumentSelectionMode(IServerDocument document)
        {
            return default(DocumentSelectionMode);
        }

        public virtual object GetEmptySelectionObject(IServerDocument document, out int emptySelectionAddedCount)
        {
            emptySelectionAddedCount = 0;
            return null;
        }

        /// <summary>
        /// By default the selected primitive is returned unchanged as the logical one.
        /// </summary>
        public virtual object GetLogicalPrimitiveFromSelectedPrimitive(object primitive)
        {
            return primitive;
        }

        public abstract IEnumerable<string> GetNativeDocumentKinds();
        public virtual bool IsDialogSupported()
        {
            return false;
        }

        public virtual bool IsSupportedEditingDuringInteractiveProcess()
        {
            return true;
        }

        /// <summary>
        /// A new, empty registry is created on each call, so converters registered on one result
        /// are not seen by the next call.
        /// </summary>
        public virtual ValueConverterRegistry GetValueConverterRegistry()
        {
            return new ValueConverterRegistry();
        }

        public virtual IViewProvider GetViewProvider()
        {
            return null;
        }

        public abstract bool IsPrimitiveRecognized(object primitive);

        /// <summary>
        /// An override should still call this base method, or the closed document's flag stays in
        /// the map.
        /// </summary>
        public virtual void OnClosingDocument(IServerDocument document)
        {
            this.documentSelectionChanged.Remove(document);
        }

        public virtual void ProcessNotification(ITypedNotification notification, IServerDocument document, IInteractivePropertiesPanelView panelView)
        {
        }

        public IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document)
        {
            // Reads the selection without the original primitives by passing false to the abstract
            // overload.
            return this.ReadSelectionFromDocumentExplicit(document, false);
        }

        public virtual object[] ApplyPostSelectionFilter(IServerDocument document, object[] primitives)
        {
            return primitives;
        }

        public abstract IEnumerable<FilteredObject> ReadSelectionFromDocumentExplicit(IServerDocument document, bool selectOriginalPrimitives);

        public virtual bool SupportsMultiDocumentSelection(IServerDocument document)
        {
            return false;
        }

        protected bool GetDocumentSelectionChanged(IServerDocument document)
        {
            bool result;
            // TryGetValue leaves result false when the document has no entry, so an unknown
            // document reads as unchanged.
            this.documentSelectionChanged.TryGetValue(document, out result);
            return result;
        }

        protected void SetDocumentSelectionChanged(IServerDocument document, bool value)
        {
            // The indexer adds or overwrites, so repeated calls for one document keep only the
            // last value.
            this.documentSelectionChanged[document] = value;
        }

        public virtual bool IsExplicitlyEditingObjectProperties(IServerDocument document)
        {
            return false;
        }

        public virtual object[] GetExplicitlyEditedObjects(IServerDocument document)
        {
            return null;
        }

        public virtual void ResetExplicitlyEditedObject(IServerDocument document)
        {
        }

        public virtual string GetInteractivePropertiesPanelViewId(IServerDocument document)
        {
            // The panel view id is the provider Id followed by PanelId, e.g. Id "Abc" gives
            // "AbcInteractivePropertiesPanelView".
            return Id + PanelId;
        }

        public virtual void ResumeInteractiveProcess(IServerDocument document)
        {
        }

        /// <summary>
        /// The setter ignores its value, so the getter keeps returning the default mode unless a
        /// subclass overrides both.
        /// </summary>
        public virtual DocumentSelectionMode GlobalSelectionMode
        {
            get
            {
                return default(DocumentSelectionMode);
            }
            set
            {
            }
        }

        public virtual object GetObjectByTargetObjectString(IServerDocument document, string targetObject)
        {
            return null;
        }

        public virtual void ToggleMeasurementSystem(IServerDocument document)
        {
        }

        public virtual void RegisterNotification(INotificationCodeList notificationCodeList)
        {
        }

        public virtual void ForceRefreshItem(IServerDocument document)
        {
        }

        public virtual void Suspend()
        {
        }

        public virtual void Resume()
        {
        }

        public virtual bool IsEnabledFeature(string featureName)
        {
            return true;
        }
    }
}
