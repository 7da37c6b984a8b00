// Stand-in for the host's interop enum RT_Edms_Data_Source.TWriteAccessState.
namespace RT_Edms_Data_Source
{
    public enum TWriteAccessState
    {
        dpWriteStateRestricted = 1
    }
}
