/*
 * Extends the common data-object helpers with the PCB service that updates outline vertices and
 * moves them to and from CSV.
 */
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbDataObjectHelper : IEdpDataObjectHelper, IDataObjectHelper
{
    IOutlineVerticesUpdateService OutlineVerticesUpdateService { get; }
}
