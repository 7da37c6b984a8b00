using DXP;
using GalroZo.Source_Code;
using GalroZo.UI;
using SelsaRix.UI;
using SelsaRix.UI.Forms;

using System;
using System.Windows.Forms;
using SelsaRix.ConfigurationStore.Models;
using SelsaRix.UI.Properties;

using MessageBox = System.Windows.Forms.MessageBox;
using Application = System.Windows.Forms.Application;
using SelsaRix.GarmeTia;

namespace GalroZo.Source_Code.Commands;

/// <summary>
/// This class executes the commands.
/// </summary>
public class Commands
{
    #region EntryPoints

    /// <summary>
    /// This function sets the state of the menu item bound to the command.
    /// </summary>
    public void GetState_LocateBOM(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
    {
    }

    /// <summary>
    /// This function performs the command triggered by a binded menu item.
    /// </summary>
    public void Command_LocateBOM(IServerDocumentView view, ref string parameters)
    {
        new Extractor().LocateInSelsaRix();
    }

    /// <summary>
    /// This function sets the state of the menu item bound to the command.
    /// </summary>
    public void GetState_CreateBOM(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
    {
    }

    /// <summary>
    /// This function performs the command triggered by a binded menu item.
    /// </summary>
    public void Command_CreateBOM(IServerDocumentView view, ref string parameters)
    {
        // Each command run uses a fresh Extractor, so no state carries over between invocations.
        var extractor = new Extractor();
        extractor.Import();
    }

    /// <summary>
    /// The Create Catalog item is enabled only while the current document is a schematic library;
    /// with no open document the kind is null and the item is disabled too.
    /// </summary>
    public void GetState_CreateCatalog(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
    {
        var doc = DataManager.GetCurrentDocument();
        string kind = doc?.DM_DocumentKind();
        if ("SCHLIB" != kind)
        {
            // Only the disabled case is written; otherwise the flags keep whatever values the host
            // passed in.
            argEnabled = false;
            return;
        }
    }

    public void Command_CreateCatalog(IServerDocumentView view, ref string parameters)
    {
        var extractor = new Extractor();
        extractor.CreateCatalog();
    }

    public void GetState_Configure(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
    {
    }

    public void Command_Configure(IServerDocumentView view, ref string parameters)
    {
        try
        {
            // Loading the stored configuration can throw as well as the dialog itself; either
            // failure is shown as a plain message box and not rethrown.
            var form = new ConfigurationForm<ConfigurationModelMelnotro>(Extractor.LoadConfiguration(), Extractor.ExtractProperties, "[SelsaRix] - Settings");
            form.ShowDialog();
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message);
        }
    }

    /// <summary>
    /// This function performs the command triggered by a binded menu item.
    /// </summary>
    public void Command_GeneratePartNumber(IServerDocumentView view, ref string parameters)
    {
        var extractor = new Extractor();
        extractor.GeneratePartNumber();
    }

    /// <summary>
    /// This function sets the state of the menu item bound to the command.
    /// </summary>
    public void GetState_GeneratePartNumber(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
    {
        // Part number generation is offered only for schematic documents, by the same null-safe
        // kind check as the catalog command.
        var doc = DataManager.GetCurrentDocument();
        string kind = doc?.DM_DocumentKind();
        if ("SCH" != kind)
        {
            argEnabled = false;
            return;
        }
    }

    #endregion
}
