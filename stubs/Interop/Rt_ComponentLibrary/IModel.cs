// Stand-in for the host's interop interface Rt_ComponentLibrary.IModel.
namespace Rt_ComponentLibrary
{
    public interface IModel
    {
        string GetModelKind();
    }
}
