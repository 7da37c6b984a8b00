/*
 * Shows PCB fill primitives in the property panel. It extends the keepout view model with lock,
 * position, size, rotation, area and solder-mask properties. Each public property getter reads one
 * named value from the current selection through GetDataObjectPropertyValue. Each setter writes
 * the value back through SetDataObjectPropertyValue and then raises a change notification, with a
 * per-property flag that drops nested writes. The inherited Keepout flag switches the display
 * name, help topic and focused property between their fill and keepout forms. A notification list
 * is rebuilt on reload, and again when summarizing, to warn when any selected fill is in pad edit
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The class adds the area and solder-mask properties named by its two extra interfaces. All
    /// keepout properties inherited from PcbKeepoutPrimitiveViewModel (Layer, RestrictedOnLayer,
    /// Keepout and the IsKeepoutFor flags) stay available on fills.
    /// </summary>
    [WarmUp]
    public class PcbFillViewModel : PcbKeepoutPrimitiveViewModel, IPcbPrimitiveWithSolderMask, IAreaBasedViewModel
    {
        /// <summary>
        /// Both services go straight to the base constructor. Besides what it inherits, this class
        /// holds only the notification list and the per-property guard flags.
        /// </summary>
        public PcbFillViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService) : base(navigationPcbService, settingsService)
        {
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // This replaces the base list instead of appending to it, which is why
            // PcbKeepoutPrimitiveBehavior appears again among these nine types. The regions below
            // are grouped under several of these behavior names.
            return new List<Type>
            {
                typeof(LocationBehavior),
                typeof(PcbNetActionBehavior),
                typeof(PcbPrimitiveSolderMaskExpansionBehavior),
                typeof(PcbPrimitivePasteMaskExpansionBehavior),
                typeof(PcbKeepoutPrimitiveBehavior),
                typeof(PcbLibraryPrimitiveBehavior),
                typeof(PcbNetPrimitiveBehavior),
                typeof(PcbPrimitiveAreaBehavior),
                typeof(PcbFillBehavior),
            };
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                // Applies only when several objects are selected and the Keepout property is
                // reported as not defined across them, as with mixed values. A uniform
                // multi-selection still gets "Fill" or "Keepout - Fill".
                if (MultiSelectionMode && !GetPropertyValueDefined(GetPropertyByName("Keepout")))
                {
                    return "Multiple objects";
                }

                return Keepout ? "Keepout - Fill" : "Fill";
            }
        }

        public override string HelpTopic
        {
            get
            {
                // The base topic is the data-object id with "Keepout" appended, so a plain fill
                // strips it again. An id of "Fill" gives "FillKeepout" from the base and "Fill"
                // here. When the base falls back to Title, Replace has nothing to remove, and a
                // null base topic stays null.
                return Keepout ? base.HelpTopic : base.HelpTopic?.Replace(nameof(Keepout), string.Empty);
            }
        }
        
        [ViewGeneratorIgnore]
        public override string FocusedPropertyName => Keepout ? DefaultFocusedPropertyName : "Layer";

        protected override void OnReload()
        {
            // Cleared before the base reload so messages from an earlier selection do not pile up
            // across reloads.
            notificationMessages.Clear();
            base.OnReload();

            if (DataObjects != null)
            {
                // Only one message is added even when several fills are in pad edit mode, and it
                // is built from the first selected object.
                bool isInEditMode = DataObjects.Any((arc) => arc.IsInEditPadMode);
                if (isInEditMode)
                {
                    notificationMessages.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
                }
            }
        }

        public override bool IsSummarizableProperty(string propertyName)
        {
            // NotificationMessages is the only property summarized across a multi-selection. Every
            // other name returns false.
            if (string.Equals(propertyName, nameof(NotificationMessages)))
            {
                return true;
            }

            return false;
        }

        public override object Summarize(string propertyName, object[] values)
        {
            // Builds a fresh collection with the same rule as OnReload: one edit-mode message from
            // the first object when any selected fill is in pad edit mode, otherwise an empty
            // collection. An unset DataObjects also yields an empty collection.
            var result = new ObservableCollection<PanelNotificationMessage>();
            if (DataObjects != null)
            {
                bool isInEditMode = DataObjects.Any((arc) => arc.IsInEditPadMode);
                if (isInEditMode)
                {
                    result.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
                }
            }

            return result;
        }

        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// True exactly when OnReload left at least one message in the list.
        /// </summary>
        public override bool HaveNotifications => NotificationMessages.Any();

        public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

        /// <inheritdoc />
        public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            // Replaces the base rule entirely. The five listed properties are excluded from the
            // advanced view while any selected fill has a custom mask in edit mode on its own
            // layer. All other properties return false, so the base rule that hides net properties
            // for keepouts is not applied to fills.
            switch (property.Name)
            {
                case nameof(IsNetInformationShown):
                case nameof(Net):
                case nameof(Layer):
                case nameof(SolderMaskExpansionMode):
                case "PasteMaskExpansionMode":
                {
                    // Any stops at the first match. An empty selection gives false.
                    return DataObjects.Any((o) => PcbHelper.Pad.IsCustomMaskInEditMode(o.WrappedPcbObject, o.Layer));
                }
            }
            return false;
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbFillDataObject);
        
        [ViewGeneratorIgnore]
        public IEnumerable<PcbFillDataObject> DataObjects
        {
            // Cast is lazy, so an element of another type only fails when the sequence is
            // enumerated. A null inner selection gives null.
            get { return DataObjectsInternal?.Cast<PcbFillDataObject>(); }
            set
            {
                // Reference comparison, so assigning the same sequence again raises no change
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(RestrictedOnLayer);

        /// <summary>
        /// Filled by OnReload and exposed as NotificationMessages. The field is readonly, so one
        /// instance is shown across reloads and only its contents change.
        /// </summary>
        private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();

        #region LocationBehavior
        /// <summary>
        /// Every settable property in this class uses the same guard. The flag is raised for the
        /// duration of the write, so a nested set of the same property while the Set method runs
        /// (for example, a change notification feeding a binding back into the setter) is ignored.
        /// The finally block clears the flag even if the write throws.
        /// </summary>
        [HiddenWhenPlacing]
        public bool Locked
        {
            get
            {
                return GetLocked();
            }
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
        /// True only while a Locked write is in progress.
        /// </summary>
        private bool supressLocked;
        #endregion

        #region AreaBasedBehavior
        /// <summary>
        /// Holds the data object's double rotation in a SmartNumericValue. It is null when nothing
        /// is selected.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        public SmartNumericValue<double> Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }

        /// <summary>
        /// True only while a Rotation write is in progress.
        /// </summary>
        private bool supressRotation;

        /// <summary>
        /// Read-only, because no setter exists. It shows 0 when nothing is selected.
        /// </summary>
        [ConverterType("AreaConverter")]
        public double Area
        {
            get { return GetArea(); }
        }

        /// <summary>
        /// X and Y are hidden while placing, like Locked, and use the same guarded write path.
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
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
            get
            {
                return GetY();
            }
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

        /// <summary>
        /// Width and Length carry no HiddenWhenPlacing attribute, so, unlike X and Y, they stay
        /// visible while placing.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Width
        {
            get
            {
                return GetWidth();
            }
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
        public SmartNumericValue<int> Length
        {
            get
            {
                return GetLength();
            }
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

        private bool supressLength;
        #endregion

        #region PcbPrimitiveSolderMaskExpansionBehavior
        /// <summary>
        /// Solder-mask expansion as an integer length. It is null when nothing is selected.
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

        private bool supressSolderMaskExpansion;
        #endregion

        #region PcbPrimitivePasteMaskExpansionBehavior
        /// <summary>
        /// Its choices come from PcbPrimitiveViewModel.MaskExpansionModePossibleValues, supplied by
        /// the base class's GetPropertyPossibleValues.
        /// </summary>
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

        /// <summary>
        /// Enabled flag kept alongside the mode. It reads false when nothing is selected.
        /// </summary>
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

        #region LocationBehavior
        private bool GetLocked()
        {
            // With no selection this returns false. Otherwise the returned object is unboxed
            // directly, so the data object must report Locked as a bool.
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            // Writes first and then notifies, so listeners that re-read Locked get the new value
            // through GetLocked.
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }
        #endregion

        #region AreaBasedBehavior
        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal == null) return null;

            // The double from the data object is converted to SmartNumericValue<double> on return.
            // Null, not zero, signals an empty selection.
            return (double)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private double GetArea()
        {
            // Falls back to 0 rather than null, because Area is a plain double.
            if (DataObjectsInternal == null) return 0;

            return (double)GetDataObjectPropertyValue(nameof(Area));
        }

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null) return null;

            // Same pattern as GetRotation for integer coordinates. The value must come back as a
            // boxed int for the unboxing cast to succeed.
            return (int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // The data-object property is addressed by the string "X", so it must match the name
            // used on the data object.
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null) return null;

            return (int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private SmartNumericValue<int> GetWidth()
        {
            if (DataObjectsInternal == null) return null;

            // Width and Length follow the X and Y pattern: null with no selection, otherwise an
            // unboxed int.
            return (int)GetDataObjectPropertyValue(nameof(Width));
        }

        private void SetWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Width), newValue);
            OnPropertyChanged(nameof(Width));
        }

        private SmartNumericValue<int> GetLength()
        {
            if (DataObjectsInternal == null) return null;

            return (int)GetDataObjectPropertyValue(nameof(Length));
        }

        private void SetLength(SmartNumericValue<int> newValue)
        {
            // Writes under the name "Length", then notifies so the panel re-reads it.
            SetDataObjectPropertyValue(nameof(Length), newValue);
            OnPropertyChanged(nameof(Length));
        }
        #endregion

        #region PcbPrimitiveSolderMaskExpansionBehavior
        private SmartNumericValue<int> GetSolderMaskExpansion()
        {
            if (DataObjectsInternal == null) return null;

            // Integer expansion read by name. It is null when nothing is selected.
            return (int)GetDataObjectPropertyValue(nameof(SolderMaskExpansion));
        }

        private void SetSolderMaskExpansion(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansion), newValue);
            OnPropertyChanged(nameof(SolderMaskExpansion));
        }
        #endregion

        #region PcbPrimitivePasteMaskExpansionBehavior
        private RT_PCB.TMaskExpansionMode GetSolderMaskExpansionMode()
        {
            // With no selection this yields the default value of TMaskExpansionMode.
            if (DataObjectsInternal == null) return default;

            return (RT_PCB.TMaskExpansionMode)GetDataObjectPropertyValue(nameof(SolderMaskExpansionMode));
        }

        private void SetSolderMaskExpansionMode(RT_PCB.TMaskExpansionMode newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansionMode), newValue);
            OnPropertyChanged(nameof(SolderMaskExpansionMode));
        }

        private bool GetSolderMaskExpansionEnabled()
        {
            // False with no selection, matching the other bool getters in this class.
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled));
        }

        private void SetSolderMaskExpansionEnabled(bool newValue)
        {
            // Like every setter here, writes before notifying.
            SetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled), newValue);
            OnPropertyChanged(nameof(SolderMaskExpansionEnabled));
        }
        #endregion
    }
}
