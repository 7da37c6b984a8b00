/*
 * Holds a settable document path and a settable mirrored flag on a data object.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IDocumentPathDataObject : IDataObject
{
    bool Mirrored { get; set; }
    string DocumentPath { get; set; }
}
