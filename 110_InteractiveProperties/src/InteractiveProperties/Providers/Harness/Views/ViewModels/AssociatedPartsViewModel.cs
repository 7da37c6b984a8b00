/*
 * Shows the associated parts of the first data object supplied by an IAssociatedPartSource and
 * offers commands to add, delete, edit, copy, cut, paste and revision-update them. Grid selections
 * arrive as command parameters. For copy they become part objects, and for delete, edit and cut
 * they become indices into AssociatedParts, before the owner data object is called. After each
 * change it raises a notification for AssociatedParts so bound views read the collection again.
 * Copy and paste share state through the HarnessClipboard singleton, and footprint details for one
 * part are resolved asynchronously through the library and footprint services.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Collections;
using InteractiveProperties.Providers.Harness.DataModel.Contracts;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers;
using InteractiveProperties.Providers.Harness.Views.Tools;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Utils;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using InteractiveProperties.Providers.SCH.Views.Extensions;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.UI.Contracts;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Edp.UI.Wrappers.SCH;
using Rt_Schematic;

namespace InteractiveProperties.Providers.Harness.Views.ViewModels;

public class AssociatedPartsViewModel : BaseViewModel, INotifyPropertyChanging
{
    private readonly IAssociatedPartSource              associatedPartSource;
    private readonly ILibraryHelperService              libraryHelperService;
    private readonly IPcbFootprintService               pcbFootprintService;
    private          SchHarnessAssociatedPartWrapper selectedAssociatedPart;
    private          SimpleCommand                     addAssociatedPartCommand;
    private          RelayCommand                      deleteAssociatedPartCommand;
    private          RelayCommand                      editAssociatedPartCommand;
    private          SimpleCommand                     updateToLatestRevisionCommand;
    private          RelayCommand                      copyAssociatedPartCommand;
    private          SimpleCommand                     pasteAssociatedPartCommand;
    private          RelayCommand                      cutAssociatedPartCommand;
    /// <summary>
    /// Only the first data object is used. When the source has none, or DataObjects is null, this
    /// is null and every action below that goes through DataObject?. does nothing.
    /// </summary>
    private IAssociatedPartsOwnerDataObject DataObject => associatedPartSource.DataObjects?.FirstOrDefault();

    /// <summary>
    /// Both events start with an empty handler, so raising them needs no subscriber.
    /// </summary>
    public event PropertyChangingEventHandler     PropertyChanging          = (_, _) => { };
    public event Action<SchHarnessAssociatedPartWrapper> OnBeforeAssociatedPartRemove = (_) => { };

    public AssociatedPartsViewModel(
        IAssociatedPartSource associatedPartSource,
        ILibraryHelperService libraryHelperService,
        IPcbFootprintService  pcbFootprintService)
    {
        this.associatedPartSource = associatedPartSource;
        this.libraryHelperService = libraryHelperService;
        this.pcbFootprintService  = pcbFootprintService;
    }

    /// <summary>
    /// AssociatedParts is computed from DataObject rather than stored, so after a reload the view
    /// must be told to read it again.
    /// </summary>
    protected override void OnReload()
    {
        base.OnReload();
        OnPropertyChanged(nameof(AssociatedParts));
    }

    [HiddenForMultiselection]
    [HiddenWhenPlacing]
    public SchHarnessAssociatedPartsCollection AssociatedParts => DataObject?.AssociatedParts;

    [ViewGeneratorIgnore]
    public SchHarnessAssociatedPartWrapper SelectedAssociatedPart
    {
        get => selectedAssociatedPart;
        set
        {
            // Skipping equal values avoids raising a notification when the selection is set to the
            // part it already holds.
            if (value == selectedAssociatedPart) return;
            selectedAssociatedPart = value;
            OnPropertyChanged(nameof(SelectedAssociatedPart));
        }
    }

    /// <summary>
    /// Accepts either SelectedGridItem entries, which are unwrapped to their Item, or a plain
    /// object sequence, and yields the underlying part of each wrapper while skipping anything
    /// else. Because it is an iterator, the result is never null and is filtered anew on every
    /// enumeration.
    /// </summary>
    private static IEnumerable<ISch_HarnessComponent> GetSelectedComponents(object param)
    {
        if (param is IEnumerable<SelectedGridItem> selectedGridItems)
        {
            param = selectedGridItems.Select(item => item.Item);
        }

        if (param is IEnumerable<object> list)
        {
            foreach (var item in list)
            {
                if (item is SchHarnessAssociatedPartWrapper wrapper)
                {
                    yield return wrapper.Part;
                }
            }
        }
    }

    private bool IsAnyPartSelected()
    {
        return SelectedAssociatedPart != null;
    }

    /// <summary>
    /// Each command is built on first access and cached, so bindings always receive the same
    /// instance.
    /// </summary>
    public ICommand AddAssociatedPartCommand => addAssociatedPartCommand ??= new SimpleCommand(AddAssociatedPart);

    /// <summary>
    /// Delete, edit, copy and cut are enabled by SelectedAssociatedPart, although they act on the
    /// selection list passed as the parameter.
    /// </summary>
    public ICommand DeleteAssociatedPartCommand => deleteAssociatedPartCommand ??=
                                                       new RelayCommand(DeleteAssociatedPart,
                                                           p => IsAnyPartSelected(),
                                                           nameof(DeleteAssociatedPartCommand), this);

    public ICommand EditAssociatedPartCommand => editAssociatedPartCommand ??=
                                                     new RelayCommand(EditAssociatedPart,
                                                         p => IsAnyPartSelected(),
                                                         nameof(EditAssociatedPartCommand), this);

    public ICommand UpdateAssociatedPartsToLatestRevisionCommand =>
        updateToLatestRevisionCommand ??= new SimpleCommand(UpdateToLatestRevision, IsAnyPartOutOfDate);

    public ICommand CopyAssociatedPartCommand => copyAssociatedPartCommand ??= new RelayCommand(CopyAssociatedPart,
                                                     p => IsAnyPartSelected(),
                                                     nameof(CopyAssociatedPartCommand), this);

    /// <summary>
    /// Paste is enabled only while the shared clipboard holds associated parts.
    /// </summary>
    public ICommand PasteAssociatedPartCommand => pasteAssociatedPartCommand ??= new SimpleCommand(PasteAssociatedPart,
                                                      HarnessClipboard.Instance.HasAnyAssociatedPart);

    public ICommand CutAssociatedPartCommand => cutAssociatedPartCommand ??= new RelayCommand(CutAssociatedPart,
                                                    p => IsAnyPartSelected(),
                                                    nameof(cutAssociatedPartCommand), this);

    private void CopyAssociatedPart(object param)
    {
        // The clipboard is cleared before the selection is checked, so copying an empty or
        // non-part selection leaves it empty.
        HarnessClipboard.Instance.AssociatedParts.Clear();

        var selectedComponents = GetSelectedComponents(param);
        if (selectedComponents == null || !selectedComponents.Any()) return;

        HarnessClipboard.Instance.AssociatedParts.AddRange(selectedComponents);
    }

    private void PasteAssociatedPart()
    {
        if (!HarnessClipboard.Instance.HasAnyAssociatedPart())
            return;
        
        // The clipboard is not cleared here, so the same parts can be pasted any number of times.
        DataObject?.AddAssociatedPart(HarnessClipboard.Instance.AssociatedParts);
        OnPropertyChanged(nameof(AssociatedParts));
    }

    private void CutAssociatedPart(object param)
    {
        // Indices are taken from the collection before anything changes. The parts are then copied
        // and removed. Unlike delete, cut does not raise OnBeforeAssociatedPartRemove.
        var selectedItemsToDelete = GetSelectedItemsIndexes(param);
        if (selectedItemsToDelete == null || !selectedItemsToDelete.Any()) return;

        CopyAssociatedPart(param);
        DataObject?.RemoveAssociatedPart(selectedItemsToDelete);
        OnPropertyChanged(nameof(AssociatedParts));
    }

    private bool IsAnyPartOutOfDate()
    {
        if (AssociatedParts is null)
            return false;

        // A part counts as out of date when its revision status is Updateable, which enables the
        // update command.
        return AssociatedParts.Any(part => part.RevisionStatus == VaultItemRevisionStatus.Updateable);
    }

    private void UpdateToLatestRevision()
    {
        DataObject?.UpdateAssociatedPartsToLatestRevision();
        OnPropertyChanged(nameof(AssociatedParts));
    }

    private void AddAssociatedPart()
    {
        // Passes null rather than a part list, unlike paste, and leaves what gets added to the
        // data object.
        DataObject?.AddAssociatedPart(null);
        OnPropertyChanged(nameof(AssociatedParts));
    }

    private void DeleteAssociatedPart(object param)
    {
        var selectedItemsToDelete = GetSelectedItemsIndexes(param);
        if (selectedItemsToDelete == null || !selectedItemsToDelete.Any()) return;

        // Subscribers are notified before removal because the handler looks each part up by index,
        // and those indices stop matching once items are removed.
        TriggerBeforeAssociatedPartRemoveEvent(selectedItemsToDelete);
        DataObject?.RemoveAssociatedPart(selectedItemsToDelete);
        OnPropertyChanged(nameof(AssociatedParts));
    }

    private void EditAssociatedPart(object param)
    {
        var selectedItemsToDelete = GetSelectedItemsIndexes(param);
        if (selectedItemsToDelete == null || !selectedItemsToDelete.Any()) return;

        // Edit receives the same index list that delete and cut use.
        DataObject?.EditAssociatedPart(selectedItemsToDelete);
        OnPropertyChanged(nameof(AssociatedParts));
    }

    /// <summary>
    /// Maps a selection to positions in AssociatedParts. Only the first item is checked for being a
    /// wrapper. Any item not found, or every item when the collection is null, yields -1 and is
    /// dropped. For example, with the collection [A, B] and the selection [B, X], the result is
    /// [1]. It returns null for a non-sequence, an empty list or a first item of another type.
    /// </summary>
    private List<int> GetSelectedItemsIndexes(object param)
    {
        if (param is IEnumerable<SelectedGridItem> selectedGridItems)
        {
            param = selectedGridItems.Select(item => item.Item);
        }

        if (param is IEnumerable<object> list && list.FirstOrDefault() is SchHarnessAssociatedPartWrapper )
        {
            return list.Select(item => AssociatedParts?.IndexOf(item as SchHarnessAssociatedPartWrapper) ?? -1)
                       .Where(index => index != -1)
                       .ToList();
        }

        return null;
    }

    public void TriggerBeforeAssociatedPartRemoveEvent(IEnumerable<int> itemsToDelete)
    {
        foreach (var item in itemsToDelete)
        {
            // Indexes the collection directly, so the indices must be current positions such as
            // those from GetSelectedItemsIndexes.
            OnBeforeAssociatedPartRemove?.Invoke(AssociatedParts[item]);
        }
    }

    /// <summary>
    /// Returns null when the part is null, when no preview model is found or when the part has no
    /// footprint. Otherwise it uses only the part's first footprint.
    /// </summary>
    public async Task<FootprintInfo> GetFootprintDataAsync(SchHarnessAssociatedPartWrapper associatedPart)
    {
        if (associatedPart == null)
        {
            return null;
        }
        
        ComponentPreviewModel schPreviewModel = await libraryHelperService.GetPreviewModelForComponent(associatedPart, true);
        if (schPreviewModel == null)
        {
            return null;
        }
        
        ISchFootprint schFootprint = associatedPart.Footprints.FirstOrDefault();
        if (schFootprint == null)
        {
            return null;
        }
        
        var footprintData = FootprintHelper.GetFootprintByCurrentItem(pcbFootprintService, schPreviewModel, schFootprint, true);

        // The file path and pattern are awaited one after the other and then copied, together with
        // the managed flag, into a new FootprintInfo.
        string filePath = await footprintData.PcbPreviewModel.FilePath.Value;
        string pattern = await footprintData.PcbPreviewModel.Pattern.Value;
        bool isManaged = footprintData.IsManaged;
        return new FootprintInfo()
        {
            FilePath = filePath,
            Pattern = pattern,
            IsManaged = isManaged
        };
    }
}
