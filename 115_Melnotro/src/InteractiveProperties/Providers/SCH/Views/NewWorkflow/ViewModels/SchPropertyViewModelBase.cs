/*
 * Base for schematic property view models, whose getters read the first checked data object and
 * whose setters write to every checked object. SetValue applies the setter to each checked object,
 * raises a change notice for each given name, then notifies dependent properties; the single-name
 * overload wraps its name in an array. With nothing checked, DataObject is null and
 * MeasurementSystem falls back to Metric, as it also does for objects that aren't
 * BaseSchDataObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels
{
    public abstract class SchPropertyViewModelBase<TDataObject> : PropertyViewModelBase<TDataObject> where TDataObject :class, IDataObject
    {
        public abstract string Name { get; }

        protected SchPropertyViewModelBase(IReadOnlyList<TDataObject> dataObjects)
            : base(dataObjects)
        {
        }

        public MeasurementSystem MeasurementSystem => (DataObject as BaseSchDataObject)?.MeasurementSystem ?? MeasurementSystem.Metric;

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        protected TDataObject DataObject => DataObjectsChecked.FirstOrDefault();

        protected void SetValue(Action<TDataObject> setter, string changedPropertyName)
        {
            SetValue(setter, new[] { changedPropertyName });
        }

        protected void SetValue(Action<TDataObject> setter, IEnumerable<string> changedPropertiesNames)
        {
            foreach (var dataObj in DataObjectsChecked)
            {
                setter(dataObj);
            }

            foreach (var propertyName in changedPropertiesNames)
            {
                OnPropertyChanged(propertyName);
            }

            InvokeNotifyDependentProperties();
        }
    }
}
