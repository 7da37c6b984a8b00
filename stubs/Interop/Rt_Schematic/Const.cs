// Stand-in for the host's interop constants Rt_Schematic.Const: the object ids of the harness documents.
namespace Rt_Schematic
{
    public static class Const
    {
        public const int HARNESS_WIRING_DIAGRAM_FILE = (int)TObjectId.eHarnessWiringDiagram;
        public const int HARNESS_LAYOUT_DRAWING_FILE = (int)TObjectId.eHarnessLayoutDrawing;
    }
}
