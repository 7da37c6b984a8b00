/*
 * Presents one differential pair as a net target whose value is either its average pair length or
 * its propagation delay, chosen once by IsDelay at construction. Target hands back the raw number
 * boxed as int or double, while TargetString runs that same number through the matching converter
 * with the stored measurement system. Both read the pair lazily through GetTargetLength and
 * GetTargetDelay, which query the native object on first use and cache the result, so later reads
 * do not touch the pair again.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using RT_PCB;
using System;

using MeasurementSystem = Melnotro.Designer.InteractiveProperties.Contracts.MeasurementSystem;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionTarget
{
    class Constants
    {
        public const double DelayTolerance = 1e-15;
    }

    internal class DiffPairTargetViewModel : NotifyPropertyChangedBase, INetTargetViewModel
    {
        private readonly MeasurementSystem measurementSystem;
        private readonly LengthValueConverter lengthFormatter;
        private readonly PcbDelayValueConverter delayFormatter;
        /// <summary>
        /// A negative value marks the cache as empty; any result of zero or more, including the 0
        /// used when the pair is null or lacks the needed interface, is kept for the life of the
        /// object.
        /// </summary>
        private int length = -1;
        private double delay = -1;

        public DiffPairTargetViewModel(IPCB_DifferentialPair pcbDiffPair, MeasurementSystem measurementSystem, bool isDelay, LengthValueConverter lengthFormatter, PcbDelayValueConverter delayFormatter)
        {
            this.measurementSystem = measurementSystem;
            this.lengthFormatter = lengthFormatter;
            this.delayFormatter = delayFormatter;
            PcbDiffPair = pcbDiffPair;
            IsDelay = isDelay;
        }

        public IPCB_DifferentialPair PcbDiffPair { get; private set; }

        public string Name
        {
            get
            {
                return this.PcbDiffPair?.GetState_Name();
            }
        }

        public bool IsDelay { get; }

        public ValueType Target
        {
            get
            {
                // Boxing into ValueType lets one property carry either the int length or the
                // double delay.
                return IsDelay ? GetTargetDelay() : (ValueType)GetTargetLength();
            }
        }

        public string TargetString
        {
            get
            {
                if (!IsDelay)
                {
                    return (string)(this.lengthFormatter.Convert(GetTargetLength(), measurementSystem));
                }
                else
                {
                    return (string)(this.delayFormatter.Convert(GetTargetDelay(), measurementSystem));
                }
            }
        }

        public void ReleaseDataObject()
        {
            // After this, Name returns null, but any length or delay already cached is still
            // returned.
            PcbDiffPair = null;
        }

        public int GetTargetLength()
        {
            if (length >= 0)
            {
                return length;
            }

            length = (PcbDiffPair as IPCB_DifferentialPair2)?.GetState_PairAverageLength() ?? 0;

            return length;
        }

        public double GetTargetDelay()
        {
            if (delay >= 0)
            {
                return delay;
            }

            delay = (PcbDiffPair as IPCB_PrimDelay)?.GetState_PropagationDelay() ?? 0;

            return delay;
        }
    }
}
