using System;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Contracts.DataObjects
{
    /// <summary>
    /// A harness data object that shows lengths in its document's unit and tells when it changes.
    /// </summary>
    public interface IHarnessLengthUnitProvider
    {
        event EventHandler<HarnessLengthUnitChangedEventArgs> LengthUnitChanged;

        THarnessLengthUnit LengthUnit { get; }
    }
}
