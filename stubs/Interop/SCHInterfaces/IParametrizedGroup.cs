// Stand-in for the host's interop interface SCHInterfaces.IParametrizedGroup.
namespace SCHInterfaces
{
    public interface IParametrizedGroup : IGraphicalObject
    {
    }
}
