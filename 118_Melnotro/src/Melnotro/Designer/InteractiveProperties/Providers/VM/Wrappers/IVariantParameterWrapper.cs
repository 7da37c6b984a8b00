/*
 * Editable view of a variant parameter, with a name, a value and a selection flag that lives only
 * in the view.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers
{
    public interface IVariantParameterWrapper : IBaseWrapper, INotifyObject
    {
        string Name { get; set; }
        string Value { get; set; }
        bool IsSelected { get; set; }
    }
}
