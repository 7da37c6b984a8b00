// Stand-in for the host's interop constants SCHInterfaces.EditedObjectType: the codes of assistant edit notifications.
namespace SCHInterfaces
{
    public static class EditedObjectType
    {
        public const int cEOTSelectedObjects = 1;
    }
}
