/*
 * Shows and edits the solder mask expansion mode, rule or manual, for the selected primitives. The
 * constructor fills the two modes and reads the first object's mode as the selection. Setting a
 * mode writes it to every object, with vias also told of the change, and then replaces the content
 * view model. SetupContentViewModel chooses the stack variant when all objects are stack solder
 * mask objects and the primitive variant when none are. A mix of both gets no content view model.
 * The read-only state depends on the lock flag, library links and layers, and visibility depends
 * on the pad mode condition and custom mask edit state.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.MaskExpansion;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.SolderMask;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using PCB;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class SolderMaskViewModel : PropertyViewModelBase<IPrimitiveSolderMaskDataObject>
    {
        private readonly IUpdateStrategy _updateStrategy;
        private readonly LengthValueConverter _lengthFormatter;
        private readonly PcbPropertiesSharedData _propertiesSharedData;
        private MaskModeViewModel _selectedSolderMaskMode;

        public SolderMaskViewModel(IReadOnlyList<IPrimitiveSolderMaskDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            _lengthFormatter = lengthFormatter;
            _propertiesSharedData = propertiesSharedData;
            _updateStrategy = propertiesSharedData.UpdateStrategy;

            // Both modes are added with change events suppressed, before any selection is read.
            using (SolderMaskModes.DeclareSuppressChangeEventsBlock())
            {
                SolderMaskModes.Add(new MaskModeViewModel(Resources.ViaSolderMask_Rule, TMaskExpansionMode.MASKEXPANSIONMODE_SOLDERMASKRULE, this));
                SolderMaskModes.Add(new MaskModeViewModel(Resources.ViaSolderMask_Manual, TMaskExpansionMode.MASKEXPANSIONMODE_MANUAL, this));
            }

            // SetupSelectedMode needs SolderMaskModes filled. First throws if the first object's
            // mode is neither rule nor manual.
            SetupSelectedMode();
            SetupContentViewModel();
        }

        #region Properties
        public ISolderMaskContentViewModel ContentViewModel { get; private set; }
        public StackObjectSolderMaskViewModel StackObjectSolderMaskViewModel => ContentViewModel as StackObjectSolderMaskViewModel;
        public PrimitiveSolderMaskViewModel PrimitiveSolderMaskViewModel => ContentViewModel as PrimitiveSolderMaskViewModel;

        public ObservableCollectionEx<MaskModeViewModel> SolderMaskModes { get; } = new ObservableCollectionEx<MaskModeViewModel>();

        public MaskModeViewModel SelectedMaskMode
        {
            get
            {
                // When the mode is not defined, null is returned, even though the field still
                // holds the first object's mode.
                if (!GetIsPropertyValueDefined(p => p.SolderMaskExpansionMode))
                {
                    return null;
                }

                return _selectedSolderMaskMode;
            }

            set
            {
                // The field is set before the write, so the getter already returns the new mode
                // when the notification fires.
                _selectedSolderMaskMode = value;

                _updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                  primitive =>
                  {
                      primitive.SolderMaskExpansionMode = value.Mode;
                      // Vias also get OnSelectedSolderMaskChanged with the new mode.
                      if (primitive is PcbViaDataObject via)
                      {
                          via.OnSelectedSolderMaskChanged(value.Mode);
                      }
                  }, PropertyId, nameof(IPrimitiveSolderMaskDataObject.SolderMaskExpansionMode));

                OnPropertyChanged(nameof(SelectedMaskMode));
                // A new content view model is built after each mode change. The choice of variant
                // depends on the object types, not on the mode.
                SetupContentViewModel();
                InvokeNotifyDependentProperties();
            }
        }
        #endregion

        public override string PropAutomationId => "SolderMaskExpansion";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            ContentViewModel?.ReleaseDataObjects();
        }

        public override System.Guid[] DependentPropertiesIds
        {
            get
            {
                // No dependent properties are declared.
                return new System.Guid[0];
            }
        }

        public override void Update()
        {
            // Update refreshes the mode and raises a change for all properties, then forwards to
            // the current content view model without rebuilding it.
            SetupSelectedMode();
            RaisePropertyChanged(string.Empty);

            ContentViewModel?.Update();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.ViaSolderMask_Manual;
            yield return Resources.ViaSolderMask_Rule;

            if (ContentViewModel != null)
            {
                // The content view model's own search strings follow the two mode names.
                foreach (var s in ContentViewModel.GetSearchableStrings()) yield return s;
            }
        }

        protected override bool IsReadOnlyOverride()
        {
            // The property is read-only when the primitive lock is set or any checked stack object
            // is linked to a library. Otherwise it is read-only only if some checked object's
            // layer is neither a signal layer nor the multi-layer. For example, one object on a
            // non-signal, non-multi layer makes the whole property read-only.
            if (!_propertiesSharedData.IsLockPrimitive)
            {
                if (!DataObjectsChecked.Any(primitive => primitive is PcbStackObjectDataObject obj && obj.IsLinkedToLibrary))
                {
                    return DataObjectsChecked.Any(primitive =>
                    {
                        V7_Layer layer = new V7_Layer(primitive.Layer);

                        return !layer.IsSignalLayer() && !layer.IsMultiLayer();
                    });
                }
            }

            return true;
        }

        protected override bool IsVisibleOverride()
        {
            // The property is hidden when GetIsOnlyPadsWithSameModeCondition holds. Otherwise it
            // is visible unless the first checked object's custom mask is in edit mode.
            if (!Helper.GetIsOnlyPadsWithSameModeCondition(DataObjectsChecked))
            {
                return !GetFromFirstObjectChecked(f => PcbHelper.IsCustomMaskInEditMode(f.WrappedPcbObject, out _));
            }

            return false;
        }

        void SetupSelectedMode()
        {
            _selectedSolderMaskMode = SolderMaskModes.First(m => m.Mode == FirstObjectUnchecked.SolderMaskExpansionMode);
        }

        void SetupContentViewModel()
        {
            // All is true for an empty sequence, so an empty selection takes this first branch.
            if (DataObjectsUnchecked.All(primitive => primitive is IStackSolderMaskDataObject))
            {
                var stackObjectsModels = DataObjectsUnchecked.Cast<IStackSolderMaskDataObject>().ToArray();
                ContentViewModel = new StackObjectSolderMaskViewModel(stackObjectsModels, _lengthFormatter, _updateStrategy, this);
            }
            else if (DataObjectsUnchecked.All(primitive => !(primitive is IStackSolderMaskDataObject)))
            {
                ContentViewModel = new PrimitiveSolderMaskViewModel(DataObjectsUnchecked, _lengthFormatter, _updateStrategy, this);
            }
            else
            {
                ContentViewModel = null;
            }

            // The two typed properties are casts of ContentViewModel, so all three are raised
            // together.
            RaisePropertyChanged(nameof(ContentViewModel));
            RaisePropertyChanged(nameof(StackObjectSolderMaskViewModel));
            RaisePropertyChanged(nameof(PrimitiveSolderMaskViewModel));
        }
    }
}
