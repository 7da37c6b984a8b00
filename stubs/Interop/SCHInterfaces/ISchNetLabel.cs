// Stand-in for the host's interop interface SCHInterfaces.ISchNetLabel.
namespace SCHInterfaces
{
    public interface ISchNetLabel : ILabel
    {
    }
}
