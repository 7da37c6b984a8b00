/*
 * Wraps a differential pair for display as its name, its pair average length and its propagation
 * delay. The static helpers cast to IPCB_DifferentialPair2 or IPCB_PrimDelay and return 0 when the
 * object is null or lacks that interface. Name falls back to EmptyValue.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbDiffPairWithLengthInterfaceWrapper : PcbMeasurementInterfaceWrapper
    {
        public static int GetTargetLength(IPCB_DifferentialPair diffPair)
        {
            return (diffPair as IPCB_DifferentialPair2)?.GetState_PairAverageLength() ?? 0;
        }

        public static double GetDelayTotal(IPCB_DifferentialPair diffPair)
        {
            return (diffPair as IPCB_PrimDelay)?.GetState_PropagationDelay() ?? 0;
        }

        public PcbDiffPairWithLengthInterfaceWrapper(object wrappedObject, IMeasurementSystemProvider pcbDataObject) 
            : base(wrappedObject, pcbDataObject)
        {
        }

        public PcbDiffPairWithLengthInterfaceWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject) 
            : base(emptyValue, pcbDataObject)
        {
        }

        public override string ToString()
        {
            return Name;
        }

        public string Name
        {
            get
            {
                if (WrappedObject == null)
                {
                    return EmptyValue;
                }

                // Also yields EmptyValue when the wrapped object is not a differential pair or its
                // name is null.
                return (WrappedObject as IPCB_DifferentialPair)?.GetState_Name() ?? EmptyValue;
            }
        }

        public int Length
        {
            get { return GetTargetLength(WrappedObject as IPCB_DifferentialPair); }
        }

        public double DelayTotal
        {
            get { return GetDelayTotal(WrappedObject as IPCB_DifferentialPair); }
        }
    }
}
