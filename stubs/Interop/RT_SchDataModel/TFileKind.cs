// Stand-in for the host's interop enum RT_SchDataModel.TFileKind. Callers name the same kind under several names: those share a value.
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
        eCylelorLibraryBinaryV50,
        eSchLib = eCylelorLibraryBinaryV50,
        eFileKind_LibraryText = eCylelorLibraryBinaryV50,
        eSchLibV6,
        eFileKind_LibraryBinary = eSchLibV6
    }
}
