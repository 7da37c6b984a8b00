// Stand-in for the host's interop enum RT_PCB.THuggingStyle.
namespace RT_PCB
{
    public enum THuggingStyle
    {
        eHuggingDegrees,
        eHuggingRounded,
        eHuggingMixed,
        HuggingStyle_45Degree,
        HuggingStyle_Mixed,
        HuggingStyle_Rounded,
        Arc,
        eHugArcsOnly = Arc
    }
}
