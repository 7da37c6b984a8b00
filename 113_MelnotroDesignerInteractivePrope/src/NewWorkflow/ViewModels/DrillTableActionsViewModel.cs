/*
 * Gives a drill table a refresh command. The command recomputes the first object's table unless it
 * is a primitive-defaults object, and the whole property is hidden whenever PcbHelper reports that
 * live drill symbols are available.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// supports next API:
    /// void Invalidate()
    /// </summary>
    internal class DrillTableActionsViewModel : PropertyViewModelBase<PcbDrillTableDataObject>
    {
        public DrillTableActionsViewModel( IReadOnlyList<PcbDrillTableDataObject> dataObjects )
                    : base( dataObjects )
        {
            UpdateTableCommand = new SimpleCommand( UpdateTable );
        }

        public ICommand UpdateTableCommand { get; }

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property may have changed.
            RaisePropertyChanged( string.Empty );
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Properties.Resources.DrillTable_Refresh;
        }

        public override string PropAutomationId => "Actions";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        protected override bool IsVisibleOverride()
        {
            return !PcbHelper.IsPCBLiveDrillSymbolsAvailable();
        }

        private void UpdateTable()
        {
            // A primitive-defaults object is skipped; only the first object is invalidated, even
            // with several selected.
            if( FirstObjectUnchecked.IsPrimitiveDefaults )
            {
                return;
            }

            FirstObjectUnchecked.Invalidate();
        }
    }
}
