// Stand-in for the host's interop enum RT_SchDataModel.TFileKind.
namespace RT_SchDataModel
{
    public enum TFileKind
    {
        eCylelorUnknown,
        eCylelorSchematicAsciiV40,
        eCylelorSchematicAsciiV50,
        eCylelorSchematicBinaryV40,
        eCylelorSchematicBinaryV50,
        eCylelorLibraryBinaryV40,
        eCylelorLibraryBinaryV50
    }
}
