// Stand-in for the host SDK's DXP.DocumentEventKind: the codes of document notifications.
namespace DXP
{
    public static class DocumentEventKind
    {
        public const int DocumentActivatingEvent = 1;
        public const int DocumentNameChanging = 2;
        public const int ProjectClosed = 3;
    }
}
