/*
 * Shows a preview of the single selected pad or via and keeps a show/hide preview toggle saved per
 * data-object type. The constructor loads the toggle from settings under the first object's type
 * name, or forces it off for a multi-selection. After all properties load, and on Update or
 * DirectionalUpdate, the source pad or via of the first object is wrapped in new visualizer data.
 * Update skips this while the shared update strategy reports an update in progress. Changing the
 * toggle reports analytics, stores the value and writes it back to settings.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    [ForSingleSelectionOnly]
    internal class PadViaVisualizerViewModel : PropertyViewModelBase<PcbStackObjectDataObject>
    {
        public override string PropAutomationId => "PadViaVisualizer";
        /// <summary>
        /// The settings section is the data object's type name, so pads and vias keep separate
        /// preview preferences under this key.
        /// </summary>
        private const string ShowPadStylePreviewKey = "ShowPadStylePreview";

        private readonly ISettingsService settingsService;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IAnalyticsService analyticsService;
        private readonly IUpdateStrategy updateStrategy;

        private PadViaVisualizerData primitiveData;

        private bool isShowPreview;

        public PadViaVisualizerViewModel(IReadOnlyList<PcbStackObjectDataObject> dataObjects,
            ISettingsService settingsService, PcbPropertiesSharedData propertiesSharedData, IAnalyticsService analyticsService) : base(dataObjects)
        {
            this.settingsService = settingsService;
            this.propertiesSharedData = propertiesSharedData;
            this.analyticsService = analyticsService;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            SetupIsShowPreview(dataObjects);
        }


        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
        }

        public override void OnAllPropertiesLoaded()
        {
            // A hidden view builds no visualizer data at load time; it is filled later by Update
            // or DirectionalUpdate.
            if (IsVisible)
            {
                UpdateVisualizerData();
            }
        }

        private void UpdateVisualizerData()
        {
            var obj = FirstObjectUnchecked;

            // Only the first object is used. Pads yield GetSourcePad() and vias GetSourceVia(),
            // and any other stack object type throws, although the element type here is broader.
            if (obj is PcbPadDataObject pcbPadDataObject)
            {
                // A fresh data instance replaces the previous one on every refresh.
                PrimitiveData = new PadViaVisualizerData { SourcePrimitive = pcbPadDataObject.GetSourcePad() };
            }
            else if (obj is PcbViaDataObject pcbViaDataObject)
            {
                PrimitiveData = new PadViaVisualizerData { SourcePrimitive = pcbViaDataObject.GetSourceVia() };
            }
            else
            {
                throw new ArgumentException("Object must be of type PcbPadDataObject or PcbViaDataObject");
            }
        }

        public bool IsShowPreview
        {
            get => isShowPreview;
            set
            {
                // Analytics is reported before the value is stored, on every set, including one
                // that repeats the current value.
                analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope, value ? "Preview.Show" : "Preview.Hide");
                Set(ref isShowPreview, value);
                // The value is written as lowercase "true" or "false", which bool.TryParse in
                // SetupIsShowPreview reads back.
                settingsService.WriteSection(
                    FirstObjectUnchecked.GetType().Name,
                    ShowPadStylePreviewKey, isShowPreview.ToString().ToLowerInvariant());
            }
        }

        public PadViaVisualizerData PrimitiveData
        {
            get => primitiveData;
            private set => Set(ref primitiveData, value);
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public override void Update()
        {
            // While the shared update strategy reports an update in progress, the rebuild is
            // skipped; DirectionalUpdate has no such guard.
            if (updateStrategy.UpdateInProgress)
            {
                return;
            }
            UpdateVisualizerData();
        }

        public override void DirectionalUpdate()
        {
            UpdateVisualizerData();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            return Array.Empty<string>();
        }

        private void SetupIsShowPreview(IReadOnlyList<PcbStackObjectDataObject> dataObjects)
        {
            // Don't show preview if multiple objects are selected
            if (dataObjects.Count > 1)
            {
                // The field is set directly, so construction neither reports analytics nor writes
                // settings, unlike the IsShowPreview setter.
                isShowPreview = false;
                OnPropertyChanged(nameof(IsShowPreview));
                return;
            }

            // A missing or unparsable stored value leaves isShowPreview at its default of false.
            if (bool.TryParse(settingsService.ReadSection(dataObjects.First().GetType().Name, ShowPadStylePreviewKey),
                    out var isShow))
            {
                isShowPreview = isShow;
                OnPropertyChanged(nameof(IsShowPreview));
            }
        }
    }
}
