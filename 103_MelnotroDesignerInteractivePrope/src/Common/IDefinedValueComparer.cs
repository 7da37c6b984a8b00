/*
 * Contract for a boolean comparison of two untyped objects through DefinedEquals.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts.Common;

public interface IDefinedValueComparer
{
    bool DefinedEquals(object first, object second);
}
