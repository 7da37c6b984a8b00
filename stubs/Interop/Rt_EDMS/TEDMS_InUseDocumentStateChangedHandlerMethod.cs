// Stand-in for the host's interop method pointer Rt_EDMS.TEDMS_InUseDocumentStateChangedHandlerMethod: Zero is the unset pointer.
namespace Rt_EDMS
{
    public struct TEDMS_InUseDocumentStateChangedHandlerMethod
    {
        private readonly System.Action<IEDMS_InUseDocumentState> method;

        public TEDMS_InUseDocumentStateChangedHandlerMethod(System.Action<IEDMS_InUseDocumentState> method)
        {
            this.method = method;
        }

        public static readonly TEDMS_InUseDocumentStateChangedHandlerMethod Zero = default(TEDMS_InUseDocumentStateChangedHandlerMethod);

        public bool Allocated() => method != null;

        public void Invoke(IEDMS_InUseDocumentState argState) => method(argState);
    }
}
