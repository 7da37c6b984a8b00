// Stand-in for the host's interop interface RT_PCB3DMovieMakerInterface.IPCB_3DKeyFrame: one key frame of a 3D movie.
namespace RT_PCB3DMovieMakerInterface
{
    public interface IPCB_3DKeyFrame
    {
        string GetName();
        double GetDuration();
    }
}
