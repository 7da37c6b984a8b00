// Stand-in for the host's interop interface SCHInterfaces.IClipBoardContainer.
namespace SCHInterfaces
{
    public interface IClipBoardContainer : IGraphicalObject
    {
    }
}
