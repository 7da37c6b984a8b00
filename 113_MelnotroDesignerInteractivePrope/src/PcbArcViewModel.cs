/*
 * Presents one or more selected PCB arcs in the property panel. Each editable property reads its
 * value from the selection through GetDataObjectPropertyValue and writes it through
 * SetDataObjectPropertyValue, then raises a change notification. Each setter has its own flag that
 * stops it from being entered again. When every selected arc is on the same net, delay, length,
 * current and resistance are computed only from the non-keepout arcs; otherwise they come from the
 * base class. A notification list is emptied and refilled on each reload and is also rebuilt by
 * Summarize; it holds a message when any selected arc is in pad edit mode.
 */
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Arc view model that adds solder mask properties to the keepout primitive base. DataObjects
    /// is a typed view over the base's DataObjectsInternal, so the arc-specific getters and the net
    /// calculations read the same selection.
    /// </summary>
    [WarmUp]
    public class PcbArcViewModel : PcbKeepoutPrimitiveViewModel, IPcbPrimitiveWithSolderMask
    {
        /// <summary>
        /// Owned by this view model, emptied and refilled only in OnReload. HaveNotifications and
        /// NotificationMessages both read it.
        /// </summary>
        private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();

        public PcbArcViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
        }

        public bool PcbArcImage { get; set; }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // A new list is built on each call, so a caller that changes the returned list does
            // not affect later calls.
            var behaviors = new List<Type>
            {
                typeof(LocationBehavior),
                typeof(PcbNetActionBehavior),
                typeof(PcbPrimitivePasteMaskExpansionBehavior),
                typeof(PcbPrimitiveSolderMaskExpansionBehavior),
                typeof(PcbKeepoutPrimitiveBehavior),
                typeof(PcbLibraryPrimitiveBehavior),
                typeof(PcbNetPrimitiveBehavior),
                typeof(PcbArcBehavior)
            };

            return behaviors;
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            // In multi-selection, if Keepout has no single defined value across the arcs, the
            // panel title falls back to "Multiple objects". Otherwise the shared Keepout value
            // picks the title; for example, two keepout arcs give "Keepout - Arc".
            get { return MultiSelectionMode && !GetPropertyValueDefined(GetPropertyByName("Keepout")) ? "Multiple objects" :
                                                                        (Keepout ? "Keepout - Arc" : "Arc"); }
        }

        public override string HelpTopic
        {
            // For a non-keepout arc the word "Keepout" is removed from the base topic. The
            // null-conditional call returns null when the base has no topic, instead of throwing.
            get { return Keepout ? base.HelpTopic : base.HelpTopic?.Replace("Keepout", string.Empty); }
        }

        protected override void RegisterNetInformationProperties(NetInformationSourceViewModel source)
        {
            // Adds the maximum current and resistance rows to the net information editor, pairing
            // each net-wide value with the value for the current selection.
            source.RegisterNetInformationProperty(Resources.NetInfoEditor_MaxCurrent, NetInformationSourceViewModel.CurrentFormatter,
                                                    Current, SelectedCurrent, null);
            source.RegisterNetInformationProperty(Resources.NetInfoEditor_Resistance, NetInformationSourceViewModel.ResistanceFormatter,
                                                    Resistance, SelectedResistance, null);
        }

        protected override double GetSelectedDelay()
        {
            try
            {
                // Delay adds up along the path, so the delays of the non-keepout arcs are summed.
                // For example, 1.5 and 2.0 give 3.5. If every arc is a keepout, the sum is 0.
                return AllSelectedObjectHaveSameNet() ? DataObjects.Where(x => !x.Keepout).Sum(x => x.PropagationDelay) : base.GetSelectedDelay();
            }
            catch (OverflowException)
            {
                return base.GetSelectedDelay();
            }
        }

        protected override SmartNumericValue<long> GetSelectedLength()
        {
            try
            {
                // The sum over long lengths is checked arithmetic and throws OverflowException if
                // it exceeds long.MaxValue. The catch below then falls back to the base value. The
                // long total is converted into a SmartNumericValue<long>.
                return AllSelectedObjectHaveSameNet() ? (SmartNumericValue<long>)DataObjects.Where(x => !x.Keepout).Sum(x => x.Length) : base.GetSelectedLength();
            }
            catch (OverflowException)
            {
                return base.GetSelectedLength();
            }
        }

        protected override double GetSelectedCurrent()
        {
            try
            {
                // The current a set of arcs on one net can carry is bounded by its weakest arc, so
                // this takes the minimum rather than a sum. Keepout arcs are filtered out here, as
                // in delay, length and resistance.
                if (AllSelectedObjectHaveSameNet())
                {
                    // Seeding with double.MaxValue lets any real value replace it. If there are no
                    // non-keepout arcs the seed survives and the check below reports 0.
                    var result = double.MaxValue;

                    foreach (var dataObject in DataObjects.Where(x => !x.Keepout))
                    {
                        // For example, arcs with 2.0, 1.2 and 3.5 leave a result of 1.2.
                        result = Math.Min(result, dataObject.SelectedCurrent);
                    }

                    return result == double.MaxValue ? 0 : result;
                }
                else
                {
                    return base.GetSelectedCurrent();
                }
            }
            catch (OverflowException)
            {
                return base.GetSelectedCurrent();
            }
        }

        protected override double GetSelectedResistance()
        {
            try
            {
                // Resistance of arcs joined end to end adds up, so it is summed like delay. For
                // example, 0.02 and 0.03 give 0.05.
                return AllSelectedObjectHaveSameNet() ? DataObjects.Where(x => !x.Keepout).Sum(x => x.SelectedResistance) : base.GetSelectedResistance();
            }
            catch (OverflowException)
            {
                return base.GetSelectedResistance();
            }
        }

        protected override void OnReload()
        {
            // The list is emptied before the base reload so that a message from the previous
            // selection cannot survive when no arc is in edit mode any more.
            notificationMessages.Clear();

            base.OnReload();

            // One message covers the whole selection. It is built from the first arc even when a
            // different arc is the one in pad edit mode.
            if (DataObjects != null && DataObjects.Any(arc => arc.IsInEditPadMode))
            {
                notificationMessages.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
            }
        }

        public override bool IsSummarizableProperty(string propertyName)
        {
            // NotificationMessages is the only property summarized across a multi-selection; every
            // other name returns false.
            if (string.Equals(propertyName, nameof(NotificationMessages)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override object Summarize(string propertyName, object[] values)
        {
            // A new collection is built on each call from the current DataObjects. Both
            // propertyName and the incoming values are ignored.
            var result = new ObservableCollection<PanelNotificationMessage>();

            if (DataObjects != null && DataObjects.Any(arc => arc.IsInEditPadMode))
            {
                result.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
            }

            return result;
        }


        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// This goes through NotificationMessages, so it is false after OnReload empties the list
        /// until a message is added again.
        /// </summary>
        public override bool HaveNotifications => NotificationMessages.Any();

        public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

        public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            // Net, layer, the two mask modes and the net information toggle are hidden while any
            // selected arc has a custom mask in edit mode on its layer. No other property is ever
            // excluded here.
            if (property.Name == nameof(IsNetInformationShown) || property.Name == nameof(Net) || property.Name == nameof(Layer) ||
                property.Name == nameof(SolderMaskExpansionMode) || property.Name == nameof(PasteMaskExpansionMode))
            {
                return DataObjects.Any(o => PcbHelper.Pad.IsCustomMaskInEditMode(o.WrappedPcbObject, o.Layer));
            }

            return false;
        }

        #region Common Methods

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbArcDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbArcDataObject> DataObjects
        {
            // The cast is lazy and runs again on each enumeration. It returns null when no
            // selection is loaded, which the null checks in OnReload and Summarize rely on.
            get { return DataObjectsInternal?.Cast<PcbArcDataObject>(); }
            set
            {
                // A reference equality check, so assigning the same collection again raises no
                // notification.
                if (DataObjectsInternal == value)
                    return;

                DataObjectsInternal = value;

                OnPropertyChanged();
            }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            // Width is the field that gets focus when the panel opens.
            get { return "Width"; }
        }

        #endregion

        #region Self Methods

        [HiddenWhenPlacing]
        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                // Setting the value raises a change notification. If a listener writes Locked back
                // during that notification, the flag makes the nested set do nothing instead of
                // recursing. The finally block clears the flag even if SetLocked throws, so later
                // edits are not blocked. The other editable properties below use the same pattern,
                // each with its own flag.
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
        /// Set only while SetLocked runs.
        /// </summary>
        private bool supressLocked;

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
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
        private bool supressX;

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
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
        private bool supressY;

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Radius
        {
            get { return GetRadius(); }
            set
            {
                if (!supressRadius)
                {

                    try
                    {
                        supressRadius = true;
                        SetRadius(value);
                    }
                    finally
                    {
                        supressRadius = false;
                    }
                }
            }
        }
        private bool supressRadius;

        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> StartAngle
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
        private bool supressStartAngle;

        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> EndAngle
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
        private bool supressEndAngle;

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
        private bool supressWidth;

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
        private bool supressSolderMaskExpansion;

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
        private bool supressSolderMaskExpansionMode;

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
        private bool supressSolderMaskExpansionEnabled;

        #endregion

        #region Private Methods

        private bool GetLocked()
        {
            // Returns false when no selection is loaded. The getters that return SmartNumericValue
            // return null in the same case, which leaves the field empty.
            if (DataObjectsInternal == null)
                return default(bool);

            // nameof ties the lookup key to this property's name, so renaming the property also
            // changes the key sent to the data objects.
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            // The value is written before the notification is raised, so listeners that read
            // Locked get the new value.
            SetDataObjectPropertyValue(nameof(Locked), newValue);

            OnPropertyChanged(nameof(Locked));
        }
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;

            // The stored value must be a boxed int. It is unboxed to int first and only then
            // converted, because a direct cast from object to SmartNumericValue<int> would not
            // apply that conversion.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);

            OnPropertyChanged(nameof(X));
        }
        /// <summary>
        /// Same unbox-then-convert read as X, for the Y coordinate.
        /// </summary>
        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);

            OnPropertyChanged(nameof(Y));
        }
        /// <summary>
        /// Reads the radius as a boxed int, the same way as X.
        /// </summary>
        private SmartNumericValue<int> GetRadius()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Radius));
        }

        private void SetRadius(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Radius), newValue);

            OnPropertyChanged(nameof(Radius));
        }
        /// <summary>
        /// Here the stored value must be a boxed double, which is then converted to
        /// SmartNumericValue&lt;double&gt;.
        /// </summary>
        private SmartNumericValue<double> GetStartAngle()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(StartAngle));
        }

        private void SetStartAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(StartAngle), newValue);

            OnPropertyChanged(nameof(StartAngle));
        }
        /// <summary>
        /// Same double read as StartAngle.
        /// </summary>
        private SmartNumericValue<double> GetEndAngle()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(EndAngle));
        }

        private void SetEndAngle(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(EndAngle), newValue);

            OnPropertyChanged(nameof(EndAngle));
        }
        /// <summary>
        /// Reads the width as a boxed int, the same way as X. Width is the property focused by
        /// default.
        /// </summary>
        private SmartNumericValue<int> GetWidth()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Width));
        }

        private void SetWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Width), newValue);

            OnPropertyChanged(nameof(Width));
        }
        /// <summary>
        /// Reads the expansion as a boxed int, the same way as X.
        /// </summary>
        private SmartNumericValue<int> GetSolderMaskExpansion()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(SolderMaskExpansion));
        }

        private void SetSolderMaskExpansion(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansion), newValue);

            OnPropertyChanged(nameof(SolderMaskExpansion));
        }
        /// <summary>
        /// The boxed value is unboxed straight to the enum type. With no selection the enum's
        /// default value is returned.
        /// </summary>
        private RT_PCB.TMaskExpansionMode GetSolderMaskExpansionMode()
        {
            if (DataObjectsInternal == null)
                return default(RT_PCB.TMaskExpansionMode);

            return (RT_PCB.TMaskExpansionMode)GetDataObjectPropertyValue(nameof(SolderMaskExpansionMode));
        }

        private void SetSolderMaskExpansionMode(RT_PCB.TMaskExpansionMode newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansionMode), newValue);

            OnPropertyChanged(nameof(SolderMaskExpansionMode));
        }
        /// <summary>
        /// Returns false when no selection is loaded; otherwise the boxed bool is unboxed.
        /// </summary>
        private bool GetSolderMaskExpansionEnabled()
        {
            if (DataObjectsInternal == null)
                return default(bool);

            return (bool)GetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled));
        }

        /// <summary>
        /// Writes to the data objects first and then notifies, in the same order as the other
        /// setters.
        /// </summary>
        private void SetSolderMaskExpansionEnabled(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled), newValue);

            OnPropertyChanged(nameof(SolderMaskExpansionEnabled));
        }
        #endregion
    }
}
