using System;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Carries the measurement system a data object switched to.
    /// </summary>
    public class MeasurementChangedEventArgs : EventArgs
    {
        public MeasurementChangedEventArgs(MeasurementSystem measurementSystem)
        {
            MeasurementSystem = measurementSystem;
        }

        public MeasurementSystem MeasurementSystem { get; }
    }
}
