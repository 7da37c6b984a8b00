// Stand-in for the host's interop enum SCHInterfaces.TSchCommandType.
namespace SCHInterfaces
{
    public enum TSchCommandType
    {
        cRotateSelection,
        eAddTemplate
    }
}
