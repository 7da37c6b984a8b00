// Stand-in for the host's interop enum RT_PCB.TAdvPCBFileFormatVersion.
namespace RT_PCB
{
    public enum TAdvPCBFileFormatVersion
    {
        eAdvPCBFormat_Binary_V3,
        eAdvPCBFormat_Library_V3,
        eAdvPCBFormat_ASCII_V3,
        eAdvPCBFormat_Binary_V4,
        eAdvPCBFormat_Library_V4,
        eAdvPCBFormat_ASCII_V4,
        eAdvPCBFormat_Binary_V5,
        eAdvPCBFormat_Library_V5,
        eAdvPCBFormat_ASCII_V5,
        eAdvPCBFormat_Binary_V6,
        eAdvPCBFormat_Library_V6,
        eAdvPCBFormat_ASCII_V6,
        eAdvPCBFormat_Binary_V6_CS,
        eAdvPCBFormat_Binary_V6_CM,
        eAdvPCBFormat_Binary_V6_PCBWorks
    }
}
