// Stand-in for the host's interop constants RT_ClientServerInterface.DocNotificationCodeEnumeration (the codes this tree uses).
namespace RT_ClientServerInterface
{
    public static class DocNotificationCodeEnumeration
    {
        public const int DOCNOT_DOCUMENT_ACTIVATED = 1;
        public const int DOCNOT_DOCUMENT_FOCUSED = 2;
        public const int DOCNOT_DOCUMENT_SAVED = 3;
        public const int DOCNOT_DOCUMENT_CLOSED = 4;
        public const int DOCNOT_PROJECT_OPENED = 5;
        public const int DOCNOT_PROJECT_CLOSED = 6;
    }
}
