/*
 * Backs a property panel for one or more selected parametrized data objects. It exposes their
 * parameters as a grid collection, cached in `parameters` and rebuilt on first read after the
 * cache is cleared. With several objects selected, only parameters present in every object are
 * shown, grouped by name. Add and delete change the underlying objects (batched in one graphical
 * document update for multi-selection), then clear the cache, raise change notification and
 * reselect a row. A reload keeps the grid selection by parameter name. The designator properties
 * pass reads and writes through to same-named data object properties, each setter guarded against
 * re-entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.Contracts.Wrappers.SD;
using Melnotro.Designer.InteractiveProperties.Providers.SD.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Data.Extensions;
using InteractiveProperties.Providers.SD.DataModel.Wrappers;
using InteractiveProperties.Providers.SD.Views.Behaviors;
using Rt_SystemDesign;
using MeasurementSystem = Melnotro.Designer.InteractiveProperties.Contracts.MeasurementSystem;

namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// The view model's data objects are always `SdParametrizedDataObject`; every parameter
    /// operation reads and writes them through `DataObjects`.
    /// </summary>
    public class SdParametrizedViewModel : SdBaseViewModel
    {
        /// <summary>
        /// Cached grid collection; null means stale. Add, delete and reload set it to null so the
        /// next `Parameters` read rebuilds it from the data objects.
        /// </summary>
        private SdParameterWrapperCollection parameters;

        private SdParameterWrapper currentParameter;

        private ICommand addParameterCommand;
        private ICommand deleteParameterCommand;

        /// <summary>
        /// True while `OnReload` or `Unload` runs, and raised through change notification so the
        /// view can react to an in-progress refresh.
        /// </summary>
        private bool isRefreshing;

        [HiddenForMultiselectionDissimilarObjects]
        public SdParameterWrapperCollection Parameters => GetParameters();

        /// <summary>
        /// Reading `Parameters` builds the collection if it is not cached; a null or empty
        /// collection gives false.
        /// </summary>
        public bool HasParameters => Parameters?.Any() == true;

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public override MeasurementSystem MeasurementSystem
        {
            get
            {
                // Only the first data object's document is consulted. With no data objects, no
                // document or no measurement system the result stays Imperial; any value other
                // than Imperial, not just metric, maps to Metric.
                MeasurementSystem result = MeasurementSystem.Imperial;
                Rt_SystemDesign.MeasurementSystem? measurementSystemByUnit =
                    DataObjects?.FirstOrDefault()?.Document?.GetDocumentUnits().GetMeasurementSystem();

                if (measurementSystemByUnit.HasValue)
                {
                    if (measurementSystemByUnit != Rt_SystemDesign.MeasurementSystem.Imperial)
                    {
                        result = MeasurementSystem.Metric;
                    }
                }

                return result;
            }
        }

        public SdParameterWrapper CurrentParameter
        {
            get => currentParameter;
            set
            {
                currentParameter = value;
                OnPropertyChanged(nameof(CurrentParameter));
            }
        }

        /// <summary>
        /// Adding is always allowed; the command parameter is ignored by `AddParameter`.
        /// </summary>
        public ICommand AddParameterCommand => addParameterCommand ??= new RelayCommand(AddParameter, p => true, nameof(AddParameterCommand), this);

        /// <summary>
        /// Deleting is enabled only while the grid has selected rows; evaluating this may build the
        /// parameter collection.
        /// </summary>
        public ICommand DeleteParameterCommand => deleteParameterCommand ??= new RelayCommand(DeleteParameter, p => CanDeleteParameter(), nameof(DeleteParameterCommand), this);

        /// <summary>
        /// Initial value written to the new parameter on each data object.
        /// </summary>
        private const string NewParameterValue = "*";

        /// <summary>
        /// With more than one data object the whole transaction runs between `BeginUpdate` and
        /// `EndUpdate` of the first parent's graphical document, so changes to several components
        /// are applied as one batch; `finally` ends the update even if the transaction throws. With
        /// one data object the transaction runs directly.
        /// </summary>
        private void ExecuteAction(Action transaction)
        {
            if (IsSelectedMultipleComponent)
            {
                IDrawingDocument graphicDocument = DataObjects.Select(x => x.GetParentObject()?.GetGraphicalDocument()).FirstOrDefault();
                if (graphicDocument != null)
                {
                    try
                    {
                        graphicDocument.BeginUpdate();
                        transaction();
                    }
                    finally
                    {
                        graphicDocument.EndUpdate();
                    }
                }
            }
            else
            {
                transaction();
            }
        }

        private bool CanDeleteParameter()
        {
            return Parameters?.SelectedItems?.Any() == true;
        }

        /// <summary>
        /// Expects the grid's selected rows; any other argument does nothing. After deletion the
        /// row just above the topmost deleted row is selected, e.g. deleting rows 3 and 5 gives
        /// rowHandle 3 and selects row 2.
        /// </summary>
        private void DeleteParameter(object param)
        {
            if (param is IEnumerable<SelectedGridItem> segments)
            {
                int rowHandle = segments.Select(p => p.Index).Min();

                ExecuteAction(() =>
                {
                    var paramsToDelete = new List<ISdParameter>();
                    foreach (var item in segments)
                    {
                        // A merged group stands for one name shared by all selected objects, so
                        // its first member is enough to supply the name to remove.
                        if (item.Item is SdParameterWrapperGroup paramGroup)
                        {
                            paramsToDelete.Add(paramGroup.Parameters.FirstOrDefault());
                        }
                        else if (item.Item is SdParameterWrapper parameterWrapper)
                        {
                            paramsToDelete.Add(parameterWrapper);
                        }
                    }
                    // Deletion is by name across every parent, so each name is removed from all
                    // components even though it was taken from one wrapper; entries are processed
                    // in ascending `PositionY`.
                    foreach (var parameter in paramsToDelete.OrderBy(p => p.PositionY))
                    {
                        string name = parameter.Name;
                        // Parameters with a null or empty name are skipped, since removal is keyed
                        // by name.
                        if (!string.IsNullOrEmpty(name))
                        {
                            // The parents are materialized into an array before any
                            // `RemoveParameter` call runs.
                            foreach (var item in DataObjects.Select(x => x.GetParentObject()).ToArray())
                            {
                                item.RemoveParameter(name);
                            }
                        }
                    }
                });
                // Clearing the cache before notifying makes the binding, and the `TryGetValue`
                // below, see a collection rebuilt without the deleted parameters.
                parameters = null;

                OnPropertyChanged(nameof(Parameters));

                if (Parameters.TryGetValue(rowHandle - 1, out ISdParameter dissimilarParameterWrapper))
                {
                    Parameters.SelectedItems.Add(dissimilarParameterWrapper);
                }
            }
        }

        private void AddParameter(object param)
        {
            // The name is generated once, outside the transaction, so every data object gets the
            // same name and the row can be found by it afterwards.
            string newParameterName = GenerateNewParameterName();
            ExecuteAction(() =>
            {
                foreach (var dataObject in DataObjects)
                {
                    dataObject.AddParameter(newParameterName, NewParameterValue);
                }
            });
            parameters = null;

            OnPropertyChanged(nameof(Parameters));
            // `FindIndex` returns -1 when the name is not in the rebuilt collection, e.g. in a
            // merged view where the add did not reach every object; then the selection is left as
            // is.
            int addRowHandle = Parameters.FindIndex(p => string.Equals(p.Name, newParameterName));
            if (addRowHandle >= 0)
            {
                // The new row becomes the only selected row.
                Parameters.ClearSelectedItems();
                Parameters.SelectedItems.Add(Parameters[addRowHandle]);
            }
        }

        /// <summary>
        /// Only the delete command is forwarded; the add command has no can-execute condition to
        /// suspend.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            (deleteParameterCommand as RelayCommand)?.Suspend();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();
            (deleteParameterCommand as RelayCommand)?.Resume();
        }

        /// <summary>
        /// A null `DataObjects` gives a null count, which compares as false, so it is treated as a
        /// single selection.
        /// </summary>
        private bool IsSelectedMultipleComponent => DataObjects?.Count() > 1;

        private SdParameterWrapperCollection GetParameters()
        {
            if (parameters != null)
            {
                return parameters;
            }

            // One object: its own "Parameters" property value is used as is. Several objects: a
            // new merged collection is built.
            parameters = IsSelectedMultipleComponent ? GetMergedComponentParameters() : (SdParameterWrapperCollection)GetDataObjectPropertyValue("Parameters");

            return parameters;
        }

        /// <summary>
        /// The object with the most parameters drives the loop (the first such object on a tie).
        /// For each of its names a group is added only if every object has that name. Example: A
        /// has P1, P2, P3 and B has P1, P3; A drives, and groups for P1 and P3 are built.
        /// </summary>
        private SdParameterWrapperCollection GetMergedComponentParameters()
        {
            var mergedParameters = new SdParameterWrapperCollection(DataObjects) { IsGroupUpdate = true };

            foreach (var parameter in DataObjects.OrderByDescending(d => d.Parameters.Count).Select(d => d.Parameters).First().ToList())
            {
                var parameterList = GetCommonParameters(parameter.Name);
                if (parameterList != null)
                {
                    mergedParameters.Add(new SdParameterWrapperGroup(parameterList, DataObjects));
                }
            }

            return mergedParameters;
        }

        /// <summary>
        /// Name matching ignores case. Returns null as soon as one data object lacks the name,
        /// which drops it from the merged view; an object with several matching names contributes
        /// all of them.
        /// </summary>
        private IEnumerable<ISdParameter> GetCommonParameters(string parameterName)
        {
            var result = new List<ISdParameter>();
            foreach (var dataObject in DataObjects)
            {
                var sameParams = dataObject.Parameters.Where(p => string.Equals(p.Name, parameterName, StringComparison.OrdinalIgnoreCase)).ToList();
                if (sameParams.Count == 0) return null;
                result.AddRange(sameParams);
            }

            return result;
        }

        /// <summary>
        /// While the grid is editing, the cached collection and selection are kept and the reload
        /// returns without calling the base reload.
        /// </summary>
        protected override void OnReload()
        {
            IsRefreshing = true;
            DesignatorFont?.NotifyPropertiesChanged();
            if (parameters != null)
            {
                if (parameters.IsEditing)
                {
                    return;
                }

                // Order matters: the selection is saved before it is cleared and the cache
                // dropped, the base reload refreshes the data objects, reading `Parameters`
                // rebuilds the collection, and only then can names be matched back to new rows.
                StoreSelectedParameters();
                parameters.ClearSelectedItems();
                parameters = null;
                base.OnReload();
                Parameters.NotifyPropertiesChanged();
                RestoreSelectedParameters();
            }
            else
            {
                base.OnReload();
            }
            IsRefreshing = false;
        }

        /// <summary>
        /// Names of the rows selected before the last reload; the set itself is case-sensitive, but
        /// restore compares names ignoring case.
        /// </summary>
        private readonly HashSet<string> selectedParameterNames = new HashSet<string>();

        private void StoreSelectedParameters()
        {
            if (parameters != null)
            {
                selectedParameterNames.Clear();
                foreach (var p in parameters.SelectedItems)
                {
                    selectedParameterNames.Add(p.Name);
                }
            }
        }

        private void RestoreSelectedParameters()
        {
            // Restores only into an empty selection, so a selection already made is not
            // overwritten.
            if (parameters != null && Parameters.SelectedItems.Count == 0)
            {
                bool restored = false;

                if (selectedParameterNames.Any())
                {
                    foreach (var selectedParameterName in selectedParameterNames)
                    {
                        var param = Parameters.FirstOrDefault(p => string.Equals(p.Name, selectedParameterName, StringComparison.OrdinalIgnoreCase));
                        // Skips a name already selected, so two saved names that differ only in
                        // case do not select one row twice.
                        if (param != null && !Parameters.SelectedItems.Any(p => string.Equals(p.Name, param.Name, StringComparison.OrdinalIgnoreCase)))
                        {
                            Parameters.SelectedItems.Add(param);
                            restored = true;
                        }
                    }
                }

                // When no saved name matched, the first parameter by name order is selected, e.g.
                // among "Width" and "Angle" it is "Angle".
                if (!restored)
                {
                    var param = Parameters.OrderBy(p => p.Name).FirstOrDefault();
                    if (param != null)
                    {
                        Parameters.SelectedItems.Add(param);
                    }
                }
            }
        }

        /// <summary>
        /// Returns "Parameter" plus the smallest positive number not used by any data object.
        /// Example: with Parameter1 and Parameter2 present somewhere, the result is Parameter3; if
        /// only Parameter2 exists, it is Parameter1.
        /// </summary>
        private string GenerateNewParameterName()
        {
            int id = 1;
            while (true)
            {
                string name = "Parameter" + id;
                if (DataObjects.All(d => !d.ExistParameterName(name)))
                {
                    return name;
                }

                id++;
            }
        }

        /// <summary>
        /// Marks the view model as refreshing for the duration of the base unload.
        /// </summary>
        public override void Unload()
        {
            IsRefreshing = true;
            base.Unload();
            IsRefreshing = false;
        }


        /// <summary>
        /// Behavior types attached to this view model's editor.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(SdIsLinkedPropertyEditableBehavior),
                typeof(SdParametrizedBehavior),
                typeof(SdIsReadOnlyBehavior),
            };
        }

        /// <summary>
        /// True only when all five designator settings pass the base `IsPropertyValueDefined`
        /// check; evaluation stops at the first one that fails.
        /// </summary>
        public bool DesignatorOtherSettingsValueDefined =>
            IsPropertyValueDefined(nameof(DesignatorPositionX))
            && IsPropertyValueDefined(nameof(DesignatorPositionY))
            && IsPropertyValueDefined(nameof(DesignatorFontStyle))
            && IsPropertyValueDefined(nameof(DesignatorAutoposition))
            && IsPropertyValueDefined(nameof(DesignatorLockPropertyValue));

        /// <summary>
        /// The font wrapper is inspected only after the base has taken the new data objects, so it
        /// is the new objects' font.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            WrapperInspect(nameof(DesignatorFont), DesignatorFont);
        }

        /// <summary>
        /// Removes the inspection of the old font before the base switches data objects, pairing
        /// with `OnDataObjectsChanged`.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            RemoveWrapperInspect(nameof(DesignatorFont));
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SdParametrizedDataObject);
        [ViewGeneratorIgnore]
        public IEnumerable<SdParametrizedDataObject> DataObjects
        {
            // Casts each stored object, so a data object of another type throws when enumerated.
            get => DataObjectsInternal?.Cast<SdParametrizedDataObject>();
            set
            {
                // Assigning the same collection instance again raises no change notification.
                if (ReferenceEquals(DataObjectsInternal, value))
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Logical Data Holder Group";
        [DisplayName("Designator")]
        public string Designator
        {
            get => GetDesignator();
            set
            {
                // The flag drops any write that arrives while this setter is still running, such
                // as a binding writing back during change notification; `finally` clears it even
                // if the write throws. The other designator setters follow the same pattern with
                // their own flags.
                if (!supressDesignator)
                {
                    try
                    {
                        supressDesignator = true;
                        SetDesignator(value);
                    }
                    finally
                    {
                        supressDesignator = false;
                    }
                }
            }
        }
        [DisplayName("DesignatorVisible")]
        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();
            set
            {
                if (!supressDesignatorVisible)
                {
                    try
                    {
                        supressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        supressDesignatorVisible = false;
                    }
                }
            }
        }
        [DisplayName("DesignatorFontStyle")]
        public FontStyle DesignatorFontStyle
        {
            get => GetDesignatorFontStyle();
            set
            {
                if (!supressDesignatorFontStyle)
                {
                    try
                    {
                        supressDesignatorFontStyle = true;
                        SetDesignatorFontStyle(value);
                    }
                    finally
                    {
                        supressDesignatorFontStyle = false;
                    }
                }
            }
        }
        [DisplayName("DesignatorPositionX")]
        public double DesignatorPositionX
        {
            get => GetDesignatorPositionX();
            set
            {
                if (!supressDesignatorPositionX)
                {
                    try
                    {
                        supressDesignatorPositionX = true;
                        SetDesignatorPositionX(value);
                    }
                    finally
                    {
                        supressDesignatorPositionX = false;
                    }
                }
            }
        }
        [DisplayName("DesignatorPositionY")]
        public double DesignatorPositionY
        {
            get => GetDesignatorPositionY();
            set
            {
                if (!supressDesignatorPositionY)
                {
                    try
                    {
                        supressDesignatorPositionY = true;
                        SetDesignatorPositionY(value);
                    }
                    finally
                    {
                        supressDesignatorPositionY = false;
                    }
                }
            }
        }
        [DisplayName("DesignatorAutoposition")]
        public bool DesignatorAutoposition
        {
            get => GetDesignatorAutoposition();
            set
            {
                if (!supressDesignatorAutoposition)
                {
                    try
                    {
                        supressDesignatorAutoposition = true;
                        SetDesignatorAutoposition(value);
                    }
                    finally
                    {
                        supressDesignatorAutoposition = false;
                    }
                }
            }
        }
        [DisplayName("DesignatorLockPropertyValue")]
        public bool DesignatorLockPropertyValue
        {
            get => GetDesignatorLockPropertyValue();
            set
            {
                if (!supressDesignatorLockPropertyValue)
                {
                    try
                    {
                        supressDesignatorLockPropertyValue = true;
                        SetDesignatorLockPropertyValue(value);
                    }
                    finally
                    {
                        supressDesignatorLockPropertyValue = false;
                    }
                }
            }
        }
        /// <summary>
        /// Read-only; the wrapper is refreshed on reload through `NotifyPropertiesChanged` and
        /// inspected across data object changes.
        /// </summary>
        [DisplayName("DesignatorFont")]
        public SdFontWrapper DesignatorFont => GetDesignatorFont();

        private string GetDesignator()
        {
            // Without data objects each designator getter returns the type's default (null, false,
            // 0 or the first enum value) instead of reading the base property.
            if (DataObjectsInternal is null)
                return default;
            return (string)GetDataObjectPropertyValue("Designator");
        }

        private void SetDesignator(string newValue)
        {
            // The value is written through the base to the data objects before change
            // notification, so bindings re-read the stored value.
            SetDataObjectPropertyValue("Designator", newValue);
            OnPropertyChanged(nameof(Designator));
        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal is null)
                return default;
            return (bool)GetDataObjectPropertyValue("DesignatorVisible");
        }

        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorVisible", newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }

        private FontStyle GetDesignatorFontStyle()
        {
            if (DataObjectsInternal is null)
                return default;
            return (FontStyle)GetDataObjectPropertyValue("DesignatorFontStyle");
        }

        private void SetDesignatorFontStyle(FontStyle newValue)
        {
            SetDataObjectPropertyValue("DesignatorFontStyle", newValue);
            OnPropertyChanged(nameof(DesignatorFontStyle));
        }

        private double GetDesignatorPositionX()
        {
            if (DataObjectsInternal is null)
                return default;
            return (double)GetDataObjectPropertyValue("DesignatorPositionX");
        }

        private void SetDesignatorPositionX(double newValue)
        {
            SetDataObjectPropertyValue("DesignatorPositionX", newValue);
            OnPropertyChanged(nameof(DesignatorPositionX));
        }

        private double GetDesignatorPositionY()
        {
            if (DataObjectsInternal is null)
                return default;
            return (double)GetDataObjectPropertyValue("DesignatorPositionY");
        }

        private void SetDesignatorPositionY(double newValue)
        {
            SetDataObjectPropertyValue("DesignatorPositionY", newValue);
            OnPropertyChanged(nameof(DesignatorPositionY));
        }

        private bool GetDesignatorAutoposition()
        {
            if (DataObjectsInternal is null)
                return default;
            return (bool)GetDataObjectPropertyValue("DesignatorAutoposition");
        }

        private void SetDesignatorAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorAutoposition", newValue);
            OnPropertyChanged(nameof(DesignatorAutoposition));
        }

        private bool GetDesignatorLockPropertyValue()
        {
            if (DataObjectsInternal is null)
                return default;
            return (bool)GetDataObjectPropertyValue("DesignatorLockPropertyValue");
        }

        private void SetDesignatorLockPropertyValue(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorLockPropertyValue", newValue);
            OnPropertyChanged(nameof(DesignatorLockPropertyValue));
        }

        private SdFontWrapper GetDesignatorFont()
        {
            if (DataObjectsInternal is null)
                return default;
            return (SdFontWrapper)GetDataObjectPropertyValue("DesignatorFont");
        }
        /// <summary>
        /// One flag per designator property, so a write to one property does not block writes to
        /// another.
        /// </summary>
        bool supressDesignator, supressDesignatorVisible, supressDesignatorFontStyle, supressDesignatorPositionX;
        bool supressDesignatorPositionY, supressDesignatorAutoposition, supressDesignatorLockPropertyValue;
    }
}
