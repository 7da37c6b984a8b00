/*
 * Contract for schematic primitives with a settable harness type and a flag that tells whether
 * that type was inferred.
 */
using System.ComponentModel;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    public interface ISchPrimitiveWithHarnessType
    {
        bool HarnessTypeInferred { get; }

        IBaseWrapper HarnessType { get; set; }
    }
}
