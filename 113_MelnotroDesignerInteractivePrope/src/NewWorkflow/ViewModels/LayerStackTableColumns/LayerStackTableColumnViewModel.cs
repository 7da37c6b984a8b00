/*
 * Represents one column of a layer stack table for editing its caption, width, alignment,
 * visibility and position. Each readable value is computed once into a cached task and served from
 * it. The helpers only wrap synchronous calls in Task.FromResult, so the task is complete when
 * first read, and a faulted one yields the fallback. Each setter checks that a column is still
 * held, writes through the update strategy inside InvokeDomainMethod, clears its cache and raises
 * PropertyChanged. ReleaseObjects detaches the column, after which setters and moves change
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Edp.Interfaces;
using Basic;
using PCBInterfaces;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LayerStackTableColumns;

internal class LayerStackTableColumnViewModel : ViewModelBase<PcbLayerStackTableDataObject>
{
    private readonly IUpdateStrategy                 updateStrategy;
    private readonly LayerStackTableColumnsViewModel owner;
    private readonly LengthValueConverter            lengthFormatter;

    /// <summary>
    /// Lazily filled caches; null means stale, and the next getter call recomputes.
    /// </summary>
    private Task<string>     cachedName;
    private Task<string>     cachedWidth;
    private Task<TTextAlignment> cachedTextAlignment;
    private Task<bool>       cachedIsVisible;
    private Task<bool>       cachedCanHide;
    private Task<bool>       cachedCanShow;

    /// <summary>
    /// Nullable because ReleaseObjects clears it, so reads and writes below check it first.
    /// </summary>
    private IPCB_LayerStackTableColumn? column;

    public LayerStackTableColumnViewModel(IReadOnlyList<PcbLayerStackTableDataObject> dataObjects,
        IPCB_LayerStackTableColumn column, LengthValueConverter lengthFormatter,
        LayerStackTableColumnsViewModel owner, IUpdateStrategy updateStrategy) : base(dataObjects)
    {
        this.updateStrategy  = updateStrategy;
        this.column          = column;
        this.owner           = owner;
        this.lengthFormatter = lengthFormatter;

        ChangeAlignCommand = new SimpleCommand(ChangeAlign);
    }

    /// <summary>
    /// Releases the base data objects and the column reference. Cached values already computed are
    /// kept, but setters stop writing.
    /// </summary>
    public void ReleaseObjects()
    {
        ReleaseDataObjectsBase();
        column = null;
    }

    public string Name
    {
        get
        {
            cachedName ??= GetNameAsync();
            return cachedName.Status == TaskStatus.RanToCompletion
                ? cachedName.Result
                : string.Empty;
        }
        set
        {
            // Comparing with the current caption skips a no-op edit, so unchanged text triggers no
            // update.
            if (column is null || Equals(Name, value))
            {
                return;
            }

            this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked, drill =>
            {
                drill.InvokeDomainMethod(() => { column.SetState_Caption(value); });
            }, owner.PropertyId, string.Empty);

            // Clearing the cache makes the next read fetch the caption just written instead of the
            // old one.
            cachedName = null;
            RaisePropertyChanged(nameof(Name));
        }
    }

    /// <summary>
    /// Read live from the column on each access, giving -1 once released.
    /// </summary>
    public int ColumnIndex => column?.GetState_Index() ?? -1;

    public string Width
    {
        get
        {
            cachedWidth ??= GetWidthAsync();
            return cachedWidth.Status == TaskStatus.RanToCompletion
                ? cachedWidth.Result
                : "Auto";
        }
        set
        {
            if (column is null || Equals(Width, value))
            {
                return;
            }

            // The current width goes to the converter along with the first object's measurement
            // system. A failed parse throws ValidationException before anything is written.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                column.GetState_Width(), out var valueInteract, out var error))
            {
                throw new ValidationException(error);
            }

            this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked, layerTable =>
            {
                layerTable.InvokeDomainMethod(() =>
                {
                    // A converted value of 0 switches the column to autosize and keeps the stored
                    // width. Any other value turns autosize off and stores it, so entering a
                    // nonzero length sets a fixed width.
                    column.SetState_Autosize(valueInteract == 0);
                    if (valueInteract != 0)
                    {
                        column.SetState_Width(valueInteract);
                    }
                });
            }, owner.PropertyId, string.Empty);

            cachedWidth = null;
            RaisePropertyChanged(nameof(Width));
        }
    }

    public ICommand ChangeAlignCommand { get; }

    public TTextAlignment TextAlignment
    {
        get
        {
            cachedTextAlignment ??= GetTextAlignmentAsync();
            return cachedTextAlignment.Status == TaskStatus.RanToCompletion
                ? cachedTextAlignment.Result
                : default(TTextAlignment);
        }
        set
        {
            if (column is null) return;
            this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked, layerTable =>
            {
                layerTable.InvokeDomainMethod(() =>
                {
                    // The chosen alignment is applied to both cells and header, while the getter
                    // reads back only the cell alignment.
                    column.SetState_CellAlignment(value);
                    column.SetState_HeaderAlignment(value);
                });
            }, owner.PropertyId, string.Empty);

            cachedTextAlignment = null;
            RaisePropertyChanged(nameof(TextAlignment));
        }
    }

    public bool CanMoveUp => column?.CanMoveUp() ?? false;

    public bool CanMoveDown => column?.CanMoveDown() ?? false;

    /// <summary>
    /// Moves go through the update strategy like edits but clear no cached value; after release the
    /// call changes nothing.
    /// </summary>
    public void MoveUp()
    {
        this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked, layerTable =>
        {
            layerTable.InvokeDomainMethod(() => column?.MoveUp());
        }, owner.PropertyId, string.Empty);
    }

    public void MoveDown()
    {
        this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked, layerTable =>
        {
            layerTable.InvokeDomainMethod(() => column?.MoveDown());
        }, owner.PropertyId, string.Empty);
    }

    public bool CanHide
    {
        get
        {
            cachedCanHide ??= GetCanHideAsync();
            return cachedCanHide.Status == TaskStatus.RanToCompletion && cachedCanHide.Result;
        }
    }

    public bool CanShow
    {
        get
        {
            cachedCanShow ??= GetCanShowAsync();
            return cachedCanShow.Status == TaskStatus.RanToCompletion && cachedCanShow.Result;
        }
    }

    public bool IsCheckable => true;

    public bool IsChecked => IsVisible;

    /// <summary>
    /// A column can be toggled only when it can be shown or hidden.
    /// </summary>
    public bool IsEnabled => CanShow || CanHide;

    /// <summary>
    /// Cycles Right to Center to Left and back to Right; any other value restarts at Right.
    /// </summary>
    private TTextAlignment NextAlign()
    {
        return TextAlignment switch
        {
            TTextAlignment.TTextAlignment_Right   => TTextAlignment.TTextAlignment_Center,
            TTextAlignment.TTextAlignment_Center  => TTextAlignment.TTextAlignment_Left,
            TTextAlignment.TTextAlignment_Left    => TTextAlignment.TTextAlignment_Right,
            _                                     => TTextAlignment.TTextAlignment_Right,
        };
    }

    public bool IsVisible
    {
        get
        {
            cachedIsVisible ??= GetIsVisibleAsync();
            return cachedIsVisible.Status == TaskStatus.RanToCompletion && cachedIsVisible.Result;
        }
        set
        {
            if (column is null)
            {
                return;
            }

            this.updateStrategy.ExecuteUpdate(DataObjectsUnchecked, layerTable =>
            {
                layerTable.InvokeDomainMethod(() => { column.SetState_Visible(value); });
            }, owner.PropertyId, string.Empty);

            cachedIsVisible = null;
            // Changing visibility may change whether the column can be hidden or shown, so those
            // caches are dropped too.
            InvalidateCanHideAndCanShow();
            RaisePropertyChanged(nameof(IsVisible));
        }
    }

    /// <summary>
    /// Clears both cached flags and notifies listeners so they are recomputed on the next read.
    /// </summary>
    public void InvalidateCanHideAndCanShow()
    {
        cachedCanHide = null;
        cachedCanShow = null;
        RaisePropertyChanged(nameof(CanHide));
        RaisePropertyChanged(nameof(CanShow));
    }

    private void ChangeAlign() { TextAlignment = NextAlign(); }

    private async Task<string> GetNameAsync()
    {
        return await Task.FromResult(column?.GetState_Caption());
    }

    private async Task<string> GetWidthAsync()
    {
        // With no column, the null-coalescing default of true yields Auto. Otherwise an autosized
        // column shows Auto and a fixed one shows its width formatted in the first object's
        // measurement system.
        return await Task.FromResult(column?.GetState_Autosize() ?? true
            ? "Auto"
            : GetFromFirstObjectChecked(layerTable =>
                (string)this.lengthFormatter.Convert(column.GetState_Width(), layerTable.MeasurementSystem)));
    }

    private async Task<TTextAlignment> GetTextAlignmentAsync()
    {
        return await Task.FromResult(column?.GetState_CellAlignment() ??
            default(TTextAlignment));
    }

    private async Task<bool> GetIsVisibleAsync()
    {
        return await Task.FromResult(column?.GetState_Visible() ?? false);
    }

    private async Task<bool> GetCanHideAsync()
    {
        return await Task.FromResult(column?.CanHide() ?? false);
    }

    private async Task<bool> GetCanShowAsync()
    {
        return await Task.FromResult(column?.CanShow() ?? false);
    }
}
