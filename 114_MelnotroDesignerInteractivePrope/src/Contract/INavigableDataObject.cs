/*
 * Contract for a data object that can be navigated to: its schematic document, its wrapped
 * graphical object, and that object's container.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract
{
    public interface INavigableDataObject
    {
        SCHInterfaces.ISchDocument CurrentDocument { get; }
        SCHInterfaces.IGraphicalObject WrappedGraphicalObject { get; }
        SCHInterfaces.IGraphicalObject WrappedContainerGraphicalObject { get; }
    }
}
