// Stand-in for the host's interop interface RT_GerberOutputs.IGerberApertureInfo: one aperture of the Gerber output.
namespace RT_GerberOutputs
{
    public interface IGerberApertureInfo
    {
        int GetState_DCode();
        TApertureShape GetState_Shape();
        TApertureUsage GetState_Usage();
        int GetState_XSize();
        int GetState_YSize();
        int GetState_HoleSize();
        int GetState_XOffSet();
        int GetState_YOffSet();
        double GetState_Angle();
        RT_PCB.TExtendedHoleType GetState_HoleType();
    }
}
