/*
 * Presents a group of IPcbParameter wrappers as one IPcbParameter, so a multi-selection can be
 * edited like a single parameter. Getters combine the wrappers' values through GetPropertyValue
 * from WrapperGroupEditBase. Setters apply the value through SetValue, report the change through
 * AnalyticsReportPropertyChanged and raise PropertyChanged. Unlike the wrapper collection, setters
 * do not compare with the current value before writing.
 */
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbParameterWrapperGroupEdit : WrapperGroupEditBase<IPcbParameter>, IPcbParameter
    {
        public PcbParameterWrapperGroupEdit(IEnumerable<IPcbParameter> wrappers, IEnumerable<IDataObject> dataObjects, IAnalyticsService analyticsService) : base(wrappers, dataObjects, analyticsService)
        {
        }

        public PcbParameterWrapperGroupEdit(IEnumerable<IPcbParameter> wrappers, IEnumerable<IDataObject> dataObjects, IViewModel viewModel, IAnalyticsService analyticsService) : base(wrappers, dataObjects, viewModel, analyticsService)
        {
        }

        public void NotifyPropertiesChanged()
        {
            // Refreshes only Name and Value; Source and IsDefinedValue get no event from this
            // call.
            OnPropertyChanged("Name");
            OnPropertyChanged("Value");
        }

        public string Name
        {
            get => GetPropertyValue(p => p.Name);

            set
            {
                SetValue(p => { p.Name = value; });

                AnalyticsReportPropertyChanged(nameof(Name));

                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The group takes its key from its first wrapper, and an empty group yields 0.
        /// </summary>
        public override int SelectionKey => Wrappers.FirstOrDefault()?.SelectionKey ?? 0;

        public string Value
        {
            get => GetPropertyValue(p => p.Value);

            set
            {
                SetValue(p => { p.Value = value; });

                OnPropertyChanged(nameof(Value));

                AnalyticsReportPropertyChanged(nameof(Value));

                // IsDefinedValue is computed from the wrappers' values, so it is raised after
                // Value changes.
                OnPropertyChanged(nameof(IsDefinedValue));
            }
        }

        public bool IsDefinedValue => GetDefinedValue(p => p.Value);

        public string Source => GetPropertyValue(p => p.Source);

        /// <summary>
        /// Explicit interface members forward to the base class's Wrappers and Remove.
        /// </summary>
        IEnumerable<IPcbParameter> IWrapperGroupEdit<IPcbParameter>.Wrappers => Wrappers;

        void IWrapperGroupEdit.Remove()
        {
            Remove();
        }
    }
}
