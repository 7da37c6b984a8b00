// Stand-in for the host's interop enum RT_GerberOutputs.TGerberFileKind; the KA2_* names are the host's older aliases of the same values.
namespace RT_GerberOutputs
{
    public enum TGerberFileKind
    {
        ecGerberFileKind_None = 0,
        ecGerberFileKind_DrillDrawing = 6,
        ecGerberFileKind_DrillGuide = 7,
        ecGerberFileKind_Profile = 8,
        ecGerberFileKind_NPTH = 9,
        ecGerberFileKind_PTH = 10,
        ecGerberFileKind_Plated = 11,
        ecGerberFileKind_Legend = 12,
        ecGerberFileKind_Pads = 13,
        ecGerberFileKind_Backdrills = 14,
        ecGerberFileKind_uVias = 15,
        KA2_GERBER_LAYER = ecGerberFileKind_None,
        KA2_DRILL_DRAWING = ecGerberFileKind_DrillDrawing,
        KA2_DRILL_GUIDE = ecGerberFileKind_DrillGuide,
        KA2_BOARD_OUTLINE = ecGerberFileKind_Profile,
        KA2_NON_PLATED_DRILLS = ecGerberFileKind_NPTH,
        KA2_PLATED_DRILLS = ecGerberFileKind_PTH,
        KA2_BLIND_VIA_INSIDE_HOLES = ecGerberFileKind_Plated,
        KA2_BACK_DRILLS_HOLES = ecGerberFileKind_Backdrills,
        KA2_MICRO_VIA_HOLE = ecGerberFileKind_uVias
    }
}
