/*
 * Backs the snapping panel for a PCB document: it shows the shared list of snappable board objects
 * and edits two distances held in the first document's cursor snap options. The snap distance is
 * either a fixed length or a grid multiplier, and the mode is carried by which of the two stored
 * values is non-zero. The preset combo box, the free-text distance and Update all keep
 * `selectedSnapRange` in step with those stored values. After ReleaseDataObjects clears the
 * options object, the string getters return null and Update stops re-matching presets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardObjectsForSnapping;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardObjectsForSnappingViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>
{
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Read from the first document in the constructor and set to null by ReleaseDataObjects; every
    /// domain read and write in this class goes through it.
    /// </summary>
    private IPCB_CursorSnapOptions cursorSnapOptions;
    /// <summary>
    /// Null when the stored range or multiplier matches no preset, for example after a typed
    /// distance; SnapRangeString then formats the raw stored value.
    /// </summary>
    private ISnapRangeViewModel selectedSnapRange;

    /// <summary>
    /// Preset list shared by every instance. SetupSelectedSnapRange takes the first match in this
    /// order, so fixed lengths are tested before multipliers. Both units appear, so 1.0 mm and 25
    /// mils each match only their own exact stored range.
    /// </summary>
    public static IList<ISnapRangeViewModel> SnapRangeViewModels = new List<ISnapRangeViewModel>
    {
        new SnapRangeFixedViewModel(10M, MeasurementSystem.Mils),
        new SnapRangeFixedViewModel(20M, MeasurementSystem.Mils),
        new SnapRangeFixedViewModel(25M, MeasurementSystem.Mils),
        new SnapRangeFixedViewModel(50M, MeasurementSystem.Mils),
        new SnapRangeFixedViewModel(100M, MeasurementSystem.Mils),
        new SnapRangeFixedViewModel(0.25M, MeasurementSystem.Millimeters),
        new SnapRangeFixedViewModel(0.5M, MeasurementSystem.Millimeters),
        new SnapRangeFixedViewModel(1.0M, MeasurementSystem.Millimeters),
        new SnapRangeFixedViewModel(2.5M, MeasurementSystem.Millimeters),
        new SnapRangeMultiplierViewModel(0.25),
        new SnapRangeMultiplierViewModel(0.5),
        new SnapRangeMultiplierViewModel(0.75),
        new SnapRangeMultiplierViewModel(1),
    };

    public BoardObjectsForSnappingViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.propertiesSharedData = propertiesSharedData;

        cursorSnapOptions = FirstObjectUnchecked.GetCursorSnapOptions();
        SetupSelectedSnapRange();
    }

    public override void Update()
    {
        if (cursorSnapOptions != null)
        {
            SetupSelectedSnapRange();
        }

        // An empty property name asks WPF to refresh every binding on this object.
        OnPropertyChanged(string.Empty);
        // Snapping objects are separate view models, so their IsEnabled has to be raised on each
        // of them.
        foreach (var snappingObject in SnappingObjects)
        {
            snappingObject.RaisePropertyChanged(nameof(SnappingObjectViewModel.IsEnabled));
        }
    }

    /// <summary>
    /// The current text of both distances is included, so a search for a shown value such as a
    /// length also finds this panel.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.ObjectsForSnapping;
        foreach (var snappingObject in SnappingObjects)
        {
            yield return snappingObject.Name;
        }

        yield return Resources.SnapDistance;
        yield return SnapRangeString;
        yield return Resources.AxisSnapRange;
        yield return AxisSnapRangeString;
    }

    public override string PropAutomationId => "BoardObjectsForSnapping";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
        cursorSnapOptions = null;
    }

    public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();

    public ObservableCollectionEx<SnappingObjectViewModel> SnappingObjects
        => propertiesSharedData.PcbDocumentGridDataViewModel.SnappingObjects;

    public ISnapRangeViewModel SelectedSnapRange
    {
        get => selectedSnapRange;
        set
        {
            // Set returns false for an unchanged value, and then nothing is written to the domain.
            if (!Set(ref selectedSnapRange, value))
                return;

            // Each branch clears the other mode's value before it writes its own, so exactly one
            // stays non-zero. SnapRangeString's `multiRange > 0` test depends on that.
            if (selectedSnapRange is SnapRangeFixedViewModel snapRangeFixed)
            {
                FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(
                    () =>
                    {
                        cursorSnapOptions.SetState_ElectricalGridMult(0);
                        cursorSnapOptions.SetState_ElectricalGridRange(snapRangeFixed.Value);
                    });
            }
            else
            {
                var snapRangeMult = (SnapRangeMultiplierViewModel)selectedSnapRange;
                FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(
                    () =>
                    {
                        cursorSnapOptions.SetState_ElectricalGridRange(0);
                        cursorSnapOptions.SetState_ElectricalGridMult(snapRangeMult.Value);
                    });
            }

            OnPropertyChanged(nameof(SnapRangeString));
            InvokeNotifyDependentProperties();
        }
    }

    public string SnapRangeString
    {
        get
        {
            // Null once the data objects are released.
            if (cursorSnapOptions == null)
            {
                return null;
            }

            // A matched preset shows its own name. Otherwise the stored multiplier wins when it is
            // positive, and the fixed range is formatted last.
            if (selectedSnapRange != null)
            {
                return selectedSnapRange.Name;
            }

            var multiRange = cursorSnapOptions.GetState_ElectricalGridMult();
            if (multiRange > 0)
            {
                return SnapRangeMultiplierViewModel.GetRangeMultiplierString(multiRange);
            }

            var fixedRange = cursorSnapOptions.GetState_ElectricalGridRange();
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(fixedRange, f.MeasurementSystem));
        }
        set
        {
            // The text is parsed in the first document's unit, and the current stored range is
            // passed to the converter with it. A parse failure throws ValidationException with the
            // converter's message, and nothing is written.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    cursorSnapOptions.GetState_ElectricalGridRange(), out var valueInt, out var error))
            {
                throw new ValidationException(error);
            }

            FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(() =>
            {
                cursorSnapOptions.SetState_ElectricalGridRange(valueInt);
                cursorSnapOptions.SetState_ElectricalGridMult(0);
            });

            OnPropertyChanged(nameof(SnapRangeString));
            // The field is assigned directly rather than through the setter, which would write the
            // preset's value back to the domain. The selection stays null even when the typed
            // value equals a preset, until Update re-runs SetupSelectedSnapRange.
            selectedSnapRange = null;
            OnPropertyChanged(nameof(SelectedSnapRange));
            InvokeNotifyDependentProperties();
        }
    }

    public string AxisSnapRangeString
    {
        get
        {
            if (cursorSnapOptions == null)
            {
                return null;
            }

            return GetFromFirstObjectChecked(f =>
                (string)lengthFormatter.Convert(cursorSnapOptions.GetState_NearDistance(), f.MeasurementSystem));
        }
        set
        {
            // Works like the snap-distance setter, but it edits only the near distance and touches
            // no preset selection.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    cursorSnapOptions.GetState_NearDistance(), out var valueInt, out var error))
            {
                throw new ValidationException(error);
            }

            FirstObjectUnchecked.InvokeDomainMethod_WithoutModify(
                () => { cursorSnapOptions.SetState_NearDistance(valueInt); });

            OnPropertyChanged(nameof(AxisSnapRangeString));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsSnapRangeEnabled => cursorSnapOptions.GetState_ElectricalGridEnabled();

    /// <summary>
    /// A fixed preset matches when its Value equals the stored range, and a multiplier preset when
    /// its Value equals the stored multiplier. If a range is set and the multiplier is 0, only a
    /// fixed preset can match, because no multiplier preset is 0. If neither value matches, the
    /// selection becomes null.
    /// </summary>
    private void SetupSelectedSnapRange()
    {
        selectedSnapRange = SnapRangeViewModels.FirstOrDefault(
            snapRange =>
            {
                if (snapRange is SnapRangeFixedViewModel snapRangeFixed)
                {
                    var range = cursorSnapOptions.GetState_ElectricalGridRange();
                    if (snapRangeFixed.Value == range)
                    {
                        return true;
                    }
                }
                else
                {
                    var mult = cursorSnapOptions.GetState_ElectricalGridMult();
                    if (((SnapRangeMultiplierViewModel)snapRange).Value == mult)
                    {
                        return true;
                    }
                }

                return false;
            });
    }
}
