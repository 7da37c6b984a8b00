/*
 * Presents the editable settings of a set of polygon pour data objects (track width, minimum
 * track, pad surround mode and polygon cutout obedience) as bindable properties. Getters read
 * through the base helpers GetFromFirstObjectChecked and GetIsPropertyValueDefined, and each value
 * has a paired IsDefined flag. Setters push the new value to the data objects through
 * UpdateWithStrategy, then raise change notifications for the value and every property derived
 * from it. Length values pass through the length converter in the current MeasurementSystem.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PolygonPourPreview;

internal class PreviewNoneViewModel : PolygonPourPreviewContainerViewModel<PcbPolygonPourDataObject>
{
    public PreviewNoneViewModel(
        IPropertyViewModelBase owner,
        IReadOnlyList<PcbPolygonPourDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        SquareMilsValueConverter squareMilsFormatter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(owner, dataObjects, lengthFormatter, squareMilsFormatter, propertiesSharedData)
    {
    }

    /// <summary>
    /// Yields the four label resources first, then the current display values; those values can be
    /// null, for example when the surround mode getter returns null.
    /// </summary>
    public override IEnumerable<string?> GetSearchableStrings()
    {
        yield return Resources.PolygonPour_TrackWidth;
        yield return Resources.PolygonPour_SurroundPadWith;
        yield return Resources.PolygonPour_MinPrimLength;
        yield return Resources.PolygonPour_ObeyPolygonCutout;

        yield return PolygonPourPadSurroundMode?.Name;
        yield return TrackWidth;
        yield return MinTrack;
    }
        
    public string? TrackWidth
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked<int>(first => first.TrackWidth),
            MeasurementSystem);
        set
        {
            // GetLengthNumericValue builds a queue from the typed text and each object's current
            // track widths; every call of the lambda below dequeues the next entry, so the queue
            // must hold at least one value per object the strategy updates.
            var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(p => p.TrackWidth));

            UpdateWithStrategy(polygonPour => polygonPour.TrackWidth = valuesNum.Dequeue(), nameof(TrackWidth));
            RaisePropertyChanged(nameof(TrackWidth));
            // IsDefinedTrackWidth is raised too, because writing a value can change whether the
            // objects' track widths are reported as defined.
            RaisePropertyChanged(nameof(IsDefinedTrackWidth));
        }
    }

    public bool IsDefinedTrackWidth => GetIsPropertyValueDefined(polygonPour => polygonPour.TrackWidth);

    public string? MinTrack
    {
        get => (string)lengthFormatter.Convert(GetFromFirstObjectChecked<int>(first => first.MinTrack),
            MeasurementSystem);
        set
        {
            // Same queue pattern as TrackWidth, built from each object's current MinTrack values.
            var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(p => p.MinTrack));

            UpdateWithStrategy(polygonPour => polygonPour.MinTrack = valuesNum.Dequeue(), nameof(MinTrack));
            RaisePropertyChanged(nameof(MinTrack));
            RaisePropertyChanged(nameof(IsDefinedMinTrack));
        }
    }

    public bool IsDefinedMinTrack => GetIsPropertyValueDefined(polygonPour => polygonPour.MinTrack);

    /// <summary>
    /// Only Arcs and Octagons are listed, so a data object holding any other mode makes the getter
    /// return null through FirstOrDefault.
    /// </summary>
    public static IList<PolygonPourPadSurroundModeViewModel> PolygonPourPadSurroundModes =
        new List<PolygonPourPadSurroundModeViewModel>()
        {
            new(Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PolygonPourPadSurroundMode.Arcs, Resources.PolygonPour_PadSurroundMode_Arcs),
            new(Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PolygonPourPadSurroundMode.Octagons, Resources.PolygonPour_PadSurroundMode_Octagons)
        };

    public PolygonPourPadSurroundModeViewModel? PolygonPourPadSurroundMode
    {
        get
        {
            // When the mode is not defined across the objects, null is returned instead of reading
            // the first object's mode.
            if (!GetIsPropertyValueDefined(polygonPour => polygonPour.PolygonPourPadSurroundMode))
                return null;

            return PolygonPourPadSurroundModes.FirstOrDefault(modeVm =>
                modeVm.Mode == GetFromFirstObjectChecked(first => first.PolygonPourPadSurroundMode));
        }
        set
        {
            UpdateWithStrategy(polygonPour => polygonPour.PolygonPourPadSurroundMode = value.Mode,
                nameof(PolygonPourPadSurroundMode));
            RaisePropertyChanged(nameof(PolygonPourPadSurroundMode));
            RaisePropertyChanged(nameof(IsDefinedPolygonPourPadSurroundMode));
            // IsPadSurroundModeOctagon is computed from this property, so it must be re-raised
            // whenever the mode changes.
            RaisePropertyChanged(nameof(IsPadSurroundModeOctagon));
        }
    }

    public bool IsDefinedPolygonPourPadSurroundMode =>
        GetIsPropertyValueDefined(polygonPour => polygonPour.PolygonPourPadSurroundMode);

    public bool IsPadSurroundModeOctagon =>
        PolygonPourPadSurroundMode?.Mode == Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.PolygonPourPadSurroundMode.Octagons;
    
    public bool ObeyPolygonCutout
    {
        // A bool cannot show a mixed state, so the paired IsDefinedObeyPolygonCutout flag is the
        // only way to signal one.
        get => GetFromFirstObjectChecked(first => first.ObeyPolygonCutout);
        set
        {
            UpdateWithStrategy(polygonPour => polygonPour.ObeyPolygonCutout = value, nameof(ObeyPolygonCutout));
            RaisePropertyChanged(nameof(ObeyPolygonCutout));
            RaisePropertyChanged(nameof(IsDefinedObeyPolygonCutout));
        }
    }

    public bool IsDefinedObeyPolygonCutout => GetIsPropertyValueDefined(polygonPour => polygonPour.ObeyPolygonCutout);
}
