/*
 * Exposes a split plane, shown as "Polygon Pour", to the properties panel. Layer and pour settings
 * are read and written by property name through GetDataObjectPropertyValue and
 * SetDataObjectPropertyValue, and each setter is guarded against re-entry. RepourPolygonCommand
 * runs RepourPolygonAsync, which shows "Repouring...", pours the first data object, then shows
 * "Done" before clearing the list. The isRepouring flag is shared with OnReload, so a reload
 * during a repour neither clears those messages nor adds the not-poured warning. Otherwise
 * OnReload rebuilds the list with at most one warning whose action is that same command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;

using RT_ClientServerInterface;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public class PcbSplitPlaneViewModel : PcbNetPrimitiveViewModel, IPcbNetHolder
    {
        /// <summary>
        /// True from the start of RepourPolygonAsync until its finally block; OnReload reads it to
        /// leave progress messages in place.
        /// </summary>
        private bool isRepouring;
        private ICommand repourPolygonCommand;
        /// <summary>
        /// Backs NotificationMessages; the same instance is kept for the view model's lifetime and
        /// only its contents are replaced.
        /// </summary>
        private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();

        public PcbSplitPlaneViewModel(INavigationPcbService navigationPcbService, ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
        }

        /// <summary>
        /// Three behavior types are attached, and a new list is built on each call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() =>
            new List<Type>
            {
                typeof(PcbNetActionBehavior),
                typeof(PcbSplitPlaneBehavior),
                typeof(PcbNetPrimitiveBehavior)
            };

        public override IEnumerable<object> GetPropertyPossibleValues(System.Reflection.PropertyInfo prop)
        {
            // Layer choices come from the first data object only. If there is no selection, or
            // that object is not a PcbSplitPlaneDataObject, the result is null. Other properties
            // fall through to the base.
            if (prop.Name == nameof(Layer))
            {
                var first = DataObjectsInternal?.FirstOrDefault() as PcbSplitPlaneDataObject;
                return first?.GetPossibleLayers();
            }

            return base.GetPropertyPossibleValues(prop);
        }

        public ICommand RepourPolygonCommand
        {
            get
            {
                // Created on first access and then reused, so the property binding and the warning
                // message share one instance. Its can-execute predicate always returns true.
                return repourPolygonCommand ?? (repourPolygonCommand = new RelayCommand(async (parameter) =>
                {
                    await RepourPolygonAsync();
                }, p => true, nameof(RepourPolygonCommand), this));
            }
        }

        private async Task RepourPolygonAsync()
        {
            try
            {
                // Set before the first await, so a reload raised while messages are shown or the
                // pour runs sees it.
                isRepouring = true;

                this.notificationMessages.Clear();

                // Awaiting the 200 ms delay yields control before the synchronous pour call below
                // runs.
                await ReplaceNotificationCommand(NotificationMessageType.Information, "Repouring...", 200);

                var stopwatch = this.StartRecordTime();
                // Only the first data object is poured, even with several selected. The stopwatch
                // is stopped in finally, so the time is recorded even if the pour throws.
                try
                {
                    (DataObjects?.FirstOrDefault())?.PourSplitPlane();
                }
                finally
                {
                    this.StopRecordTime(stopwatch, nameof(RepourPolygonCommand));
                }

                // Reached only when the pour returns normally. An exception skips "Done", but the
                // outer finally still resets the flag and clears the list.
                await ReplaceNotificationCommand(NotificationMessageType.Success, "Done", 700);
            }
            finally
            {
                isRepouring = false;
                this.notificationMessages.Clear();
            }
        }

        /// <summary>
        /// Replaces the list with a single message, raises NotificationMessages, then waits
        /// awaitTime milliseconds. With 200 and 700 from RepourPolygonAsync, the progress and done
        /// messages each stay at least that long.
        /// </summary>
        private async Task ReplaceNotificationCommand(NotificationMessageType messageType, string message, int awaitTime)
        {
            this.notificationMessages.Clear();
            this.notificationMessages.Add(new PanelNotificationMessage(messageType, message, null, null));
            OnPropertyChanged(nameof(NotificationMessages));
            await Task.Delay(awaitTime);
        }

        protected override void OnReload()
        {
            // During a repour the progress message is kept; otherwise the list is emptied before
            // being rebuilt.
            if (!isRepouring)
            {
                this.notificationMessages.Clear();
            }

            base.OnReload();

            if (!IsDialogMode)
            {
                // The warning needs a split plane that is invalid and on the board, with neither a
                // repour nor placing in progress. A null DataObjects counts as no match through ??
                // false.
                if ((!isRepouring) && (DataObjects?.Any(x => x.IsSplitPlaneInvalid && x.InBoard && !IsPlacing) ?? false))
                {
                    // The warning is added only to an empty list, so it never stacks behind an
                    // existing message.
                    if (notificationMessages.Count == 0)
                    {
                        notificationMessages.Add(new PanelNotificationMessage(NotificationMessageType.Warning,
                            Resources.PolygonPour_PolygonNotPoured, Resources.PolygonPour_Repour, RepourPolygonCommand));
                    }
                }
            }
            // Both notifications are raised on every reload, whether or not the list changed.
            OnPropertyChanged(nameof(HaveNotifications));
            OnPropertyChanged(nameof(NotificationMessages));
        }

        public PolygonPourFillMode FillMode { get; }

        /// <summary>
        /// True only outside dialog mode and when no selected object lies off the board. A null
        /// DataObjects counts as none off board, so with no selection outside dialog mode this
        /// gives true.
        /// </summary>
        public override bool IsExtraActionAvailable => !(DataObjects?.Any(x => !x.InBoard) ?? false) && !IsDialogMode;

        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// Computed from the message list on each read; OnReload raises its change notification.
        /// </summary>
        public override bool HaveNotifications => this.NotificationMessages.Any();

        public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbSplitPlaneDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbSplitPlaneDataObject> DataObjects
        {
            // Cast converts elements lazily during enumeration, and a null DataObjectsInternal
            // gives null rather than an empty sequence.
            get => DataObjectsInternal?.Cast<PcbSplitPlaneDataObject>();
            set
            {
                // object.Equals treats two nulls or the same instance as equal, so reassigning
                // raises no notification.
                if (Equals(DataObjectsInternal, value))
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Polygon Pour";

        [PropertyGroup((int)PcbPropertyGroup.BasicProperties)]
        public IBaseWrapper Layer
        {
            get => GetLayer();
            set
            {
                // The flag blocks re-entry: if the notification raised inside SetLayer leads back
                // into this setter, the nested write is ignored. The finally block resets the flag
                // even when SetLayer throws, and the other settings use the same pattern.
                if (!supressLayer)
                {
                    try
                    {
                        this.supressLayer = true;
                        SetLayer(value);
                    }
                    finally
                    {
                        this.supressLayer = false;
                    }
                }
            }
        }

        public bool RemoveIslandsByArea
        {
            get => GetRemoveIslandsByArea();
            set
            {
                if (!supressRemoveIslandsByArea)
                {
                    try
                    {
                        this.supressRemoveIslandsByArea = true;
                        SetRemoveIslandsByArea(value);
                    }
                    finally
                    {
                        this.supressRemoveIslandsByArea = false;
                    }
                }
            }
        }

        [ConverterType("SquareMilsConverter")]
        public double IslandAreaThreshold
        {
            get => GetIslandAreaThreshold();
            set
            {
                if (!supressIslandAreaThreshold)
                {
                    try
                    {
                        this.supressIslandAreaThreshold = true;
                        SetIslandAreaThreshold(value);
                    }
                    finally
                    {
                        this.supressIslandAreaThreshold = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> ArcApproximation
        {
            get => GetArcApproximation();
            set
            {
                if (!supressArcApproximation)
                {
                    try
                    {
                        this.supressArcApproximation = true;
                        SetArcApproximation(value);
                    }
                    finally
                    {
                        this.supressArcApproximation = false;
                    }
                }
            }
        }

        public bool RemoveNarrowNecks
        {
            get => GetRemoveNarrowNecks();
            set
            {
                if (!supressRemoveNarrowNecks)
                {
                    try
                    {
                        this.supressRemoveNarrowNecks = true;
                        SetRemoveNarrowNecks(value);
                    }
                    finally
                    {
                        this.supressRemoveNarrowNecks = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> NeckWidthThreshold
        {
            get => GetNeckWidthThreshold();
            set
            {
                if (!supressNeckWidthThreshold)
                {
                    try
                    {
                        this.supressNeckWidthThreshold = true;
                        SetNeckWidthThreshold(value);
                    }
                    finally
                    {
                        this.supressNeckWidthThreshold = false;
                    }
                }
            }
        }

        public bool RemoveDead
        {
            get => GetRemoveDead();
            set
            {
                if (!supressRemoveDead)
                {
                    try
                    {
                        this.supressRemoveDead = true;
                        SetRemoveDead(value);
                    }
                    finally
                    {
                        this.supressRemoveDead = false;
                    }
                }
            }
        }

        public bool OptimalVoidRotation
        {
            get => GetOptimalVoidRotation();
            set
            {
                if (!supressOptimalVoidRotation)
                {
                    try
                    {
                        this.supressOptimalVoidRotation = true;
                        SetOptimalVoidRotation(value);
                    }
                    finally
                    {
                        this.supressOptimalVoidRotation = false;
                    }
                }
            }
        }

        private IBaseWrapper GetLayer()
        {
            // A null value maps to the base's empty-selection placeholder for Layer instead of a
            // wrapper around null. Any other value is wrapped as a PcbLayer wrapper.
            var selectedValue = GetDataObjectPropertyValue(nameof(Layer));
            if (selectedValue == null)
            {
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;
            }

            var result = WrapExternalObject(selectedValue, BaseWrapperType.PcbLayer);
            return result;
        }

        private void SetLayer(IBaseWrapper newValue)
        {
            // The wrapper is unwrapped before storing, and a null wrapper stores null.
            SetDataObjectPropertyValue(nameof(Layer), newValue?.WrappedObject);
            OnPropertyChanged(nameof(Layer));
        }

        private bool GetRemoveIslandsByArea()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            var result = (bool)GetDataObjectPropertyValue(nameof(RemoveIslandsByArea));
            return result;
        }

        private void SetRemoveIslandsByArea(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveIslandsByArea), newValue);
            OnPropertyChanged(nameof(RemoveIslandsByArea));
        }

        private double GetIslandAreaThreshold()
        {
            // Returns 0 with no data objects; otherwise the stored value must be a boxed double.
            if (DataObjectsInternal == null)
            {
                return 0;
            }

            var result = (double)GetDataObjectPropertyValue(nameof(IslandAreaThreshold));
            return result;
        }

        private void SetIslandAreaThreshold(double newValue)
        {
            SetDataObjectPropertyValue(nameof(IslandAreaThreshold), newValue);
            OnPropertyChanged(nameof(IslandAreaThreshold));
        }

        private SmartNumericValue<int> GetArcApproximation()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Unboxed as int and converted to SmartNumericValue<int> on return; the getter returns
            // null when no data objects are loaded.
            var result = (int)GetDataObjectPropertyValue(nameof(ArcApproximation));
            return result;
        }

        private void SetArcApproximation(SmartNumericValue<int> newValue)
        {
            // The SmartNumericValue is passed through as-is, unlike the getter, which reads back a
            // plain int.
            SetDataObjectPropertyValue(nameof(ArcApproximation), newValue);
            OnPropertyChanged(nameof(ArcApproximation));
        }

        private bool GetRemoveNarrowNecks()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            var result = (bool)GetDataObjectPropertyValue(nameof(RemoveNarrowNecks));
            return result;
        }

        private void SetRemoveNarrowNecks(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveNarrowNecks), newValue);
            OnPropertyChanged(nameof(RemoveNarrowNecks));
        }

        private SmartNumericValue<int> GetNeckWidthThreshold()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            var result = (int)GetDataObjectPropertyValue(nameof(NeckWidthThreshold));
            return result;
        }

        private void SetNeckWidthThreshold(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(NeckWidthThreshold), newValue);
            OnPropertyChanged(nameof(NeckWidthThreshold));
        }

        private bool GetRemoveDead()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            var result = (bool)GetDataObjectPropertyValue(nameof(RemoveDead));
            return result;
        }

        private void SetRemoveDead(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveDead), newValue);
            OnPropertyChanged(nameof(RemoveDead));
        }

        private bool GetOptimalVoidRotation()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            var result = (bool)GetDataObjectPropertyValue(nameof(OptimalVoidRotation));
            return result;
        }

        private void SetOptimalVoidRotation(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(OptimalVoidRotation), newValue);
            OnPropertyChanged(nameof(OptimalVoidRotation));
        }

        /// <summary>
        /// Re-entry guards, one per property with a guarded setter, each true only while that
        /// setter runs.
        /// </summary>
        private bool supressLayer;
        private bool supressRemoveIslandsByArea;
        private bool supressIslandAreaThreshold;
        private bool supressArcApproximation;
        private bool supressRemoveNarrowNecks;
        private bool supressNeckWidthThreshold;
        private bool supressRemoveDead;
        private bool supressOptimalVoidRotation;
    }
}
