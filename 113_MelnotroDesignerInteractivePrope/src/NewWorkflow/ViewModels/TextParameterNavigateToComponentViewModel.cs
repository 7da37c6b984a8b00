/*
 * Shows the designator of the component that owns the selected parameter text, and offers a
 * command that navigates to that component. The shown value is the first object's ParentDesignator
 * when the base class reports it defined, and a not-applicable label otherwise. The command hands
 * the whole object list to the injected navigation service.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Windows.Input;

using PcbDataModel = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    using PcbDataModel.Contracts;
    using PcbDataModel.Services;
    using PcbDataModel;

    internal class TextParameterNavigateToComponentViewModel : PropertyViewModelBase<PcbTextDataObject>
    {
        private readonly INavigationPcbService navigationPcbService;
        public TextParameterNavigateToComponentViewModel(IReadOnlyList<PcbTextDataObject> dataObjects, INavigationPcbService navigationPcbService) : base(dataObjects)
        {
            this.navigationPcbService = navigationPcbService;
            // The command is created once here and wraps NavigateToComponentAction.
            NavigateToComponentCommand = new SimpleCommand(NavigateToComponentAction);
        }

        public ICommand NavigateToComponentCommand { get; }

        public override string PropAutomationId => "NavigateToComponent";

        public string Parameter => GetParameter();

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds =>  Array.Empty<Guid>();

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Text_ParameterComponent;
            // Because Parameter is recomputed on each enumeration, search can match the current
            // designator or the not-applicable label.
            yield return Parameter;
        }

        private string GetParameter()
        {
            // Only a value the base class reports as defined is shown; otherwise the
            // not-applicable label is returned instead.
            if (GetIsPropertyValueDefined(text => text.ParentDesignator))
            {
                return GetFromFirstObjectChecked(f => f.ParentDesignator);
            }
            
            return Resources.Text_ParameterNA;
        }

        private void NavigateToComponentAction()
        {
            // Passes the full unchecked object list, not only the first object.
            navigationPcbService.NavigateToParameterParent(DataObjectsUnchecked);
        }
    }
}
