/*
 * Edits solder mask settings for one or more stack objects: top and bottom expansion, tenting,
 * same expansion and expansion from the hole edge. Getters read the first checked object. Setters
 * push values to every object through the update strategy, tagged with the owner's property ID and
 * the data property name. Expansion setters first validate the text through the length converter.
 * After each write the class raises change events for the value, its defined flag and the affected
 * enable flags, then asks the owner to notify dependent properties. The enable flags require every
 * checked object to be in custom expansion mode.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.SolderMask;


internal class StackObjectSolderMaskViewModel : ViewModelBase<IStackSolderMaskDataObject>, ISolderMaskContentViewModel
{
    private readonly LengthValueConverter lengthFormatter;
    private readonly IUpdateStrategy updateStrategy;

    public StackObjectSolderMaskViewModel(IReadOnlyList<IStackSolderMaskDataObject> dataObjects, LengthValueConverter lengthFormatter, IUpdateStrategy updateStrategy, IPropertyViewModelBase owner) : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.updateStrategy = updateStrategy;
        Owner = owner;
    }

    public IPropertyViewModelBase Owner { get; }

    public void Update()
    {
        // The empty name makes bindings re-read every property, including all the enable flags,
        // after an outside change.
        RaisePropertyChanged(string.Empty); //update all
    }

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    /// <summary>
    /// Yields the section labels and the current top and bottom expansion texts, so a search can
    /// match either a label or a displayed value.
    /// </summary>
    public IEnumerable<string> GetSearchableStrings()
    {
        yield return Properties.Resources.ViaSolderMask_Tented;
        yield return Properties.Resources.ViaSolderMask_FromHoleEdge;
        yield return Properties.Resources.ViaSolderMask_Top;
        yield return Properties.Resources.ViaSolderMask_Bottom;
        yield return SolderMaskTop;
        yield return SolderMaskBottom;
    }

    /// <summary>
    /// This is true only when every checked object uses custom expansion selections. With no
    /// checked objects, All returns true.
    /// </summary>
    public bool IsSameExpansionEnabled => DataObjectsChecked.All(stackObj => stackObj.SolderMaskExpansionMode == TMaskExpansionMode.eShowCustomExpansionSelections);

    #region SolderMaskTop

    public bool IsDefinedSolderMaskTop => GetIsPropertyValueDefined(p => p.SolderMaskExpansionTop);

    public string SolderMaskTop
    {
        get => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.SolderMaskExpansionTop, f.MeasurementSystem));

        set
        {
            //Validation
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(o => o.SolderMaskExpansionTop), out var valuesInt, out var errorMessage))
            {
                // The exception is thrown before any update runs, so rejected text leaves every
                // object unchanged.
                throw new ValidationException(errorMessage);
            }

            //Update
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackObj =>
            {
                // Each object takes the next converted value. The queue therefore needs one entry
                // per object, in the order ExecuteUpdate visits DataObjectsUnchecked.
                var valueInt = valuesInt.Dequeue();
                stackObj.SolderMaskExpansionTop = valueInt;

                // This reads the first checked object's flag, not each object's own. When that
                // flag is on, every edited object gets the same value on both sides.
                if (IsSameExpansion)
                {
                    stackObj.SolderMaskExpansionBottom = valueInt;
                }
            }, Owner.PropertyId, "SolderMaskExpansionTop");

            OnPropertyChanged(nameof(SolderMaskTop));
            // Bottom is notified too, because the top write may have copied the value into it.
            OnPropertyChanged(nameof(SolderMaskBottom));
            OnPropertyChanged(nameof(IsDefinedSolderMaskTop));
            OnPropertyChanged(nameof(IsDefinedSolderMaskBottom));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    #endregion

    #region SolderMaskBottom 
    public bool IsDefinedSolderMaskBottom => GetIsPropertyValueDefined(p => p.SolderMaskExpansionBottom);

    public string SolderMaskBottom
    {
        get => GetFromFirstObjectChecked(f => lengthFormatter.Convert(f.SolderMaskExpansionBottom, f.MeasurementSystem));

        set
        {
            //Validation
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(o => o.SolderMaskExpansionBottom), out var valuesInt, out var errorMessage))
            {
                throw new ValidationException(errorMessage);
            }

            //Update
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackObj => stackObj.SolderMaskExpansionBottom = valuesInt.Dequeue(), Owner.PropertyId, "SolderMaskExpansionBottom");

            OnPropertyChanged(nameof(SolderMaskBottom));
            OnPropertyChanged(nameof(IsDefinedSolderMaskBottom));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    #endregion

    #region IsTentingTop 
    public bool IsDefinedTentingTop => GetIsPropertyValueDefined(p => p.IsTentingTop);

    public bool IsTentingTop
    {
        get => GetFromFirstObjectChecked(f => f.IsTentingTop);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackObj =>
            {
                // Vias are changed through SetIsTentingTopChanged. Other stack objects have the
                // flag set directly.
                if (stackObj is PcbViaDataObject dataObject)
                {
                    dataObject.SetIsTentingTopChanged(value);
                }
                else
                {
                    stackObj.IsTentingTop = value;
                }
            }, Owner.PropertyId, "IsTentingTop");

            OnPropertyChanged(nameof(IsTentingTop));
            OnPropertyChanged(nameof(IsDefinedTentingTop));

            // Tenting the top disables the top expansion field, so its enabled state must be
            // refreshed.
            OnPropertyChanged(nameof(IsSolderMaskTopEnabled));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    #endregion

    #region IsTentingBottom 
    public bool IsDefinedTentingBottom => GetIsPropertyValueDefined(p => p.IsTentingBottom);

    public bool IsTentingBottom
    {
        get => GetFromFirstObjectChecked(f => f.IsTentingBottom);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, stackObj =>
            {               
                if (stackObj is PcbViaDataObject dataObject)
                {
                    // This mirrors the top case: vias use their own method, and others take a
                    // plain assignment.
                    dataObject.SetIsTentingBottomChanged(value);
                }
                else
                {
                    stackObj.IsTentingBottom = value;
                }          
            }, Owner.PropertyId, "IsTentingBottom");

            OnPropertyChanged(nameof(IsTentingBottom));
            OnPropertyChanged(nameof(IsDefinedTentingBottom));

            // Tenting the bottom disables the bottom expansion field.
            OnPropertyChanged(nameof(IsSolderMaskBottomEnabled));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    #endregion

    #region IsSameExpansion 
    public bool IsDefinedSameExpansion => GetIsPropertyValueDefined(p => p.UseSameExpansions);

    public bool IsSameExpansion
    {
        get => GetFromFirstObjectChecked(f => f.UseSameExpansions);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, v => v.UseSameExpansions = value, Owner.PropertyId, "UseSameExpansions");

            OnPropertyChanged(nameof(IsSameExpansion));
            OnPropertyChanged(nameof(IsDefinedSameExpansion));
            // Turning on same expansion greys out the bottom field, since top edits then drive the
            // bottom value.
            OnPropertyChanged(nameof(IsSolderMaskBottomEnabled));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    #endregion

    #region IsDefinedHoleFromEdge
    public bool IsDefinedHoleFromEdge => GetIsPropertyValueDefined(p => p.SolderMaskExpansionFromHoleEdge);

    public bool IsFromHoleEdge
    {
        get => GetFromFirstObjectChecked(f => f.SolderMaskExpansionFromHoleEdge);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, v => v.SolderMaskExpansionFromHoleEdge = value, Owner.PropertyId, "SolderMaskExpansionFromHoleEdge");

            OnPropertyChanged(nameof(IsFromHoleEdge));
            OnPropertyChanged(nameof(IsDefinedHoleFromEdge));
            Owner.InvokeNotifyDependentProperties();
        }
    }
    #endregion

    #region Enabled Flags

    /// <summary>
    /// Top expansion is editable only if every checked object is in custom mode and not tented on
    /// top. For example, one tented via among three checked objects disables it.
    /// </summary>
    public bool IsSolderMaskTopEnabled => DataObjectsChecked.All(stackObj => stackObj.SolderMaskExpansionMode == TMaskExpansionMode.eShowCustomExpansionSelections && !stackObj.IsTentingTop);

    /// <summary>
    /// Bottom expansion also needs every object to be multi-layer, untented on the bottom, and not
    /// using same expansions.
    /// </summary>
    public bool IsSolderMaskBottomEnabled => DataObjectsChecked.All(stackObj => stackObj.SolderMaskExpansionMode == TMaskExpansionMode.eShowCustomExpansionSelections && stackObj.IsMultiLayer && !stackObj.IsTentingBottom && !stackObj.UseSameExpansions);

    /// <summary>
    /// Expansion from the hole edge and both tenting options need every checked object to be in
    /// custom mode and multi-layer.
    /// </summary>
    public bool IsFromHoleEdgeEnabled => DataObjectsChecked.All(stackObj => stackObj.SolderMaskExpansionMode == TMaskExpansionMode.eShowCustomExpansionSelections && stackObj.IsMultiLayer);

    public bool IsTentingTopEnabled => DataObjectsChecked.All(stackObj => stackObj.SolderMaskExpansionMode == TMaskExpansionMode.eShowCustomExpansionSelections && stackObj.IsMultiLayer);

    public bool IsTentingBottomEnabled => DataObjectsChecked.All(stackObj => stackObj.SolderMaskExpansionMode == TMaskExpansionMode.eShowCustomExpansionSelections && stackObj.IsMultiLayer);

    #endregion
}
