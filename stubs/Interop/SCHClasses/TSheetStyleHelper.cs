// Stand-in for the host's sheet-style helper SCHClasses.TSheetStyleHelper.
using Rt_Schematic;
namespace SCHClasses
{
    public static class TSheetStyleHelper
    {
        // In the order of the standard sheet styles (SST_A4 ... SST_OrcadE).
        private static readonly string[] Descriptions = { "A4", "A3", "A2", "A1", "A0", "A", "B", "C", "D", "E", "Letter", "Legal", "Tabloid", "OrCAD A", "OrCAD B", "OrCAD C", "OrCAD D", "OrCAD E" };

        public static string GetDescription(TSheetStyle style)
        {
            return (int)style >= 0 && (int)style < Descriptions.Length ? Descriptions[(int)style] : style.ToString();
        }
    }
}
