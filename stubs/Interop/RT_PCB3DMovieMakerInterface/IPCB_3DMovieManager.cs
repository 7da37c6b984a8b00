// Stand-in for the host's interop interface RT_PCB3DMovieMakerInterface.IPCB_3DMovieManager: the 3D movies of a board.
namespace RT_PCB3DMovieMakerInterface
{
    public interface IPCB_3DMovieManager
    {
        int GetMovieCount();
        IPCB_3DMovie GetMovie(int index);
    }
}
