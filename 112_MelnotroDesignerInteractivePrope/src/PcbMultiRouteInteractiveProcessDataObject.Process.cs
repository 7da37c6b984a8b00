/*
 * Exposes the multi-route process's bus spacing and its rule-derived minimum clearance as bindable
 * properties on top of the wrapped routing process. Reads go straight to the process getters.
 * Writes to bus spacing pass through the base class's CallDomainSetter and then raise a change
 * notification for BusSpacing.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using JetBrains.Annotations;
using RT_PCB;
using PCBInterfaces;
using System.Windows;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public partial class PcbMultiRouteInteractiveProcessDataObject
{
    public PcbMultiRouteInteractiveProcessDataObject()
    {
    }

    public PcbMultiRouteInteractiveProcessDataObject(IPCB_InteractiveMultiRoutingProcess parentObject, IDataObjectHelper DataObjectHelper) : base(parentObject, DataObjectHelper)
    {
    }

    /// <summary>
    /// Every accessor below dereferences this without a null check, so it relies on the stored
    /// parent being an IPCB_InteractiveMultiRoutingProcess; any other parent type makes the as-cast
    /// yield null.
    /// </summary>
    protected IPCB_InteractiveMultiRoutingProcess ParentObject => base.ParentObject as IPCB_InteractiveMultiRoutingProcess;

    public override int ObjectId => 4;

    /// <summary>
    /// The label joins a button parameter name with text that pairs with UseGapFromRule, which
    /// copies the rule clearance into this value.
    /// </summary>
    [UsedImplicitly]
    [Labels(ParameterNames = new[] { InteractiveRoutingParameterNames.BUTTON + "Use Gap From Rule" })]
    public int BusSpacing { get => GetBusSpacing(); set => SetBusSpacing(value); }

    [UsedImplicitly]
    [Labels(ParameterNames = new[] { InteractiveRoutingParameterNames.MIN_CLEARANCE })]
    public int MinClearance => GetMinClearance();

    private int GetBusSpacing()
    {
        return ParentObject.GetState_BusSpacing();
    }

    private void SetBusSpacing(int newValue)
    {
        CallDomainSetter<int>(val => ParentObject.SetState_BusSpacing(val), newValue);
        // Raised after the domain setter so bound views re-read BusSpacing through the getter and
        // show the value the process actually holds.
        OnPropertyChanged(nameof(BusSpacing));
    }

    private int GetMinClearance()
    {
        return ParentObject.GetState_GetMinClearanceFromRule();
    }
}
