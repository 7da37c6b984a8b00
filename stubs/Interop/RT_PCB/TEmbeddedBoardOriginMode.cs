// Stand-in for the host's interop enum RT_PCB.TEmbeddedBoardOriginMode.
namespace RT_PCB
{
    public enum TEmbeddedBoardOriginMode
    {
        eOrigin_EntireBoard,
        eOrigin_SelectedObjects
    }
}
