/*
 * Five text-box property view models, each showing and editing one field of the dimension objects
 * currently selected. Four of them handle lengths. They display the first object's stored integer
 * through LengthValueConverter in that object's measurement system. They parse typed text back
 * into a queue of integers, and an update lambda dequeues from that queue once per object the
 * update strategy visits. Text that fails to parse throws ValidationException before any object is
 * written. The leader text model passes the string straight to every object with no conversion.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    #region ExtensionLineHeightViewModel

    /// <summary>
    /// Works on PcbOriginalDimensionDataObject, while the other three length models take
    /// PcbDimensionDataObject, so it is built from a differently typed selection.
    /// </summary>
    internal class DimensionExtensionLineHeightViewModel : PropertyViewModelBase<PcbOriginalDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        #region Private members
        
        /// <summary>
        /// Taken from the shared data in the constructor, so every edit made through this model
        /// goes through the same strategy as the other models built from that shared data.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        /// <summary>
        /// Used in both directions: Convert for display and TryConvertBack for parsing edits.
        /// </summary>
        private readonly LengthValueConverter lengthFormatter;

        #endregion

        #region Ctor

        /// <summary>
        /// The selection is handed to the base class. Later reads and writes reach it only through
        /// the base helpers, such as the first-object accessors and DataObjectsUnchecked.
        /// </summary>
        public DimensionExtensionLineHeightViewModel(IReadOnlyList<PcbOriginalDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        #endregion

        /// <summary>
        /// An empty property name in a PropertyChanged event tells WPF bindings that every property
        /// may have changed, so Name, ValueString and ValueIsDefined are all re-read.
        /// </summary>
        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }
        
        /// <summary>
        /// The label and the formatted value are both offered, so a search can match either.
        /// Reading ValueString here runs the length conversion each time the strings are
        /// enumerated.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Name;
            yield return ValueString;
        }
        
        /// <summary>
        /// A fixed identifier for this property, separate from the localized Name shown to the
        /// user.
        /// </summary>
        public override string PropAutomationId { get { return @"ExtensionLineHeight"; } }
        public override void ReleaseDataObjects() { ReleaseDataObjectsBase(); }
        /// <summary>
        /// Empty, so this model lists no other properties as depending on it.
        /// </summary>
        public override Guid[] DependentPropertiesIds { get { return Array.Empty<Guid>(); } }
        

        #region Properties

        public string Name { get { return Resources.Dimension_ExtensionLineHeight; } }

        public string ValueString
        {
            get
            {
               return GetValueString();
            }
            set
            {
                SetValueString(value);
            }
        }

        /// <summary>
        /// The base class computes this from ExtensionLineSize across the selection, typed as int
        /// to match the stored field.
        /// </summary>
        public bool ValueIsDefined { get { return GetIsPropertyValueDefined<int>(dimension => dimension.ExtensionLineSize); } }

        public bool IsMultiline { get { return false; } }
        #endregion
        
        /// <summary>
        /// Only the first object is read. With several objects selected, the text shows that
        /// object's size in that object's measurement system.
        /// </summary>
        private string GetValueString()
        {
            // Convert returns object, so the cast throws if the converter ever returns something
            // other than a string.
            return GetFromFirstObjectChecked(dimension => (string)lengthFormatter.Convert(dimension.ExtensionLineSize, dimension.MeasurementSystem));
        }
        
        /// <summary>
        /// Parses first and writes second. If parsing fails, the exception leaves every object as
        /// it was.
        /// </summary>
        private void SetValueString(string valueString)
        {
            // The text is parsed in the first object's measurement system even for a mixed
            // selection. Each object's current ExtensionLineSize is passed in alongside the text,
            // and the converter returns the new values as a queue plus an error message for the
            // failure case.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.ExtensionLineSize), out var values, out var error))
                throw new ValidationException(error);

            // Each call of the lambda takes the next queued value. So the nth value goes to the
            // nth object the strategy visits, and the queue must hold at least as many values as
            // objects the strategy visits. The property name is passed so the strategy can record
            // which field changed.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.ExtensionLineSize = values.Dequeue(), PropertyId, nameof(PcbOriginalDimensionDataObject.ExtensionLineSize));
            
            // Raised after the write so bindings read the newly formatted value and definedness,
            // not the values from before the edit.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            // Runs after the local notifications so dependent properties are refreshed once the
            // new values are stored.
            InvokeNotifyDependentProperties();
        }
    }

    #endregion

    #region ExtensionLineWidthViewModel

    /// <summary>
    /// Same pattern as the line height model, bound to ExtensionLineWidth. Its searchable strings
    /// yield the value before the label.
    /// </summary>
    internal class DimensionExtensionLineWidthViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        #region Private members
        
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        #endregion

        #region Ctor

        public DimensionExtensionLineWidthViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// The resource key keeps its spelling as written and must match the resource entry
        /// exactly.
        /// </summary>
        public string Name { get { return Resources.Dimension_ExtentionLineWidth; } }

        public string ValueString
        {
            get
            {
                return GetValueString();
            }
            set
            {
                SetValueString(value);
            }
        }

        public bool ValueIsDefined { get { return GetIsPropertyValueDefined<int>(dimension => dimension.ExtensionLineWidth); } }

        /// <summary>
        /// The empty name again refreshes every bound property of this model at once.
        /// </summary>
        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        public bool IsMultiline { get { return false; } }
        #endregion

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return ValueString;
            yield return Resources.Dimension_ExtentionLineWidth;
        }
        
        public override string PropAutomationId { get { return @"ExtensionLineWidth"; } }
        public override void ReleaseDataObjects() { ReleaseDataObjectsBase(); }
        public override Guid[] DependentPropertiesIds { get { return Array.Empty<Guid>(); } }

        private string GetValueString()
        {
            // Shows the first object's width converted in that object's own measurement system.
            return GetFromFirstObjectChecked(dimension => (string)lengthFormatter.Convert(dimension.ExtensionLineWidth, dimension.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // Parses with the first object's measurement system and the current widths of the
            // whole selection. Failure throws before anything is written.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.ExtensionLineWidth), out var values, out var error))
                throw new ValidationException(error);
            
            // One dequeue per visited object assigns the parsed widths in queue order.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.ExtensionLineWidth = values.Dequeue(), PropertyId, nameof(PcbDimensionDataObject.ExtensionLineWidth));
            
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    #endregion

    #region ExtensionOffsetViewModel

    /// <summary>
    /// Same pattern, bound to ExtensionOffset. Display, parsing and the write all go through the
    /// same converter and update strategy.
    /// </summary>
    internal class DimensionExtensionOffsetViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        #region Private members
        
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        #endregion

        #region Ctor

        public DimensionExtensionOffsetViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        #endregion

        #region Properties

        public string Name { get { return Resources.Dimension_ExtentionOffset; } }

        public string ValueString
        {
            get
            {
                return GetValueString();
            }
            set
            {
                SetValueString(value);
            }
        }

        public bool ValueIsDefined { get { return GetIsPropertyValueDefined<int>(dimension => dimension.ExtensionOffset); } }
        

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        public bool IsMultiline { get { return false; } }
        #endregion
        
        /// <summary>
        /// The value is yielded before the localized label. Reading it triggers a fresh conversion.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return ValueString;
            yield return Resources.Dimension_ExtentionOffset;
        }
        
        public override string PropAutomationId { get { return @"ExtensionOffset"; } }
        public override void ReleaseDataObjects() { ReleaseDataObjectsBase(); }
        public override Guid[] DependentPropertiesIds { get { return Array.Empty<Guid>(); } }

        private string GetValueString()
        {
            return GetFromFirstObjectChecked(dimension => (string)lengthFormatter.Convert(dimension.ExtensionOffset, dimension.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // The measurement system of the first object applies to the typed text for every
            // selected object.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.ExtensionOffset), out var values, out var error))
                throw new ValidationException(error);
            
            // Writes happen only after a successful parse, and the queue is consumed one value per
            // object.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.ExtensionOffset = values.Dequeue(), PropertyId, nameof(PcbDimensionDataObject.ExtensionOffset));
            
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    #endregion

    #region ExtensionPickGapViewModel

    /// <summary>
    /// Same pattern, bound to ExtensionPickGap.
    /// </summary>
    internal class DimensionExtensionPickGapViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
    {
        #region Private members
        
        private readonly IUpdateStrategy updateStrategy;
        private readonly LengthValueConverter lengthFormatter;

        #endregion

        #region Ctor

        public DimensionExtensionPickGapViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.lengthFormatter = lengthFormatter;
        }

        #endregion

        #region Properties

        public string Name { get { return Resources.Dimension_ExtentionPickGap; } }

        public string ValueString
        {
            get
            {
                return GetValueString();
            }
            set
            {
                SetValueString(value);
            }
        }

        public bool ValueIsDefined { get { return GetIsPropertyValueDefined<int>(dimension => dimension.ExtensionPickGap); } }

        public override void Update()
        {
            RaisePropertyChanged(string.Empty);
        }

        public bool IsMultiline { get { return false; } }
        #endregion
        
        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return ValueString;
            yield return Resources.Dimension_ExtentionPickGap;
        }
        
        public override string PropAutomationId { get { return @"ExtensionPickGap"; } }
        public override void ReleaseDataObjects() { ReleaseDataObjectsBase(); }
        /// <summary>
        /// No dependent properties are declared, as with the other models here.
        /// </summary>
        public override Guid[] DependentPropertiesIds { get { return Array.Empty<Guid>(); } }

        private string GetValueString()
        {
            return GetFromFirstObjectChecked(dimension => (string)lengthFormatter.Convert(dimension.ExtensionPickGap, dimension.MeasurementSystem));
        }

        private void SetValueString(string valueString)
        {
            // Invalid text raises ValidationException carrying the converter's error message, and
            // no pick gap is changed.
            if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(d => d.ExtensionPickGap), out var values, out var error))
                throw new ValidationException(error);
            
            // The lambda closes over the parsed queue, so every visited object takes its pick gap
            // from the next entry.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.ExtensionPickGap = values.Dequeue(), PropertyId, nameof(PcbDimensionDataObject.ExtensionPickGap));
            
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    #endregion

    #region LeaderTextViewModel

/// <summary>
/// Edits free text rather than a length, so it needs no converter. The constructor takes only the
/// selection and the shared data.
/// </summary>
internal class DimensionLeaderTextViewModel : PropertyViewModelBase<PcbLeaderDimensionDataObject>, ISimpleTextBoxPropertyViewModel
{
    #region Private members
    
    private readonly IUpdateStrategy updateStrategy;

    #endregion

    #region Ctor

    public DimensionLeaderTextViewModel(IReadOnlyList<PcbLeaderDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        
    }

    #endregion

    public override void Update()
    {
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }
    
    /// <summary>
    /// Uses the plain identifier "Text" as its automation id, unlike the Extension-prefixed ids
    /// above.
    /// </summary>
    public override string PropAutomationId { get { return @"Text"; } }
    public override void ReleaseDataObjects() { ReleaseDataObjectsBase(); }
    public override Guid[] DependentPropertiesIds { get { return Array.Empty<Guid>(); } }

    #region Properties

    public string Name { get { return Resources.Dimension_LeaderText; } }

    public string ValueString
    {
        // Displays the first leader's text unchanged.
        get { return GetFromFirstObjectChecked(leader => leader.Text); }
        set
        {
            // Every leader in the selection is set to the same string exactly as typed. There is
            // no parsing step and no ValidationException path.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, leader => leader.Text = value, PropertyId, nameof(PcbLeaderDimensionDataObject.Text));
            RaisePropertyChanged(nameof(ValueString));
            RaisePropertyChanged(nameof(ValueIsDefined));
        }
    }

    /// <summary>
    /// Definedness is judged on the string Text field. Calling the base without a type argument
    /// lets the compiler infer the type from the lambda.
    /// </summary>
    public bool ValueIsDefined => GetIsPropertyValueDefined(leader => leader.Text);

    public bool IsMultiline => false;
    
    #endregion
}
    #endregion
}
