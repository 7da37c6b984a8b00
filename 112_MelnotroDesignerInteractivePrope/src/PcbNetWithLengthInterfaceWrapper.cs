/*
 * Wraps a net for length matching and exposes its name, a target length and its total propagation
 * delay, all recomputed from the net on each read.
 */
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
using Common;
using Contracts;
using DataModel;
using InteractiveProperties.Contracts;

public class PcbNetWithLengthInterfaceWrapper : PcbMeasurementInterfaceWrapper
{
    /// <summary>
    /// Prefers the signal length. When that is zero or negative, it falls back to the routed
    /// length, so signal length 0 with routed length 1200 gives 1200. A null net gives 0.
    /// </summary>
    public static int GetTargetLength(IPCB_Net net)
    {
        if (net != null)
        {
            // The cast truncates the signal length to an int.
            int length = (int) (net as IPCB_Net2).GetState_SignalLength();
            if (length <= 0)
                length = net.GetState_RoutedLength();

            return length;
        }   
        return 0;
    }

    /// <summary>
    /// Null nets, and nets that do not also expose propagation delay, give 0.
    /// </summary>
    public static double GetDelayTotal(IPCB_Net net)
    {
        if (net != null)
            if (net is IPCB_PrimDelay primDelay)
                return primDelay.GetState_PropagationDelay();
        return 0;
    }

    public PcbNetWithLengthInterfaceWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject) : base(wrappedObject, pcbDataObject)
    { }

    public PcbNetWithLengthInterfaceWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject) : base(emptyValue, pcbDataObject)
    {
    }

    public override string ToString()
    {
        return Name;
    }

    public string Name => WrappedObject == null ? EmptyValue : (WrappedObject as IPCB_Net).GetState_Name();

    public int Length => GetTargetLength(WrappedObject as IPCB_Net);

    public double DelayTotal => GetDelayTotal(WrappedObject as IPCB_Net);
}
}
