/*
 * Edits one column of a drill table for all the selected drill table objects. Each displayed value
 * is read through a cached Task that is created on the first read and cleared by the matching
 * setter. While that task has not run to completion, the getter returns a fallback: an empty name,
 * None, "Auto" or the default alignment. Setters write to the column inside each data object's
 * InvokeDomainMethod through the shared update strategy, then tell the owning columns view model
 * to notify its dependents. Sort order changes also call back into the owner to hand out sort
 * indexes or close them up across the columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillTableColumns;

internal class DrillTableColumnViewModel : ViewModelBase<PcbDrillTableDataObject>
{
    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// The owning columns list supplies the PropertyId for updates, the dependent notifications and
    /// the sort index bookkeeping shared by all columns.
    /// </summary>
    private readonly DrillTableColumnsViewModel owner;
    /// <summary>
    /// Converts between stored width values and text in the first data object's measurement system.
    /// </summary>
    private readonly LengthValueConverter lengthFormatter;

    /// <summary>
    /// Each getter creates its task lazily with ??=, and a setter sets it back to null so the next
    /// read asks the column again. The async helpers only await Task.FromResult, so the task is
    /// already complete when the getter checks it. If reading the column throws, the task is
    /// Faulted instead, and the getter keeps returning its fallback until the cache is cleared.
    /// </summary>
    private Task<string> cachedName;
    private Task<string> cachedWidth;
    private Task<PcbDrillTableColumnSortOrder> cachedSortOrder;
    private Task<RT_PCB.TTextAlignment> cachedTextAlignment;
    /// <summary>
    /// Set to null by Dispose. Setters return without writing when it is null, and getters that
    /// read it directly fall back to defaults.
    /// </summary>
    private PCBInterfaces.IPCB_DrillTableColumn column;
    public DrillTableColumnViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects, PCBInterfaces.IPCB_DrillTableColumn column, LengthValueConverter lengthFormatter, DrillTableColumnsViewModel owner, IUpdateStrategy updateStrategy) :
        base(dataObjects)
    {
        this.updateStrategy = updateStrategy;
        this.column = column;
        this.owner = owner;
        this.lengthFormatter = lengthFormatter;
        this.ChangeAlignCommand = new SimpleCommand(this.ChangeAlign);
    }

    public string Name
    {
        get
        {
            this.cachedName ??= this.GetNameAsync();
            if (this.cachedName.Status != TaskStatus.RanToCompletion)
            {
                return string.Empty;
            }

            return this.cachedName.Result;
        }
        set
        {
            // Comparing with the current Name first skips the update and its notifications when
            // the text is unchanged.
            if (this.column is null || object.Equals(this.Name, value))
            {
                return;
            }

            // The caption is written inside each data object's domain call, tagged with the
            // owner's property id and an empty member name.
            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, drill => drill.InvokeDomainMethod(() => this.column.SetState_Caption(value)), this.owner.PropertyId, string.Empty);
            // Clearing the cache makes the notification below read the new caption from the
            // column.
            this.cachedName = null;
            this.RaisePropertyChanged(nameof(this.Name));
            this.owner.InvokeNotifyDependentProperties();
        }
    }

    public bool Sorted => this.column?.GetState_Sorted() ?? false;

    public PcbDrillTableColumnSortOrder SortOrder
    {
        get
        {
            this.cachedSortOrder ??= this.GetSortOrderAsync();
            if (this.cachedSortOrder.Status != TaskStatus.RanToCompletion)
            {
                return PcbDrillTableColumnSortOrder.None;
            }

            return this.cachedSortOrder.Result;
        }
        set
        {
            if (this.column is null)
            {
                return;
            }

            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, drill => drill.InvokeDomainMethod(() => this.SetSortOrder(value)), this.owner.PropertyId, string.Empty);
            this.cachedSortOrder = null;
            this.RaisePropertyChanged(nameof(this.SortOrder));
            this.owner.InvokeNotifyDependentProperties();
        }
    }

    public int SortIndex
    {
        // -1 stands for no sort position, both here when the column is gone and in SetSortOrder
        // when sorting is turned off.
        get => this.column?.GetState_SortIndex() ?? -1;
        set
        {
            if (this.column is null)
            {
                return;
            }

            // Only the index is written; Sorted and SortAsc are left as they are.
            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, drill => drill.InvokeDomainMethod(() => this.column.SetState_SortIndex(value)), this.owner.PropertyId, string.Empty);
            this.RaisePropertyChanged(nameof(this.SortOrder));
            this.owner.InvokeNotifyDependentProperties();
        }
    }

    private PcbDrillTableColumnSortOrder GetSortOrder()
    {
        // With no column, column?.GetState_Sorted() is null, ! keeps it null and ?? turns it into
        // true. With an unsorted column, !false is true. Both cases give None.
        if (!this.column?.GetState_Sorted() ?? true)
        {
            return PcbDrillTableColumnSortOrder.None;
        }

        return this.column.GetState_SortAsc() ? PcbDrillTableColumnSortOrder.Ascending : PcbDrillTableColumnSortOrder.Descending;
    }

    private void SetSortOrder(PcbDrillTableColumnSortOrder value)
    {
        if (this.column is null)
        {
            return;
        }

        // The old state is read before any write, because the branches below depend on whether the
        // column was sorted before.
        var wasSorted = this.column.GetState_Sorted();
        var oldSortIndex = this.column.GetState_SortIndex();

        // When sorting is turned off, the owner renumbers using the old index first, then this
        // column drops out with -1. A column already at -1 skips the owner call.
        if (value == PcbDrillTableColumnSortOrder.None && wasSorted && oldSortIndex != -1)
        {
            this.owner.DecreaseSortIndexes(oldSortIndex);
            this.column.SetState_SortIndex(-1);
        }

        // A column that was not sorted takes the next index from the owner when sorting is turned
        // on. Switching between Ascending and Descending on a sorted column keeps its index.
        if (value != PcbDrillTableColumnSortOrder.None && !wasSorted)
        {
            this.column.SetState_SortIndex(this.owner.GetNextSortIndex());
        }

        this.column.SetState_Sorted(value != PcbDrillTableColumnSortOrder.None);
        // SortAsc is false only for Descending, so None leaves it true. For example, Descending on
        // an unsorted column gets the next index, Sorted true and SortAsc false.
        this.column.SetState_SortAsc(value is not PcbDrillTableColumnSortOrder.Descending);
    }

    public string Width
    {
        get
        {
            this.cachedWidth ??= this.GetWidthAsync();
            if (this.cachedWidth.Status != TaskStatus.RanToCompletion)
            {
                return "Auto";
            }

            return this.cachedWidth.Result;
        }
        set
        {
            // The width text is parsed only when it differs from what is shown. A failed parse
            // throws ValidationException with the converter's message, and nothing is written.
            if (this.column is not null && !object.Equals(this.Width, value))
            {
                // The first data object's measurement system and the current stored width are
                // passed along with the text.
                if (!this.lengthFormatter.TryConvertBack(value, this.FirstObjectUnchecked.MeasurementSystem, this.column.GetState_Width(), out int newWidthValue, out string errorMessage))
                {
                    throw new ValidationException(errorMessage);
                }

                this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, drill => drill.InvokeDomainMethod(() => this.column.SetState_Width(newWidthValue)), this.owner.PropertyId, string.Empty);
                this.RaisePropertyChanged(nameof(this.TextAlignment));
                this.owner.InvokeNotifyDependentProperties();
            }

            // Runs even when nothing was written, so the view reads Width again and shows the
            // stored value.
            this.cachedWidth = null;
            this.RaisePropertyChanged(nameof(this.Width));
        }
    }

    public ICommand ChangeAlignCommand { get; }
    
    public RT_PCB.TTextAlignment TextAlignment
    {
        get
        {
            this.cachedTextAlignment ??= this.GetTextAlignmentAsync();
            if (this.cachedTextAlignment.Status != TaskStatus.RanToCompletion)
            {
                return default(RT_PCB.TTextAlignment);
            }

            return this.cachedTextAlignment.Result;
        }
        set
        {
            if (this.column is null)
            {
                return;
            }

            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, drill => drill.InvokeDomainMethod(() => this.column.SetState_TextAlignment(value)), this.owner.PropertyId, string.Empty);
            this.cachedTextAlignment = null;
            this.RaisePropertyChanged(nameof(this.TextAlignment));
            this.owner.InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Cycles Left, Center, Right, then back to Left. Any other current value, including the
    /// fallback default, goes to Left. For example, Right gives Left.
    /// </summary>
    private RT_PCB.TTextAlignment NextAlign()
    {
        return TextAlignment switch
        {
            RT_PCB.TTextAlignment.Left => RT_PCB.TTextAlignment.Center,
            RT_PCB.TTextAlignment.Center => RT_PCB.TTextAlignment.Right,
            RT_PCB.TTextAlignment.Right => RT_PCB.TTextAlignment.Left,
            _ => RT_PCB.TTextAlignment.Left
        };
    }

    private void ChangeAlign()
    {
        // Going through the TextAlignment setter applies the write, the cache reset and the
        // notifications in one place.
        this.TextAlignment = this.NextAlign();
    }

    private async Task<string> GetNameAsync()
    {
        return await Task.FromResult(this.column?.GetState_Caption());
    }

    private async Task<string> GetWidthAsync()
    {
        // A stored width of 0 is shown as "Auto". Other widths are formatted by lengthFormatter in
        // the first data object's measurement system.
        return await Task.FromResult(this.column?.GetState_Width() == 0 ? "Auto" : this.GetFromFirstObjectChecked(f => (string)this.lengthFormatter.Convert(this.column.GetState_Width(), f.MeasurementSystem)));
    }

    private async Task<PcbDrillTableColumnSortOrder> GetSortOrderAsync()
    {
        return await Task.FromResult(this.GetSortOrder());
    }

    private async Task<RT_PCB.TTextAlignment> GetTextAlignmentAsync()
    {
        return await Task.FromResult(this.column?.GetState_TextAlignment() ?? default(RT_PCB.TTextAlignment));
    }

    /// <summary>
    /// The finalizer only drops the column reference, through Dispose.
    /// </summary>
    ~DrillTableColumnViewModel()
    {
        this.Dispose();
    }

    private void Dispose()
    {
        this.column = null;
    }
}
