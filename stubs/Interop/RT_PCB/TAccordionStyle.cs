// Stand-in for the host's interop enum RT_PCB.TAccordionStyle.
namespace RT_PCB
{
    public enum TAccordionStyle
    {
        eMiteredLines,
        eMiteredArcs,
        eRounded,
        W90Deg,
        W45Deg,
        Rounded,
        eAccordionStyle_90DegreeMiter,
        eAccordionStyle_45DegreeMiterAndArcs,
        eAccordionStyle_Radial,
        TAS_Miter,
        TAS_Arcs,
        TAS_Round,
        eTAccordionStyleOctagonal
    }
}
