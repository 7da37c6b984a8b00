/*
 * Shows the issue list of the shared board health check for a single document. The constructor
 * throws unless there is exactly one data object and the health check data is already initialized.
 * Its search strings come from the shared model's issues, and its visibility follows
 * IsVisibleIssuesGroup. It declares no dependents of its own; the categories view model lists it
 * as a dependent, so a category change reaches it.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardHealthCheck;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardHealthCheckIssuesViewModel
        : PropertyViewModelBase<PcbBaseDocumentDataObject>, IStorageSettingsSource
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly ISettingsService settingsService;
        private readonly string dataObjectTypeName;

        public BoardHealthCheckIssuesViewModel(
            IReadOnlyList<PcbBaseDocumentDataObject> dataObjects,
            ISettingsService settingsService,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            // Multi-selection is rejected with ArgumentException, as in the categories view model.
            if (dataObjects.Count != 1)
            {
                throw new System.ArgumentException("documents cannot be multi-selected");
            }

            this.settingsService = settingsService;
            dataObjectTypeName = FirstObjectUnchecked.GetType().Name;

            this.propertiesSharedData = propertiesSharedData;
            // The HealthCheckViewModel property below reads the shared data without a null check,
            // so it is verified once here.
            if (propertiesSharedData.HealthCheckViewModel == null)
            {
                throw new System.InvalidOperationException("health check data is not initialized");
            }
        }

        public override void Update()
        {
            // The empty property name makes bindings reread every property, including the issues
            // shown by the shared HealthCheckViewModel.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return HealthCheckViewModel.IssuesGetSearchableStrings();
        }

        public override string PropAutomationId => "BoardHealthCheckIssues";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override System.Guid[] DependentPropertiesIds => System.Array.Empty<System.Guid>();

        public HealthCheckViewModel HealthCheckViewModel => propertiesSharedData.HealthCheckViewModel;

        protected override bool IsVisibleOverride()
        {
            // The group is shown or hidden according to the shared model's flag rather than any
            // state held here.
            return HealthCheckViewModel.IsVisibleIssuesGroup;
        }

        public override bool IsInstantUiLoading => true;

        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }
    }
}
