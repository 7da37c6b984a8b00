// Stand-in for the host's interop enum RT_SchDataModel.TSerializerType.
namespace RT_SchDataModel
{
    public enum TSerializerType
    {
        eBinary,
        eParameterList,
        eASCII1,
        eASCII2,
        eJSON
    }
}
