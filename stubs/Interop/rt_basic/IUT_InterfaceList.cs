// Stand-in for the host's interop interface rt_basic.IUT_InterfaceList.
namespace rt_basic
{
    public interface IUT_InterfaceList
    {
        IInterfaceList Subtract(IInterfaceList other);
    }
}
