/*
 * Exposes the settings of an interactive PCB sliding process as bindable properties for a property
 * view. Each property reads or writes its value by name through the base class's data-object
 * accessors, so every string name here must match a property on the data objects. Reads return a
 * type default while no data objects are set. Each write runs under a per-property suppression
 * flag that drops re-entrant assignments, then raises PropertyChanged. Net, net class and
 * differential pair details are aggregated over all selected objects by
 * NetInformationSourceViewModel, and a command opens that information on the board of the first
 * selected object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Behaviors;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Controls.Wpf;
using RT_PCB;
using System.Collections;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// The new members below hide same-named base members, so only code typed as this class sees
    /// the versions computed over DataObjects; calls through a base-typed reference still get the
    /// base values.
    /// </summary>
    public class PcbSlidingInteractiveProcessViewModel : BasePcbViewModel, ISlidingViewModel, IRoutingNetInfoViewModel
    {
        /// <summary>
        /// NetInformationSourceViewModel decides availability over the whole selection; a null data
        /// object counts as not available through the ?? false fallback.
        /// </summary>
        public new bool IsNetNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsNetNameAvailable ?? false);
        /// <summary>
        /// Always false for this view model, whatever the selection is.
        /// </summary>
        public new bool IsBaseNetInfoAvailable => false;
        public new bool IsNetClassNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsNetClassAvailable ?? false);
        public bool IsDiffPairNameAvailable => NetInformationSourceViewModel.GetNetInfoParamAvailable(DataObjects, prim => prim?.IsDiffPairAvailable ?? false);
        /// <summary>
        /// A null data object contributes a null name to the helper, which combines the names of
        /// all selected objects into one result.
        /// </summary>
        public string DiffPairName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjects, prim => prim?.DiffPairName);
        /// <summary>
        /// A null object or a null class list contributes an empty list, so the selector never
        /// hands null to GetSharedClasses.
        /// </summary>
        public List<string> NetClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjects, prim => prim?.NetClasses ?? new List<string>());
        /// <summary>
        /// True only when the shared list has two or more entries; a null list gives false instead
        /// of throwing.
        /// </summary>
        public bool IsMultipleNetClasses => NetClasses != null && NetClasses.Count > 1;
        public string DiffPairClassName => NetInformationSourceViewModel.GetNetInfoParamName(DataObjects, prim => prim?.DiffPairClassName);
        public List<string> DiffPairClasses => NetInformationSourceViewModel.GetSharedClasses(DataObjects, prim => prim?.DiffPairClasses ?? new List<string>());
        public bool IsMultipleDiffPairClasses => DiffPairClasses != null && DiffPairClasses.Count > 1;

        /// <summary>
        /// Returns a new list on each call, so callers may change it without touching this view
        /// model.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(PcbRoutingInteractiveProcessHuggingBehavior),
                typeof(PcbSlidingBehavior),
                typeof(PcbInteractiveProcessNetInfoBehavior)
            };
        }

        /// <summary>
        /// Only the Sliding property gets a custom value list; every other property is answered by
        /// the base class.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            if (prop.Name == nameof(Sliding))
            {
                List<object> items = new List<object>();
                // Only the first data object is asked for its enabled modes. A null or empty
                // DataObjects, a null first object, or a null result from GetEnabledRoutingModes
                // all give an empty sequence and therefore an empty list.
                IEnumerable<TAdvancedRouteMode> modes = DataObjects?.FirstOrDefault()?.GetEnabledRoutingModes() ?? Enumerable.Empty<TAdvancedRouteMode>();

                // Both walkaround modes are removed. For example, enabled modes [Walkaround, A,
                // WalkaroundLowestCost, B] give [A, B], in the same order.
                foreach (var mode in modes.Where((TAdvancedRouteMode i) => i != TAdvancedRouteMode.eRouteMode_Walkaround && i != TAdvancedRouteMode.eRouteMode_WalkaroundLowestCost))
                {
                    items.Add(mode);
                }

                // The modes are returned boxed as object to match the base signature.
                return items;
            }

            return base.GetPropertyPossibleValues(prop);
        }

        #region Navigate to net info

        /// <summary>
        /// The command is created on first access and cached in the field. CanExecute is false
        /// while IsDialogMode is true, so navigation is blocked in dialog mode.
        /// </summary>
        [ViewGeneratorIgnore]
        public ICommand NavigateToNetInformationCommand => navigateToNetInformationCommand ?? (navigateToNetInformationCommand = new RelayCommand<string>(NavigateToNetInformation, p => !IsDialogMode));

        /// <summary>
        /// Returns null when there are no data objects, when the first one is null, or when it is
        /// not a PcbSlidingInteractiveProcessDataObject.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbSlidingInteractiveProcessDataObject FirstSelectedObject => DataObjectsInternal?.FirstOrDefault() as PcbSlidingInteractiveProcessDataObject;

        /// <summary>
        /// The string parameter selects the navigation target; any unmatched string does nothing.
        /// Each branch passes the first selected object's board, which is null when nothing is
        /// selected.
        /// </summary>
        private void NavigateToNetInformation(string param)
        {
            switch (param)
            {
                case "NetName":
                    // NetClassName and NetName are read again through the data-object accessors at
                    // the moment the command runs.
                    PcbHelper.NavigateToNet(FirstSelectedObject?.CurrentBoard, NetClassName, NetName, false);
                    break;
                case "NetClass":
                    PcbHelper.NavigateToNetClass(FirstSelectedObject?.CurrentBoard, NetClassName);
                    break;
                case "NetDetail":
                    PcbHelper.NavigateToNetDetails(FirstSelectedObject?.CurrentBoard, NetClassName, NetName, false);
                    break;
                case "DiffPair":
                    // Unlike the net cases, this call passes the fixed string "N/A" where the
                    // others pass NetClassName, together with the aggregated DiffPairName.
                    PcbHelper.NavigateToDiffPair(FirstSelectedObject?.CurrentBoard, "N/A", DiffPairName, false);
                    break;
                case "DiffPairClass":
                    PcbHelper.NavigateToDiffPairClass(FirstSelectedObject?.CurrentBoard, DiffPairClassName);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Backing field for the lazily created command; it stays null until
        /// NavigateToNetInformationCommand is first read.
        /// </summary>
        private ICommand navigateToNetInformationCommand;

        /// <summary>
        /// Expander state held only in this view model and never written to the data objects. The
        /// setter raises PropertyChanged even when the value does not change.
        /// </summary>
        private bool isNetClassesInfoExpanded;
        public bool IsNetClassesInfoExpanded 
        { 
            get { return isNetClassesInfoExpanded; }
            set 
            { 
                isNetClassesInfoExpanded = value; 
                OnPropertyChanged(nameof(IsNetClassesInfoExpanded)); 
            } 
        }

        /// <summary>
        /// Held only here like IsNetClassesInfoExpanded, and it also notifies on every assignment.
        /// </summary>
        private bool isDiffPairInfoExpanded;
        public bool IsDiffPairInfoExpanded
        {
            get { return isDiffPairInfoExpanded; }
            set
            {
                isDiffPairInfoExpanded = value;
                OnPropertyChanged(nameof(IsDiffPairInfoExpanded));
            }
        }

        #region DataObjects hooks

        /// <summary>
        /// Reports the concrete data-object type handled by this view model.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbSlidingInteractiveProcessDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbSlidingInteractiveProcessDataObject> DataObjects
        {
            get
            {
                // Cast is lazy: a null DataObjectsInternal gives null, and an element of another
                // type throws InvalidCastException only when the sequence is enumerated.
                return DataObjectsInternal?.Cast<PcbSlidingInteractiveProcessDataObject>();
            }
            set
            {
                // This is a reference comparison. Assigning the same instance again does nothing,
                // but a different sequence with the same content is stored and triggers a
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                // Only DataObjects is announced; the derived properties such as NetName raise no
                // notification of their own here.
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        #endregion

        #region Mapping to DataObject

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Interactive Sliding";

        /// <summary>
        /// Names the GlossEffort property of this class.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "GlossEffort";


        /// <summary>
        /// Each flag is true only while its own property's setter is inside the matching Set
        /// method. While it is true, a nested write to that same property is dropped.
        /// </summary>
        private bool supressShowLengthGauge;
        private bool supressReduceClearanceDisplayArea;
        private bool supressDisplayClearanceBoundaries;
        private bool supressAllowViaPushing;
        private bool supressGlossEffort;
        private bool supressNeighborGlossEffort;
        private bool supressHuggingStyle;
        private bool supressSliding;
        private bool supressVertexAction;
        private bool supressPadEntryStability;
        private bool supressMiterSize;
        private bool supressMinimumArcSize;
        private bool supressKeepCoupled;
        private bool supressDragWithMiters;
        private bool supressMergeParallel;
        private bool supressDisableTraceCenteringWhenDragging;

        /// <summary>
        /// Read-only; the value comes through GetNetName from the data objects, or is null when
        /// there are none.
        /// </summary>
        public string NetName { get { return GetNetName(); } }

        public string NetClassName { get { return GetNetClassName(); } }

        /// <summary>
        /// All settable properties below follow the same pattern: the getter reads from the data
        /// objects and the setter delegates to a Set method under a suppression flag.
        /// </summary>
        public bool ShowLengthGauge
        {
            get { return GetShowLengthGauge(); }
            set
            {
                // If a PropertyChanged handler raised inside SetShowLengthGauge writes
                // ShowLengthGauge again, the flag is already true. The inner write returns at
                // once, so it does not call SetDataObjectPropertyValue a second time or recurse.
                if (!supressShowLengthGauge)
                {
                    try
                    {
                        supressShowLengthGauge = true;
                        SetShowLengthGauge(value);
                    }
                    finally
                    {
                        // Resetting in finally means an exception from SetShowLengthGauge cannot
                        // leave the property ignoring every later write.
                        supressShowLengthGauge = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to supressReduceClearanceDisplayArea.
        /// </summary>
        public bool ReduceClearanceDisplayArea
        {
            get { return GetReduceClearanceDisplayArea(); }
            set
            {
                if (!supressReduceClearanceDisplayArea)
                {
                    try
                    {
                        supressReduceClearanceDisplayArea = true;
                        SetReduceClearanceDisplayArea(value);
                    }
                    finally
                    {
                        supressReduceClearanceDisplayArea = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to supressDisplayClearanceBoundaries.
        /// </summary>
        public bool DisplayClearanceBoundaries
        {
            get { return GetDisplayClearanceBoundaries(); }
            set
            {
                if (!supressDisplayClearanceBoundaries)
                {
                    try
                    {
                        supressDisplayClearanceBoundaries = true;
                        SetDisplayClearanceBoundaries(value);
                    }
                    finally
                    {
                        supressDisplayClearanceBoundaries = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to supressAllowViaPushing.
        /// </summary>
        public bool AllowViaPushing
        {
            get { return GetAllowViaPushing(); }
            set
            {
                if (!supressAllowViaPushing)
                {
                    try
                    {
                        supressAllowViaPushing = true;
                        SetAllowViaPushing(value);
                    }
                    finally
                    {
                        supressAllowViaPushing = false;
                    }
                }
            }
        }

        /// <summary>
        /// This is the property named by DefaultFocusedPropertyName; it uses the same guarded
        /// write.
        /// </summary>
        public TGlossEffort GlossEffort
        {
            get { return GetGlossEffort(); }
            set
            {
                if (!supressGlossEffort)
                {
                    try
                    {
                        supressGlossEffort = true;
                        SetGlossEffort(value);
                    }
                    finally
                    {
                        supressGlossEffort = false;
                    }
                }
            }
        }

        /// <summary>
        /// Guarded by its own flag, separate from GlossEffort's, so a nested write to one does not
        /// block the other.
        /// </summary>
        public TGlossEffort NeighborGlossEffort
        {
            get { return GetNeighborGlossEffort(); }
            set
            {
                if (!supressNeighborGlossEffort)
                {
                    try
                    {
                        supressNeighborGlossEffort = true;
                        SetNeighborGlossEffort(value);
                    }
                    finally
                    {
                        supressNeighborGlossEffort = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to supressHuggingStyle.
        /// </summary>
        public THuggingStyle HuggingStyle
        {
            get { return GetHuggingStyle(); }
            set
            {
                if (!supressHuggingStyle)
                {
                    try
                    {
                        supressHuggingStyle = true;
                        SetHuggingStyle(value);
                    }
                    finally
                    {
                        supressHuggingStyle = false;
                    }
                }
            }
        }

        /// <summary>
        /// The editor's choices come from GetPropertyPossibleValues, but this setter does not check
        /// the value against that list; it forwards whatever it receives.
        /// </summary>
        public TAdvancedRouteMode Sliding
        {
            get { return GetSliding(); }
            set
            {
                if (!supressSliding)
                {
                    try
                    {
                        supressSliding = true;
                        SetSliding(value);
                    }
                    finally
                    {
                        supressSliding = false;
                    }
                }
            }
        }

        public TVertexAction VertexAction
        {
            get { return GetVertexAction(); }
            set
            {
                if (!supressVertexAction)
                {
                    try
                    {
                        supressVertexAction = true;
                        SetVertexAction(value);
                    }
                    finally
                    {
                        supressVertexAction = false;
                    }
                }
            }
        }

        /// <summary>
        /// No range check is made here; any int is passed to the data objects.
        /// </summary>
        public int PadEntryStability
        {
            get { return GetPadEntryStability(); }
            set
            {
                if (!supressPadEntryStability)
                {
                    try
                    {
                        supressPadEntryStability = true;
                        SetPadEntryStability(value);
                    }
                    finally
                    {
                        supressPadEntryStability = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only; null while no data objects are set.
        /// </summary>
        public List<PcbRoutingRulesWrapper> AvailableRules { get { return GetAvailableRules(); } }

        /// <summary>
        /// The converter is named by string; the value is read-only and is 0 while no data objects
        /// are set.
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("PcbDelayValueConverter")]
        public double Delay { get { return GetDelay(); } }

        /// <summary>
        /// Read-only; the converter is named by string, and the value is null while no data objects
        /// are set.
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("LengthConverter")]
        public SmartNumericValue<long> NetLength { get { return GetNetLength(); } }

        /// <summary>
        /// A settable ratio value with a converter named by string, written under supressMiterSize.
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("RationValueConverter")]
        public SmartNumericValue<double> MiterSize
        {
            get { return GetMiterSize(); }
            set
            {
                if (!supressMiterSize)
                {
                    try
                    {
                        supressMiterSize = true;
                        SetMiterSize(value);
                    }
                    finally
                    {
                        supressMiterSize = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern as MiterSize, tied to supressMinimumArcSize.
        /// </summary>
        [Melnotro.Designer.InteractiveProperties.Contracts.ConverterType("RationValueConverter")]
        public SmartNumericValue<double> MinimumArcSize
        {
            get { return GetMinimumArcSize(); }
            set
            {
                if (!supressMinimumArcSize)
                {
                    try
                    {
                        supressMinimumArcSize = true;
                        SetMinimumArcSize(value);
                    }
                    finally
                    {
                        supressMinimumArcSize = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only; false while no data objects are set.
        /// </summary>
        public bool IsDiffPair { get { return GetIsDiffPair(); } }

        /// <summary>
        /// Same guarded pattern, tied to supressKeepCoupled.
        /// </summary>
        public bool KeepCoupled
        {
            get { return GetKeepCoupled(); }
            set
            {
                if (!supressKeepCoupled)
                {
                    try
                    {
                        supressKeepCoupled = true;
                        SetKeepCoupled(value);
                    }
                    finally
                    {
                        supressKeepCoupled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to supressDragWithMiters.
        /// </summary>
        public bool DragWithMiters
        {
            get { return GetDragWithMiters(); }
            set
            {
                if (!supressDragWithMiters)
                {
                    try
                    {
                        supressDragWithMiters = true;
                        SetDragWithMiters(value);
                    }
                    finally
                    {
                        supressDragWithMiters = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to supressMergeParallel.
        /// </summary>
        public bool MergeParallel
        {
            get { return GetMergeParallel(); }
            set
            {
                if (!supressMergeParallel)
                {
                    try
                    {
                        supressMergeParallel = true;
                        SetMergeParallel(value);
                    }
                    finally
                    {
                        supressMergeParallel = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guarded pattern, tied to the last suppression flag.
        /// </summary>
        public bool DisableTraceCenteringWhenDragging
        {
            get { return GetDisableTraceCenteringWhenDragging(); }
            set
            {
                if (!supressDisableTraceCenteringWhenDragging)
                {
                    try
                    {
                        supressDisableTraceCenteringWhenDragging = true;
                        SetDisableTraceCenteringWhenDragging(value);
                    }
                    finally
                    {
                        supressDisableTraceCenteringWhenDragging = false;
                    }
                }
            }
        }

        /// <summary>
        /// A string cast lets a null value pass through unchanged.
        /// </summary>
        private string GetNetName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("NetName");
        }

        /// <summary>
        /// Gives null while no data objects are set, like GetNetName.
        /// </summary>
        private string GetNetClassName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("NetClassName");
        }

        /// <summary>
        /// The unboxing cast needs a boxed bool; any other stored type throws InvalidCastException.
        /// </summary>
        private bool GetShowLengthGauge()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("ShowLengthGauge");
        }

        /// <summary>
        /// The value is written first and notified second, so listeners that re-read
        /// ShowLengthGauge see the new value.
        /// </summary>
        private void SetShowLengthGauge(bool newValue)
        {
            SetDataObjectPropertyValue("ShowLengthGauge", newValue);
            OnPropertyChanged("ShowLengthGauge");
        }

        /// <summary>
        /// Returns false while no data objects are set, otherwise unboxes a bool.
        /// </summary>
        private bool GetReduceClearanceDisplayArea()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("ReduceClearanceDisplayArea");
        }

        /// <summary>
        /// Write, then notify, in the same order as the other Set methods.
        /// </summary>
        private void SetReduceClearanceDisplayArea(bool newValue)
        {
            SetDataObjectPropertyValue("ReduceClearanceDisplayArea", newValue);
            OnPropertyChanged("ReduceClearanceDisplayArea");
        }

        /// <summary>
        /// Returns false while no data objects are set, otherwise unboxes a bool.
        /// </summary>
        private bool GetDisplayClearanceBoundaries()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("DisplayClearanceBoundaries");
        }

        private void SetDisplayClearanceBoundaries(bool newValue)
        {
            SetDataObjectPropertyValue("DisplayClearanceBoundaries", newValue);
            OnPropertyChanged("DisplayClearanceBoundaries");
        }

        /// <summary>
        /// Returns false while no data objects are set.
        /// </summary>
        private bool GetAllowViaPushing()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("AllowViaPushing");
        }

        private void SetAllowViaPushing(bool newValue)
        {
            SetDataObjectPropertyValue("AllowViaPushing", newValue);
            OnPropertyChanged("AllowViaPushing");
        }

        /// <summary>
        /// With no data objects, default(TGlossEffort) is the enum's zero value.
        /// </summary>
        private TGlossEffort GetGlossEffort()
        {
            if (DataObjectsInternal == null)
            {
                return default(TGlossEffort);
            }

            return (TGlossEffort)GetDataObjectPropertyValue("GlossEffort");
        }

        /// <summary>
        /// The name string must match both the data-object property and this class's property for
        /// bindings to refresh.
        /// </summary>
        private void SetGlossEffort(TGlossEffort newValue)
        {
            SetDataObjectPropertyValue("GlossEffort", newValue);
            OnPropertyChanged("GlossEffort");
        }

        /// <summary>
        /// Read separately from GlossEffort under its own property name.
        /// </summary>
        private TGlossEffort GetNeighborGlossEffort()
        {
            if (DataObjectsInternal == null)
            {
                return default(TGlossEffort);
            }

            return (TGlossEffort)GetDataObjectPropertyValue("NeighborGlossEffort");
        }

        private void SetNeighborGlossEffort(TGlossEffort newValue)
        {
            SetDataObjectPropertyValue("NeighborGlossEffort", newValue);
            OnPropertyChanged("NeighborGlossEffort");
        }

        /// <summary>
        /// Returns the enum's zero value while no data objects are set.
        /// </summary>
        private THuggingStyle GetHuggingStyle()
        {
            if (DataObjectsInternal == null)
            {
                return default(THuggingStyle);
            }

            return (THuggingStyle)GetDataObjectPropertyValue("HuggingStyle");
        }

        private void SetHuggingStyle(THuggingStyle newValue)
        {
            SetDataObjectPropertyValue("HuggingStyle", newValue);
            OnPropertyChanged("HuggingStyle");
        }

        /// <summary>
        /// Returns the enum's zero value while no data objects are set; that value may be one of
        /// the modes GetPropertyPossibleValues filters out.
        /// </summary>
        private TAdvancedRouteMode GetSliding()
        {
            if (DataObjectsInternal == null)
            {
                return default(TAdvancedRouteMode);
            }

            return (TAdvancedRouteMode)GetDataObjectPropertyValue("Sliding");
        }

        /// <summary>
        /// The value is forwarded as given, then Sliding is announced.
        /// </summary>
        private void SetSliding(TAdvancedRouteMode newValue)
        {
            SetDataObjectPropertyValue("Sliding", newValue);
            OnPropertyChanged("Sliding");
        }

        private TVertexAction GetVertexAction()
        {
            if (DataObjectsInternal == null)
            {
                return default(TVertexAction);
            }

            return (TVertexAction)GetDataObjectPropertyValue("VertexAction");
        }

        private void SetVertexAction(TVertexAction newValue)
        {
            SetDataObjectPropertyValue("VertexAction", newValue);
            OnPropertyChanged("VertexAction");
        }

        /// <summary>
        /// Returns 0 while no data objects are set; otherwise the stored value must be a boxed int.
        /// </summary>
        private int GetPadEntryStability()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (int)GetDataObjectPropertyValue("PadEntryStability");
        }

        private void SetPadEntryStability(int newValue)
        {
            SetDataObjectPropertyValue("PadEntryStability", newValue);
            OnPropertyChanged("PadEntryStability");
        }

        /// <summary>
        /// A reference cast, so a null stored value comes back as null.
        /// </summary>
        private List<PcbRoutingRulesWrapper> GetAvailableRules()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (List<PcbRoutingRulesWrapper>)GetDataObjectPropertyValue("AvailableRules");
        }

        /// <summary>
        /// Returns 0 while no data objects are set; otherwise the stored value must be a boxed
        /// double.
        /// </summary>
        private double GetDelay()
        {
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            return (double)GetDataObjectPropertyValue("Delay");
        }

        /// <summary>
        /// Unboxes a long and then converts it implicitly to SmartNumericValue&lt;long&gt;; null is
        /// returned only when there are no data objects.
        /// </summary>
        private SmartNumericValue<long> GetNetLength()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (long)GetDataObjectPropertyValue("NetLength");
        }

        /// <summary>
        /// Unboxes a double and converts it implicitly to SmartNumericValue&lt;double&gt;.
        /// </summary>
        private SmartNumericValue<double> GetMiterSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (double)GetDataObjectPropertyValue("MiterSize");
        }

        /// <summary>
        /// The SmartNumericValue instance itself is passed to the data-object accessor.
        /// </summary>
        private void SetMiterSize(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("MiterSize", newValue);
            OnPropertyChanged("MiterSize");
        }

        /// <summary>
        /// Same read path as GetMiterSize, under the MinimumArcSize name.
        /// </summary>
        private SmartNumericValue<double> GetMinimumArcSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (double)GetDataObjectPropertyValue("MinimumArcSize");
        }

        /// <summary>
        /// Like SetMiterSize, this passes the SmartNumericValue instance on unchanged.
        /// </summary>
        private void SetMinimumArcSize(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue("MinimumArcSize", newValue);
            OnPropertyChanged("MinimumArcSize");
        }

        /// <summary>
        /// Returns false while no data objects are set.
        /// </summary>
        private bool GetIsDiffPair()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("IsDiffPair");
        }

        /// <summary>
        /// Returns false while no data objects are set.
        /// </summary>
        private bool GetKeepCoupled()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("KeepCoupled");
        }

        /// <summary>
        /// Write, then notify KeepCoupled.
        /// </summary>
        private void SetKeepCoupled(bool newValue)
        {
            SetDataObjectPropertyValue("KeepCoupled", newValue);
            OnPropertyChanged("KeepCoupled");
        }

        /// <summary>
        /// Returns false while no data objects are set.
        /// </summary>
        private bool GetDragWithMiters()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("DragWithMiters");
        }

        private void SetDragWithMiters(bool newValue)
        {
            SetDataObjectPropertyValue("DragWithMiters", newValue);
            OnPropertyChanged("DragWithMiters");
        }

        /// <summary>
        /// Returns false while no data objects are set.
        /// </summary>
        private bool GetMergeParallel()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("MergeParallel");
        }

        private void SetMergeParallel(bool newValue)
        {
            SetDataObjectPropertyValue("MergeParallel", newValue);
            OnPropertyChanged("MergeParallel");
        }

        /// <summary>
        /// Returns false while no data objects are set, otherwise unboxes a bool.
        /// </summary>
        private bool GetDisableTraceCenteringWhenDragging()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("DisableTraceCenteringWhenDragging");
        }

        /// <summary>
        /// Last of the Set methods; it writes by name and then raises PropertyChanged under the
        /// same name.
        /// </summary>
        private void SetDisableTraceCenteringWhenDragging(bool newValue)
        {
            SetDataObjectPropertyValue("DisableTraceCenteringWhenDragging", newValue);
            OnPropertyChanged("DisableTraceCenteringWhenDragging");
        }
        #endregion
    }
}
