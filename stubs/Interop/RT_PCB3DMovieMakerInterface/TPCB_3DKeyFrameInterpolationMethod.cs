// Stand-in for the host's interop enum RT_PCB3DMovieMakerInterface.TPCB_3DKeyFrameInterpolationMethod.
namespace RT_PCB3DMovieMakerInterface
{
    public enum TPCB_3DKeyFrameInterpolationMethod
    {
        eInterpolation_Linear,
        eInterpolation_Smooth
    }
}
