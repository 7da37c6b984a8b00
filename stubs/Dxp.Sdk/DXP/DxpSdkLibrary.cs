// Stand-in for the host SDK's DXP.DxpSdkLibrary: a dispatch item already is the typed interface here.
namespace DXP
{
    public static class DxpSdkLibrary
    {
        public static T GetHardInterfaceByDispatch<T>(object dispatch) where T : class
        {
            return (T)dispatch;
        }
    }
}
