using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using System;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Default data object type is BaseDataObject. Subclasses override it with their own type.
    /// </summary>
    public abstract class StrictlyTypedViewModel : BaseViewModel
    {
        private readonly Dictionary<string, Action> inspectedWrappers = new Dictionary<string, Action>();

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(BaseDataObject);

        /// <summary>
        /// A new selection is framed by OnDataObjectsChanging, while the old data objects are still
        /// held, and OnDataObjectsChanged, once the new ones are.
        /// </summary>
        [ViewGeneratorIgnore]
        public override IEnumerable<IDataObject> DataObjects
        {
            get => base.DataObjects;
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                OnDataObjectsChanging();
                base.DataObjects = value;
                OnDataObjectsChanged();
            }
        }

        protected virtual void OnDataObjectsChanging()
        {
        }

        protected virtual void OnDataObjectsChanged()
        {
        }

        /// <summary>The wrapper a property shows for a host object; a view model that wraps none gives null.</summary>
        public virtual BaseWrapper WrapExternalObject(object externalObject, BaseWrapperType wrapperType)
        {
            return null;
        }

        /// <summary>
        /// Passes each edit made through the wrapper (a font, say) on as a change of the view model
        /// property that shows it.
        /// </summary>
        protected void WrapperInspect(string propertyName, IBaseWrapper wrapper)
        {
            RemoveWrapperInspect(propertyName);
            if (wrapper == null)
            {
                return;
            }

            EventHandler<WrapperPropertyChangedEventArgs> handler = (sender, e) => RaiseWrapperPropertyChange(propertyName, wrapper, e.PropertyName);
            wrapper.WrapperPropertyChanged += handler;
            inspectedWrappers[propertyName] = () => wrapper.WrapperPropertyChanged -= handler;
        }

        /// <summary>The same for a property that shows a list of wrappers (a pad's layers, a via's diameters).</summary>
        protected void WrapperInspect(string propertyName, IEnumerable<IBaseWrapper> wrappers)
        {
            RemoveWrapperInspect(propertyName);
            if (wrappers == null)
            {
                return;
            }

            var releases = new List<Action>();
            foreach (var wrapper in wrappers.Where(w => w != null))
            {
                EventHandler<WrapperPropertyChangedEventArgs> handler = (sender, e) => RaiseWrapperPropertyChange(propertyName, wrapper, e.PropertyName);
                wrapper.WrapperPropertyChanged += handler;
                releases.Add(() => wrapper.WrapperPropertyChanged -= handler);
            }
            inspectedWrappers[propertyName] = () => releases.ForEach(release => release());
        }

        protected void RemoveWrapperInspect(string propertyName)
        {
            if (inspectedWrappers.TryGetValue(propertyName, out var release))
            {
                release();
                inspectedWrappers.Remove(propertyName);
            }
        }
    }
}
