// Stand-in for the host's interop enum RT_InteractiveProcess.TInteractiveProcessType.
namespace RT_InteractiveProcess
{
    public enum TInteractiveProcessType
    {
        eInteractiveProcessType_Object,
        eInteractiveProcessType_LogicalPoint,
        eIP_EditSpecificObject,
        eIP_PlaceNewObject
    }
}
