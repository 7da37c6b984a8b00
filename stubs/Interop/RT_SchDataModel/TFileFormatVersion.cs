// Stand-in for the host's interop enum RT_SchDataModel.TFileFormatVersion. Callers name the same version under several names: those share a value.
namespace RT_SchDataModel
{
    public enum TFileFormatVersion
    {
        cUnknown = 0,
        v1 = 1,
        eMelnotro_Format_Version_1 = v1,
        v2 = 2,
        eMelnotro_Format_Version_2 = v2,
        eV4 = 4,
        eTFF_Version_4 = eV4,
        eFileFormatVersion_Melnotro4 = eV4,
        eV5 = 5,
        eTFF_Version_5 = eV5,
        eFileFormatVersion_Melnotro5 = eV5,
        eFileFormatVersion_5 = eV5,
        vFileFormatVersion5 = eV5,
        eVersion5 = eV5,
        Version5 = eV5,
        eFF_CURRENT = eV5,
        eFileFormatCurrent = eV5,
        eFileFormatVersion_Ver1 = eV5,
        FILE_FORMAT_VERSION_1 = eV5,
        SCHDOC = eV5,
        Version7 = eV5,
        fvAD15 = eV5,
        eV6 = 6,
        eVersion6 = eV6
    }
}
