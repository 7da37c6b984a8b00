using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Base of the data objects the property providers wrap around a document's objects; the panel
    /// shows its name for the selection.
    /// </summary>
    public abstract class BaseDataObject : IDataObject, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        protected BaseDataObject()
        {
        }

        protected BaseDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
        {
            ParentObject = parentObject;
            DataObjectHelper = dataObjectHelper;
        }

        /// <summary>The id the new workflow registers this kind of data object under; a type that shows several kinds (a keepout track) answers per object.</summary>
        public virtual Guid ObjectTypeId => GetType().GUID;

        /// <summary>The data object that collects edits to apply them at once; null where edits apply directly.</summary>
        public virtual IDataObject GetAccumulateChangesProxy(bool isPlacing) => null;

        /// <summary>Whether placing such an object switches the panel to its placing display mode.</summary>
        public virtual bool ShouldChangeDisplayModeWhenPlacing() => false;

        /// <summary>The document's object this data object wraps.</summary>
        protected object ParentObject { get; }

        protected IDataObjectHelper DataObjectHelper { get; }

        public virtual int ObjectId => 0;

        public virtual DataObjectDomain GetDomain() => DataObjectDomain.Misc;

        public virtual ExternalObjectType GetExternalObjectType() => ExternalObjectType.Primitive;

        public Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode DisplayMode { get; set; }

        /// <summary>True while the panel edits the primitive defaults rather than an object of a document.</summary>
        public bool IsPrimitiveDefaults => DisplayMode == Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.DefaultPrimitiveProperties;

        public long DocumentHash { get; set; }

        public virtual string DisplayName => GetType().Name;

        /// <summary>Readies a data object once it is made; a data object that needs nothing has nothing to do.</summary>
        public virtual void Initialize()
        {
        }

        /// <summary>A data object that writes through to its document at once has nothing to prepare.</summary>
        public virtual void BeforeApplyCumulativeChanges()
        {
        }

        /// <summary>A data object that writes through to its document at once has nothing to commit.</summary>
        public virtual void ApplyCumulativeChanges()
        {
        }

        /// <summary>Runs the data object's public method of the command's name.</summary>
        public virtual void ExecuteAccumulableCommand(IAccumulableCommandDescriptor commandDescriptor)
        {
            var method = GetType().GetMethod(commandDescriptor.CommandName)
                         ?? throw new PropertyNotFoundException(commandDescriptor.CommandName, GetType().Name);
            method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { commandDescriptor } : null);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>Tells the panel's bindings that a property of the wrapped object changed.</summary>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>A data object that writes through to its document at once has no batch to open.</summary>
        public virtual void BeginGroupUpdate()
        {
        }

        public virtual void EndGroupUpdate()
        {
        }

        /// <summary>Opened by an edit that a batch of updates does not already hold open.</summary>
        public virtual void BeginUpdate()
        {
        }

        public virtual void EndUpdate()
        {
        }

        /// <summary>True where the panel is embedded in another view and edits are not reported one by one.</summary>
        public bool IsEmbeddedProperties { get; set; }

        public virtual bool IsEditable => true;

        /// <summary>Whether the document's object behind this data object still exists.</summary>
        public virtual bool IsAvailable => true;

        /// <summary>The document that holds the wrapped object; null where the object has none.</summary>
        public virtual object GetObjectDocument() => null;

        /// <summary>The document's object this data object wraps.</summary>
        public virtual object GetSourceObject() => ParentObject;

        /// <summary>A data object without smart-edit strings ignores the text.</summary>
        public virtual void SetSpecialStringForSelectedObject(string value, object attribute, object[] documents)
        {
        }

        /// <summary>
        /// Finds the property (and the row of a list property) that shows an object nested in the
        /// wrapped one, so the panel can focus it; a data object without nested objects finds none.
        /// </summary>
        public virtual bool GetNestedObjectForFocus(object nestedObject, out string propertyName, out bool needToFocusWrapper, out object wrapper)
        {
            propertyName = null;
            needToFocusWrapper = false;
            wrapper = null;
            return false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>A data object that holds no wrappers or subscriptions has nothing to let go.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        private int transactionDepth;

        /// <summary>Nested transactions join the outermost one: only it opens and closes the document's.</summary>
        protected void BeginTransaction()
        {
            if (transactionDepth++ == 0)
            {
                DoBeginTransaction();
            }
        }

        protected void EndTransaction()
        {
            if (transactionDepth > 0 && --transactionDepth == 0)
            {
                DoEndTransaction();
            }
        }

        protected virtual void DoBeginTransaction()
        {
        }

        protected virtual void DoEndTransaction()
        {
        }

        /// <summary>Runs an edit of the wrapped object inside one transaction.</summary>
        public virtual void InvokeDomainMethod(Action method)
        {
            BeginTransaction();
            try
            {
                method();
            }
            finally
            {
                EndTransaction();
            }
        }

        /// <summary>Runs an edit that needs no modify bracket of the wrapped object.</summary>
        public virtual void InvokeDomainMethod_WithoutModify(Action method)
        {
            method();
        }

        /// <summary>An object kind the panel no longer offers.</summary>
        public virtual bool IsDeprecated => false;

        /// <summary>Whether several such objects can be edited together.</summary>
        public virtual bool IsMultiSelectAvailable => true;

        /// <summary>Writes a value to the wrapped object inside one transaction.</summary>
        public void CallDomainSetter<T>(Action<T> setter, T value)
        {
            InvokeDomainMethod(() => setter(value));
        }
    }
}
