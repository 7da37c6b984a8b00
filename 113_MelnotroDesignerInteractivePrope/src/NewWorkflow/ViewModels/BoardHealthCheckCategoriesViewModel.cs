/*
 * Shows the category list of the shared board health check for a single document. The constructor
 * throws unless there is exactly one data object and PcbPropertiesSharedData already holds a
 * HealthCheckViewModel. Search text typed here is forwarded to that shared model. When its
 * selected category changes, dependent properties are notified, which reaches the issues view
 * model named in DependentPropertiesIds. The event subscription made in the constructor is removed
 * when release of the data objects is scheduled.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardHealthCheck;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class BoardHealthCheckCategoriesViewModel
        : PropertyViewModelBase<PcbBaseDocumentDataObject>, IStorageSettingsSource
    {
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly ISettingsService settingsService;
        private readonly string dataObjectTypeName;

        public BoardHealthCheckCategoriesViewModel(
            IReadOnlyList<PcbBaseDocumentDataObject> dataObjects,
            ISettingsService settingsService,
            PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            // Rejects multi-selection. With two documents selected, for example, construction
            // throws ArgumentException.
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("documents cannot be multi-selected");
            }

            this.settingsService = settingsService;
            dataObjectTypeName = FirstObjectUnchecked.GetType().Name;

            this.propertiesSharedData = propertiesSharedData;
            // The shared health check data must be created before this view model, or construction
            // fails.
            if (propertiesSharedData.HealthCheckViewModel == null)
            {
                throw new InvalidOperationException("health check data is not initialized");
            }

            // Paired with the unsubscribe in OnReleaseDataObjectsScheduledOverride. Without that
            // pairing, the shared model would keep calling into this instance after release.
            HealthCheckViewModel.SelectCategoryChanged += OnSelectCategoryChanged;
        }

        public override void Update()
        {
            OnPropertyChanged(string.Empty);
        }

        public override string PropAutomationId => "BoardHealthCheckCategories";

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;
        /// <summary>
        /// The issues view model's type GUID is what links a category change to a refresh of the
        /// issues list.
        /// </summary>
        private static readonly Guid[] DependentPropertiesIdsStatic = [typeof(BoardHealthCheckIssuesViewModel).GUID];

        public HealthCheckViewModel HealthCheckViewModel => propertiesSharedData.HealthCheckViewModel;

        public override bool IsInstantUiLoading => true;

        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        protected override void OnReleaseDataObjectsScheduledOverride()
        {
            HealthCheckViewModel.SelectCategoryChanged -= OnSelectCategoryChanged;
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return HealthCheckViewModel.CategoriesGetSearchableStrings();
        }

        protected override void OnSearchTextChanged()
        {
            // The filter lives on the shared model, so the issues view reads the same search text.
            HealthCheckViewModel.SearchText = SearchText;
        }

        private void OnSelectCategoryChanged(object sender, EventArgs e)
        {
            InvokeNotifyDependentProperties();
        }
    }
}
