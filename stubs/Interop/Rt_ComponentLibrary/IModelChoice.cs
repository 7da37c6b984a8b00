// Stand-in for the host's interop interface Rt_ComponentLibrary.IModelChoice.
namespace Rt_ComponentLibrary
{
    public interface IModelChoice
    {
        IModelLink GetModelLink();
        IModel GetRequiredModel();
        string GetMapAsString();
        void SetMapAsString(string value);
    }
}
