/*
 * View model that exposes the cavities of the first data object in an injected source, with
 * commands to add, edit, delete, update, copy, cut and paste cavities on the selected pins.
 * Commands read SelectedItems each time they run, turn the selection into positions in the
 * non-refreshing cavity list or into pin ids, and hand those to the data object. After a change
 * they raise a notification for Cavities so bindings re-read it. Copy and cut fill a shared
 * clipboard singleton grouped by pin, and paste reads those groups back. Each command is created
 * on first access and cached in its field.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.Extensions;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Interfaces;
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Tools;
using Rt_Schematic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels;

[WarmUp]
public class CavitiesViewModel : BaseViewModel
{
    private readonly ICavitiesSource cavitiesSource;
    private SimpleCommand deleteCavityCommand;
    private SimpleCommand editCavityCommand;
    private RelayCommand addCavityCommand;
    private SimpleCommand updateToLatestRevisionCommand;
    private RelayCommand copyCavityCommand;
    private RelayCommand pasteCavityCommand;
    private RelayCommand cutCavityCommand;

    /// <summary>
    /// Only the first data object of the source is used; with none, this is null and most actions
    /// return without changes.
    /// </summary>
    private ICavitiesOwnerDataObject DataObject => cavitiesSource.DataObjects?.FirstOrDefault();

    /// <summary>
    /// Replaceable through the setter; every canExecute and action reads it fresh, so no cached
    /// selection state exists here.
    /// </summary>
    public SchHarnessCavitiesCollection SelectedItems { get; set; } = new(null, null);

    public CavitiesViewModel(ICavitiesSource cavitiesSource)
    {
        this.cavitiesSource = cavitiesSource;
    }

    protected override void OnReload()
    {
        base.OnReload();
        // Raised after the base reload so views re-read the cavity list.
        OnPropertyChanged(nameof(Cavities));
    }

    //Properties
    [HiddenForMultiselection]
    [HiddenWhenPlacing]
    public SchHarnessCavitiesCollection Cavities => DataObject?.Cavities;

    /// <summary>
    /// Index lookups and pin ordering use this collection, so indexes passed to the data object are
    /// positions in it rather than in Cavities.
    /// </summary>
    private SchHarnessCavitiesCollection CavitiesNoRefresh => DataObject?.CavitiesNoRefresh;
    private IEnumerable<SchHarnessCavityWrapper> CavitiesForCurrentSubPart => CavitiesNoRefresh.Where(cavity => cavity.IsActivePartPin);
    public bool HasCounterpartOnWiring => cavitiesSource.HasCounterpartOnWiring;
    private IList<SchHarnessCavityWrapper> SelectedItemsForCurrentSubPart => SelectedItems.Where(cavity => cavity.IsActivePartPin).ToList();

    private bool IsAnyPartSelected() => SelectedItemsForCurrentSubPart.Any();
    /// <summary>
    /// Unlike edit, copy and cut, this looks at all selected cavities, not only active-part pins,
    /// and needs at least one with a Part.
    /// </summary>
    private bool IsAnyPartWithCrimpSelected() => SelectedItems.Any(cavity => cavity.Part != null);

    #region Commands
    public ICommand DeleteCavityCommand =>
        deleteCavityCommand ??= new SimpleCommand(
            action: DeleteCavity,
            canExecute: IsAnyPartWithCrimpSelected);

    public ICommand EditCavityCommand =>
        editCavityCommand ??= new SimpleCommand(
            action: EditCavity,
            canExecute: IsAnyPartSelected);

    public ICommand AddCavityCommand =>
        addCavityCommand ??= new RelayCommand(AddCavity, CanAddCrimp, nameof(AddCavityCommand), this);

    public ICommand UpdateCavitiesToLatestRevisionCommand =>
        updateToLatestRevisionCommand ??= new SimpleCommand(
            action: UpdateToLatestRevision,
            canExecute: IsAnyPartOutOfDate);
    /// <summary>
    /// GetValueOrDefault turns a missing data object or cavity list into false, disabling the
    /// command.
    /// </summary>
    private bool IsAnyPartOutOfDate() => (DataObject?.CavitiesNoRefresh?.Any(part => part.RevisionStatus == VaultItemRevisionStatus.OutOfDate)).GetValueOrDefault();
    #endregion

    #region Headless Commands
    public ICommand CopyCavityCommand =>
        copyCavityCommand ??= new RelayCommand(CopyCavity, _ => IsAnyPartSelected(), nameof(CopyCavityCommand), this);

    public ICommand PasteCavityCommand =>
        pasteCavityCommand ??= new RelayCommand(PasteCavity, _ => HarnessClipboard.Instance.HasAnyCavities(), nameof(PasteCavityCommand), this);

    public ICommand CutCavityCommand =>
        cutCavityCommand ??= new RelayCommand(CutCavity, _ => IsAnyPartSelected(), nameof(CutCavityCommand), this);

    private static void CopyCavity(object param)
    {
        // Cleared first, so a call with nothing usable still leaves the clipboard empty.
        HarnessClipboard.Instance.Cavities.Clear();

        //headless called between blocks
        if (param is IEnumerable<SelectedGridItem> selectedGridItems)
        {
            // Grid selections arrive wrapped; unwrapping them lets the enumerable branch below
            // find the cavity wrappers.
            param = selectedGridItems.Select(item => item.Item);
        }

        // Consecutive wrappers with the same pin id, compared ignoring case, form one group of
        // (type, part) pairs; a change of id closes the group. Selection A1, A2, B1 gives [[A1,
        // A2], [B1]], while A, B, A gives three groups.
        List<(THarnessCavityPartType Type, ISch_HarnessComponent Part)> newCavity = null;
        var cavityUniqueId = string.Empty;
        if (param is IEnumerable<object> enumerateObj)
        {
            foreach (var cavity in enumerateObj.OfType<SchHarnessCavityWrapper>())
            {
                if (!cavity.PinUniqueId.Equals(cavityUniqueId, StringComparison.OrdinalIgnoreCase))
                {
                    cavityUniqueId = cavity.PinUniqueId;
                    if (newCavity != null)
                    {
                        HarnessClipboard.Instance.Cavities.Add(newCavity);
                    }
                    newCavity = new();
                }

                newCavity.Add((cavity.CavityType, cavity.Part));
            }

            // Flushes the last group, which the loop only adds when a later pin id appears.
            if (newCavity != null && newCavity.Any())
            {
                HarnessClipboard.Instance.Cavities.Add(newCavity);
            }
        }
    }

    private void PasteCavity(object param)
    {
        if (!HarnessClipboard.Instance.HasAnyCavities() ||
            CavitiesNoRefresh == null ||
            DataObject == null)
        {
            return;
        }

        //when only one pin is selected amd paste over - remove all cavities starting from selected pin
        var selectedUniqueIdGroupCount = SelectedItemsForCurrentSubPart
            .Select(i => i.PinUniqueId)
            .Distinct()
            .Count();

        List<string> cavitiesToOverwrite = null;
        // One pin selected and several groups copied: fill consecutive pins starting at that pin.
        // With pins P1 to P5, P4 selected and three groups, count is min(3, 5 - 3) = 2, so P4 and
        // P5 are targeted.
        if (selectedUniqueIdGroupCount == 1 && HarnessClipboard.Instance.Cavities.Count > 1)
        {
            var pinsInOrder = CavitiesForCurrentSubPart
                .Select(i => i.PinUniqueId)
                .Distinct()
                .ToList();

            //find the starting index of selected pin
            var searchIndex = pinsInOrder.IndexOf(SelectedItemsForCurrentSubPart[0].PinUniqueId);
            // The selected pin is not among the active-part pins, so nothing is pasted.
            if (searchIndex == -1)
            {
                return;
            }

            var count = Math.Min(HarnessClipboard.Instance.Cavities.Count, pinsInOrder.Count - searchIndex);
            cavitiesToOverwrite = pinsInOrder.GetRange(searchIndex, count);
        }
        else
        {
            // Otherwise every distinct selected pin is a target, in list order.
            cavitiesToOverwrite = SelectedItemsForCurrentSubPart
                .OrderBy(cavity => CavitiesNoRefresh.IndexOf(cavity))
                .Select(cavity => cavity.PinUniqueId)
                .Distinct()
                .ToList();
        }

        // Existing cavities on the target pins are removed first, so paste replaces them instead
        // of appending.
        DataObject.RemoveCavity(cavitiesToOverwrite);

        var index = 0;
        // Groups are used in turn and wrap around: three target pins and two groups receive groups
        // 0, 1, 0; one group is applied to every target pin.
        foreach (var pinUniqueIdToOverwrite in cavitiesToOverwrite)
        {
            if (index == HarnessClipboard.Instance.Cavities.Count)
            {
                index = 0;
            }

            foreach (var cavityInfoToCopy in HarnessClipboard.Instance.Cavities[index])
            {
                // Each copied (type, part) pair is applied to the target pin by pin id.
                DataObject.EditCavity(pinUniqueIdToOverwrite, cavityInfoToCopy.Type, cavityInfoToCopy.Part);
            }

            ++index;
        }

        OnPropertyChanged(nameof(Cavities));
    }

    private void CutCavity(object param)
    {
        if (!IsAnyPartSelected())
        {
            return;
        }

        // Copy runs before delete, which applies its own check; if no selected cavity has a Part,
        // the clipboard is filled but nothing is removed.
        CopyCavity(param);
        DeleteCavity();
    }

    private void UpdateToLatestRevision()
    {
        // Also raised when no data object exists.
        DataObject?.UpdateCavitiesToLatestRevision();
        OnPropertyChanged(nameof(Cavities));
    }

    private void DeleteCavity()
    {
        if (!IsAnyPartWithCrimpSelected())
        {
            return;
        }

        // Positions come from the whole selection, not only active-part pins.
        var indexes = GetSelectedItemsIndexes();
        if (indexes == null || !indexes.Any())
        {
            return;
        }

        DataObject?.RemoveCavity(indexes);

        OnPropertyChanged(nameof(Cavities));
    }

    private void EditCavity()
    {
        if (!IsAnyPartSelected())
        {
            return;
        }

        // Only active-part pins are edited, and items missing from the list are dropped.
        var indexes = GetSelectedItemsForCurrentSubPartIndexes();
        if (indexes == null || !indexes.Any())
        {
            return;
        }

        DataObject?.EditCavity(indexes);

        OnPropertyChanged(nameof(Cavities));
    }

    private void AddCavity(object param)
    {
        if (!IsAnyPartSelected())
        {
            return;
        }

        var indexes = GetSelectedItemsForCurrentSubPartIndexes();
        if (indexes == null || !indexes.Any())
        {
            return;
        }

        // The command parameter must be a cavity part type; the cast fails for anything else.
        var cavityType = (THarnessCavityPartType)param;
        DataObject?.AddCavity(cavityType, indexes);

        OnPropertyChanged(nameof(Cavities));
    }

    private bool CanAddCrimp(object param)
    {
        if (!IsAnyPartSelected())
        {
            return false;
        }

        var cavityType = (THarnessCavityPartType)param;

        // Multi-cavity types can always be added; a single-cavity type only while some selected
        // pin still lacks one with a part.
        return !HarnessCavityPartTypeHelper.IsSingleCavityType(cavityType) || !AllSelectedPinsHaveCavityOfType(cavityType);
    }

    private bool AllSelectedPinsHaveCavityOfType(THarnessCavityPartType cavityType)
    {
        var selectedPins = SelectedItemsForCurrentSubPart.Select(cavity => cavity.PinUniqueId).ToHashSet();
        var selectedAndMappedPins = CavitiesNoRefresh
            .Where(cavity => selectedPins.Contains(cavity.PinUniqueId))
            .ToArray();

        var distinctSelectedAndMappedPins = Melnotro.Designer.InteractiveProperties.Contracts.Extensions.CollectionExtensions
            .DistinctBy(selectedAndMappedPins, cavity => cavity.PinUniqueId).Count();
        // Counts cavity entries rather than pins: with A and B selected and one such crimp on A, 2
        // <= 1 is false and adding stays allowed, but two on A would give 2 <= 2 and block it.
        var countOfTypesOfSelectedAndMappedPins = selectedAndMappedPins.Count(cavity => cavity.CavityType == cavityType && cavity.Part != null);

        return distinctSelectedAndMappedPins <= countOfTypesOfSelectedAndMappedPins;
    }

    /// <summary>
    /// A missing list or an unfound item yields -1, which is filtered out.
    /// </summary>
    private List<int> GetSelectedItemsIndexes() => SelectedItems
        .Select(cavity => CavitiesNoRefresh?.IndexOf(cavity) ?? -1)
        .Where(index => index != -1).ToList();

    private List<int> GetSelectedItemsForCurrentSubPartIndexes() => SelectedItemsForCurrentSubPart
        .Select(cavity => CavitiesNoRefresh?.IndexOf(cavity) ?? -1)
        .Where(index => index != -1).ToList();
    #endregion
}
