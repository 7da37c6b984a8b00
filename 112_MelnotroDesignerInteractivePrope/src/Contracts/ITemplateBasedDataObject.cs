/*
 * Extends the template contract with the pad library name, a get-only library-link flag and a call
 * that unlinks from the template.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;


namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface ITemplateBasedDataObject : ITemplateDataObject
{
    string GetPadLibraryName();

    bool IsLinkedToLibrary { get; }

    void UnlinkFromTemplate();
}
