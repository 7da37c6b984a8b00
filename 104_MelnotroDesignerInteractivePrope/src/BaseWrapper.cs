using System;
using System.ComponentModel;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    /// <summary>
    /// Base of the editable row wrappers a data object lists (parameters, mappings, checks): it holds
    /// the wrapped model object, or only the text shown for an empty or display-only row.
    /// </summary>
    public class BaseWrapper<T> : IBaseWrapper
    {
        protected BaseWrapper(T wrappedObject)
        {
            WrappedObject = wrappedObject;
        }

        public BaseWrapper(T wrappedObject, string displayValue)
            : this(wrappedObject)
        {
            DisplayValue = displayValue;
        }

        protected BaseWrapper(string emptyValue)
        {
            DisplayValue = emptyValue;
        }

        public T WrappedObject { get; protected set; }

        object IBaseWrapper.WrappedObject => WrappedObject;

        public string DisplayValue { get; }

        /// <summary>The text shown where no object is wrapped.</summary>
        public string EmptyValue => DisplayValue;

        public virtual int SelectionKey => (WrappedObject as object)?.GetHashCode() ?? 0;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<WrapperPropertyChangedEventArgs> WrapperPropertyChanged;

        /// <summary>Drops every handler, so a wrapper taken out of its list tells no one of its changes.</summary>
        public void UnsubscribeEvents()
        {
            PropertyChanged = null;
            WrapperPropertyChanged = null;
        }

        /// <summary>A row that its list cannot lose, such as a fixed check, ignores removal.</summary>
        public void Remove()
        {
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            NotifyPropertyChanged(propertyName, false);
        }

        /// <summary>
        /// Raises PropertyChanged; an edit made through the wrapper also raises
        /// WrapperPropertyChanged, which a refresh of the shown value does not.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName, bool notifyDependent)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            if (notifyDependent)
            {
                WrapperPropertyChanged?.Invoke(this, new WrapperPropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return DisplayValue ?? (WrappedObject as object)?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// The wrapper of an untyped model object, such as a host entity's parameter.
    /// </summary>
    public abstract class BaseWrapper : BaseWrapper<object>
    {
        protected BaseWrapper(object wrappedObject)
            : base(wrappedObject)
        {
        }

        protected BaseWrapper(string emptyValue)
            : base(emptyValue)
        {
        }
    }
}
