/*
 * Writes and reads the font table, alternate pin function lists and the default cross-reference
 * hidden flag of global objects, each as named values on a serializer. Import and export must use
 * the same key names and order, such as Size1, Rotation1 and the rest for the first font, since
 * each import reads the key its export wrote. Font import also builds a FontIdTranslator that maps
 * each stored font index to the font manager's id. A feature flag for custom pin function names is
 * resolved once and cached.
 */
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.Defaults.GlobalDataObjects;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.FileFormats
{
    public sealed partial class FileFormatV5 : FileFormatBase
    {
        /// <summary>
        /// Writes FontIdCount first, then, for each font with its save flag set, the size,
        /// rotation, style flags and name under keys numbered from 1. exportIndex compacts the
        /// numbering. Example: with fonts 1 to 4 and only 2 and 4 flagged, font 2 is written as
        /// Size1 and so on, and font 4 as Size2. Import reads exactly FontIdCount entries, so that
        /// count has to equal the number of fonts the loop writes.
        /// </summary>
        private void ExportFontTable(RT_SchDataModel.ISchDataSerializer argSerializer)
        {
            SchDataFontManager fontManager = SchDataFontManager.Instance;
            int flaggedFontIdCount = fontManager.FlagedFontIdCount();
            argSerializer.Export_ShortInt(flaggedFontIdCount, "FontIdCount");
            int exportIndex = 1;
            int fontCount = fontManager.GetFontCount();
            for (int i = 1; i <= fontCount; i++)
            {
                if (fontManager.GetSaveFlag(i))
                {
                    string exportPrefix = exportIndex.ToString();
                    argSerializer.Export_ShortInt(fontManager.GetSize(i), "Size" + exportPrefix);
                    argSerializer.Export_ShortInt(fontManager.GetRotation(i), "Rotation" + exportPrefix);
                    argSerializer.Export_Boolean(fontManager.GetUnderLine(i), "Underline" + exportPrefix);
                    argSerializer.Export_Boolean(fontManager.GetItalic(i), "Italic" + exportPrefix);
                    argSerializer.Export_Boolean(fontManager.GetBold(i), "Bold" + exportPrefix);
                    argSerializer.Export_Boolean(fontManager.GetStrikeOut(i), "StrikeOut" + exportPrefix);
                    argSerializer.Export_String(fontManager.GetFontName(i), "FontName" + exportPrefix);
                    exportIndex++;
                }
            }
        }

        /// <summary>
        /// The translator is reset before filling. Each stored entry i is read back under its
        /// numbered keys and turned into the manager's id for that size, rotation, style and name.
        /// Stored index i is then recorded against that id. A count of 0 returns an empty
        /// translator.
        /// </summary>
        private FontIdTranslator ImportFontTable(RT_SchDataModel.ISchDataSerializer argSerializer)
        {
            SchDataFontManager fontManager = SchDataFontManager.Instance;
            FontIdTranslator fontIdTranslator = new FontIdTranslator();
            fontManager.ResetFontIdTranslator(fontIdTranslator);
            int storedFontCount = 0;
            argSerializer.Import_ShortInt(ref storedFontCount, "FontIdCount");
            for (int i = 1; i <= storedFontCount; i++)
            {
                string importPrefix = i.ToString();
                int size = 0;
                argSerializer.Import_ShortInt(ref size, "Size" + importPrefix);
                int rotation = 0;
                argSerializer.Import_ShortInt(ref rotation, "Rotation" + importPrefix);
                bool underline = false;
                argSerializer.Import_Boolean(ref underline, "Underline" + importPrefix);
                bool italic = false;
                argSerializer.Import_Boolean(ref italic, "Italic" + importPrefix);
                bool bold = false;
                argSerializer.Import_Boolean(ref bold, "Bold" + importPrefix);
                bool strikeOut = false;
                argSerializer.Import_Boolean(ref strikeOut, "StrikeOut" + importPrefix);
                string name = string.Empty;
                argSerializer.Import_String(ref name, "FontName" + importPrefix);
                // An empty or null stored name falls back to Times New Roman before the id lookup.
                name = (string.IsNullOrEmpty(name) ? "Times New Roman" : name);
                int fontId = fontManager.GetFontID(size, rotation, underline, italic, bold, strikeOut, name);
                fontManager.SetFontIDInTranslator(i, fontId, fontIdTranslator);
            }
            return fontIdTranslator;
        }

        /// <summary>
        /// Reads a count, then that many function names under functionArgument plus the index,
        /// starting at 1; with functionArgument F they are F1, F2 and so on. The count starts at 0,
        /// so a count import that leaves it unchanged adds no functions.
        /// </summary>
        private void ImportAlternatePinFunctions(ISchDataPinFunctions functions, ISchDataSerializer serializer, string functionCountArgument, string functionArgument)
        {
            int functionCount = 0;
            serializer.Import_ASCIIOnlyLongInt(ref functionCount, functionCountArgument);
            for (int i = 1; i <= functionCount; i++)
            {
                string function = string.Empty;
                serializer.Import_ASCIIOnlyString(ref function, functionArgument + i);
                functions.AddFunction(function);
            }
        }

        private void ExportAlternatePinFunctions(ISchDataPinFunctions functions, ISchDataSerializer serializer, string functionCountArgument, string functionArgument)
        {
            int functionCount = functions.GetFunctionCount();
            // With no functions, export writes neither the count nor any names.
            if (functionCount <= 0)
            {
                return;
            }
            serializer.Export_ASCIIOnlyLongInt(functionCount, functionCountArgument);
            for (int i = 1; i <= functionCount; i++)
            {
                string function = functions.GetFunction(i);
                serializer.Export_ASCIIOnlyString(function, functionArgument + i);
            }
        }

        /// <summary>
        /// Only global objects carry the flag. It is read for every global object, keeping the
        /// reads in step with export, but it is applied only to global ports, sheet entries,
        /// cross-sheet connectors and power objects.
        /// </summary>
        private void ImportDefaultCrossSheetHidden(ISchDataObject dataObject, ISchDataSerializer serializer)
        {
            if (!dataObject.IsGlobalObject())
            {
                return;
            }
            bool defaultCrossRefHidden = false;
            serializer.Import_Boolean(ref defaultCrossRefHidden, "DefaultCrossRefHidden");
            if (dataObject is GlobalSchDataPort port)
            {
                port.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
            else if (dataObject is GlobalSchDataSheetEntry sheetEntry)
            {
                sheetEntry.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
            else if (dataObject is GlobalSchDataCrossSheetConnector crossSheetConnector)
            {
                crossSheetConnector.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
            else if (dataObject is GlobalSchDataPower power)
            {
                power.SetDefaultCrossRefHidden(defaultCrossRefHidden);
            }
        }

        private void ExportDefaultCrossSheetHidden(ISchDataObject dataObject, ISchDataSerializer serializer)
        {
            if (!dataObject.IsGlobalObject())
            {
                return;
            }
            // Export writes the flag for every global object; global types outside the four
            // checked here write false.
            bool defaultCrossRefHidden = false;
            if (dataObject is GlobalSchDataPort port)
            {
                defaultCrossRefHidden = port.GetDefaultCrossRefHidden();
            }
            else if (dataObject is GlobalSchDataSheetEntry sheetEntry)
            {
                defaultCrossRefHidden = sheetEntry.GetDefaultCrossRefHidden();
            }
            else if (dataObject is GlobalSchDataCrossSheetConnector crossSheetConnector)
            {
                defaultCrossRefHidden = crossSheetConnector.GetDefaultCrossRefHidden();
            }
            else if (dataObject is GlobalSchDataPower power)
            {
                defaultCrossRefHidden = power.GetDefaultCrossRefHidden();
            }
            serializer.Export_Boolean(defaultCrossRefHidden, "DefaultCrossRefHidden");
        }

        /// <summary>
        /// The feature is resolved through IoCProvider on the first call only, and the nullable
        /// field caches the answer for later calls.
        /// </summary>
        private bool IsCustomNamesForMultifunctionalPinsEnabled()
        {
            if (!pinFunctionFeatureEnabled.HasValue)
            {
                pinFunctionFeatureEnabled = IoCProvider.Resolve<RT_ProductFeatureInterfaces.ISchematicFeatures>().CustomNamesForMultifunctionalPins();
            }
            return pinFunctionFeatureEnabled.Value;
        }
    }
}
