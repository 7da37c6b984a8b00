/*
 * Exposes the shared Name, Value and Source of a set of PCB parameters as single bindable
 * properties, and reads and writes them through the base collection's GetValue, SetValue and
 * IsDefinedValue helpers. Each setter first compares the new value with the current combined
 * value, so assigning an equal value writes nothing and raises no events. A real change is handed
 * to SetValue, and then change events are raised for the property and for its matching IsDefined
 * flag. NotifyPropertiesChanged runs the base refresh and then raises events for the three value
 * properties.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbParameterWrapperCollection : ViewModelWrapperGroupEditCollection<IPcbParameter>
    {
        public PcbParameterWrapperCollection(IEnumerable<IDataObject> dataObjects) : base(dataObjects)
        {
        }

        public PcbParameterWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IPcbParameter> items)
            : base(dataObjects, items)
        {
        }

        public PcbParameterWrapperCollection(IEnumerable<IDataObject> dataObjects, IEnumerable<IPcbParameter> items,
                                             IViewModel viewModel) : base(dataObjects, items, viewModel)
        {
        }

        public PcbParameterWrapperCollection(IEnumerable<IDataObject> dataObjects, IViewModel viewModel) : base(
            dataObjects, viewModel)
        {
        }

        public bool IsGroupUpdate { get; set; }

        public string Name
        {
            get => GetValue(p => p.Name);
            set
            {
                // The comparison goes through the getter, so it compares against the value that
                // GetValue combines from the items, not against any single item.
                if (Name != value)
                {
                    SetValue(p => p.Name = value);
                    NotifyPropertyChange(nameof(Name));
                    // NameIsDefined is derived from the same items' names, so a write can change
                    // it and it must be refreshed together with Name.
                    NotifyPropertyChange(nameof(NameIsDefined));
                }
            }
        }

        public bool NameIsDefined => IsDefinedValue(p => p.Name);

        public string Value
        {
            get => GetValue(p => p.Value);
            set
            {
                if (Value != value)
                {
                    SetValue(p => p.Value = value);
                    NotifyPropertyChange(nameof(Value));
                    NotifyPropertyChange(nameof(ValueIsDefined));
                }
            }
        }

        public bool ValueIsDefined => IsDefinedValue(p => p.Value);

        /// <summary>
        /// Source has no setter here, so this collection never edits it.
        /// </summary>
        public string Source => GetValue(p => p.Source);

        public bool SourceIsDefined => IsDefinedValue(p => p.Source);

        public override void NotifyPropertiesChanged()
        {
            base.NotifyPropertiesChanged();

            NotifyAllPropertiesChanged();
        }

        /// <summary>
        /// Only the three value properties are raised here; the IsDefined flags are refreshed only
        /// by the property setters.
        /// </summary>
        protected void NotifyAllPropertiesChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Value)));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Source)));
        }
    }
}
