/*
 * Presents a pad/via stack mode selector and a mode-specific content view model for a selection of
 * stack data objects. The constructor builds three fixed modes and reads the current mode from the
 * first selected object. It then picks the content view model: PadStackViewModel for all-pad
 * selections with a defined mode, PadMixedModeStackViewModel for pads without one,
 * ViaStackViewModel for all vias, and none otherwise. Setting SelectedMode writes the mode through
 * the shared update strategy, rebuilds the content and notifies dependent properties. Update
 * re-reads the mode and passes the refresh on to the content view model.
 */
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.PadStack;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack.ViaStack;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class PadViaStackViewModel : PropertyViewModelBase<IBaseStackDataObject>
    {
        public override string PropAutomationId => "PadViaStack";

        /// <summary>
        /// The visualizer's type GUID, returned by DependentPropertiesIds, marks
        /// PadViaVisualizerViewModel as depending on this property.
        /// </summary>
        private static readonly Guid[] PadViaStackDependentPropertyIds =
        {
            typeof(PadViaVisualizerViewModel).GUID
        };

        private readonly LengthValueConverter lengthFormatter;
        private readonly ShapeService shapeService;
        private readonly DoublePercentageConvertor doublePercentageConvertor;
        private readonly BytePercentageConvertor bytePercentageConvertor;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;
        public ObservableCollectionEx<ModeViewModel> Modes { get; } = new();

        private ModeViewModel selectedMode;

        private IPadViaStackContentViewModel contentViewModel;

        public PadViaStackViewModel(IReadOnlyList<IBaseStackDataObject> dataObjects, LengthValueConverter lengthFormatter,
            ShapeService shapeService, DoublePercentageConvertor doublePercentageConvertor,
            BytePercentageConvertor bytePercentageConvertor, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.shapeService = shapeService;
            this.doublePercentageConvertor = doublePercentageConvertor;
            this.bytePercentageConvertor = bytePercentageConvertor;
            this.propertiesSharedData = propertiesSharedData;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            // The three modes are added while change events are suppressed, so the collection does
            // not raise an event per add.
            using (Modes.DeclareSuppressChangeEventsBlock())
            {
                Modes.Add(new ModeViewModel(RT_PCB.TPadMode.ePadmodeSimple, Properties.Resources.Simple, this));
                Modes.Add(new ModeViewModel(RT_PCB.TPadMode.ePadmodeLocalStack, Properties.Resources.TopMiddleBottom, this));
                Modes.Add(new ModeViewModel(RT_PCB.TPadMode.ePadmodeExternalStack, Properties.Resources.FullStack, this));
            }

            // Order matters: SetupContentViewModel reads SelectedMode, so selectedMode must be
            // filled first or a pad selection would always get the mixed-mode view model.
            SetupSelectedMode();
            SetupContentViewModel();
        }

        public ModeViewModel SelectedMode
        {
            // Yields null when Mode is not defined across the selection, even though the field
            // holds the first object's mode; this null sends pad selections to the mixed-mode view
            // model.
            get => GetIsPropertyValueDefined(o => o.Mode) ? selectedMode : null;
            set
            {
                selectedMode = value;
                // The value must be non-null because value.Model is read. The mode is written to
                // every unchecked data object through the update strategy before the content is
                // rebuilt.
                updateStrategy.ExecuteUpdateWithSuspendModify(DataObjectsUnchecked, p => p.Mode = value.Model,
                    PropertyId, nameof(IBaseStackDataObject.Mode), true);
                OnPropertyChanged(nameof(SelectedMode));
                // Once the objects share the written mode, SelectedMode is non-null, so a mixed
                // pad selection is rebuilt as a PadStackViewModel.
                SetupContentViewModel();
                OnPropertyChanged(nameof(PadStackViewModel));
                OnPropertyChanged(nameof(PadMixedModeStackViewModel));
                OnPropertyChanged(nameof(ViaStackViewModel));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Every checked object must be multi-layer; with no checked objects All returns true.
        /// </summary>
        public bool ModeSwitchIsEnabled => DataObjectsChecked.All(o => o.IsMultiLayer);

        public override Guid[] DependentPropertiesIds => PadViaStackDependentPropertyIds;

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
            ContentViewModel?.ReleaseDataObjects();
        }

        public override void Update()
        {
            SetupSelectedMode();
            // An empty property name tells bindings that every property may have changed. The
            // content view model is only updated here, not rebuilt.
            OnPropertyChanged(string.Empty);
            ContentViewModel?.Update();
        }

        public IPadViaStackContentViewModel ContentViewModel
        {
            get => contentViewModel;
            private set
            {
                Set(ref contentViewModel, value);
                OnPropertyChanged(nameof(PadStackViewModel));
                OnPropertyChanged(nameof(PadMixedModeStackViewModel));
                OnPropertyChanged(nameof(ViaStackViewModel));
            }
        }

        /// <summary>
        /// Only the accessor matching the content's runtime type is non-null, and all three are
        /// null when there is no content.
        /// </summary>
        public PadStackViewModel PadStackViewModel => ContentViewModel as PadStackViewModel;

        public PadMixedModeStackViewModel PadMixedModeStackViewModel => ContentViewModel as PadMixedModeStackViewModel;

        public ViaStackViewModel ViaStackViewModel => ContentViewModel as ViaStackViewModel;

        protected override IEnumerable<string> GetSearchableStrings()
        {
            // ContentViewModel adds its strings only when set; a selection that is neither all
            // pads nor all vias leaves it null.
            return Modes.Select(m => m.Name).Concat(ContentViewModel?.GetSearchableStrings() ?? Enumerable.Empty<string>());
        }

        protected override bool IsReadOnlyOverride()
        {
            // Editing is blocked by the shared primitive lock or by any library-linked object in
            // the selection.
            return propertiesSharedData.IsLockPrimitive ||
                   DataObjectsChecked.Any(stackObj => stackObj.IsLinkedToLibrary);
        }

        private void SetupContentViewModel()
        {
            // Example: two pads in Simple and FullStack modes give a null SelectedMode and so a
            // PadMixedModeStackViewModel. A pad selected together with a via matches neither
            // branch, so the content is null.
            if (DataObjectsUnchecked.All(o => o is PcbPadDataObject))
            {
                var padDataObjects = DataObjectsUnchecked.Cast<PcbPadDataObject>().ToArray();

                if (SelectedMode != null)
                {
                    ContentViewModel = new PadStackViewModel(padDataObjects, this, lengthFormatter, shapeService,
                        doublePercentageConvertor, bytePercentageConvertor, propertiesSharedData);
                }
                else
                {
                    ContentViewModel =
                        new PadMixedModeStackViewModel(padDataObjects, this, lengthFormatter, shapeService, updateStrategy);
                }
            }
            else if (DataObjectsUnchecked.All(o => o is IViaStackDataObject))
            {
                var viaDataObjects = DataObjectsUnchecked.Cast<IViaStackDataObject>().ToArray();
                ContentViewModel = new ViaStackViewModel(viaDataObjects, this, lengthFormatter, propertiesSharedData);
            }
            else ContentViewModel = null;
        }

        private void SetupSelectedMode()
        {
            // Only the first object's mode is matched, by Model equality; if no mode matches,
            // selectedMode stays null.
            selectedMode = Modes.FirstOrDefault(m => m.Model.Equals(FirstObjectUnchecked.Mode));
        }
    }
}
