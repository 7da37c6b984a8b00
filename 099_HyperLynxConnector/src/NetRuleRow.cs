using Melnotro.Controls.Wpf;

namespace HyperLynxConnector
{
    /// <summary>The simulation stimulus and noise margin of a net class; edits to one row are copied to others.</summary>
    public class NetRuleRow : NotifyPropertyChangedBase
    {
        private string stimulus;
        private string initialDelay;
        private double frequence;
        private double dutyCycle;
        private double crosstalk;

        public string NetClass { get; set; }

        public string Stimulus { get => stimulus; set => Set(ref stimulus, value); }

        /// <summary>In ns.</summary>
        public string InitialDelay { get => initialDelay; set => Set(ref initialDelay, value); }

        /// <summary>In MHz.</summary>
        public double Frequence { get => frequence; set => Set(ref frequence, value); }

        /// <summary>In %.</summary>
        public double DutyCycle { get => dutyCycle; set => Set(ref dutyCycle, value); }

        /// <summary>In mV.</summary>
        public double Crosstalk { get => crosstalk; set => Set(ref crosstalk, value); }
    }
}
