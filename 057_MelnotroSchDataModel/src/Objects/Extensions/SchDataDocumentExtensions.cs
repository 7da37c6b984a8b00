/*
 * Returns a document's sheet width, height, zone counts and margin width. These come from the
 * document's custom values when it uses a custom sheet, otherwise from the preferences for its
 * sheet style.
 */
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Objects;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.Objects.Extensions;

public static class SchDataDocumentExtensions
{
    public static (int xSheet, int ySheet, int xZones, int yZones, int marginWidth) GetBoundaries(
        this ISchDataDocument dataDocument)
    {
        int xSheet, ySheet, xZones, yZones, marginWidth;

        if (dataDocument.GetUseCustomSheet())
        {
            xSheet = dataDocument.GetCustomX();
            ySheet = dataDocument.GetCustomY();

            xZones = dataDocument.GetCustomXZones();
            yZones = dataDocument.GetCustomYZones();
            marginWidth = dataDocument.GetCustomMarginWidth();
        }
        else
        {
            var sheetStyle = dataDocument.GetSheetStyle();
            // The preferences are a shared singleton, so a change to a style's sizes there affects
            // every document using that style.
            var preferences = SchDataPreferences.Instance;

            xSheet = preferences.GetSheetStyleXSize(sheetStyle);
            ySheet = preferences.GetSheetStyleYSize(sheetStyle);

            xZones = preferences.GetSheetStyleXZone(sheetStyle);
            yZones = preferences.GetSheetStyleYZone(sheetStyle);
            marginWidth = preferences.GetSheetStyleMarginWidth(sheetStyle);
        }

        // Swap TOP-bound dimensions if worksheet has portrait orientation
        if (dataDocument.GetWorkspaceOrientation() is TSheetOrientation.ePortrait)
        {
            (xSheet, ySheet) = (ySheet, xSheet);
            (xZones, yZones) = (yZones, xZones);
        }

        // Example: a style of 1100 by 850 with 4 by 3 zones returns 850 by 1100 and 3 by 4 zones
        // in portrait. The margin width is never swapped.
        return (xSheet, ySheet, xZones, yZones, marginWidth);
    }
}
