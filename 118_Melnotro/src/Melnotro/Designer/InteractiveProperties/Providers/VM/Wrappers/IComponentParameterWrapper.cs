/*
 * Read-only binding view of a component parameter: its name, its original and current values, and
 * whether they differ.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers
{
    public interface IComponentParameterWrapper : IBaseWrapper, INotifyObject
    {
        string Name { get; }
        string OriginalValue { get; }
        string Value { get; }
        bool IsValueDifferentFromOrigin { get; }
    }
}
