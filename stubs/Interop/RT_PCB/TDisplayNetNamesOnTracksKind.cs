// Stand-in for the host's interop enum RT_PCB.TDisplayNetNamesOnTracksKind.
namespace RT_PCB
{
    public enum TDisplayNetNamesOnTracksKind
    {
        eDisplayNetNamesOnTracks_DoNotDisplay,
        eDisplayNetNamesOnTracks_SingleAndCentered,
        eDisplayNetNamesOnTracks_Repeated
    }
}
