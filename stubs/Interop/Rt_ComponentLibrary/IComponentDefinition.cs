// Stand-in for the host's interop interface Rt_ComponentLibrary.IComponentDefinition.
namespace Rt_ComponentLibrary
{
    public interface IComponentDefinition
    {
        string GetItemHRID();
        IModelChoice[] GetModelChoices();
        IModelChoice[] GetModelChoices(string modelKind);
    }
}
