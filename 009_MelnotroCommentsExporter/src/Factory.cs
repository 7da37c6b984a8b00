/*
 * Creates the exporter's settings, renderer settings and page renderer for COM callers, and opens
 * the settings editor. EditSettings builds a view model from the settings object and project
 * details and shows it in a modal dialog centred on screen. It reports true only when the dialog
 * returns true; a null dialog result counts as false.
 */
using System.Runtime.InteropServices;
using Melnotro.Comments.Exporter.UI;
using Melnotro.Comments.Exporter.UI.ViewModels;
using Rt_Comments.Interfaces;
using RT_Outputs;

namespace Melnotro.Comments.Exporter
{
    [ComVisible(true)]
    public class Factory : IExportCommentsFactory
    {
        #region IExportCommentsFactory

        public IExportCommentsSettings CreateExportCommentsSettings()
        {
            return new ExportCommentsSettings();
        }
        
        /// <summary>
        /// These arguments reach the page table only when the renderer's Refresh is called.
        /// </summary>
        public IExportCommentsPageRenderer CreatePageRenderer(string argDocumentPath, IExportCommentsSettings argCommentsSettings, IExportCommentsRendererSettings argRendererSettings)
        {
            return new ExportCommentsPageRenderer(argDocumentPath, argCommentsSettings, argRendererSettings);
        }
        
        public IExportCommentsRendererSettings CreateRendererSettings()
        {
            return new ExportCommentsRendererSettings();
        }

        public bool EditSettings(IExportCommentsSettings argSettings, string argManagerdProjectGUID, string argVaultGUID, IOutputGenerator argOutputGenerator)
        {
            var view = new ExportSettingsDialogView(new ExportSettingsDialogViewModel(argSettings, argManagerdProjectGUID, argVaultGUID, argOutputGenerator));
            view.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            return view.ShowDialog() ?? false;
        }

        #endregion
    }
}
