/*
 * A property-panel view model for PCB vias that lets the user pick a via structure type from a
 * fixed list and shows editors for the structure features tenting, covering, plugging, filling and
 * capping. Construction fills the type list, selects the item matching the first via, and builds
 * the feature view models; Update repeats the last two steps unless this property is the one
 * currently being updated. Choosing a type writes it to every via through the shared update
 * strategy, applies tenting side defaults, rebuilds the feature view models and notifies dependent
 * properties. Feature view models report back through two events: a property change refreshes
 * every feature, and a selection change clears the cell selection in all the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaTypesAndFeatures;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    internal class ViaTypesAndFeaturesViewModel : PropertyViewModelBase<PcbViaDataObject>
    {
        /// <summary>
        /// Returned by DependentPropertiesIds; it holds only the GUID of the SolderMaskViewModel
        /// type, which matches OnSelectedViaTypeChanged changing SolderMaskExpansionMode on the
        /// vias.
        /// </summary>
        private static readonly Guid[] DependentPropertyIds =
        {
            typeof(SolderMaskViewModel).GUID
        };

        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// SetUpSelectedViaType writes this field directly, bypassing the setter, so that loading
        /// the current state does not run OnSetSelectedViaType and write the type back to the vias.
        /// </summary>
        private ViaTypeItemViewModel selectedViaType;

        /// <summary>
        /// Each feature field stays null when the first via has no feature of that type, because
        /// SetUpFeatureItem returns null in that case.
        /// </summary>
        private ViaStructureFeatureViewModel featureTenting;
        private ViaStructureFeatureViewModel featureCovering;
        private ViaStructureFeatureViewModel featurePlugging;
        private ViaStructureFeatureViewModel featureFilling;
        private ViaStructureFeatureViewModel featureCapping;

        public ViaTypesAndFeaturesViewModel(IReadOnlyList<PcbViaDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            this.propertiesSharedData = propertiesSharedData;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // The list must be filled before SetUpSelectedViaType, which searches it; on an empty
            // list the selection would end up null.
            this.ViaTypeItems.ReplaceAllSuppressChangeEvents(this.CreateViaTypesModels());
            this.SetUpSelectedViaType();
            this.SetUpFeatures();
        }

        public override string PropAutomationId => "ViaTypesAndFeatures";

        public ObservableCollectionEx<ViaTypeItemViewModel> ViaTypeItems { get; } = new ObservableCollectionEx<ViaTypeItemViewModel>();

        public ViaTypeItemViewModel SelectedViaType
        {
            get => this.selectedViaType;
            // SetAndRun hands the new item to OnSetSelectedViaType, which ignores null.
            set => this.SetAndRun(ref this.selectedViaType, value, this.OnSetSelectedViaType, nameof(this.SelectedViaType));
        }

        public override void ReleaseDataObjects()
        {
            this.ReleaseDataObjectsBase();
            // Only non-null features are enumerated, so feature types the vias lack are skipped.
            foreach (var featureViewModel in this.EnumerateFeaturesViewModels())
            {
                featureViewModel.ReleaseModel();
            }
        }

        public override Guid[] DependentPropertiesIds => DependentPropertyIds;

        public override void Update()
        {
            // Skipped while this property's own edit is in progress through the update strategy;
            // OnSetSelectedViaType rebuilds the features itself once its update has run.
            if (this.updateStrategy.IsUpdatingProperty(this.PropertyId))
            {
                return;
            }

            this.SetUpSelectedViaType();
            this.SetUpFeatures();
            // An empty property name is the INotifyPropertyChanged convention for "all properties
            // changed", so every binding re-reads.
            this.OnPropertyChanged(string.Empty);
        }

        public bool SelectedViaTypeIsDefined => this.GetIsPropertyValueDefined(o => o.ViaStructureType);

        /// <summary>
        /// With a null DataObjectsChecked the comparison with true yields false; with an empty
        /// collection All returns true.
        /// </summary>
        public bool CanEditViaType => this.DataObjectsChecked?.All(x => x.IsThroughHole) == true;

        /// <summary>
        /// Both the first via's type and SelectedViaTypeIsDefined must pass, so features stay
        /// locked while the type is None or undefined.
        /// </summary>
        public bool CanEditFeatures => this.GetFromFirstObjectChecked(f => f.ViaStructureType) != TViaStructureType.eViaStructure_None &&
                                       this.SelectedViaTypeIsDefined;

        /// <summary>
        /// Reflects the first checked via only, not the whole selection.
        /// </summary>
        public TViaStructureType ViaStructureType => this.GetFromFirstObjectChecked(f => f.ViaStructureType);

        public ViaStructureFeatureViewModel FeatureTenting
        {
            get => this.featureTenting;
            set => this.Set(ref this.featureTenting, value, nameof(this.FeatureTenting));
        }

        public ViaStructureFeatureViewModel FeatureCovering
        {
            get => this.featureCovering;
            set => this.Set(ref this.featureCovering, value, nameof(this.FeatureCovering));
        }

        public ViaStructureFeatureViewModel FeaturePlugging
        {
            get => this.featurePlugging;
            set => this.Set(ref this.featurePlugging, value, nameof(this.FeaturePlugging));
        }

        public ViaStructureFeatureViewModel FeatureFilling
        {
            get => this.featureFilling;
            set => this.Set(ref this.featureFilling, value, nameof(this.FeatureFilling));
        }

        public ViaStructureFeatureViewModel FeatureCapping
        {
            get => this.featureCapping;
            set => this.Set(ref this.featureCapping, value, nameof(this.FeatureCapping));
        }

        protected override bool IsReadOnlyOverride()
        {
            // Read-only when the primitive is locked or when any one checked via is linked to a
            // library.
            return this.propertiesSharedData.IsLockPrimitive || this.DataObjectsChecked.Any(via => via.IsLinkedToLibrary);
        }

        /// <summary>
        /// Runs per via after its type is written, and only the tenting types change anything;
        /// every other type leaves the via as it is.
        /// </summary>
        private static void OnSelectedViaTypeChanged(PcbViaDataObject via)
        {
            // When the "Tenting" checkbox is selected, the system should automatically position the "Top" or "Bottom"
            // checkbox based on the "Side" value. If the "Side" value is "Top", then the "Tenting Top" checkbox
            // should be selected and the "Tenting Bottom" checkbox deselected. Otherwise the "Tenting Bottom"
            // checkbox should be selected and the "Tenting Top" checkbox should be deselected.
            switch (via.ViaStructureType)
            {
                case TViaStructureType.eViaStructure_1A_Tenting:
                case TViaStructureType.eViaStructure_2A_TentingAndCovering:
                    via.SolderMaskExpansionMode = TMaskExpansionMode.eMaskExpansionMode_Manual;
                    // The `is { }` pattern binds the tenting feature only when it is non-null, and
                    // the side change applies only if that feature is editable.
                    if (via.GetPcbViaStructureFeatureByType(TViaStructureFeatureType.eViaStructureFeatureType_Tenting) is { } viaStructureFeature && via.CanEditFeature(TViaStructureFeatureType.eViaStructureFeatureType_Tenting))
                    {
                        // Side Top selects top only; any other side value, Both included, selects
                        // bottom only.
                        if (viaStructureFeature.GetState_Side() == TViaStructureFeatureSide.eViaStructureFeatureSide_Top)
                        {
                            via.IsTentingTop = true;
                            via.IsTentingBottom = false;
                        }
                        else
                        {
                            via.IsTentingTop = false;
                            via.IsTentingBottom = true;
                        }
                    }

                    break;
                case TViaStructureType.eViaStructure_1B_Tenting:
                case TViaStructureType.eViaStructure_2B_TentingAndCovering:
                    // The B variants tent both sides and, when the side is editable, also set the
                    // feature side to Both so it matches the two flags.
                    via.SolderMaskExpansionMode = TMaskExpansionMode.eMaskExpansionMode_Manual;
                    if (via.GetPcbViaStructureFeatureByType(TViaStructureFeatureType.eViaStructureFeatureType_Tenting) is not null &&
                        via.CanEditFeature(TViaStructureFeatureType.eViaStructureFeatureType_Tenting))
                    {
                        via.IsTentingTop = true;
                        via.IsTentingBottom = true;
                        if (via.CanEditSide(TViaStructureFeatureType.eViaStructureFeatureType_Tenting))
                        {
                            via.ChangeFeatureSide(TViaStructureFeatureSide.eViaStructureFeatureSide_Both);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// The yield order is the order in which the items are listed; each item gets this view
        /// model as its owner, and the sequence is consumed once by ReplaceAllSuppressChangeEvents.
        /// </summary>
        private IEnumerable<ViaTypeItemViewModel> CreateViaTypesModels()
        {
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_None, Resources.ViaStructureType_None, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_1A_Tenting, Resources.ViaStructureType_1A_Tenting, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_1B_Tenting, Resources.ViaStructureType_1B_Tenting, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_2A_TentingAndCovering, Resources.ViaStructureType_2A_TentingAndCovering, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_2B_TentingAndCovering, Resources.ViaStructureType_2B_TentingAndCovering, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_3A_Plugging, Resources.ViaStructureType_3A_Plugging, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_3B_Plugging, Resources.ViaStructureType_3B_Plugging, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_4A_PluggingAndCovering, Resources.ViaStructureType_4A_PluggingAndCovering, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_4B_PluggingAndCovering, Resources.ViaStructureType_4B_PluggingAndCovering, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_5_Filling, Resources.ViaStructureType_5_Filling, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_6A_FillingAndCovering, Resources.ViaStructureType_6A_FillingAndCovering, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_6B_FillingAndCovering, Resources.ViaStructureType_6B_FillingAndCovering, this);
            yield return new ViaTypeItemViewModel(TViaStructureType.eViaStructure_7_FillingAndCapping, Resources.ViaStructureType_7_FillingAndCapping, this);
        }

        private void OnSetSelectedViaType(ViaTypeItemViewModel item)
        {
            if (item is null)
            {
                return;
            }

            // Writes the chosen type and its side defaults to every unchecked data object in one
            // update-strategy call tagged with this property's id.
            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, via =>
                {
                    via.ViaStructureType = item.ViaStructureType;
                    OnSelectedViaTypeChanged(via);
                },
                this.PropertyId, nameof(PcbViaDataObject.ViaStructureType), true);

            // The new type may carry a different set of features, so the feature view models are
            // rebuilt before the editability flags are raised.
            this.SetUpFeatures();
            this.OnPropertyChanged(nameof(this.CanEditFeatures));
            this.OnPropertyChanged(nameof(this.SelectedViaTypeIsDefined));

            // Lets dependent properties such as the solder mask refresh after expansion mode and
            // tenting flags changed.
            this.InvokeNotifyDependentProperties();
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.ViaStructureType_Header;
            // Yields null when the vias' type matches no list item.
            yield return this.SelectedViaType?.Name;

            // Feature headers and feature strings are searchable only while the feature editors
            // are enabled.
            if (this.CanEditFeatures is true)
            {
                yield return Resources.ViaFeature_ViaFeature;
                yield return Resources.ViaFeature_Side;
                yield return Resources.ViaFeature_Material;

                foreach (var featureViewModel in this.EnumerateFeaturesViewModels())
                {
                    foreach (var featureString in featureViewModel.GetSearchableString())
                    {
                        yield return featureString;
                    }
                }
            }
        }

        private void SetUpSelectedViaType()
        {
            // Reads the type from the first via; when no list item matches, selectedViaType
            // becomes null.
            var selectedItem = this.FirstObjectUnchecked.ViaStructureType;
            this.selectedViaType = this.ViaTypeItems.FirstOrDefault(v => v.ViaStructureType == selectedItem);
            this.RaisePropertyChanged(nameof(this.SelectedViaType));
        }

        /// <summary>
        /// The fixed order tenting, covering, plugging, filling, capping matters: GetSelection
        /// returns the first selected feature in this order.
        /// </summary>
        private IEnumerable<ViaStructureFeatureViewModel> EnumerateFeaturesViewModels()
        {
            if (this.FeatureTenting is not null)
            {
                yield return this.FeatureTenting;
            }

            if (this.FeatureCovering is not null)
            {
                yield return this.FeatureCovering;
            }

            if (this.FeaturePlugging is not null)
            {
                yield return this.FeaturePlugging;
            }

            if (this.FeatureFilling is not null)
            {
                yield return this.FeatureFilling;
            }

            if (this.FeatureCapping is not null)
            {
                yield return this.FeatureCapping;
            }
        }

        private ViaStructureFeatureViewModel SetUpFeatureItem(TViaStructureFeatureType type)
        {
            // The feature set is judged by the first via alone, though the new view model works
            // over every via.
            if (this.FirstObjectUnchecked?.GetPcbViaStructureFeatureByType(type) is null)
            {
                return null;
            }

            var featureViewModel = new ViaStructureFeatureViewModel(this.DataObjectsUnchecked, type, this, this.updateStrategy);
            // Subscribed before returning so that edits in any feature reach
            // OnFeaturePropertyChanged and OnInvokeNotifySelectionChanged.
            featureViewModel.InvokeNotifyDependentProperties += this.OnFeaturePropertyChanged;
            featureViewModel.InvokeNotifySelectionChanged += this.OnInvokeNotifySelectionChanged;
            return featureViewModel;
        }

        /// <summary>
        /// Keeps cell selection exclusive across features: whichever feature raised the event keeps
        /// its selection and every other one is set to None.
        /// </summary>
        private void OnInvokeNotifySelectionChanged(object sender)
        {
            // Only one selection can be active
            if (sender is not ViaStructureFeatureViewModel feature)
            {
                return;
            }

            foreach (var otherFeature in this.EnumerateFeaturesViewModels())
            {
                // don't change selection on sender
                if (otherFeature != feature)
                {
                    otherFeature.FeatureCellSelection = FeatureCellSelection.None;
                }
            }
        }

        /// <summary>
        /// A change in one feature can affect the others on the same vias, so every feature view
        /// model re-reads its state before dependents are told.
        /// </summary>
        private void OnFeaturePropertyChanged()
        {
            foreach (var featureViewModel in this.EnumerateFeaturesViewModels())
            {
                featureViewModel.Update();
            }

            this.InvokeNotifyDependentProperties();
        }

        /// <summary>
        /// The order is needed: the selection is read from the old view models before they are
        /// replaced, then applied to the new ones. For example, a selected plugging cell survives a
        /// type change only if the new type still has a plugging feature; otherwise every feature
        /// ends with None.
        /// </summary>
        private void SetUpFeatures()
        {
            // Get current selection state
            var selectionTuple = this.GetSelection();

            // Set up features
            this.FeatureTenting = this.SetUpFeatureItem(TViaStructureFeatureType.eViaStructureFeatureType_Tenting);
            this.FeatureCovering = this.SetUpFeatureItem(TViaStructureFeatureType.eViaStructureFeatureType_Covering);
            this.FeaturePlugging = this.SetUpFeatureItem(TViaStructureFeatureType.eViaStructureFeatureType_Plugging);
            this.FeatureFilling = this.SetUpFeatureItem(TViaStructureFeatureType.eViaStructureFeatureType_Filling);
            this.FeatureCapping = this.SetUpFeatureItem(TViaStructureFeatureType.eViaStructureFeatureType_Capping);

            // Restore current selection state
            this.ResetSelection(selectionTuple);
        }

        /// <summary>
        /// Matches by feature type, so a selection on a feature that no longer exists is dropped
        /// and all remaining features get None.
        /// </summary>
        private void ResetSelection((TViaStructureFeatureType, FeatureCellSelection) selectionTuple)
        {
            foreach (var featureViewModel in this.EnumerateFeaturesViewModels())
            {
                if (featureViewModel.FeatureType == selectionTuple.Item1)
                {
                    featureViewModel.FeatureCellSelection = selectionTuple.Item2;
                }
                else
                {
                    featureViewModel.FeatureCellSelection = FeatureCellSelection.None;
                }
            }
        }

        private (TViaStructureFeatureType, FeatureCellSelection) GetSelection()
        {
            foreach (var featureViewModel in this.EnumerateFeaturesViewModels())
            {
                if (featureViewModel is not null)
                {
                    if (featureViewModel.FeatureCellSelection != FeatureCellSelection.None)
                    {
                        return (featureViewModel.FeatureType, featureViewModel.FeatureCellSelection);
                    }
                }
            }

            // When nothing is selected the result is (Tenting, None), so ResetSelection sets
            // tenting to None as well and every feature ends unselected.
            return (TViaStructureFeatureType.eViaStructureFeatureType_Tenting, FeatureCellSelection.None);
        }
    }
}
