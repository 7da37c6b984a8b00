// Stand-in for the host's interop interface Rt_ComponentLibrary.IModelLink: the link of a model choice to the library object it names.
namespace Rt_ComponentLibrary
{
    public interface IModelLink
    {
        object OpenModelObject();
        void ReleaseModelObject();
    }
}
