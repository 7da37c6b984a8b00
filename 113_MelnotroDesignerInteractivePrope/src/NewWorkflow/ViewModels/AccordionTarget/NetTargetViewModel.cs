/*
 * Presents a net as an accordion target, exposing its length or, when IsDelay is set, its
 * propagation delay as a boxed Target and a formatted TargetString. Values are read from the net
 * through the private getters only when a property is accessed.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Controls.Wpf;
using System;
using IPCB_Net = RT_PCB.IPCB_Net;
using IPCB_Net2 = RT_PCB.IPCB_Net2;
using IPCB_PrimDelay = RT_PCB.IPCB_PrimDelay;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget;

internal class NetTargetViewModel : NotifyPropertyChangedBase, INetTargetViewModel
{
    private readonly MeasurementSystem measurementSystem;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbDelayValueConverter delayFormatter;
    /// <summary>
    /// -1 marks the length as not yet read; GetTargetLength fills it on first use and returns the
    /// stored value afterwards.
    /// </summary>
    private int length = -1;
    private double delay = -1;

    public NetTargetViewModel(
        IPCB_Net pcbNet,
        MeasurementSystem measurementSystem,
        bool isDelay,
        LengthValueConverter lengthFormatter,
        PcbDelayValueConverter delayFormatter)
    {
        this.measurementSystem = measurementSystem;
        this.lengthFormatter = lengthFormatter;
        this.delayFormatter = delayFormatter;
        PcbNet = pcbNet;
        IsDelay = isDelay;
    }

    public IPCB_Net PcbNet { get; private set; }

    public string Name => PcbNet?.GetState_Name();

    public bool IsDelay { get; }

    public int Length => GetTargetLength();

    public ValueType Target => IsDelay
        ? (ValueType)GetTargetDelay()
        : (ValueType)GetTargetLength();

    public string TargetString => !IsDelay
        ? lengthFormatter.Convert(GetTargetLength(), measurementSystem)
        : delayFormatter.Convert(GetTargetDelay(), measurementSystem);

    public void ReleaseDataObject() => PcbNet = null;

    private int GetTargetLength()
    {
        if (length >= 0)
        {
            return length;
        }

        // Prefers the signal length; when that is zero or negative the routed length is used
        // instead, e.g. a signal length of 0 with 5000 routed gives 5000.
        length = (int)(PcbNet as IPCB_Net2).GetState_SignalLength();
        if (length <= 0)
        {
            length = PcbNet.GetState_RoutedLength();
        }

        return length;
    }

    private double GetTargetDelay()
    {
        if (delay >= 0)
        {
            return delay;
        }

        IPCB_PrimDelay prim = PcbNet as IPCB_PrimDelay;
        // Nets that do not expose a propagation delay report 0.
        if (prim == null)
        {
            return 0;
        }

        return prim.GetState_PropagationDelay();
    }
}
