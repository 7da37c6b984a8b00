/*
 * Backs a property panel that edits via fencing shielding settings on one or more selected data
 * objects at once. Getters read the first checked object's value. Setters push the new value to
 * every object through the shared update strategy, then raise change notifications, refresh the
 * preview where needed and notify dependent panels. The net list is rebuilt from the first
 * object's nets and sorted by name. The selected net is matched back by name after each rebuild.
 * Errors reach the view through the IDataErrorInfo indexer, which flags a missing net or a via
 * pitch smaller than a hole size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetEditor;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaFencingPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Dxp.Classes;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// Validation comes from the indexer, which routes to Validate. Error is always empty, so there
    /// is no object-level error.
    /// </summary>
    internal class ViaFencingShieldingParametersViewModel : PropertyViewModelBase<IPcbViaShieldingDataObject>, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Taken from the shared data at construction. Every setter writes through it so that all
        /// selected objects change together.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;

        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly LengthValueConverter lengthFormatter;
        /// <summary>
        /// Copied once in the constructor, so a later change to propertiesSharedData.IsPlacing is
        /// not seen by ReleaseDataObjects.
        /// </summary>
        private readonly bool isPlacing;

        /// <summary>
        /// Backing field for SelectedMode. It is set directly in the constructor so that choosing
        /// the initial mode does not write IsInner back to the objects.
        /// </summary>
        private ViaFencingShieldingModeItemViewModel selectedMode;
        private ViaFencingShieldingPreviewViewModel preview;

        /// <summary>
        /// Holds a wrapper taken from Nets, or stays at its previous value when no match is found.
        /// </summary>
        private NetItemViewModel selectedNet;
        private bool isSelectedObjectsEnabled;

        private bool isPreviewShown;

        public ObservableCollectionEx<NetItemViewModel> Nets { get; } = new ObservableCollectionEx<NetItemViewModel>();

        public ObservableCollectionEx<ViaFencingShieldingModeItemViewModel> Modes { get; } = new ObservableCollectionEx<ViaFencingShieldingModeItemViewModel>();

        public ViaFencingShieldingParametersViewModel(IReadOnlyList<IPcbViaShieldingDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            this.isPlacing = propertiesSharedData.IsPlacing;
            updateStrategy = propertiesSharedData.UpdateStrategy;

            // Modes must be filled before the lookup below, which searches this list for the first
            // object's current mode.
            Modes.Add(new ViaFencingShieldingModeItemViewModel(ViaFencingShieldingMode.Outer, Resources.ViaFencing_Shielding_Outer));
            Modes.Add(new ViaFencingShieldingModeItemViewModel(ViaFencingShieldingMode.Inner, Resources.ViaFencing_Shielding_Inner));

            this.AssignNetToObjectCommand = new SimpleCommand(AssignNetToObject);
            this.EditAreaCommand = new SimpleCommand(() => GetFromFirstObjectChecked(shiedling => shiedling.EditArea()));

            var mode = FirstObjectUnchecked.IsInner ? ViaFencingShieldingMode.Inner : ViaFencingShieldingMode.Outer;
            // selectedMode has to be set before UpdatePreview runs, because UpdatePreview reads
            // SelectedMode.ViaShieldingMode.
            selectedMode = Modes.FirstOrDefault(x => x.ViaShieldingMode == mode);

            // The selected-objects option can only be used when the first object reports at least
            // one object. For example, ObjectsCount 0 disables it.
            IsSelectedObjectsEnabled = FirstObjectUnchecked.ObjectsCount > 0;
            IsPreviewShown = true;
            // The order matters: SetupSelectedNet searches Nets, so Nets must be rebuilt first.
            SetupNets();
            SetupSelectedNet();
            UpdatePreview();
        }

        public ICommand AssignNetToObjectCommand { get; }
        public ICommand EditAreaCommand { get; }

        public bool IsSelectedObjects
        {
            get => GetFromFirstObjectChecked(shielding => shielding.SelectedObjects);
            set
            {
                // Passes the new flag to every object. Validate reads IsSelectedObjects, so this
                // can clear or raise the missing-net error on NetString.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.SelectedObjects = value, PropertyId, nameof(IsSelectedObjects), true);
                RaisePropertyChanged(nameof(IsSelectedObjects));
                InvokeNotifyDependentProperties();
            }
        }

        public bool IsSelectedObjectsEnabled
        {
            get => isSelectedObjectsEnabled;
            set => Set(ref isSelectedObjectsEnabled, value);
        }

        public bool IsNetDefined => GetIsPropertyValueDefined(p => (p as INetItemDataObject)?.Net);

        public NetItemViewModel SelectedNet
        {
            get => selectedNet;
            set
            {
                // A null value is ignored, so the current selection stays as it is. This also
                // makes the SelectedNet = null call in SetupSelectedNet leave the field unchanged.
                if (value == null) return;
                
                selectedNet = value;

                // Objects that do not implement INetItemDataObject are skipped. Only net-carrying
                // objects get the chosen net's model.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, primitive =>
                {
                    if (primitive is INetItemDataObject net)
                    {
                        net.Net = selectedNet.Model;
                    }
                }, PropertyId, "Net", false);

                OnPropertyChanged(nameof(SelectedNet));
                // IsNetDefined and NetString both depend on the net just written, so they are
                // raised along with SelectedNet.
                OnPropertyChanged(nameof(IsNetDefined));
                OnPropertyChanged(nameof(NetString));
                InvokeNotifyDependentProperties();
            }
        }

        public string NetString
        {
            // Returns null when no net is selected.
            get { return SelectedNet?.ToString(); }
            set
            {
                // Matching ignores case under the current culture, so "gnd" finds "GND". Text that
                // matches no net is ignored without an error, and the selection stays.
                NetItemViewModel foundNet = Nets?.FirstOrDefault(it => string.Equals(it.Name, value, StringComparison.CurrentCultureIgnoreCase));
                if (foundNet != null)
                {
                    SelectedNet = foundNet;
                }
            }
        }

        public ViaFencingShieldingModeItemViewModel SelectedMode
        {
            get => selectedMode;
            set
            {
                selectedMode = value;
                // Writes IsInner as true only for the Inner mode and false otherwise. The mode
                // also controls IsCopperAndCutoutVisible and the preview shape.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.IsInner = value.ViaShieldingMode == ViaFencingShieldingMode.Inner, PropertyId, "ShieldingMode", true);
                RaisePropertyChanged(nameof(SelectedMode));
                RaisePropertyChanged(nameof(IsCopperAndCutoutVisible));
                UpdatePreview();
                InvokeNotifyDependentProperties();
            }
        }

        public bool ConstraintAreaIsDefined => GetIsPropertyValueDefined(shielding => shielding.IsConstrainArea);

        public bool IsConstraintArea
        {
            get => GetFromFirstObjectChecked(shielding => shielding.IsConstrainArea);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.IsConstrainArea = value, PropertyId, nameof(IsConstraintArea), true);
                RaisePropertyChanged(nameof(IsConstraintArea));
                // The edit-area command's enabled state and the copper/cutout visibility both
                // depend on the constrain-area flag.
                RaisePropertyChanged(nameof(IsEditAreaEnabled));
                RaisePropertyChanged(nameof(ConstraintAreaIsDefined));
                RaisePropertyChanged(nameof(IsCopperAndCutoutVisible));
                InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// The result is true only if every checked object has a constrain area. One object without
        /// one disables area editing.
        /// </summary>
        public bool IsEditAreaEnabled => DataObjectsChecked.All(shielding => shielding.IsConstrainArea);

        public bool IsPreviewShown
        {
            get => isPreviewShown;
            set
            {
                isPreviewShown = value;
                RaisePropertyChanged(nameof(IsPreviewShown));
            }
        }

        public bool StaggerIsDefined => GetIsPropertyValueDefined(shielding => shielding.Stagger);
        /// <summary>
        /// Staggering needs at least two rows. For example, Rows 1 gives false and Rows 2 gives
        /// true.
        /// </summary>
        public bool IsStaggerEnabled => Rows > 1;

        public bool Stagger
        {
            get => GetFromFirstObjectChecked(shielding => shielding.Stagger);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.Stagger = value, PropertyId, nameof(Stagger), true);
                RaisePropertyChanged(nameof(Stagger));
                RaisePropertyChanged(nameof(StaggerIsDefined));
                // Stagger is one of the three values the preview shows, so the preview is rebuilt
                // here.
                UpdatePreview();
                InvokeNotifyDependentProperties();
            }
        }

        public bool RowSpacingIsDefined => GetIsPropertyValueDefined(shielding => shielding.RowSpacing);
        public string RowSpacing
        {
            get
            {
                var measurementSystem = GetFromFirstObjectChecked(shielding => shielding.MeasurementSystem);
                // The first object's stored integer length is formatted as text in that object's
                // measurement system.
                var result = lengthFormatter.Convert(GetFromFirstObjectChecked(shielding => shielding.RowSpacing), measurementSystem);
                return (string)result;
            }
            set
            {
                // The converter parses the text against every object's current value and returns a
                // queue of integers. When parsing fails, its message is thrown as a
                // ValidationException for the binding to show.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.RowSpacing), out var intValues, out string message))
                {
                    throw new ValidationException(message);
                }

                // One value is dequeued per object, so the queue is consumed in the order
                // ExecuteUpdate visits DataObjectsUnchecked.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.RowSpacing = intValues.Dequeue(), PropertyId, nameof(RowSpacing), true);
                RaisePropertyChanged(nameof(RowSpacing));
                RaisePropertyChanged(nameof(RowSpacingIsDefined));
                // Only a change notification for Preview is raised here. Row spacing is not part
                // of the preview object, so the preview is not rebuilt.
                RaisePropertyChanged(nameof(Preview));
                InvokeNotifyDependentProperties();
            }
        }

        public bool DistanceIsDefined => GetIsPropertyValueDefined(shielding => shielding.Distance);
        public string Distance
        {
            get
            {
                var measurementSystem = GetFromFirstObjectChecked(shielding => shielding.MeasurementSystem);
                var result = lengthFormatter.Convert(GetFromFirstObjectChecked(shielding => shielding.Distance), measurementSystem);
                return (string)result;
            }
            set
            {
                // Parsing works the same way as in RowSpacing: a failure throws the converter's
                // message, and a success gives one queued value per object.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.Distance), out var intValues, out string message))
                {
                    throw new ValidationException(message);
                }

                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.Distance = intValues.Dequeue(), PropertyId, nameof(RowSpacing), true);
                RaisePropertyChanged(nameof(Distance));
                RaisePropertyChanged(nameof(DistanceIsDefined));
                RaisePropertyChanged(nameof(Preview));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ViaPitchIsDefined => GetIsPropertyValueDefined(shielding => shielding.ViaPitch);
        public string ViaPitch
        {
            get
            {
                var measurementSystem = GetFromFirstObjectChecked(shielding => shielding.MeasurementSystem);
                var result = lengthFormatter.Convert(GetFromFirstObjectChecked(shielding => shielding.ViaPitch), measurementSystem);
                return (string)result;
            }
            set
            {
                // The text is parsed against the current pitch of all objects, and a failure
                // throws the converter's message.
                if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(s => s.ViaPitch), out var intValues, out string message))
                {
                    throw new ValidationException(message);
                }

                // Unlike RowSpacing and Distance, only the first queued value is taken, and the
                // same pitch is written to every object.
                int pitchValue = intValues.Dequeue();
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.ViaPitch = pitchValue, PropertyId, nameof(ViaPitch), true);
                RaisePropertyChanged(nameof(ViaPitch));
                RaisePropertyChanged(nameof(ViaPitchIsDefined));
                RaisePropertyChanged(nameof(Preview));
                InvokeNotifyDependentProperties();
            }
        }

        public bool EqualPitchIsDefined => GetIsPropertyValueDefined(shielding => shielding.EqualPitch);
        public bool EqualPitch
        {
            get => GetFromFirstObjectChecked(shielding => shielding.EqualPitch);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.EqualPitch = value, PropertyId, nameof(EqualPitch), true);
                RaisePropertyChanged(nameof(EqualPitch));
                RaisePropertyChanged(nameof(EqualPitchIsDefined));
                UpdatePreview();
                InvokeNotifyDependentProperties();
            }
        }
        /// <summary>
        /// The same rule as IsStaggerEnabled: the control is enabled from two rows upward.
        /// </summary>
        public bool IsEqualPitchEnabled => Rows >= 2;

        public bool RowsIsDefined => GetIsPropertyValueDefined(shielding => shielding.RowCount);

        public SmartNumericValue<int> Rows
        {
            // The first object's row count is returned as a SmartNumericValue. The setter writes
            // back only its Value.
            get => GetFromFirstObjectChecked(shielding => shielding.RowCount);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, shielding => shielding.RowCount = value.Value, PropertyId, "RowCount", true);
                RaisePropertyChanged(nameof(Rows));
                RaisePropertyChanged(nameof(RowsIsDefined));
                // Both the equal-pitch and stagger enabled states depend on the row count, so both
                // are raised.
                RaisePropertyChanged(nameof(IsEqualPitchEnabled));
                RaisePropertyChanged(nameof(IsStaggerEnabled));
                UpdatePreview();
                InvokeNotifyDependentProperties();
            }
        }

        public bool AddShieldingIsDefined => GetIsPropertyValueDefined(stitching => stitching.AddShielding);

        public bool AddShielding
        {
            get => GetFromFirstObjectChecked(stitching => stitching.AddShielding);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.AddShielding = value, PropertyId, nameof(AddShielding), true);
                RaisePropertyChanged(nameof(AddShielding));
                RaisePropertyChanged(nameof(AddShieldingIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool AddClearanceCutoutIsDefined => GetIsPropertyValueDefined(stitching => stitching.AddClearanceCutout);

        public bool AddClearanceCutout
        {
            get => GetFromFirstObjectChecked(stitching => stitching.AddClearanceCutout);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching => stitching.AddClearanceCutout = value, PropertyId, nameof(AddClearanceCutout), true);
                RaisePropertyChanged(nameof(AddClearanceCutout));
                RaisePropertyChanged(nameof(AddClearanceCutoutIsDefined));
                InvokeNotifyDependentProperties();
            }
        }
        /// <summary>
        /// Shielding copper and clearance cutout options are shown only in Outer mode and hidden in
        /// Inner mode.
        /// </summary>
        public bool IsCopperAndCutoutVisible => SelectedMode.ViaShieldingMode == ViaFencingShieldingMode.Outer;

        public ViaFencingShieldingPreviewViewModel Preview
        {
            get => preview;
            set => Set(ref preview, value);
        }

        /// <summary>
        /// IDataErrorInfo indexer that WPF queries per bound property. An empty string means the
        /// property is valid.
        /// </summary>
        public string this[string propertyName] => Validate(propertyName);

        public string Error => string.Empty;

        public override string PropAutomationId => "ViaFencingShieldingParameters";

        /// <summary>
        /// Identifies the net-related panel that InvokeNotifyDependentProperties is meant to
        /// refresh after each edit here.
        /// </summary>
        public override Guid[] DependentPropertiesIds => [typeof(ShieldingTemplateViaNetViewModel).GUID];

        public override void ReleaseDataObjects()
        {
            // Resolves the first object's underlying PCB object. The result is null if it is not a
            // smart union.
            var primitive = (FirstObjectUnchecked as BasePcbDataObject)?.GetTrueSourceObject() as RT_PCB.IPCB_SmartUnionObject;
            // While placing, a union that has not yet been added to the board is cancelled before
            // release, so no half-placed fencing stays behind.
            if (isPlacing && primitive != null && !primitive.GetState_InBoard())
            {
                PcbHelper.CancelViaFencing(primitive);
            }

            ReleaseDataObjectsBase();
        }

        public override void Update()
        {
            // Returns early while the update strategy reports that an update of this panel's
            // PropertyId is still in progress.
            if (updateStrategy.IsUpdatingProperty(PropertyId))
            {
                return;
            }

            SetupNets();
            SetupSelectedNet();
            UpdatePreview();

            // An empty property name tells WPF bindings that every property of this view model may
            // have changed.
            OnPropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Mode;
            yield return Resources.ViaFencing_Shielding_Outer;
            yield return Resources.ViaFencing_Shielding_Inner;
            yield return Resources.ViaFencing_ShowPreview;
            yield return Resources.ViaFencing_AddShieldingCopper;
            yield return Resources.ViaFencing_AddClearanceCutout;
            yield return Resources.ViaFencing_ShowPreviewOnPcb;
            yield return Resources.ViaFencing_SelectedObjects;
            yield return Resources.ViaFencing_Distance;
            yield return Resources.ViaFencing_EditArea;
            yield return Resources.ViaFencing_ConstraintArea;
            yield return Resources.ViaFencing_ViaPitch;
            yield return Resources.ViaFencing_Rows;
            yield return Resources.ViaFencing_RowSpacing;
            yield return Resources.ViaFencing_EqualPitch;
            yield return Resources.ViaFencing_StaggeredRows;
            yield return Resources.ViaFencing_NetToShield;
            yield return Resources.NetInfoEditor_Net;
            // The current net name is included so that searching the panel also matches the
            // selected net. It is null when no net is selected.
            yield return this.NetString;
        }

        private void AssignNetToObject()
        {
            // Asks the PCB side for a net name. An empty or null result means nothing was chosen.
            string netName = PcbHelper.SelectNetForObject();

            if (string.IsNullOrEmpty(netName)) return;
            // This stops when the net list is empty. A null Nets would give a null comparison,
            // which is false, so it would not stop here.
            if (Nets?.Count <= 0) return;

            // The match is exact and case-sensitive, unlike NetString. If no net matches, the
            // result is null and the SelectedNet setter ignores it.
            SelectedNet = Nets?.FirstOrDefault(n => n.Name == netName);
        }

        private void SetupNets()
        {
            List<NetItemViewModel> nets = new List<NetItemViewModel>();
            // Nets come only from the first object, and null entries are dropped before each net
            // is wrapped.
            nets.AddRange(FirstObjectUnchecked.EnumerateNets().Where(n => n != null).Select(n => new NetItemViewModel(n)));

            if (nets.Any())
            {
                // Sorts by net name with NetListComparator.
                nets.Sort(0, nets.Count, new NetListComparator());
            }

            Nets.ReplaceAllSuppressChangeEvents(nets);
        }

        private void SetupSelectedNet()
        {
            // When the net is not defined, this assigns null and returns. The setter ignores null,
            // so the previous field value is kept.
            if (!IsNetDefined)
            {
                SelectedNet = null;
                return;
            }

            // The result is null when the first object does not carry a net, and in that case the
            // earlier selection is kept.
            RT_PCB.IPCB_Net net = (FirstObjectUnchecked as INetItemDataObject)?.Net;

            if (net == null)
            {
                return;
            }

            // The net is found by name because Nets holds new wrappers built on each SetupNets
            // call. The field is set, not SelectedNet, whose setter would write the net to every
            // object.
            selectedNet = Nets?.FirstOrDefault(n => n.Name == net.GetState_Name()) ?? selectedNet;
        }

        private void UpdatePreview()
        {
            // A new preview object is built on each call, holding only the row count, stagger and
            // mode. Assigning it through Preview raises the change that the view binds to.
            Preview = new ViaFencingShieldingPreviewViewModel()
                      {
                          Rows = Rows,
                          Stagger = Stagger,
                          ShieldingMode = SelectedMode.ViaShieldingMode
                      };
        }

        private string Validate(string propertyName)
        {
            switch (propertyName)
            {
                // A net is required only when the fencing does not use selected objects. With
                // IsSelectedObjects true, a missing net is not an error.
                case nameof(NetString) when SelectedNet is null && !IsSelectedObjects:
                    return Resources.ViaFencing_AssignShieldingNet;
                // The first object's pitch is checked against the hole size of every object.
                case nameof(ViaPitch) when !ValidateViaPitch(this.FirstObjectUnchecked.ViaPitch):
                    return GetViaPitchInvalidMessage(this.FirstObjectUnchecked.ViaPitch, this.FirstObjectUnchecked.HoleSize, this.FirstObjectUnchecked.MeasurementSystem);
            }

            return string.Empty;
        }

        /// <summary>
        /// Compares one pitch value with each object's HoleSize and fails on the first larger hole.
        /// For example, pitch 300 with hole sizes 250 and 320 returns false at the second object.
        /// </summary>
        private bool ValidateViaPitch(int intValues)
        {
            foreach (IPcbViaShieldingDataObject stitchingDataObject in DataObjectsUnchecked)
            {
                int value = intValues;
                if (value < stitchingDataObject.HoleSize)
                {
                    return false;
                }
            }

            return true;
        }

        private string GetViaPitchInvalidMessage(int currentValue, int maxSize, MeasurementSystem measurementSystem)
        {
            // Both lengths are formatted in the given measurement system so that the message shows
            // the same units as the fields.
            string viaPitchValue = (string)lengthFormatter.Convert(currentValue, measurementSystem);
            string viaSizeValue = (string)lengthFormatter.Convert(maxSize, measurementSystem);

            // The pitch text is passed as the first format argument and the size text as the
            // second.
            return string.Format(Resources.ViaFencing_ViaPitchLessThanTemplateViaSize, viaPitchValue, viaSizeValue);
        }

        private class NetListComparator : IComparer<NetItemViewModel>
        {
            /// <summary>
            /// Compares names with the current culture.
            /// </summary>
            private readonly AlphaNumericComparator alphaNumericComparator = new(StringComparison.CurrentCulture);

            public int Compare(NetItemViewModel x, NetItemViewModel y)
            {
                // Null items are compared through a null name, and the alphanumeric comparator
                // decides how null names sort.
                return alphaNumericComparator.Compare(x?.Name, y?.Name);
            }
        }
    }
}
