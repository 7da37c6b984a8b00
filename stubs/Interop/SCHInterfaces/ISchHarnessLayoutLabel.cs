// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessLayoutLabel.
namespace SCHInterfaces
{
    public interface ISchHarnessLayoutLabel : ILabel
    {
    }
}
