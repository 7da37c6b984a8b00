/*
 * Backs the drill-table symbols entry in the properties panel with two commands that both act on
 * the first selected drill table. One command opens symbol configuration on that table and then
 * passes the table's server document to the view representation service. The other invalidates the
 * table, unless the table holds primitive defaults. The entry has no editable value of its own, so
 * a refresh just announces that any binding may have changed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class DrillTableSymbolsViewModel : PropertyViewModelBase<PcbDrillTableDataObject>
    {
        private readonly IViewRepresentationService viewRepresentationService;
        private readonly PcbPropertiesSharedData propertiesSharedData;

        public DrillTableSymbolsViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects,
            IViewRepresentationService viewRepresentationService,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.viewRepresentationService = viewRepresentationService;

            // Both commands are created once here and exposed as get-only properties for the view
            // to bind.
            ShowDrillSymbolsDialogCommand = new SimpleCommand(ShowDrillSymbolsDialog);
            UpdateTableCommand = new SimpleCommand(UpdateTable);
            this.propertiesSharedData = propertiesSharedData;
        }

        public ICommand ShowDrillSymbolsDialogCommand { get; }

        public ICommand UpdateTableCommand { get; }

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property of this object may
            // have changed.
            RaisePropertyChanged(String.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.DrillTable_DrillSymbols;
        }

        public override string PropAutomationId => "DrillSymbols";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        private void ShowDrillSymbolsDialog()
        {
            // The service is told about the dialog only after ConfigureDrillSymbols has returned.
            FirstObjectUnchecked.ConfigureDrillSymbols();
            viewRepresentationService.ViewModelDialogPresented(FirstObjectUnchecked.GetServerDocument());
        }

        private void UpdateTable()
        {
            // A table in the primitive-defaults state is left as it is, so only other tables are
            // invalidated.
            if (FirstObjectUnchecked.IsPrimitiveDefaults)
            {
                return;
            }

            FirstObjectUnchecked.Invalidate();
        }
    }
}
