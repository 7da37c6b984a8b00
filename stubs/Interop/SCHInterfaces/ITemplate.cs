// Stand-in for the host's interop interface SCHInterfaces.ITemplate.
namespace SCHInterfaces
{
    public interface ITemplate : IGraphicalObject
    {
        string GetState_FileName();
    }
}
