using PCB;

namespace SDKImporter.Utils
{
    /// <summary>
    /// Calls on a status handler that may be missing, as when the import runs without its dialog.
    /// </summary>
    public static class Handler_StatusHelper
    {
        public static void Set_StatusText1Safe(IHandler_Status status, string text) { status?.SetState_StatusText1(text); }
        public static void PercentClearSafe(IHandler_Status status) { status?.PercentClear(); }
        public static void PercentBeginSafe(IHandler_Status status, int total) { status?.PercentBegin(total); }
        public static void PercentIncSafe(IHandler_Status status, int count) { status?.PercentInc(count); }
        public static void PercentEndSafe(IHandler_Status status) { status?.PercentEnd(); }
    }
}
