/*
 * Returns the state group definition for a primitive class and group name, creating it if it is
 * absent.
 */
namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    public interface IViewGroupService
    {
        StateGroupDefinition GetOrAddStateGroupDefinitionByName( string primitiveClass, string groupName, bool isCollapsedByDefault = false );
    }
}
