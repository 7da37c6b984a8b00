/*
 * Read-only view of a project parameter, exposing its name and value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers
{
    public interface IProjectParameterWrapper : IBaseWrapper
    {
        string Name { get; }
        string Value { get; }
    }
}
