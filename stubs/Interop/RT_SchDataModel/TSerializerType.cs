// Stand-in for the host's interop enum RT_SchDataModel.TSerializerType. Callers name the same storage kind under several names: those share a value.
namespace RT_SchDataModel
{
    public enum TSerializerType
    {
        eBinary = 0,
        cBinary = eBinary,
        SDST_BINARY = eBinary,
        eTSFT_Binary = eBinary,
        stBinaryFile = eBinary,
        eALBinary = eBinary,
        Schematic = eBinary,
        eOctavius = eBinary,
        eClassicObjectSerializer = eBinary,
        eSchDataModelDefaultSerializer = eBinary,
        eASCII1 = 1,
        cAscii = eASCII1,
        SDST_TEXT = eASCII1,
        eTSFT_Json_Ascii = eASCII1,
        eASCII2 = 2,
        eJSON = 3,
        cJson = eJSON,
        SDST_JSON = eJSON,
        eTSFT_Json = eJSON,
        eParameterList = 4,
        eCopyToFile = 5,
        eExport = 6,
        VERSIONSERIALIZER = 7,
        eBinaryIndexSerializer = 8
    }
}
