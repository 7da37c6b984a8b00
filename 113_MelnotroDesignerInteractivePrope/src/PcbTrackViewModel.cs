/*
 * View model that shows the selected PCB tracks as one set of editable properties, including
 * keepout and wirebond variants. Each public property reads through GetDataObjectPropertyValue and
 * writes through SetDataObjectPropertyValue on the selected data objects, then raises its own
 * change notification. Writes to X and Y are intercepted so the whole selection moves by one
 * offset rather than each track being set to the same coordinate. Net-information values are
 * aggregated over non-keepout tracks only when the selection shares one net. Properties that do
 * not apply are hidden depending on wirebond state and custom mask editing. A notification is
 * shown while any selected object is in pad edit mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Track view model; it declares itself as holding both a solder mask and a net through the two
    /// interfaces, and its data objects are expected to be PcbTrackDataObject instances.
    /// </summary>
    [WarmUp]
    public class PcbTrackViewModel : PcbKeepoutPrimitiveViewModel, IPcbPrimitiveWithSolderMask, IPcbNetHolder
    {
        public PcbTrackViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
        }

        /// <summary>
        /// Returns a new list on every call naming the eight behavior types attached to this view
        /// model, so callers can change the list they get without affecting later calls.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof (LocationBehavior),
                typeof (PcbNetActionBehavior),
                typeof (PcbPrimitivePasteMaskExpansionBehavior),
                typeof (PcbPrimitiveSolderMaskExpansionBehavior),
                typeof (PcbKeepoutPrimitiveBehavior),
                typeof (PcbLibraryPrimitiveBehavior),
                typeof (PcbNetPrimitiveBehavior),
                typeof (PcbTrackBehavior)
            };
        }

        [ViewGeneratorIgnore]
        public override String DataObjectTypeDisplayName
        {
            // Checks run in priority order. A multi-selection whose Keepout value differs between
            // objects (Keepout not defined) shows "Multiple objects" before anything else. Next, a
            // wirebond is labelled "Bond Wire" even if it is also a keepout. Otherwise Keepout
            // picks between "Track" and "Keepout - Track".
            get
            {
                if (MultiSelectionMode == true && GetPropertyValueDefined(GetPropertyByName("Keepout")) == false)
                    return "Multiple objects";
                if (Wirebond == true)
                    return "Bond Wire";
                if (Keepout == false)
                    return "Track";
                return "Keepout - Track";
            }
        }

        public override String HelpTopic
        {
            // For ordinary tracks the word "Keepout" is removed from the base help topic, so one
            // topic name serves both variants. The null-conditional call passes a null base topic
            // through unchanged.
            get
            {
                if (Keepout == false)
                    return base.HelpTopic?.Replace("Keepout", String.Empty);
                return base.HelpTopic;
            }
        }

        /// <summary>
        /// Adds two rows to the net information source, maximum current and resistance. Each row is
        /// given its formatter, the net-wide value and the value for the current selection, in that
        /// order.
        /// </summary>
        protected override void RegisterNetInformationProperties(NetInformationSourceViewModel source)
        {
            source.RegisterNetInformationProperty(Resources.NetInfoEditor_MaxCurrent, NetInformationSourceViewModel.CurrentFormatter,
                Current, SelectedCurrent);
            source.RegisterNetInformationProperty(Resources.NetInfoEditor_Resistance, NetInformationSourceViewModel.ResistanceFormatter,
                Resistance, SelectedResistance);
        }

        /// <summary>
        /// When every selected object is on the same net, the 3D lengths of the non-keepout tracks
        /// are summed and cast to long. Example: tracks of 1000, 2500 and a keepout of 400 give
        /// 3500. Mixed nets fall back to the base value, and so does any OverflowException thrown
        /// while summing.
        /// </summary>
        protected override SmartNumericValue<long> GetSelectedLength()
        {
            try
            {
                return AllSelectedObjectHaveSameNet()
                    ? (long) DataObjects.Where(x => x.Keepout == false).Sum(x => x.Length3D)
                    : base.GetSelectedLength();
            }
            catch (OverflowException)
            {
                return base.GetSelectedLength();
            }
        }

        /// <summary>
        /// Same pattern as the length: the propagation delays of non-keepout tracks on a shared net
        /// are added together. Mixed nets, or an OverflowException, return the base delay instead.
        /// </summary>
        protected override double GetSelectedDelay()
        {
            try
            {
                return AllSelectedObjectHaveSameNet()
                    ? DataObjects.Where(x => x.Keepout == false).Sum(x => x.PropagationDelay)
                    : base.GetSelectedDelay();
            }
            catch (OverflowException)
            {
                return base.GetSelectedDelay();
            }
        }

        protected override double GetSelectedCurrent()
        {
            try
            {
                // This branch is reached only when every selected object shares a net; a selection
                // spanning several nets uses the base computation.
                if (AllSelectedObjectHaveSameNet())
                {
                    // Tracks on one net report the smallest SelectedCurrent in the selection,
                    // because the net can carry no more than its weakest segment. Keepouts are
                    // filtered out here, as in the length, delay and resistance sums.
                    // double.MaxValue is the start value for the minimum, so it survives only when
                    // there are no non-keepout tracks.
                    var sum = double.MaxValue;

                    foreach (var track in DataObjects.Where(x => x.Keepout == false))
                        sum = Math.Min(sum, track.SelectedCurrent);

                    // With no usable track the sentinel is replaced so the caller sees 0 instead
                    // of the largest double.
                    if (sum == double.MaxValue)
                        sum = 0.0d;

                    return sum;
                }
                return base.GetSelectedCurrent();
            }
            catch (OverflowException)
            {
                return base.GetSelectedCurrent();
            }
        }

        /// <summary>
        /// Resistances of the non-keepout tracks on a shared net are added together. Example:
        /// segments of 0.02 and 0.03 give 0.05. Otherwise, or on OverflowException, the base value
        /// is used.
        /// </summary>
        protected override double GetSelectedResistance()
        {
            try
            {
                return AllSelectedObjectHaveSameNet()
                    ? DataObjects.Where(x => x.Keepout == false).Sum(x => x.SelectedResistance)
                    : base.GetSelectedResistance();
            }
            catch (OverflowException)
            {
                return base.GetSelectedResistance();
            }
        }

        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            // Only X and Y get special handling; every other property name goes straight to the
            // base implementation.
            if (propName != "X" && propName != "Y")
            {
                base.SetDataObjectPropertyValue(propName, value);
                return;
            }

            // A non-editable view model ignores the write entirely, so neither the value-defined
            // flag nor dependent properties are touched.
            if (this.IsEditable == false)
                return;

            // The update scope is closed in the finally block, so it ends even if ComputeValue or
            // MoveBy throws. In that case the value-defined and dependent-property steps after the
            // block are skipped.
            this.BeginUpdate();
            try
            {
                // The new coordinate is turned into an offset from the view model's current X or
                // Y, and every selected track is moved by that offset. This keeps the tracks'
                // positions relative to each other. Example: current X 1000, entered 1500, so
                // offsetX is 500 and each track moves by (500, 0).
                object computedValue = value;
                if (DataObjectsInternal != null)
                {
                    var offsetX = 0;
                    var offsetY = 0;
                    // The first data object serves as the reference for resolving the property and
                    // converting the entered value.
                    var dataObj = DataObjects.First();
                    PropertyInfo pInfo = GetPropertyByName(dataObj, propName);

                    computedValue = ComputeValue(propName, value, pInfo, dataObj);

                    // Only one axis changes per call, so the other offset stays zero.
                    if (propName == "X")
                    {
                        offsetX = (int)computedValue - (int)X;
                    }
                    else
                    {
                        offsetY = (int)computedValue - (int)Y;
                    }

                    foreach (var track in DataObjects)
                    {
                        // MoveBy shifts the whole track rather than setting a coordinate, so
                        // tracks with different positions all keep their own geometry.
                        track.MoveBy(offsetX, offsetY);
                    }
                }

            }
            finally
            {
                this.EndUpdate();
            }

            // These run after the update scope has closed, so dependent properties are refreshed
            // against the moved tracks. They run even when there were no data objects to move.
            SetValueDefined(propName);
            UpdateDependentProperties(propName);
        }

        protected override void OnReload()
        {
            // Messages are cleared before the base reload so a message from an earlier selection
            // does not survive when the new selection has no object in pad edit mode.
            notificationMessages.Clear();
            base.OnReload();


            // A single message is added if any object is in pad edit mode, and it is built from
            // the first data object, which need not be the one in edit mode.
            if (DataObjects != null && DataObjects.Any(arc => arc.IsInEditPadMode))
                notificationMessages.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
        }

        /// <summary>
        /// Only NotificationMessages is summarized across a multi-selection; every other property
        /// name returns false here.
        /// </summary>
        public override bool IsSummarizableProperty(string propertyName)
        {
            if (String.Equals(propertyName, nameof(NotificationMessages)))
                return true;
            return false;
        }

        /// <summary>
        /// Builds a fresh collection from the current selection's pad-edit state each time. The
        /// result does not depend on the values passed in, only on DataObjects.
        /// </summary>
        public override object Summarize(String propertyName, object[] values)
        {
            ObservableCollection<PanelNotificationMessage> messages = new ObservableCollection<PanelNotificationMessage>();

            if (DataObjects != null && DataObjects.Any(arc => arc.IsInEditPadMode))
                messages.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));

            return messages;
        }

        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// Reflects the message collection filled in OnReload, so it changes only after a reload.
        /// </summary>
        public override bool HaveNotifications => NotificationMessages.Any();

        private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();
        public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

        /// <summary>
        /// Returns true to hide a property. Net, Layer and IsNetInformationShown are hidden while
        /// any selected object has a custom mask in edit mode. The mask expansion modes are also
        /// hidden for wirebonds. Width is hidden for wirebonds. The wirebond-only properties are
        /// hidden for ordinary tracks. Any name not listed is never hidden.
        /// </summary>
        public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            switch (property.Name)
            {
                case "IsNetInformationShown":
                case nameof(Net):
                case nameof(Layer):
                    return DataObjects.Any(o => PcbHelper.Pad.IsCustomMaskInEditMode(o.WrappedPcbObject, o.Layer));
                case "SolderMaskExpansionMode":
                case "PasteMaskExpansionMode":
                    return (Wirebond == true || DataObjects.Any(o => PcbHelper.Pad.IsCustomMaskInEditMode(o.WrappedPcbObject, o.Layer)));
                case nameof(Width):
                    return Wirebond == true;
                case nameof(Length3D):
                case nameof(DieBondType):
                case nameof(LoopHeight):
                case nameof(PcbTrackViewModel.Diameter):
                    return Wirebond == false;

            }
            return false;
        }

        /// <summary>
        /// One re-entrancy flag per writable property. While a setter is running, its flag is set,
        /// so a nested write to the same property (for example from a change notification) is
        /// skipped instead of recursing. Each flag is reset in a finally block, so an exception
        /// during the write does not leave the property permanently blocked.
        /// </summary>
        private bool supressWidth;
        private bool supressX;
        private bool supressY;
        private bool supressStartX;
        private bool supressStartY;
        private bool supressEndX;
        private bool supressEndY;
        private bool supressLength;
        private bool supressLocked;

        private bool supressDieBondType;
        private bool supressDiameter;
        private bool supressLoopHeight;
        private bool supressStartAngle;
        private bool supressEndAngle;

        private bool supressOverrideColor;
        private bool supressWirebondColor;

        private bool supressSolderMaskExpansion;
        private bool supressSolderMaskExpansionMode;
        private bool supressSolderMaskExpansionEnabled;

        /// <summary>
        /// Read-only, so it has no suppression flag; it is null when there are no data objects.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Length3D => GetLength3D();
        /// <summary>
        /// Unboxes the stored value as int before converting, so the data object must report this
        /// property as an int.
        /// </summary>
        private SmartNumericValue<int> GetLength3D() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Length3D)); }


        /// <summary>
        /// Forwards a global feature check; it does not depend on the selection.
        /// </summary>
        public bool IsWirebondImprovementsEnabled => PcbHelper.IsPcbWirebondingImprovementsEnabled();

        /// <summary>
        /// True only when every selected track has a start angle below 90. An empty selection
        /// yields true because All is vacuously satisfied.
        /// </summary>
        public bool IsEndAngleEditingEnabled => DataObjects.All(track => track.StartAngle < 90);
        
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbTrackDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbTrackDataObject> DataObjects
        {
            // Exposes the untyped internal collection as tracks. Cast is lazy, so an element of
            // another type fails only when enumerated.
            get { return DataObjectsInternal?.Cast<PcbTrackDataObject>(); }
            set
            {
                // Reference comparison skips the assignment and notification when the same
                // collection is set again.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override String DefaultFocusedPropertyName => nameof(Width);

        /// <summary>
        /// Setting Width writes to every selected data object through the base setter and then
        /// raises the change notification.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Width
        {
            get { return GetWidth(); }
            set
            {
                if (!supressWidth)
                {
                    try
                    {
                        supressWidth = true;
                        SetWidth(value);
                    }
                    finally
                    {
                        supressWidth = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// X writes go through the overridden SetDataObjectPropertyValue, which moves the selection
        /// as a whole rather than assigning the value to each track.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Like X, a Y write becomes a vertical offset applied to all selected tracks.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Start and end coordinates use the base write path and are assigned directly, unlike X
        /// and Y.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> StartX
        {
            get { return GetStartX(); }
            set
            {
                if (!supressStartX)
                {
                    try
                    {
                        supressStartX = true;
                        SetStartX(value);
                    }
                    finally
                    {
                        supressStartX = false;
                    }
                }
            }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> StartY
        {
            get { return GetStartY(); }
            set
            {
                if (!supressStartY)
                {
                    try
                    {
                        supressStartY = true;
                        SetStartY(value);
                    }
                    finally
                    {
                        supressStartY = false;
                    }
                }
            }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> EndX
        {
            get { return GetEndX(); }
            set
            {
                if (!supressEndX)
                {
                    try
                    {
                        supressEndX = true;
                        SetEndX(value);
                    }
                    finally
                    {
                        supressEndX = false;
                    }
                }
            }
        }
        
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> EndY
        {
            get { return GetEndY(); }
            set
            {
                if (!supressEndY)
                {
                    try
                    {
                        supressEndY = true;
                        SetEndY(value);
                    }
                    finally
                    {
                        supressEndY = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Length is a separate value from the read-only Length3D above and, unlike it, can be
        /// written.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Length
        {
            get { return GetLength(); }
            set
            {
                if (!supressLength)
                {
                    try
                    {
                        supressLength = true;
                        SetLength(value);
                    }
                    finally
                    {
                        supressLength = false;
                    }
                }
            }
        }

        /// <summary>
        /// Locked reads false when there are no data objects, the same default the other boolean
        /// getters use.
        /// </summary>
        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Wirebond is read-only; it drives the display name and which properties
        /// IsAdvancedPropertyExcluded hides.
        /// </summary>
        public bool Wirebond => GetWirebond();

        /// <summary>
        /// Shown only for wirebonds; with no data objects it reads as enum value 0.
        /// </summary>
        public RT_PCB.TWirebondConnectStyle DieBondType
        {
            get { return GetDieBondType(); }
            set
            {
                if (!supressDieBondType)
                {
                    try
                    {
                        supressDieBondType = true;
                        SetDieBondType(value);
                    }
                    finally
                    {
                        supressDieBondType = false;
                    }
                }
            }
        }

        /// <summary>
        /// Diameter and LoopHeight are placed in property groups 2 and 4 and are visible only for
        /// wirebonds.
        /// </summary>
        [ConverterType("LengthConverter")]
        [PropertyGroup(2)]
        public SmartNumericValue<int> Diameter
        {
            get { return GetDiameter(); }
            set
            {
                if (!supressDiameter)
                {
                    try
                    {
                        supressDiameter = true;
                        SetDiameter(value);
                    }
                    finally
                    {
                        supressDiameter = false;
                    }
                }
            }
        }


        [ConverterType("LengthConverter")]
        [PropertyGroup(4)]
        public SmartNumericValue<int> LoopHeight
        {
            get { return GetLoopHeight(); }
            set
            {
                if (!supressLoopHeight)
                {
                    try
                    {
                        supressLoopHeight = true;
                        SetLoopHeight(value);
                    }
                    finally
                    {
                        supressLoopHeight = false;
                    }
                }
            }
        }

        /// <summary>
        /// Angles are stored as doubles and default to 0 when nothing is selected. The start angle
        /// also decides IsEndAngleEditingEnabled.
        /// </summary>
        public double StartAngle
        {
            get { return GetStartAngle(); }
            set
            {
                if (!supressStartAngle)
                {
                    try
                    {
                        supressStartAngle = true;
                        SetStartAngle(value);
                    }
                    finally
                    {
                        supressStartAngle = false;
                    }
                }
            }
        }

        public double EndAngle
        {
            get { return GetEndAngle(); }
            set
            {
                if (!supressEndAngle)
                {
                    try
                    {
                        supressEndAngle = true;
                        SetEndAngle(value);
                    }
                    finally
                    {
                        supressEndAngle = false;
                    }
                }
            }
        }

        /// <summary>
        /// The color flag and WirebondColor are separate properties, each with its own suppression
        /// flag, so setting one does not block the other.
        /// </summary>
        public bool OverrideColor
        {
            get { return GetOverrideColor(); }
            set
            {
                if (!supressOverrideColor)
                {
                    try
                    {
                        supressOverrideColor = true;
                        SetOverrideColor(value);
                    }
                    finally
                    {
                        supressOverrideColor = false;
                    }
                }
            }
        }

        public uint WirebondColor
        {
            get { return GetWirebondColor(); }
            set
            {
                if (!supressWirebondColor)
                {
                    try
                    {
                        supressWirebondColor = true;
                        SetWirebondColor(value);
                    }
                    finally
                    {
                        supressWirebondColor = false;
                    }
                }
            }
        }

        /// <summary>
        /// The three solder mask properties back the IPcbPrimitiveWithSolderMask interface. The
        /// mode property is hidden for wirebonds and during custom mask editing.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> SolderMaskExpansion
        {
            get { return GetSolderMaskExpansion(); }
            set
            {
                if (!supressSolderMaskExpansion)
                {
                    try
                    {
                        supressSolderMaskExpansion = true;
                        SetSolderMaskExpansion(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansion = false;
                    }
                }
            }
        }

        public RT_PCB.TMaskExpansionMode SolderMaskExpansionMode
        {
            get { return GetSolderMaskExpansionMode(); }
            set
            {
                if (!supressSolderMaskExpansionMode)
                {
                    try
                    {
                        supressSolderMaskExpansionMode = true;
                        SetSolderMaskExpansionMode(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionMode = false;
                    }
                }
            }
        }

        public bool SolderMaskExpansionEnabled
        {
            get { return GetSolderMaskExpansionEnabled(); }
            set
            {
                if (!supressSolderMaskExpansionEnabled)
                {
                    try
                    {
                        supressSolderMaskExpansionEnabled = true;
                        SetSolderMaskExpansionEnabled(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionEnabled = false;
                    }
                }
            }
        }

    /// <summary>
    /// Getters return null, false, 0, 0.0 or 0U when there are no data objects. Otherwise they
    /// unbox the value reported by the base class to the exact stored type, so a type mismatch
    /// there throws InvalidCastException.
    /// </summary>
    private SmartNumericValue<int> GetWidth() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Width)); }
    /// <summary>
    /// Each setter writes first and raises its change notification afterwards, so listeners see the
    /// value already stored on the data objects.
    /// </summary>
    private void SetWidth(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(Width), newValue); OnPropertyChanged(nameof(Width)); }

    private SmartNumericValue<int> GetX() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X)); }
    /// <summary>
    /// Routed through the overridden SetDataObjectPropertyValue, so the notification fires after
    /// the selection has been moved.
    /// </summary>
    private void SetX(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(X), newValue); OnPropertyChanged(nameof(X)); }

    private SmartNumericValue<int> GetY() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y)); }
    private void SetY(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(Y), newValue); OnPropertyChanged(nameof(Y)); }

    private SmartNumericValue<int> GetStartX() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(StartX)); }
    private void SetStartX(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(StartX), newValue); OnPropertyChanged(nameof(StartX)); }

    private SmartNumericValue<int> GetStartY() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(StartY)); }
    private void SetStartY(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(StartY), newValue); OnPropertyChanged(nameof(StartY)); }

    private SmartNumericValue<int> GetEndX() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(EndX)); }
    private void SetEndX(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(EndX), newValue); OnPropertyChanged(nameof(EndX)); }

    private SmartNumericValue<int> GetEndY() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(EndY)); }
    private void SetEndY(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(EndY), newValue); OnPropertyChanged(nameof(EndY)); }

    private SmartNumericValue<int> GetLength() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Length)); }
    private void SetLength(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(Length), newValue); OnPropertyChanged(nameof(Length)); }

    private bool GetLocked() { return DataObjectsInternal == null ? false : (bool)GetDataObjectPropertyValue(nameof(Locked)); }
    private void SetLocked(bool newValue) { SetDataObjectPropertyValue(nameof(Locked), newValue); OnPropertyChanged(nameof(Locked)); }

    /// <summary>
    /// Wirebond has no setter helper, matching the read-only property.
    /// </summary>
    private bool GetWirebond() { return DataObjectsInternal == null ? false : (bool)GetDataObjectPropertyValue(nameof(Wirebond)); }

    /// <summary>
    /// Zero is returned as the default enum value when there is no selection.
    /// </summary>
    private RT_PCB.TWirebondConnectStyle GetDieBondType() { return DataObjectsInternal == null ? 0 : (RT_PCB.TWirebondConnectStyle)GetDataObjectPropertyValue(nameof(DieBondType)); }
    private void SetDieBondType(RT_PCB.TWirebondConnectStyle newValue) { SetDataObjectPropertyValue(nameof(DieBondType), newValue); OnPropertyChanged(nameof(DieBondType)); }

    private SmartNumericValue<int> GetDiameter() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Diameter)); }
    private void SetDiameter(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(Diameter), newValue); OnPropertyChanged(nameof(Diameter)); }

    private SmartNumericValue<int> GetLoopHeight() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(LoopHeight)); }
    private void SetLoopHeight(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(LoopHeight), newValue); OnPropertyChanged(nameof(LoopHeight)); }

    private double GetStartAngle() { return DataObjectsInternal == null ? 0.0d : (double)GetDataObjectPropertyValue(nameof(StartAngle)); }
    private void SetStartAngle(double newValue) { SetDataObjectPropertyValue(nameof(StartAngle), newValue); OnPropertyChanged(nameof(StartAngle)); }

    private double GetEndAngle() { return DataObjectsInternal == null ? 0.0d : (double)GetDataObjectPropertyValue(nameof(EndAngle)); }
    private void SetEndAngle(double newValue) { SetDataObjectPropertyValue(nameof(EndAngle), newValue); OnPropertyChanged(nameof(EndAngle)); }

    private bool GetOverrideColor() { return DataObjectsInternal == null ? false : (bool)GetDataObjectPropertyValue(nameof(OverrideColor)); }
    private void SetOverrideColor(bool newValue) { SetDataObjectPropertyValue(nameof(OverrideColor), newValue); OnPropertyChanged(nameof(OverrideColor)); }

    /// <summary>
    /// The color is passed through as an unsigned integer without interpretation.
    /// </summary>
    private uint GetWirebondColor() { return DataObjectsInternal == null ? 0U : (uint)GetDataObjectPropertyValue(nameof(WirebondColor)); }
    private void SetWirebondColor(uint newValue) { SetDataObjectPropertyValue(nameof(WirebondColor), newValue); OnPropertyChanged(nameof(WirebondColor)); }

    private SmartNumericValue<int> GetSolderMaskExpansion() { return DataObjectsInternal == null ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(SolderMaskExpansion)); }
    private void SetSolderMaskExpansion(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue(nameof(SolderMaskExpansion), newValue); OnPropertyChanged(nameof(SolderMaskExpansion)); }

    /// <summary>
    /// As for DieBondType, enum value 0 stands in when there are no data objects.
    /// </summary>
    private RT_PCB.TMaskExpansionMode GetSolderMaskExpansionMode() { return DataObjectsInternal == null ? 0 : (RT_PCB.TMaskExpansionMode)GetDataObjectPropertyValue(nameof(SolderMaskExpansionMode)); }
    private void SetSolderMaskExpansionMode(RT_PCB.TMaskExpansionMode newValue) { SetDataObjectPropertyValue(nameof(SolderMaskExpansionMode), newValue); OnPropertyChanged(nameof(SolderMaskExpansionMode)); }

    /// <summary>
    /// Last of the paired helpers; like the rest it goes through the shared base write path, so the
    /// editability check and update scope of the base apply.
    /// </summary>
    private bool GetSolderMaskExpansionEnabled() { return DataObjectsInternal == null ? false : (bool)GetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled)); }
    private void SetSolderMaskExpansionEnabled(bool newValue) { SetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled), newValue); OnPropertyChanged(nameof(SolderMaskExpansionEnabled)); }
    }
}
