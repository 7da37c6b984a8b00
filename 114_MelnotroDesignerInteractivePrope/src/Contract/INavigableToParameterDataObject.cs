/*
 * Adds to the navigable contract a lookup that returns a graphical object for a given parameter
 * name.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract
{
    public interface INavigableToParameterDataObject : INavigableDataObject
    {
        SCHInterfaces.IGraphicalObject GetParameterByName(string parameterName);
    }
}
