/*
 * Presents the routed net's name, class, propagation delay and signal length, builds labelled edit
 * entries for the via and width rules that apply, and lists the process's nets. Nets are queried
 * through ParentObject on every read, so nothing here is cached. Net classes come from the helper
 * service, which needs DataObjectHelper to be an IEdpDataObjectHelper. Rule entries carry commands
 * that open the matching rule editor through the base class's routing-rule members.
 */
using System;
using System.Linq;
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
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public partial class PcbMultiRouteInteractiveProcessDataObject : BasePcbRoutingInteractiveProcessDataObject, IRoutingRulesDataObject
{
    /// <summary>
    /// Formats via and width rule values in the current MeasurementSystem for the rule entry
    /// labels.
    /// </summary>
    private readonly LengthValueConverter lengthConverter = new LengthValueConverter();

    public void UseGapFromRule()
    {
        // Writes the process state directly rather than through CallDomainSetter, and raises no
        // BusSpacing change notification.
        ParentObject.SetState_BusSpacing(ParentObject.GetState_GetMinClearanceFromRule());
    }

    private IPCB_MaxMinWidthConstraint RuleWidth => ParentObject.GetState_WidthRule();

    [UsedImplicitly]
    public string NetClassName => GetNetClassName();

    [UsedImplicitly]
    public string NetName => GetNetName();

    [UsedImplicitly]
    public double Delay => GetDelay();

    [UsedImplicitly]
    public long NetLength
    {
        get
        {
            // Null when there is no process, no net, or the net is not an IPCB_Net2.
            var signalLength = (ParentObject?.GetState_Net() as IPCB_Net2)?.GetState_SignalLength();
            // Both null and -1 become long.MaxValue; for example, a length of 1500 is returned as
            // 1500.
            return signalLength == null || signalLength == -1 ? long.MaxValue : signalLength.Value;
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException if the helper is not an IEdpDataObjectHelper.
    /// </summary>
    private string GetNetClassName() => ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNameForNet(ParentObject.GetState_Net(), Board);


    private string GetNetName()
    {
        var net = ParentObject.GetState_Net();

        if (net == null)
        {
            return "N/A";
        }

        // The releaser is disposed once the name has been read, even if reading it throws.
        using (new ComObjectReleaser(net))
        {
            // A net whose name is null also reports "N/A".
            return net.GetState_Name() ?? "N/A";
        }
    }

    /// <summary>
    /// Reports 0 when there is no net or the net does not implement IPCB_PrimDelay.
    /// </summary>
    private double GetDelay() => (ParentObject.GetState_Net() as IPCB_PrimDelay)?.GetState_PropagationDelay() ?? 0;

    [UsedImplicitly]
    public List<PcbRoutingRulesWrapper> AvailableRules
    {
        // Rebuilt on every read, so each read creates new command objects.
        get { return GetAvailableRules(); }
    }

    private List<PcbRoutingRulesWrapper> GetAvailableRules()
    {
        var ret = new List<PcbRoutingRulesWrapper>();

        if (ViaRuleExists)
        {
            var cmdViaRule = new SimpleCommand(EditRoutingViaStyleRule);
            // With templates the suffix is the comma-joined names, e.g. "A,B"; otherwise it reads
            // minDiameter/minHole-maxDiameter/maxHole.
            var strSuffix = ViaRuleUseTemplates
                ? string.Join(",", ViaRuleTemplateNames)
                : $"{lengthConverter.Convert(ViaRuleMinDiameter, MeasurementSystem)}/{lengthConverter.Convert(ViaRuleMinHoleSize, MeasurementSystem)}-{lengthConverter.Convert(ViaRuleMaxDiameter, MeasurementSystem)}/{lengthConverter.Convert(ViaRuleMaxHoleSize, MeasurementSystem)}";

            ret.Add(new PcbRoutingRulesWrapper("Via Constraint..." + strSuffix, cmdViaRule));
        }

        if (WidthRuleExists)
        {
            var cmdWidthRule = new SimpleCommand(EditMaxMinWidthRule);
            // Suffix order is min, preferred, max width.
            var strSuffix = $"{lengthConverter.Convert(MinWidth, MeasurementSystem)}-{lengthConverter.Convert(PreferredWidth, MeasurementSystem)}-{lengthConverter.Convert(MaxWidth, MeasurementSystem)}";
            ret.Add(new PcbRoutingRulesWrapper("Width Constraint..." + strSuffix, cmdWidthRule));
        }

        return ret;
    }

    [UsedImplicitly]
    public bool WidthRuleExists => ParentObject.GetState_WidthRule() != null;

    [UsedImplicitly]
    public void EditMaxMinWidthRule()
    {
        InvokeDomainMethod(() => ParentObject.EditMaxMinWidthRule());
    }

    [UsedImplicitly]
    public List<PcbNetInterfaceWrapper> NetList => GetNetsList();

    /// <summary>
    /// Keeps the process's net order but drops repeats that share both name and class.
    /// </summary>
    public List<PcbNetInterfaceWrapper> GetNetsList()
    {
        var ret = new List<PcbNetInterfaceWrapper>();

        var netList = ParentObject?.GetState_NetList();

        // Returns an empty list when there is no process or no net list.
        if (netList == null) 
        {
            return ret;
        }

        var netCount = netList.GetCount();

        for (var i = 0; i < netCount; i++)
        {
            var net = netList.GetNetByIndex(i);
            if (net == null)
            {
                continue;
            }

            var netClass = ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetClassNameForNet(net, Board);

            var wrapper = new PcbNetInterfaceWrapper(net, netClass);

            // Ordinal comparison: two "GND" nets in class "Power" give one entry, but "GND" in
            // "Signal" is kept separately.
            if (ret.Any(x => string.Equals(x.Name, wrapper.Name) && 
                             string.Equals(x.NetClass, wrapper.NetClass)))
            {
                continue;
            }

            ret.Add(wrapper);   
        }
        return ret;
    }

    [UsedImplicitly]
    public IPCB_Board2 CurrentBoard => Board as IPCB_Board2;
}
