// Stand-in for the host's interop enum RT_PCB.TAccordionMode.
namespace RT_PCB
{
    public enum TAccordionMode
    {
        eAccordion_Basic,
        eAccordion_Arcs,
        eAccordion_StartAngle,
        eTrombone,
        eSawtooth,
        eTuning_Trombone,
        eTuning_Sawtooth,
        ACCORDION_MODE_ACCORDION,
        ACCORDION_MODE_SAWTOOTH,
        ACCORDION_MODE_TROMBONE,
        eAccordionMode_Accordion,
        eAccordionMode_Trombone,
        eAccordionMode_Sawtooth
    }
}
