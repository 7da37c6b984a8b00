// Stand-in for the host's interop enum RT_PCB.TPadMode.
namespace RT_PCB
{
    public enum TPadMode
    {
        LocalStack,
        SIMPLE,
        Simple,
        TopMiddleBot,
        ePadMode_Complex,
        ePadMode_FullStack,
        ePadMode_FullStackSelectable,
        ePadMode_LayerStack,
        ePadMode_Simple,
        ePadMode_ThermalRelief,
        ePadMode_TopMidBot,
        ePadMode_TopMiddleBottom,
        ePadmodeExternalStack,
        ePadmodeLocalStack,
        ePadmodeSimple
    }
}
