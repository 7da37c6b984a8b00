// Stand-in for the host's interop enum RT_PCB.TObjectCreationMode.
namespace RT_PCB
{
    public enum TObjectCreationMode
    {
        eCreate_Default
    }
}
