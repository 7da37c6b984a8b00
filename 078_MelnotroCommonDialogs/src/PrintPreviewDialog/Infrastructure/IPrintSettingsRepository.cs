using System.Collections.Generic;
using System.Threading.Tasks;
using Melnotro.Common.Dialogs.Common.Enums;
using Melnotro.Common.Dialogs.PrintPreviewDialog.Models;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Infrastructure
{
    /// <summary>
    /// Holds the print settings of a document and produces its preview pages; the editor that
    /// opens the print preview dialog hands it in.
    /// </summary>
    public interface IPrintSettingsRepository
    {
        bool ShowPrintRegion { get; set; }

        bool ShowGrid { get; set; }

        bool HasPreview { get; }

        bool IsExportToParametersAvailable { get; }

        bool IsSaveAsDefaultAvailable { get; }

        double ZoomStepSize { get; }

        Units Units { get; }

        string GetPrintSettingsTitle();

        IEnumerable<IConfigurableSection> GetAvailableSections();

        bool IsOutJobFirstRun();

        PrintRange GetPrintRange();

        PageColorSet GetColorSet();

        int GetPagesCount();

        int GetStartPage();

        int GetStopPage();

        /// <summary>
        /// Returns the page as a Metafile, BitmapSource or Image, or null when there is none.
        /// </summary>
        Task<object> GetPreviewPage(int pageIndex);

        void RegeneratePages();

        void CopyCurrentPage(int pageIndex);

        void ToggleUnits();

        void Print();

        void SaveAllSettings();

        void RestoreSettings();

        bool ShowPrinterSettings(string printer);

        void ApplyPrinterSettings(string printer);

        void SetPrinterAsDefault(string printer);

        /// <summary>
        /// Lets the user pick the area on the document; the owner is the dialog's window. Writes
        /// the corners into the settings and returns false when the user cancels.
        /// </summary>
        bool SelectSpecificArea(object owner, AreaToPrintSettings settings);

        void SetEntireSheet(bool value);

        void SetTopRightPointX(int value);

        void SetTopRightPointY(int value);

        void SetBottomLeftPointX(int value);

        void SetBottomLeftPointY(int value);
    }
}
