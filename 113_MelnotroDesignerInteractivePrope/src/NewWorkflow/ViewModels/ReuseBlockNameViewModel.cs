/*
 * Shows the name of the selected reuse blocks as a read-only value and offers a command that
 * dissolves them. DissolveCommand pairs Dissolve with CanDissolve. The command is enabled only
 * when the reuse feature flag is on and at least one selected block is not yet dissolved. Dissolve
 * asks for confirmation, worded for a single block or a batch, and then dissolves each block that
 * is still intact. The name cannot be edited: IsReadOnlyOverride returns true and the setter
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ReuseBlockNameViewModel : PropertyViewModelBase<PcbReuseBlockDataObject>, IReuseBlockNameViewModel
    {
        public ReuseBlockNameViewModel(IReadOnlyList<PcbReuseBlockDataObject> dataObjects)
            : base(dataObjects)
        {
            DissolveCommand = new SimpleCommand(Dissolve, CanDissolve);
        }

        private void Dissolve()
        {
            // More than one selected block switches the dialog to the batch caption and text.
            var multiSelection = DataObjectsUnchecked.Count > 1;
            var confirmationCaption = multiSelection
                ? Resources.ConfirmReuseBlockBatchDissolveCaption
                : Resources.ConfirmReuseBlockDissolveCaption;
            var confirmationText = multiSelection
                ? Resources.ConfirmReuseBlockBatchDissolveText
                : Resources.ConfirmReuseBlockDissolveText;

            // Unless the user confirms, no block is touched.
            if (!DXP.Utils.ConfirmNoYesWithCaption(confirmationCaption, confirmationText))
            {
                return;
            }

            foreach (var reuseBlockDataObject in DataObjectsUnchecked)
            {
                // Blocks already dissolved in a mixed selection are skipped rather than dissolved
                // again.
                if (!reuseBlockDataObject.IsDissolved)
                {
                    reuseBlockDataObject.Dissolve();
                }
            }
        }

        private bool CanDissolve()
        {
            // With the feature flag off, the command stays disabled whatever is selected.
            if (InternalOptionsHelper.GetFeatureIsEnabled("System.DesignReuse2.0") == false)
            {
                return false;
            }

            // A released or missing data object list disables the command instead of throwing.
            if (DataObjectsUnchecked == null)
            {
                return false;
            }

            // Enabled if any block is not dissolved. An empty list gives false.
            return DataObjectsUnchecked.Any(obj =>
                obj.IsDissolved is false);
        }

        public string Name => Resources.ReuseBlockName;
        public bool ValueIsDefined => GetIsPropertyValueDefined(reuseBlock => reuseBlock.ReuseBlockName);

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            // Search matches either the property label or the current block name.
            yield return ValueString;
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
        public override string PropAutomationId { get; } = "ReuseBlockName";

        public System.Windows.Input.ICommand DissolveCommand { get; }

        public string DissolveTooltipText => Resources.TooltipDissolve;

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public string ValueString
        {
            get => GetValueString();
            set => SetValueString(value);
        }

        protected override bool IsReadOnlyOverride()
        {
            return true;
        }

        private string GetValueString()
        {
            // The displayed name is taken from the first checked object only.
            return GetFromFirstObjectChecked(reuseBlock => reuseBlock.ReuseBlockName);
        }

        private void SetValueString(string valueString)
        {
            // Every write throws, including one coming from a binding, because the name is never
            // editable here.
            throw new InvalidOperationException(PropAutomationId + " is readonly");
        }
    }
}
