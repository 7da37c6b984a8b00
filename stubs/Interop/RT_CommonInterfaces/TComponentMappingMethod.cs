// Stand-in for the host's interop enum RT_CommonInterfaces.TComponentMappingMethod.
namespace RT_CommonInterfaces
{
    public enum TComponentMappingMethod
    {
        cmDesignator
    }
}
