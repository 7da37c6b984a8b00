/*
 * Backs the properties-panel row that shows the parent component designator of selected PCB
 * primitives and lets the user jump to that component. The row is visible only when PcbHelper
 * reports component-locked primitives and at least one checked primitive has a non-empty parent
 * designator. Lock state and display mode are read from the shared PcbPropertiesSharedData, and
 * navigation is handed to INavigationPcbService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class PrimitiveLockedInfoViewModel : PropertyViewModelBase<PcbPrimitiveDataObject>
    {
        private readonly INavigationPcbService navigationPcbService;
        private readonly PcbPropertiesSharedData sharedData;

        public PrimitiveLockedInfoViewModel(IReadOnlyList<PcbPrimitiveDataObject> dataObjects, INavigationPcbService navigationPcbService, PcbPropertiesSharedData sharedData)
        : base(dataObjects)
        {
            this.navigationPcbService = navigationPcbService;
            this.sharedData = sharedData;

            // The command is built from the action alone; CanNavigateToParentComponent is exposed
            // as a separate property for the view.
            NavigateToParentComponentCommand = new SimpleCommand(NavigateToParentComponent);
        }

        public override string PropAutomationId => "PrimitiveLockedInfo";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // An empty property name signals, by the INotifyPropertyChanged convention, that every
            // property may have changed, so all bindings re-read.
            OnPropertyChanged(string.Empty);
        }


        public bool IsDefinedParentDesignator
        {
            get
            {
                return GetIsPropertyValueDefined(primitive => primitive.ParentDesignator);
            }
        }

        public string ParentDesignator
        {
            get
            {
                if (!IsDefinedParentDesignator)
                {
                    // Fallback text when the designator is not defined; because
                    // GetSearchableStrings yields this property, "N/A" can also be matched by
                    // search.
                    return "N/A";
                }

                return GetFromFirstObjectChecked(f => f.ParentDesignator);
            }
        }

        public bool IsLockPrimitive
        {
            get
            {
                // Comes from shared data rather than from these primitives, so it changes only
                // when that shared object does.
                return sharedData.IsLockPrimitiveByComponent;
            }
        }

        public ICommand NavigateToParentComponentCommand { get; }

        protected override bool IsVisibleOverride()
        {
            return PcbHelper.IsComponentLockPrimitives()
                && DataObjectsChecked.Any(primitive => !string.IsNullOrEmpty(primitive.ParentDesignator));
        }

        /// <summary>
        /// Navigation is offered only in the Full display mode and only when the designator is
        /// defined, the same condition under which the text is not "N/A".
        /// </summary>
        public bool CanNavigateToParentComponent =>
            sharedData.DisplayMode == PropertiesPanelDisplayMode.Full && IsDefinedParentDesignator;

        protected override IEnumerable<string?> GetSearchableStrings()
        {
            yield return Resources.Component;
            yield return ParentDesignator;
        }

        private void NavigateToParentComponent()
        {
            // Passes every held data object through the unchecked collection, not just the first.
            navigationPcbService.NavigateToParameterParent((IEnumerable<IPcbPrimitiveDataObject>)DataObjectsUnchecked);
        }
    }
}
