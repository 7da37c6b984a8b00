// Stand-in for the host's interop interface SCHInterfaces.IEditor_GraphicalObject: the editor of the object being placed.
namespace SCHInterfaces
{
    public interface IEditor_GraphicalObject
    {
        TPlacementResult GetPlacementResult();
    }
}
