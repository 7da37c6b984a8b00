// Stand-in for the host SDK's DXP.DXPConstant: the image indexes of the Messages panel's error levels (info, warning, error, fatal).
namespace DXP
{
    public static class DXPConstant
    {
        public static readonly int[] ImageIndexErrorLevels = { 3, 4, 5, 6 };
    }
}
