/*
 * Exposes the routing-preview panel's settings for the first of one or more interactive routing
 * data objects. It covers the preview on/off flag, track width, via diameter and hole size, via
 * templates and stacked-via entries. Reads go through the first object, and most writes go through
 * the shared update strategy to all data objects. The constructor and Update run the same setup
 * steps in a fixed order, then refresh the routing-layer list. Track widths the user types that
 * are not predefined are kept in a static five-entry history shared by every instance, which feeds
 * the width drop-down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Template;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// View model for routing preview on new workflow.
    /// </summary>
    internal class RoutingPreviewViewModel : PropertyViewModelBase<BasePcbRoutingInteractiveProcessDataObject>
    {
        /// <summary>
        /// Upper bound on the shared width history; once it holds this many entries, the oldest is
        /// dropped before a new one is queued.
        /// </summary>
        private const int MaxRecentValuesCount = 5;
        private readonly ISettingsService settingsService;

        /// <summary>
        /// Settings key for the preview flag, stored in a section named after the runtime type of
        /// the first data object.
        /// </summary>
        private const string ShowRoutingPreviewKey = "ShowRoutingPreview";

        /// <summary>
        /// Converts between the integer lengths held by the data objects and display strings in the
        /// object's measurement system, and parses user input back.
        /// </summary>
        private readonly LengthValueConverter lengthFormatter;
        /// <summary>
        /// Backing list for Templates, rebuilt from the first object's pad/via templates and sorted
        /// by name in SetupViaTemplatesList.
        /// </summary>
        private readonly ObservableCollectionEx<TemplateItemViewModel> viaTemplates = new ObservableCollectionEx<TemplateItemViewModel>();
        
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IAnalyticsService analyticsService;
        /// <summary>
        /// Taken from the shared data in the constructor; every setter here routes its change to
        /// the data objects through this strategy.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        
        /// <summary>
        /// Static, so every instance of this view model in the process sees and extends the same
        /// width history; the oldest entry is at the head, the newest at the tail.
        /// </summary>
        private static readonly Queue<int> RecentWidthValues = new Queue<int>();

        /// <summary>
        /// The list of predefined values of Width.
        /// </summary>
        public ObservableCollectionEx<AvailableWidthValue?> AvailableWidthValues { get; } =
            new ObservableCollectionEx<AvailableWidthValue?>();

        /// <summary>
        /// Current plain-via template selection; null when the object has no template or its ID
        /// matches no entry in Templates.
        /// </summary>
        private TemplateItemViewModel selectedViaTemplate;
        /// <summary>
        /// Current stacked-via selection, built from the first stack entry's template rather than
        /// taken from Templates.
        /// </summary>
        private TemplateItemViewModel selectedStackedViaTemplate;

        public RoutingPreviewViewModel(
            IReadOnlyList<BasePcbRoutingInteractiveProcessDataObject> dataObjects,
            ISettingsService settingsService,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData,
            IAnalyticsService analyticsService)
            : base(dataObjects)
        {
            // The update strategy must be read from the shared data before any setter runs,
            // because every setter depends on it.
            this.settingsService = settingsService;
            this.lengthFormatter = lengthFormatter;
            this.propertiesSharedData = propertiesSharedData;
            this.analyticsService = analyticsService;
            this.updateStrategy = propertiesSharedData.UpdateStrategy;

            // Order matters: IsViaStackAvailable must be set before SetupViaTemplates reads it,
            // and the template list must be filled before SetupViaTemplates looks up the selected
            // ID in it.
            SetupIsPreviewShownState();
            UpdateAvailableWidthValues();
            // True only when the first object has a current stack holding at least one via entry;
            // a null stack counts as zero.
            IsViaStackAvailable = (FirstObjectUnchecked.GetCurrentStack()?.GetState_ViaDataCount() ?? 0) > 0;
            SetupViaTemplatesList();
            SetupViaTemplates();

            // Layer data wraps only the first object and is filled at once, so searches made right
            // after construction already see layer names.
            RoutingLayersData = new RoutingLayersDataViewModel(this.FirstObjectUnchecked);
            RoutingLayersData.UpdateLayersData();
        }

        public override string PropAutomationId => "RoutingPreview";

        /// <summary>
        /// Releases the layer view model, then the base data objects, then every template item in
        /// Templates. The stacked selection built in SetupViaTemplates is not part of that list.
        /// </summary>
        public override void ReleaseDataObjects()
        {
            RoutingLayersData.ReleaseDataObject();
            ReleaseDataObjectsBase();

            foreach (var template in Templates)
            {
                template.ReleaseDataObject();
            }
        }

        // Have to override this to avoid cycle dependency on WidthMode.
        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        /// <summary>
        /// Repeats the constructor's setup sequence in the same order. The empty property name then
        /// tells WPF bindings that every property may have changed.
        /// </summary>
        public override void Update()
        {
            SetupIsPreviewShownState();
            UpdateAvailableWidthValues();
            IsViaStackAvailable = (FirstObjectUnchecked.GetCurrentStack()?.GetState_ViaDataCount() ?? 0) > 0;
            SetupViaTemplatesList();
            SetupViaTemplates();

            RoutingLayersData.UpdateLayersData();

            OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Yields the labels and current values a property search can match. The size strings and
        /// the template name come from the stacked set when a via stack exists, and from the plain
        /// set otherwise. A template name is added only when one is selected.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return this.IsPreviewShown
                ? Resources.HidePreview
                : Resources.ShowPreview;
            yield return Resources.ViaDiameter;
            yield return Resources.ViaHoleSize;
            yield return Resources.Width;
            yield return Resources.Shortcut_ViaDiameter;
            yield return Resources.Shortcut_Width;
            yield return Resources.Via;
            yield return this.WidthString;

            if (this.IsViaStackAvailable)
            {
                yield return this.StackedViaSizeString;
                yield return this.StackedHoleSizeString;

                if (this.selectedStackedViaTemplate != null)
                {
                    yield return this.selectedStackedViaTemplate?.Name;
                }
            }
            else
            {
                yield return this.ViaDiameterString;
                yield return this.HoleSizeString;
                if (this.selectedViaTemplate != null)
                {
                    yield return this.selectedViaTemplate?.Name;
                }
            }

            // Guarded because search can run before layer data is available; each layer
            // contributes both its number and its name.
            if (this.RoutingLayersData?.LayersData != null)
            {
                foreach (DrawingLayerData layerData in this.RoutingLayersData.LayersData)
                {
                    yield return layerData.LayerNumber.ToString();
                    yield return layerData.LayerName;
                }
            }
        }

        /// <summary>
        /// Restores the preview flag from settings. The field is written directly so that loading
        /// does not write the setting back or report an analytics event. A missing or unparseable
        /// value leaves the flag unchanged, which is false for a new instance.
        /// </summary>
        private void SetupIsPreviewShownState()
        {
            // bool.TryParse ignores case, so the lowercase "true"/"false" the setter writes reads
            // back correctly.
            if (bool.TryParse(settingsService.ReadSection(FirstObjectUnchecked.GetType().Name, ShowRoutingPreviewKey), out var isPreviewShownValue))
            {
                this.isPreviewShown = isPreviewShownValue;
                OnPropertyChanged(nameof(this.IsPreviewShown));
            }
        }

        private bool isPreviewShown;

        /// <inheritdoc cref="FullMode.ShowRoutingPreview" />
        public bool IsPreviewShown
        {
            get => this.isPreviewShown;
            set
            {
                // The setting is written and the analytics event reported on every set, even when
                // the value did not change.
                this.Set(ref this.isPreviewShown, value);
                settingsService.WriteSection(FirstObjectUnchecked.GetType().Name, ShowRoutingPreviewKey, this.isPreviewShown.ToString().ToLowerInvariant());
                analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope, this.isPreviewShown ? "Preview.Show" : "Preview.Hide");
            }
        }

        /// <summary>
        /// Gets routing preview layers.
        /// </summary>
        public RoutingLayersDataViewModel RoutingLayersData { get; }

        /// <inheritdoc cref="IPcbTrackDesignator.UseViaTemplates" />
        public bool UseViaTemplates => GetFromFirstObjectChecked(r => r.UseViaTemplates);

        #region Vias

        /// <summary>
        /// Exposes the sorted template items for the template picker; ViaTemplate selections are
        /// expected to be items from this list.
        /// </summary>
        public IList<TemplateItemViewModel> Templates => this.viaTemplates;

        /// <inheritdoc cref="IPcbTrackDesignator.GetTemplate" />
        public TemplateItemViewModel ViaTemplate
        {
            get => this.selectedViaTemplate;
            set
            {
                // Null and re-selecting the same item are ignored, so clearing the picker never
                // removes the template from the data objects.
                if (value == null || value == this.selectedViaTemplate)
                {
                    return;
                }

                this.selectedViaTemplate = value;

                // Applies the chosen template to every data object, using the field just assigned.
                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    p => p.SetTemplate(this.selectedViaTemplate.Template),
                    this.PropertyId,
                    nameof(ViaTemplate));

                OnPropertyChanged(nameof(ViaTemplate));
                // The diameter and hole size are raised too, so bound fields re-read those values
                // after the template is applied.
                OnPropertyChanged(nameof(HoleSizeString));
                OnPropertyChanged(nameof(ViaDiameterString));

                this.InvokeNotifyDependentProperties();
            }
        }

        /// <summary>
        /// Gets or sets the stacked via template.
        /// </summary>
        public TemplateItemViewModel StackedViaTemplate
        {
            get => this.selectedStackedViaTemplate;
            set
            {
                if (value == null || value == this.selectedStackedViaTemplate)
                {
                    return;
                }

                // The stack and its entry count come from the first object only. With no stack or
                // no entries, the selection is left as it was and nothing is written.
                IPCB_RoutingViaStackInfo stack = FirstObjectUnchecked.GetCurrentStack();
                int stackCount = stack?.GetState_ViaDataCount() ?? 0;
                if (stackCount == 0) // do not modify stack via template if the track does not have a stack.
                {
                    return;
                }

                this.selectedStackedViaTemplate = value;

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r =>
                    {
                        // Every via entry in the stack gets the same template; for example, a
                        // three-entry stack gets SetState_Template called for indexes 0, 1 and 2.
                        for (int i = 0; i < stackCount; i++)
                        {
                            stack.GetState_ViaDataInfo(i).SetState_Template(value.Template);
                        }
                    },
                    this.PropertyId,
                    nameof(this.StackedViaTemplate));

                OnPropertyChanged(nameof(this.StackedViaTemplate));

                this.InvokeNotifyDependentProperties();
            }
        }

        public string ViaDiameterString
        {
            // The formatter returns an object, so the display string is obtained by a cast.
            get =>  GetFromFirstObjectChecked(r => (string)this.lengthFormatter.Convert(r.ViaDiameter, r.MeasurementSystem));
            set
            {
                // The current diameter is passed along with the text. On failure the converter's
                // message is thrown as a ValidationException, and no data object is touched.
                if (!this.lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.ViaDiameter, out int valueInt, out string error))
                {
                    throw new ValidationException(error);
                }

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r => r.ViaDiameter = valueInt,
                    this.PropertyId,
                    "ViaDiameter");

                OnPropertyChanged(nameof(this.ViaDiameterString));
            }
        }

        public string HoleSizeString
        {
            get => GetFromFirstObjectChecked(r => (string)this.lengthFormatter.Convert(r.HoleSize, r.MeasurementSystem));
            set
            {
                if (!this.lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.HoleSize, out int valueInt, out string error))
                {
                    throw new ValidationException(error);
                }

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r => r.HoleSize = valueInt,
                    this.PropertyId,
                    "HoleSize");

                OnPropertyChanged(nameof(this.HoleSizeString));
            }
        }

        public string StackedViaSizeString
        {
            get
            {
                // Returns null when the first object has no current stack; otherwise the size of
                // stack entry 0 stands for the whole stack.
                if (!GetFromFirstObjectChecked(r => r.GetCurrentStack() == null))
                {
                    return (string)this.lengthFormatter.Convert(
                        GetFromFirstObjectChecked(r => r.GetCurrentStack().GetState_ViaDataInfo(0).GetState_ViaSize()),
                        GetFromFirstObjectChecked(r => r.MeasurementSystem));
                }

                return null;
            }
            set
            {
                // As with the template setter, the stack is read from the first object, and
                // nothing is written when it has no entries.
                var stack = FirstObjectUnchecked.GetCurrentStack();
                var stackCount = stack?.GetState_ViaDataCount() ?? 0;

                if (stackCount == 0) // do not modify stack diameter if the track does not have a stack.
                {
                    return;
                }

                // Parsing uses the size of entry 0 as the current value, matching what the getter
                // shows.
                if (!this.lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, stack.GetState_ViaDataInfo(0).GetState_ViaSize(), out int valueInt, out string error))
                {
                    throw new ValidationException(error);
                }

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r =>
                    {
                        // Writes the parsed size to each entry, so a stack whose entries had
                        // different sizes ends up uniform.
                        for (int i = 0; i < stackCount; i++)
                        {
                            stack.GetState_ViaDataInfo(i).SetState_ViaSize(valueInt);
                        }
                    },
                    this.PropertyId,
                    "StackedViaSize");
            }
        }

        public string StackedHoleSizeString
        {
            get
            {
                // Same rule as StackedViaSizeString: null without a stack, otherwise entry 0's
                // hole size formatted in the first object's measurement system.
                if (!GetFromFirstObjectChecked(r => r.GetCurrentStack() == null))
                {
                    return (string)this.lengthFormatter.Convert(
                        GetFromFirstObjectChecked(r => r.GetCurrentStack().GetState_ViaDataInfo(0).GetState_HoleSize()),
                        GetFromFirstObjectChecked(r => r.MeasurementSystem));
                }

                return null;
            }
            set
            {
                var stack = FirstObjectUnchecked.GetCurrentStack();
                var stackCount = stack?.GetState_ViaDataCount() ?? 0;

                if (stackCount == 0) // do not modify stack hole size if the track does not have a stack.
                {
                    return;
                }

                // The hole size of entry 0 serves as the current value for parsing; an invalid
                // entry throws before any stack entry changes.
                if (!this.lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, stack.GetState_ViaDataInfo(0).GetState_HoleSize(), out int valueInt, out string error))
                {
                    throw new ValidationException(error);
                }

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r =>
                    {
                        // Every entry in the stack receives the same hole size.
                        for (int i = 0; i < stackCount; i++)
                        {
                            stack.GetState_ViaDataInfo(i).SetState_HoleSize(valueInt);
                        }
                    },
                    this.PropertyId,
                    "StackedHoleSize");
            }
        }

        /// <summary>
        /// Set only in the constructor and Update, so it reflects the stack as of the last refresh,
        /// not live changes.
        /// </summary>
        public bool IsViaStackAvailable { get; private set; }

        public bool FollowMode => GetFromFirstObjectChecked(r => r.FollowMode);
        
        public int MinWidth => GetFromFirstObjectChecked(r => r.MinWidth);
        
        public int MaxWidth => GetFromFirstObjectChecked(r => r.MaxWidth);
        
        public int PreferredWidth => GetFromFirstObjectChecked(r => r.PreferredWidth);

        public TRoutingWidthMode RoutingWidthMode
        {
            get => GetFromFirstObjectChecked(r => r.RoutingWidthMode);
            set
            {
                // Writes the mode to every data object; WidthValueChanged relies on this setter to
                // switch the mode before the width itself is written.
                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r => r.RoutingWidthMode = value,
                    this.PropertyId,
                    nameof(this.RoutingWidthMode));

                OnPropertyChanged(nameof(this.RoutingWidthMode));
            }
        }

        /// <summary>
        /// Rebuilds the width drop-down list while change events are held back. The order is min,
        /// preferred and max (each skipped when it equals int.MaxValue), then the history newest
        /// first. A null item marks a separator. Example: with all three limits and a history of
        /// [a, b], the list becomes min, pref, max, null, b, a.
        /// </summary>
        private void UpdateAvailableWidthValues()
        {
            using var disposable = AvailableWidthValues.DeclareSuppressChangeEventsBlock();
            
            AvailableWidthValues.Clear();

            if (MinWidth != int.MaxValue)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthFormatter.Convert(MinWidth, FirstObjectUnchecked.MeasurementSystem)?.ToString(), MinWidth)
                {
                    IsPredefined = true,
                    Description = Resources.Min
                });
            }
            
            if (PreferredWidth != int.MaxValue)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthFormatter.Convert(PreferredWidth, FirstObjectUnchecked.MeasurementSystem)?.ToString(), PreferredWidth)
                {
                    IsPredefined = true,
                    Description = Resources.Pref
                });
            }
            
            if (MaxWidth != int.MaxValue)
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthFormatter.Convert(MaxWidth, FirstObjectUnchecked.MeasurementSystem)?.ToString(), MaxWidth)
                {
                    IsPredefined = true,
                    Description = Resources.Max
                });
            }

            foreach (var widthValue in RecentWidthValues.Reverse())
            {
                AvailableWidthValues.Add(new AvailableWidthValue(lengthFormatter.Convert(widthValue, FirstObjectUnchecked.MeasurementSystem)?.ToString(), widthValue));
            }
            
            // Inserting at index 3 when the count is exactly 3 appends the separator at the end,
            // so the index is always in range.
            if (AvailableWidthValues.Count > 2)
            {
                AvailableWidthValues.Insert(3, null); // special value for separator
            }
        }
        
        public string WidthString
        {
            get => GetFromFirstObjectChecked(r => (string)this.lengthFormatter.Convert(r.Width, r.MeasurementSystem));
            set
            {
                // Conversion must succeed before anything changes, since WidthValueChanged already
                // switches the mode and may extend the history.
                if (!this.lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, FirstObjectUnchecked.Width, out int valueInt, out string error))
                {
                    throw new ValidationException(error);
                }

                // The mode is chosen before the width is written, so the objects receive the
                // matching mode and then the value.
                WidthValueChanged(valueInt);

                this.updateStrategy.ExecuteUpdate(
                    this.DataObjectsUnchecked,
                    r => r.Width = valueInt,
                    this.PropertyId,
                    "Width");

                OnPropertyChanged(nameof(WidthString));
            }
        }
        
        /// <summary>
        /// Processes width value changes, sets width mode, update recent width values.
        /// </summary>
        private void WidthValueChanged(SmartNumericValue<int> newValue)
        {
            // Snapshot of every list value, including earlier history entries; the separator maps
            // to null, so it never matches.
            var predefinedValues = AvailableWidthValues.ToArray().Select(x => x.HasValue ? (int?)x.Value.Value : default).ToArray();

            int newValueInt = newValue;
            
            if (newValueInt == this.MinWidth)
            {
                RoutingWidthMode = TRoutingWidthMode.eWMMinimum;
            }
            else if (newValueInt == this.PreferredWidth)
            {
                RoutingWidthMode = TRoutingWidthMode.eWMPreferred;
            }
            else if (newValueInt == this.MaxWidth)
            {
                RoutingWidthMode = TRoutingWidthMode.eWMMaximum;
            }
            else
            {
                RoutingWidthMode = TRoutingWidthMode.eWMManual;
                
                if (!predefinedValues.Contains(newValueInt))
                {
                    // Keeps the history at most five long: with five stored, the oldest is removed
                    // before the new value is queued.
                    if (RecentWidthValues.Count == MaxRecentValuesCount)
                    {
                        RecentWidthValues.Dequeue();
                    }
                    
                    RecentWidthValues.Enqueue(newValueInt);
                    
                    // Appended at the end for now; the next UpdateAvailableWidthValues call moves
                    // it to the front of the history section.
                    AvailableWidthValues.Add(new AvailableWidthValue(lengthFormatter.Convert(newValueInt, FirstObjectUnchecked.MeasurementSystem)?.ToString(), newValueInt));
                }
            }
        }

        #endregion

        public bool IsRoutingProcess => GetFromFirstObjectChecked(r => r is PcbRoutingInteractiveProcessDataObject);

        public bool IsDiffPairRoutingProcess => GetFromFirstObjectChecked(r => r is PcbDiffPairRoutingInteractiveProcessDataObject);

        /// <summary>
        /// Editing is split by template use: with templates on, only the template pickers are
        /// editable; with them off, diameter and hole size are typed directly. Stacked sizes are
        /// editable whenever a stack exists.
        /// </summary>
        public bool IsViaTemplateEnabled => UseViaTemplates;
        
        public bool IsHoleSizeEnabled => !UseViaTemplates;
        
        public bool IsViaDiameterEnabled => !UseViaTemplates;
        
        public bool IsStackedViaTemplateEnabled => UseViaTemplates && IsViaStackAvailable;

        public bool IsStackedHoleSizeEnabled => IsViaStackAvailable;

        public bool IsStackedViaSizeEnabled => IsViaStackAvailable;

        /// <summary>
        /// Plain via fields show only without a stack, and are hidden in follow mode for diff-pair
        /// routing; stacked fields show only with a stack, and are hidden in follow mode for
        /// single-track routing.
        /// </summary>
        public bool IsViaTemplateVisible => !IsViaStackAvailable && (!IsDiffPairRoutingProcess || !FollowMode);

        public bool IsHoleSizeVisible => !IsViaStackAvailable && (!IsDiffPairRoutingProcess || !FollowMode);

        public bool IsViaDiameterVisible => !IsViaStackAvailable && (!IsDiffPairRoutingProcess || !FollowMode);

        public bool IsStackedViaTemplateVisible => IsViaStackAvailable && (!IsRoutingProcess || !FollowMode);

        public bool IsStackedHoleSizeVisible => IsViaStackAvailable && (!IsRoutingProcess || !FollowMode);

        public bool IsStackedViaSizeVisible => IsViaStackAvailable && (!IsRoutingProcess || !FollowMode);

        /// <summary>
        /// Fills the template list from the first object's templates that pass its own filter,
        /// replacing the old items without raising events for each item.
        /// </summary>
        private void SetupViaTemplatesList()
        {
            this.viaTemplates.ReplaceAllSuppressChangeEvents(
                FirstObjectUnchecked.EnumeratePadViaTemplates(FirstObjectUnchecked.GetTemplateFilter()).Select(t => new TemplateItemViewModel(t)));

            // Sort ViaTemplates list once.
            this.viaTemplates.Sort(t => t.Name);
        }

        /// <summary>
        /// Restores both selections from the data. The plain selection is matched by full template
        /// ID against Templates, so it becomes null when there is no template or no match. The
        /// stacked selection is left unchanged when there is no stack.
        /// </summary>
        private void SetupViaTemplates()
        {
            var selectedTemplate = FirstObjectUnchecked.GetTemplate();
            if (selectedTemplate == null)
            {
                this.selectedViaTemplate = null;
            }
            else
            {
                var selectedTemplateId = selectedTemplate.GetFullTemplateID();
                this.selectedViaTemplate = Templates.FirstOrDefault(i => i.Id == selectedTemplateId);
            }

            var stack = FirstObjectUnchecked.GetCurrentStack();
            if (IsViaStackAvailable && stack != null)
            {
                // Only entry 0's template is read; it stands for the whole stack, as in the
                // stacked size getters.
                var template = stack.GetState_ViaDataInfo(0).GetState_Template();
                this.selectedStackedViaTemplate = template == null ? null : new TemplateItemViewModel(template);
            }
        }
    }
}
