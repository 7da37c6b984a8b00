/*
 * Holds a text table's alignment, typed as TSmartUnionAlignmentType, and an int line width. Both
 * are settable, and the contract also supplies a measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbTextTableDataObject : IDataObject, IMeasurementSystemProvider
{
    TSmartUnionAlignmentType Alignment { get; set; }

    int LineWidth { get; set; }
}
