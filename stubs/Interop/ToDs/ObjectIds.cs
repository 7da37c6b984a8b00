// Stand-in for the host's interop enum ToDs.ObjectIds.
namespace ToDs
{
    public enum ObjectIds
    {
        eNote=4,
        eRectangle=5
    }
}
