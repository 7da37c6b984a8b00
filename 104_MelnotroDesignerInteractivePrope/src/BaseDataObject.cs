using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Base of the data objects the property providers wrap around a document's objects; the panel
    /// shows its name for the selection.
    /// </summary>
    public abstract class BaseDataObject : IDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        protected BaseDataObject()
        {
        }

        protected BaseDataObject(object parentObject, IDataObjectHelper dataObjectHelper)
        {
            ParentObject = parentObject;
            DataObjectHelper = dataObjectHelper;
        }

        /// <summary>The document's object this data object wraps.</summary>
        protected object ParentObject { get; }

        protected IDataObjectHelper DataObjectHelper { get; }

        public virtual int ObjectId => 0;

        public virtual DataObjectDomain GetDomain() => DataObjectDomain.Misc;

        public virtual ExternalObjectType GetExternalObjectType() => ExternalObjectType.Primitive;

        public Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode DisplayMode { get; set; }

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
        protected virtual void OnPropertyChanged(string propertyName)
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
    }
}
