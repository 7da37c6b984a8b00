/*
 * Describes a PCB parameter with an editable name and value, a read-only source and a selection
 * key. It supports group editing over itself.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public interface IPcbParameter
        : IWrapperGroupEdit<IPcbParameter>
    {
        string Name { get; set; }

        string Value { get; set; }

        string Source { get; }

        int SelectionKey { get; }
    }
}
