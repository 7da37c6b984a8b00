using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

/// <summary>
/// The PCB provider's data object factory: it wraps primitives and processes, and writes the
/// edits a dialog made on a copy back to the original.
/// </summary>
public interface IPcbDataObjectFactory : IDataObjectFactory, IDialogDataObjectFactoryEx
{
    bool IsPrimitiveSupported(object primitive);
}
