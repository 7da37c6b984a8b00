/*
 * Kinds of library file or database library a library item can be.
 */
namespace Melnotro.WSM.Dialogs.LibraryDialog.Enums
{
    public enum LibraryItemType
    {
        IntegratedLibrary,
        SchematicLibrary,
        PCBLibrary,
        PadViaLibrary,
        DatabaseLinkFile,
        DatabaseLibrary,
        SVNDatabaseLibrary
    }
}
