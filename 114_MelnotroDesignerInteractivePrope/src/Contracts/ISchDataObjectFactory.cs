using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;

namespace InteractiveProperties.Providers.SCH.Contracts;

/// <summary>
/// The schematic provider's data object factory: it wraps primitives and processes, and writes the
/// edits a dialog made on a copy back to the original.
/// </summary>
public interface ISchDataObjectFactory : IDataObjectFactory, IDialogDataObjectFactory
{
}
