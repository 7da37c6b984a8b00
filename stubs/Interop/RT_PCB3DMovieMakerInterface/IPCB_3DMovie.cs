// Stand-in for the host's interop interface RT_PCB3DMovieMakerInterface.IPCB_3DMovie: a named list of key frames.
namespace RT_PCB3DMovieMakerInterface
{
    public interface IPCB_3DMovie
    {
        string GetName();
        int GetKeyFrameCount();
        IPCB_3DKeyFrame GetKeyFrame(int index);
    }
}
