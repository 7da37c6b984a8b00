/*
 * Shows and edits the border or line width of text tables as a text box. It formats the first
 * table's width in that table's measurement system. Parsed input is written back to all tables,
 * one converted value per table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class TableLineWidthViewModel : PropertyViewModelBase<IPcbTextTableDataObject>,
        ISimpleTextBoxPropertyViewModel
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        public TableLineWidthViewModel(IReadOnlyList<IPcbTextTableDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // The label is chosen once, at construction. If any object is a drill table, the
            // drill-table border label is used for the whole selection.
            Name = DataObjectsChecked.Any(data => data is PcbDrillTableDataObject) ? Resources.DrillTable_TableBorderWidth : Resources.LayerStackTable_LineWidth;
        }

        public override void Update()
        {
            // Refreshes every binding. This view model keeps no cached state, so there is nothing
            // to recompute.
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }

        public override string PropAutomationId => "LineWidth";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public string Name { get; }

        public string ValueString
        {
            // Formats the first table's LineWidth with that table's own MeasurementSystem. For
            // example, a metric table's width is shown in metric units.
            get => GetFromFirstObjectChecked(table => (string)lengthFormatter.Convert(table.LineWidth, table.MeasurementSystem));
            set
            {
                // The input is parsed against the first table's measurement system. Each table's
                // current width is passed in, and the converter returns a queue of resulting
                // integer values.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.LineWidth), out var intValues, out var error))
                {
                    // Rejected input throws before any table is changed.
                    throw new ValidationException(error);
                }

                // Each table dequeues one value. This relies on ExecuteUpdate visiting tables in
                // the same order as GetDataObjectsValuesUnchecked, with one queued value per
                // table.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, table => table.LineWidth = intValues.Dequeue(), PropertyId, "LineWidth");
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ValueIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ValueIsDefined => GetIsPropertyValueDefined(table => table.LineWidth);
        public bool IsMultiline => false;
    }
}
