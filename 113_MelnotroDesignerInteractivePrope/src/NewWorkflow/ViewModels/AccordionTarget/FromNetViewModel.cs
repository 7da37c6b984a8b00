/*
 * Offers the nets or differential pairs that the selected accordion data objects can take their
 * target from, restores the earlier choice and writes a new choice back to every data object. The
 * target mode decides the content: in source-net mode the list holds the board's nets minus the
 * accordions' own nets, longest first; otherwise it holds only the differential pairs that every
 * data object can use. The constructor fills SourceNets before restoring the selection, because
 * the restore looks up entries in that list. Setting SelectedSourceNet pushes the chosen net or
 * pair through the update strategy and then raises SelectionChanged.
 */
#region

using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using DevExpress.Xpf.Grid;

#endregion

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class FromNetViewModel : ViewModelBase<IAccordionDataObject>, ITargetModeViewModel
{
    #region fields

    /// <summary>
    /// Passed to each ExecuteUpdate call together with the name of the property being written.
    /// </summary>
    private readonly Guid ownerPropertyId;
    /// <summary>
    /// Fixed at construction; it decides the kind of entries in SourceNets, which selection
    /// property is read and written, and IsDiffPair.
    /// </summary>
    private readonly RT_PCB.TTargetLengthMode selectedTargetMode;
    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbDelayValueConverter delayFormatter;
    /// <summary>
    /// SetUpSelectedSourceNet assigns this field directly, so restoring a selection neither writes
    /// to the data objects nor raises SelectionChanged.
    /// </summary>
    private INetTargetViewModel selectedSourceNet;
    public ObservableCollectionEx<INetTargetViewModel> SourceNets { get; } = [];

    #endregion

    #region constructors

    public FromNetViewModel(
        Guid ownerPropertyId,
        RT_PCB.TTargetLengthMode selectedTargetMode,
        IUpdateStrategy updateStrategy,
        IReadOnlyList<IAccordionDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        PcbDelayValueConverter delayFormatter)
        : base(dataObjects)
    {
        this.ownerPropertyId = ownerPropertyId;
        this.selectedTargetMode = selectedTargetMode;
        this.updateStrategy = updateStrategy;
        this.lengthFormatter = lengthFormatter;
        this.delayFormatter = delayFormatter;

        SetUpSourceNets();
        SetUpSelectedSourceNet();
    }

    #endregion

    public event EventHandler SelectionChanged;

    /// <summary>
    /// Returns the delay column title when the first data object uses delay units, and the length
    /// title otherwise.
    /// </summary>
    public string Name => GetFromFirstObjectChecked(f => f.UseDelayUnits)
        ? Resources.AccordionTarget_Column_Delay
        : Resources.AccordionTarget_Column_Length;

    public INetTargetViewModel SelectedSourceNet
    {
        get => selectedSourceNet;
        set
        {
            // When Set reports no change, nothing is written and no event is raised.
            if (!Set(ref selectedSourceNet, value))
            {
                return;
            }

            // Clearing the selection writes nothing and raises no SelectionChanged, so the data
            // objects keep their last stored net or pair.
            if (selectedSourceNet == null)
            {
                return;
            }

            switch (selectedSourceNet)
            {
                case NetTargetViewModel net:
                {
                    updateStrategy.ExecuteUpdate<IAccordionDataObject>(DataObjectsUnchecked, accordion =>
                    {
                        // The reference check skips the assignment for objects that already hold
                        // this net.
                        if (!ReferenceEquals(accordion.LastSourceNet, net.PcbNet))
                        {
                            accordion.LastSourceNet = net.PcbNet;
                        }
                    }, ownerPropertyId, nameof(IAccordionDataObject.LastSourceNet));
                    break;
                }
                // Any entry that is not a NetTargetViewModel is cast to DiffPairTargetViewModel,
                // which matches what SetUpSourceNets puts in the list outside source-net mode.
                default:
                {
                    var diffPair = (DiffPairTargetViewModel)selectedSourceNet;
                    updateStrategy.ExecuteUpdate<IAccordionDataObject>(DataObjectsUnchecked, accordion =>
                    {
                        if (!ReferenceEquals(accordion.LastSourceDiffPair, diffPair.PcbDiffPair))
                        {
                            accordion.LastSourceDiffPair = diffPair.PcbDiffPair;
                        }
                    }, ownerPropertyId, nameof(IAccordionDataObject.LastSourceDiffPair));
                    break;
                }
            }

            // Raised only after the update has run, so listeners see the new value on the data
            // objects.
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public bool IsDiffPair => selectedTargetMode == RT_PCB.TTargetLengthMode.eTG_TargetNetAsDifferentialGroup;

    #region methods

    /// <summary>
    /// Releases the base data objects and also the object held by each list entry.
    /// </summary>
    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();

        foreach (var net in SourceNets)
        {
            net.ReleaseDataObject();
        }
    }

    /// <summary>
    /// Yields two strings per entry, its name and its target text, e.g. three nets give six
    /// strings.
    /// </summary>
    public IEnumerable<string> GetSearchableStrings()
    {
        foreach (var netViewModel in SourceNets)
        {
            yield return netViewModel.Name;
            yield return netViewModel.TargetString;
        }
    }

    private void SetUpSourceNets()
    {
        if (selectedTargetMode == RT_PCB.TTargetLengthMode.eTG_SourceNetAsTargetLength)
        {
            // The accordions' own nets go into a set and are filtered out, so no accordion is
            // offered its own net as a source.
            var netsHashSet = new HashSet<RT_PCB.IPCB_Net>(DataObjectsChecked.Select(accordion => accordion.Net));
            var helper = (IEdpDataObjectHelper)FirstObjectUnchecked.GetDataObjectHelper();

            // The net list comes from the first data object's board, and entries are sorted by
            // descending Length so the longest net comes first.
            SourceNets.ReplaceAllSuppressChangeEvents(helper.PcbHelperService.GetNetList(FirstObjectUnchecked.Board)
                .Where(net => !netsHashSet.Contains(net))
                .Select(net => new NetTargetViewModel(
                    net,
                    FirstObjectUnchecked.MeasurementSystem,
                    GetFromFirstObjectChecked(f => f.UseDelayUnits),
                    lengthFormatter,
                    delayFormatter))
                .OrderByDescending(netTarget => netTarget.Length));
            return;
        }

        // Starts with the first object's pairs and intersects them with each further object's
        // pairs; e.g. {A,B,C}, {B,C,D} and {C} leave {C}, so only pairs usable by every object
        // remain.
        var sourceDiffPairs = DataObjectsChecked.Skip(1).Aggregate(
            PcbHelper.EnumerateSourceDiffPairs(
                FirstObjectUnchecked.Settings,
                FirstObjectUnchecked.IsDiffPairAccordion,
                FirstObjectUnchecked.Board),
            (diffPairs, nextAccordion) => diffPairs.Intersect(PcbHelper.EnumerateSourceDiffPairs(
                nextAccordion.Settings,
                nextAccordion.IsDiffPairAccordion,
                nextAccordion.Board)));

        SourceNets.ReplaceAllSuppressChangeEvents(sourceDiffPairs.Select(dp => new DiffPairTargetViewModel(
            dp,
            FirstObjectUnchecked.MeasurementSystem,
            GetFromFirstObjectChecked(f => f.UseDelayUnits),
            lengthFormatter,
            delayFormatter)));
    }

    private void SetUpSelectedSourceNet()
    {
        // The stored net or pair is restored only when GetIsPropertyValueDefined accepts its name;
        // otherwise, or when the first object's stored item is not in SourceNets, the selection
        // stays null. The casts hold because SetUpSourceNets fills the list with the matching type
        // for each mode.
        selectedSourceNet = selectedTargetMode switch
        {
            RT_PCB.TTargetLengthMode.eTG_SourceNetAsTargetLength => 
                GetIsPropertyValueDefined(accordion => accordion.LastSourceNet?.GetState_Name()) 
                    ? SourceNets.Cast<NetTargetViewModel>().FirstOrDefault(net => net.PcbNet == FirstObjectUnchecked.LastSourceNet) 
                    : null,
            _ => GetIsPropertyValueDefined(accordion => accordion.LastSourceDiffPair?.GetState_Name()) 
                    ? SourceNets.Cast<DiffPairTargetViewModel>().FirstOrDefault(net => net.PcbDiffPair == FirstObjectUnchecked.LastSourceDiffPair) 
                    : null
        };
    }

    #endregion
}
