using System;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Contracts.DataObjects
{
    /// <summary>
    /// Carries the length unit a harness data object switched to.
    /// </summary>
    public class HarnessLengthUnitChangedEventArgs : EventArgs
    {
        public HarnessLengthUnitChangedEventArgs(THarnessLengthUnit lengthUnit)
        {
            LengthUnit = lengthUnit;
        }

        public THarnessLengthUnit LengthUnit { get; }
    }
}
