/*
 * Lets the user edit via stitching parameters (constrain-area flag, X/Y offsets, stagger and
 * pitch) for one or more data objects at once, and keeps the view in step with those objects.
 * Getters read the first checked object and format lengths in its measurement system. Setters
 * parse the text back into integers, write them to every object through the shared update strategy
 * under PropertyId, then raise change notices and notify dependent properties. A small preview
 * model is rebuilt from Stagger. Validation flags a pitch below any object's hole size, and on
 * release during placement a fencing object not yet on the board is cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Melnotro.Controls.Wpf;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ViaFencingPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ViaFencingStitchingParametersViewModel : PropertyViewModelBase<IPcbViaStitchingDataObject>, IDataErrorInfo
{
    /// <summary>
    /// Taken from the shared data, so every write here goes through the same strategy as the rest
    /// of the panel.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Captured once in the constructor; ReleaseDataObjects uses it to decide whether to cancel the
    /// pending fencing.
    /// </summary>
    private readonly bool isPlacing;

    private ViaFencingStitchingPreviewViewModel preview;
    private bool isPreviewShown;

    public ViaFencingStitchingParametersViewModel(IReadOnlyList<IPcbViaStitchingDataObject> dataObjects,
        LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.propertiesSharedData = propertiesSharedData;

        this.lengthFormatter = lengthFormatter;
        isPlacing = propertiesSharedData.IsPlacing;

        updateStrategy = propertiesSharedData.UpdateStrategy;
        // Runs EditArea(false) on the first checked object only, even when several objects are
        // selected.
        EditAreaCommand = new SimpleCommand(() => GetFromFirstObjectChecked(stitching => stitching.EditArea(false)));
        IsPreviewShown = true;
        // Reads Stagger, so it needs the data objects that the base constructor has already
        // stored.
        UpdatePreview();
    }

    #region Visibility

    public bool IsPreviewShown
    {
        get => isPreviewShown;
        set
        {
            isPreviewShown = value;
            RaisePropertyChanged();
        }
    }

    public bool ConstraintAreaIsDefined => GetIsPropertyValueDefined(stitching => stitching.IsConstrainArea);

    public bool IsConstraintArea
    {
        get => GetFromFirstObjectChecked(stitching => stitching.IsConstrainArea);
        set
        {
            // Every selected object gets the same flag in a single update tagged with PropertyId.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
            {
                stitching.IsConstrainArea = value;
            }, PropertyId);
            RaisePropertyChanged();
            // IsEditAreaEnabled and ConstraintAreaIsDefined depend on this flag, so the view must
            // re-query them after a change.
            RaisePropertyChanged(nameof(IsEditAreaEnabled));
            RaisePropertyChanged(nameof(ConstraintAreaIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// One object without a constrain area disables editing for the whole selection.
    /// </summary>
    public bool IsEditAreaEnabled => DataObjectsChecked.All(stitching => stitching.IsConstrainArea);

    public bool IsEditAreaVisible => propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.Placement;

    public ICommand EditAreaCommand { get; }

    #endregion

    #region Offset

    public bool OffsetXIsDefined => GetIsPropertyValueDefined(stitching => stitching.OffsetX);

    public string OffsetX
    {
        get
        {
            var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
            return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.OffsetX), measurementSystem);
        }
        set
        {
            // The converter receives each object's current offset and fills a queue with one
            // parsed integer per object. When parsing fails, it throws with the converter's
            // message, so the binding shows that error and nothing is written.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(s => s.OffsetX), out var intValues, out string message))
            {
                throw new ValidationException(message);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
            {
                // Each object takes the next queued value, which pairs values with objects only if
                // the update visits them in the same order as the values were read.
                stitching.OffsetX = intValues.Dequeue();
            }, PropertyId);

            RaisePropertyChanged();
            RaisePropertyChanged(nameof(OffsetXIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool OffsetYIsDefined => GetIsPropertyValueDefined(stitching => stitching.OffsetY);

    public string OffsetY
    {
        get
        {
            var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
            return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.OffsetY), measurementSystem);
        }
        set
        {
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(s => s.OffsetY), out var intValues, out string message))
            {
                throw new ValidationException(message);
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
            {
                stitching.OffsetY = intValues.Dequeue();
            }, PropertyId);

            RaisePropertyChanged();
            RaisePropertyChanged(nameof(OffsetYIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    #endregion

    #region Stitching Parameters

    public bool StaggerIsDefined => GetIsPropertyValueDefined(stitching => stitching.Stagger);

    public bool Stagger
    {
        get => GetFromFirstObjectChecked(stitching => stitching.Stagger);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
            {
                stitching.Stagger = value;
            }, PropertyId);

            RaisePropertyChanged();
            RaisePropertyChanged(nameof(StaggerIsDefined));
            // The preview shows only the stagger, so only this setter rebuilds it.
            UpdatePreview();
            InvokeNotifyDependentProperties();
        }
    }

    public bool ViaPitchIsDefined => GetIsPropertyValueDefined(stitching => stitching.Grid);

    public string ViaPitch
    {
        get
        {
            var measurementSystem = GetFromFirstObjectChecked(stitching => stitching.MeasurementSystem);
            return (string)lengthFormatter.Convert(GetFromFirstObjectChecked(stitching => stitching.Grid), measurementSystem);
        }
        set
        {
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(s => s.Grid), out var pitchValues, out string message))
            {
                throw new ValidationException(message);
            }

            // Unlike the offsets, only the first parsed value is kept, and all selected objects
            // receive that one pitch.
            var pitchValue = pitchValues.Dequeue();

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stitching =>
            {
                stitching.Grid = pitchValue;
            }, PropertyId);

            RaisePropertyChanged();
            RaisePropertyChanged(nameof(ViaPitchIsDefined));
            // Notifies the view about Preview without rebuilding it.
            RaisePropertyChanged(nameof(Preview));
            InvokeNotifyDependentProperties();
        }
    }

    public ViaFencingStitchingPreviewViewModel Preview
    {
        get => preview;
        set => Set(ref preview, value);
    }
    #endregion

    public override void Update()
    {
        // While the via stack panel is updating, only the pitch display is refreshed; any other
        // update refreshes every binding, because an empty property name means all properties.
        if (updateStrategy.IsUpdatingProperty(typeof(PadViaStackViewModel).GUID))
        {
            RaisePropertyChanged(nameof(ViaPitch));
        }
        else
        {
            RaisePropertyChanged(string.Empty);
        }
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // No searchable strings are returned for this panel.
        return new List<string>();
    }

    #region IDataErrorInfo

    public string this[string propertyName] => Validate(propertyName);

    /// <summary>
    /// Errors are reported per property only, through the indexer.
    /// </summary>
    public string Error => string.Empty;

    public override string PropAutomationId => "ViaStitchingParameters";

    #endregion

    #region IReleasableWizardDataObject

    public override void ReleaseDataObjects()
    {
        // Only PCB data objects can be traced back to their source object.
        if (FirstObjectUnchecked is BasePcbDataObject pcbDataObject)
        {
            var svr = pcbDataObject.GetTrueSourceObject() as RT_PCB.IPCB_SmartUnionObject;

            // Cancels only during placement and only while the source object is not on the board.
            if (isPlacing && svr is not null && !svr.GetState_InBoard())
            {
                PcbHelper.CancelViaFencing(svr);
            }
        }

        // Runs after the cancellation, so the source object is still reachable while it is being
        // cancelled.
        ReleaseDataObjectsBase();
    }

    #endregion

    /// <summary>
    /// Dependent notifications are limited to this view model's own property id.
    /// </summary>
    public override Guid[] DependentPropertiesIds => new[]
    {
        PropertyId
    };

    private void UpdatePreview()
    {
        Preview = new ViaFencingStitchingPreviewViewModel { Stagger = Stagger };
    }

    private string Validate(string propertyName)
    {
        // The pitch is checked against every object's hole size, but the message reports the first
        // object's pitch and hole size.
        if (propertyName == "ViaPitch" && !ValidateViaPitch(FirstObjectUnchecked.Grid))
        {
            return GetViaPitchInvalidMessage(FirstObjectUnchecked.Grid, FirstObjectUnchecked.HoleSize,
                FirstObjectUnchecked.MeasurementSystem);
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns false as soon as any hole size exceeds the pitch, while an equal size passes. For
    /// example, a pitch of 10 with hole sizes 8 and 12 fails on 12, and an empty selection passes.
    /// </summary>
    private bool ValidateViaPitch(int intValues)
    {
        foreach (var stitching in DataObjectsUnchecked)
        {
            if (intValues < stitching.HoleSize)
            {
                return false;
            }
        }

        return true;
    }

    private string GetViaPitchInvalidMessage(int currentValue, int maxSize, MeasurementSystem measurementSystem)
    {
        // Both numbers are formatted in the given measurement system before being inserted into
        // the resource template.
        var current = (string)lengthFormatter.Convert(currentValue, measurementSystem);
        var max = (string)lengthFormatter.Convert(maxSize, measurementSystem);

        return string.Format(Resources.ViaFencing_ViaPitchLessThanTemplateViaSize, current, max);
    }
}
