/*
 * Holds the inputs for a dialog that creates a named print set from a list of pages. The
 * constructor formats the window title from the print set name and passes it, a registry key and
 * the optional height and width to the SimpleDialogModel base. It then stores the name and pages
 * for the dialog to bind to.
 */
using System;
using System.Collections.Generic;
using Melnotro.Controls.Wpf.Dialogs;
using Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers;
using Melnotro.PCB.Dialogs.Properties;
using Page = Melnotro.PCB.Dialogs.PrintPreviewDialog.Models.PagesAndLayers.Page;

namespace Melnotro.PCB.Dialogs.PrintPreviewDialog.ViewModels
{
    public class CreatePrintSetViewModel : SimpleDialogModel
    {
        public CreatePrintSetViewModel(String printSetName, IList<Page> pages, Double? defaultHeight = null, Double? defaultWidth = null) :
            base(String.Format(Resource.PrintPreviewDialog_CreatePrintSet_Title,printSetName),
                 Resource.PrintPreviewDialog_CreatePrintSetDialog_RegistryKey,
                 defaultHeight,
                 defaultWidth,
                 null,
                 true,
                 true)
        {
            this.PrintSetName = printSetName;
            this.Pages = pages;
        }

        /// <summary>
        /// Header is formatted from the current PrintSetName on every read, while the window title
        /// is formatted only once, in the constructor.
        /// </summary>
        public          String                Header => String.Format(Resource.PrintPreviewDialog_CreatePrintSet_CreateAPrintSet,this.PrintSetName);
        public override String                OkButtonText => Resource.PrintPreviewDialog_CreatePrintSet_Create;


        public String                         PrintSetName { get; set; }
        public IList<Page>                    Pages        { get; set; }

    }
}
