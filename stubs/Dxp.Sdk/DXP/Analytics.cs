// Stand-in for the host SDK's DXP.Analytics: no server connection here, so there is no server scope.
namespace DXP
{
    public static class Analytics
    {
        public static string GetServerScope()
        {
            return string.Empty;
        }
    }
}
