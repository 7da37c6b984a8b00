// Stand-in for the host's interop interface RT_IntegratedLibrary.IModelType.
namespace RT_IntegratedLibrary
{
    public interface IModelType
    {
        string NameW();
        string DescriptionW();
    }
}
