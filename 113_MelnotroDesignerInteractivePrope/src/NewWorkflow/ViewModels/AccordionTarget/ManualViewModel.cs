/*
 * Offers the recently used targets stored in the selected objects' settings as a pickable list, in
 * delay or length units according to the first object's UseDelayUnits flag. The constructor and
 * Update both rebuild Recents first and then match the current target to preselect an entry, in
 * that order, because the match searches the freshly built list. Picking an entry pushes its value
 * to every data object through the update strategy and then raises SelectionChanged.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using System;
using System.Collections.Generic;
using System.Linq;
using IAccordionDataObject = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts.IAccordionDataObject;
using DelayValueConverter = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters.PcbDelayValueConverter;
using Properties = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class ManualViewModel : ViewModelBase<IAccordionDataObject>, ITargetModeViewModel
{
    private readonly Guid ownerPropertyId;
    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;
    private readonly DelayValueConverter delayFormatter;
    private RecentTargetViewModel selectedRecent;

    public ObservableCollectionEx<RecentTargetViewModel> Recents { get; } = [];

    public ManualViewModel(
        Guid ownerPropertyId,
        IUpdateStrategy updateStrategy,
        IReadOnlyList<IAccordionDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        DelayValueConverter delayFormatter) : base(dataObjects)
    {
        this.ownerPropertyId = ownerPropertyId;
        this.updateStrategy = updateStrategy;
        this.lengthFormatter = lengthFormatter;
        this.delayFormatter = delayFormatter;

        SetUpRecents();
        SetUpSelectedRecent();
    }

    public RecentTargetViewModel SelectedRecent
    {
        get => selectedRecent;
        set
        {
            // Set returns false when the value is unchanged, so selecting the same entry again
            // writes nothing and raises no event.
            if (!Set(ref selectedRecent, value, nameof(SelectedRecent)))
            {
                return;
            }

            if (selectedRecent == null)
            {
                return;
            }

            // The entry's own IsDelay decides which property is written; Target is boxed, so it is
            // unboxed as double for delays and int for lengths, e.g. a delay entry holding 12.5
            // sets TargetDelay to 12.5 on each object.
            if (selectedRecent.IsDelay)
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, accordion => accordion.TargetDelay = (double)selectedRecent.Target, ownerPropertyId, nameof(IAccordionDataObject.TargetDelay), true);
            }
            else
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked, accordion => accordion.TargetLength = (int)selectedRecent.Target, ownerPropertyId, nameof(IAccordionDataObject.TargetLength), true);
            }

            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public string Name => GetFromFirstObjectChecked(f => f.UseDelayUnits)
        ? Properties.Resources.AccordionTarget_Column_RecentlyUsedDelays
        : Properties.Resources.AccordionTarget_Column_RecentlyUsedLengths;

    public void Update()
    {
        SetUpRecents();
        SetUpSelectedRecent();
    }

    public void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public IEnumerable<string> GetSearchableStrings() => Recents.Select(l => l.TargetString);

    public event EventHandler SelectionChanged;

    private void SetUpRecents()
    {
        if (GetFromFirstObjectChecked(f => f.UseDelayUnits))
        {
            SetUpRecentDelays();
        }
        else
        {
            SetUpRecentLengths();
        }
    }

    private void SetUpSelectedRecent()
    {
        if (GetFromFirstObjectChecked(f => f.UseDelayUnits))
        {
            // Assigns the backing field rather than the property, so matching the current target
            // neither writes back to the objects nor raises SelectionChanged. Delays match within
            // 1e-15; if nothing matches, the selection becomes null.
            selectedRecent = Recents.FirstOrDefault(r => Math.Abs((double) r.Target - FirstObjectUnchecked.TargetDelay) < 0.000000000000001);
        }
        else
        {
            selectedRecent = Recents.FirstOrDefault(r => (int) r.Target == FirstObjectUnchecked.TargetLength);
        }
    }

    private void SetUpRecentLengths()
    {
        // The set drops duplicates across all data objects while the list keeps first-seen order;
        // e.g. objects holding 100, 200 and 200, -1 yield 100 then 200, since negative values and
        // int.MaxValue are filtered out.
        HashSet<int> lengths = [];
        List<int> sortedLengths = [];
        foreach (IAccordionDataObject viewModel in DataObjectsUnchecked)
        {
            // Each object's count bounds the loop, and the values are read from that same
            // object's settings.
            for (int i = viewModel.Settings.GetState_RecentlyUsedLengthsCount(), j = 0; j < i; j++)
            {
                int length = viewModel.Settings.GetState_RecentlyUsedLengths(j);
                if (length is < int.MaxValue and >= 0 && lengths.Add(length))
                {
                    sortedLengths.Add(length);
                }
            }
        }

        // Every entry is formatted with the first object's measurement system, and the collection
        // is replaced without per-item change events.
        Recents.ReplaceAllSuppressChangeEvents(sortedLengths.Select(length =>
            new RecentTargetViewModel(length, lengthFormatter.Convert(length, FirstObjectUnchecked.MeasurementSystem))));
    }

    private void SetUpRecentDelays()
    {
        HashSet<double> delays = [];
        List<double> sortedDelays = [];
        foreach (IAccordionDataObject viewModel in DataObjectsUnchecked)
        {
            for (int i = viewModel.Settings.GetState_RecentlyUsedDelaysCount(), j = 0; j < i; j++)
            {
                double delay = viewModel.Settings.GetState_RecentlyUsedDelays(j);
                // Same filtering as for lengths: values below zero or at or above 2147483647 are
                // skipped, and duplicates are found by exact double equality.
                if (delay is < 2147483647 and >= 0 && delays.Add(delay))
                {
                    sortedDelays.Add(delay);
                }
            }
        }

        Recents.ReplaceAllSuppressChangeEvents(sortedDelays.Select(delay =>
            new RecentTargetViewModel(delay, delayFormatter.Convert(delay, FirstObjectUnchecked.MeasurementSystem))));
    }
}
