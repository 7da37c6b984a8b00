// Stand-in for the host's interop enum BasicTypes.TPrimitiveId.
namespace BasicTypes
{
    public enum TPrimitiveId
    {
        ePrimitive_None,
        ePrimitive_Wave,
        ePrimitive_XAxis,
        ePrimitive_YAxis,
        ePrimitive_Plot,
        ePrimitive_Chart,
        ePrimitive_WaveLegend,
        ePrimitive_WaveLabel,
        ePrimitive_ScrollArrow,
        ePrimitive_SelectionButton,
        ePrimitive_ChartTitle,
        ePrimitive_PlotTitle,
        ePrimitive_GridArea,
        ePrimitive_GridLines,
        ePrimitive_MeasurementCursor,
        ePrimitive_MeasurementCursorData
    }
}
