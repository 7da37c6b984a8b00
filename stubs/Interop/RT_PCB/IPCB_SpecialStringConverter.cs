// Stand-in for the host's interop interface RT_PCB.IPCB_SpecialStringConverter.
namespace RT_PCB
{
    public interface IPCB_SpecialStringConverter
    {
        IPCB_SpecialStrings GetBoardSpecificSpecialStrings(IPCB_Board board);
        string FirstSpecialStringName();
        string NextSpecialStringName();
    }
}
