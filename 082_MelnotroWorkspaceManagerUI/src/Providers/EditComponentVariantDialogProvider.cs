/*
 * Runs the variant-edit dialog modally for a COM caller. It builds the view model from the link,
 * variation kind and test component, then shows the window. On a true result it writes the chosen
 * kind back through the ref parameter and returns true; otherwise the kind is left unchanged.
 */
using Melnotro.WorkspaceManager.UI.ViewModels;
using Melnotro.WorkspaceManager.UI.Views;
using Rt_Schematic;
using RT_Workspace;
using System;
using System.Runtime.InteropServices;

namespace Melnotro.WorkspaceManager.UI.Providers
{
    internal class EditComponentVariantDialogProvider : IEditComponentVariantDialog
    {
        [return: MarshalAs(UnmanagedType.I1)]
        public bool Run([MarshalAs(UnmanagedType.Interface)] IComponentLibraryLink argLibraryLink,
                        ref TVariationKind argVariationKind,
                        [MarshalAs(UnmanagedType.Interface)][In] object argTestSchComp,
                        [MarshalAs(UnmanagedType.I1)] Boolean argLibLinkOnly)
        {
            // The as cast yields null for an object that isn't an ISch_Component, and a null test
            // component skips the pin check.
            var vm = new EditComponentVariantDialogViewModel(argLibraryLink, argVariationKind, argTestSchComp as ISch_Component, argLibLinkOnly);
            var editVmDialog = new EditComponentVariantDialog();
            editVmDialog.DataContext = vm;

            var editResult = editVmDialog.ShowDialog();
            

            if (editResult.Value)
            {
                argVariationKind = vm.VariationKind;
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
