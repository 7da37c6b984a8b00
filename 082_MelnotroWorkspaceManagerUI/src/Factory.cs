/*
 * COM-visible entry point with no generated class interface; each call returns a new provider that
 * runs the variant-edit dialog.
 */
using RT_Workspace;
using System.Runtime.InteropServices;
using Melnotro.WorkspaceManager.UI.Providers;

namespace Melnotro.WorkspaceManager.UI
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Factory : IWorkspaceManagerUIFactory
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        public IEditComponentVariantDialog CreateEditComponentVariantDialog()
        {
            return new EditComponentVariantDialogProvider();
        }
    }
}
