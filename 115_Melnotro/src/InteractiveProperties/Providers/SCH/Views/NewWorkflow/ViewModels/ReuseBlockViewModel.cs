/*
 * Shows the reuse block name of the checked schematic objects as a read-only property and offers a
 * Dissolve command for them. The command is enabled only while the DesignReuse2.0 feature flag is
 * on and this view model hasn't yet dissolved anything. Dissolve finds every instance of the
 * checked blocks, asks the user to confirm with the instance names listed, then dissolves them.
 * The dissolved flag is set only in Document display mode, where it changes both the command state
 * and the tooltip.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using Melnotro.Edp.Classes.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels
{
    internal class ReuseBlockViewModel : SchPropertyViewModelBase<IReuseBlockDataObject>, IReuseBlockNameViewModel
    {
        private readonly SchPropertiesSharedData propertiesSharedData;

        private ICommand dissolveCommand;
        /// <summary>
        /// Set after a confirmed dissolve in Document mode and never cleared, so the command stays
        /// disabled for the life of this view model.
        /// </summary>
        private bool isDissolved;

        public ReuseBlockViewModel(IReadOnlyList<IReuseBlockDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
        }

        public override string Name => "Reuse Block";
        public string ValueString => DataObject?.ReuseBlockName;

        /// <summary>
        /// Created on first access and reused afterwards, with CanDissolve as its enabled check.
        /// </summary>
        public ICommand DissolveCommand => dissolveCommand ?? (dissolveCommand = new SimpleCommand(Dissolve, CanDissolve));
        public string DissolveTooltipText => isDissolved ? Properties.Resources.TooltipAlreadyDissolved : Properties.Resources.TooltipDissolve;

        public bool CanDissolve()
        {
            if (!InternalOptionsHelper.GetFeatureIsEnabled("System.DesignReuse2.0"))
                return false;

            return !isDissolved;
        }

        private void Dissolve()
        {
            if (!DataObjectsChecked.Any())
                return;

            var schDataModel = SchHelper.GetSchDataModelUtils();
            // Every checked object must be a SchGraphicalObjectDataObject or the cast throws;
            // their source objects form the list that is searched for instances.
            var safeInterfaceList = new SafeInterfaceList(DataObjectsChecked
                .Cast<SchGraphicalObjectDataObject>()
                .Select(obj => obj.GetSourceObject()).ToList());
            var list = schDataModel.ReuseBlocksFindAllInstances(safeInterfaceList, out var names);

            var message = $"{Properties.Resources.ReuseBlockDissolveTitleText}\r\n" +
                $"{Properties.Resources.ReuseBlockDissolveText}";

            // The instance line is added only when the search returned non-blank names.
            if (!string.IsNullOrWhiteSpace(names))
            {
                message += $"\r\n\r\n{string.Format(Properties.Resources.ReuseBlockInstanceDissolveTitleText, names)}";
            }

            var showConfirmation = DXP.Utils.ConfirmNoYesWithCaption(
                Properties.Resources.ReuseBlockDissolveCaptionText,
                message); 

            // If the user declines, nothing is dissolved and the flag stays unchanged.
            if (showConfirmation)
            {
                schDataModel.ReuseBlocksDissolve(list);
                if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Document)
                {
                    isDissolved = true;
                    OnPropertyChanged(nameof(DissolveTooltipText));
                }
            }
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
        }

        public override string PropAutomationId => "ReuseBlock";
        public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;
        
        public bool ValueIsDefined => GetIsPropertyValueDefined(dataObject => dataObject.ReuseBlockName);

        protected override bool IsReadOnlyOverride() => true;

        public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

        /// <summary>
        /// An empty property name tells WPF bindings that every property may have changed.
        /// </summary>
        public override void Update() => OnPropertyChanged(string.Empty);
    }
}
