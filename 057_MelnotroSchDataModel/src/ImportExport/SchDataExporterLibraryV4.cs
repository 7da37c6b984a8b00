/*
 * Writes a schematic library in the older binary layout. Run gathers the library's component
 * children, stamps the document with the data format for this serializer and version, prepares
 * font numbering, and writes the header text, the font table and the component count. It then
 * walks the component list twice: the first pass writes each component's header and primitives,
 * and the second, after a separating record byte, writes each component's pin colour, flags and
 * parameters, advancing progress once per component. Because both passes use the same list, the
 * n-th part block belongs to the n-th component written before.
 */
using System.Collections.Generic;
using System.IO;
using Melnotro.Sch.DataModel.FileFormats;
using Melnotro.Sch.DataModel.FontManager;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.Interfaces.Objects;
using RT_SchDataModel;
using Rt_Schematic;

namespace Melnotro.Sch.DataModel.ImportExport
{
    /// <summary>
    /// Writes a library in the older 1.2–2.0 binary layout: the font table, then each component's
    /// header and primitives (V1.0), then each component's part data (V1.5). The sheet exporter of
    /// the same layout writes its component cache with the same records.
    /// </summary>
    public class SchDataExporterLibraryV4 : SchDataImporterExporterBase
    {
        public SchDataExporterLibraryV4(ISchDataDocument document, string fileName,
            ISchDataSerializer serializer, IDataModelEventHandler eventHandler)
            : base(document, fileName, serializer, eventHandler)
        {
        }

        protected override TFileFormatVersion GetVersion()
        {
            return TFileFormatVersion.eV4;
        }

        public override void Run()
        {
            base.Run();
            // The format recorded on the document pairs the serializer's own type with eV4, so the
            // same exporter yields a different format for each serializer.
            Document.SetDataFormat(FileFormatUtils.GetDataFormatByParameters(Serializer.GetSerializerType(), GetVersion()));
            List<ISchDataComponent> components = new List<ISchDataComponent>();
            // Document must be a library; any other document type fails this cast with an
            // InvalidCastException before anything is written.
            ISchDataObjectList componentList = ((ISchDataLibrary)Document).GetComponentList();
            for (int index = 0; index < componentList.Count(); index++)
            {
                // Children that are not components are dropped here, so ComponentCount and both
                // passes cover components only.
                if (componentList.Get(index) is ISchDataComponent component)
                {
                    components.Add(component);
                }
            }
            InitializeStatus("Saving " + Path.GetFileName(FileName) + " (Version 4.0)", components.Count);
            try
            {
                // Fonts are flagged and renumbered before the table is written and before any
                // primitive writes a font ID.
                SchDataFontManager.Instance.ResetSaveFlags();
                Document.MarkFontEntryInFontTable();
                SchDataFontManager.Instance.SetupTranslatorTableForExportToFile();
                Serializer.Export_String("Cylelor for Windows - Schematic Library Binary File Version 1.2 - 2.0", "HEADER");
                ExportFontTable();
                Serializer.Export_ShortInt(components.Count, "ComponentCount");
                foreach (ISchDataComponent component in components)
                {
                    ExportComponentHeaderV10(component);
                    ExportComponentBodyV10(component);
                }
                Serializer.Export_Byte(203, "RECORD");
                foreach (ISchDataComponent component in components)
                {
                    ExportComponentV15(component);
                    // Progress advances only in the second pass, one step per component, matching
                    // the total given to InitializeStatus.
                    UpdateStatus();
                }
                Serializer.Export_Byte(255, "EndInstruction");
            }
            finally
            {
                // The status is finalized even when a write throws, so a failed save does not
                // leave progress open.
                FinalizeStatus();
            }
        }

        /// <summary>
        /// The fonts flagged for saving, in the order the translator numbers them 1, 2, ...
        /// </summary>
        protected void ExportFontTable()
        {
            SchDataFontManager fontManager = SchDataFontManager.Instance;
            // The count is of flagged fonts, not of all fonts, so it equals the number of entries
            // the loop writes: with fonts 1 to 5 and only 2 and 4 flagged, it writes 2, then the
            // entries of fonts 2 and 4.
            Serializer.Export_ShortInt(fontManager.FlagedFontIdCount(), "FontCount");
            for (int fontId = 1; fontId <= fontManager.GetFontCount(); fontId++)
            {
                if (!fontManager.GetSaveFlag(fontId))
                {
                    continue;
                }
                Serializer.Export_ShortInt(fontManager.GetSize(fontId), "Size");
                Serializer.Export_ShortInt(fontManager.GetRotation(fontId), "Rotation");
                Serializer.Export_Boolean(fontManager.GetUnderLine(fontId), "Underline");
                Serializer.Export_Boolean(fontManager.GetItalic(fontId), "Italic");
                Serializer.Export_Boolean(fontManager.GetBold(fontId), "Bold");
                Serializer.Export_Boolean(fontManager.GetStrikeOut(fontId), "StrikeOut");
                Serializer.Export_String(fontManager.GetFontName(fontId), "FontName");
            }
        }

        protected void ExportComponentHeaderV10(ISchDataComponent component)
        {
            Serializer.Export_String(component.GetLibReference(), "LibReference");
            Serializer.Export_ShortInt(component.GetPartCount(), "PartCount");
            Serializer.Export_String(component.GetComponentDescription(), "ComponentDescription");
        }

        /// <summary>
        /// The component's primitives in child order; parameters go to the V1.5 part data instead.
        /// </summary>
        protected void ExportComponentBodyV10(ISchDataComponent component)
        {
            ISchDataContainer container = (ISchDataContainer)component;
            for (int index = 0; index < container.Count(); index++)
            {
                // Each graphical child goes through the format's dispatch, so harness kinds and
                // plain kinds each take their own routine.
                if (container.GetAt(index) is ISchDataGraphicalObject graphicalObject && graphicalObject.GetObjectID() != TObjectId.eParameter)
                {
                    FileFormat.ExportToFile(Serializer, graphicalObject);
                }
            }
            // Each component's primitive list is closed by its own 255 byte, separate from the one
            // that ends the file.
            Serializer.Export_Byte(255, "EndInstruction");
        }

        protected void ExportComponentV15(ISchDataComponent component)
        {
            Serializer.Export_Color(component.GetPinColor(), "PinColor");
            Serializer.Export_Boolean(component.GetOverideColors(), "OverideColors");
            Serializer.Export_Boolean(component.GetDisplayFieldNames(), "DisplayFieldNames");
            List<ISchDataParameter> parameters = new List<ISchDataParameter>();
            GetPartFieldParametersV15(component, parameters);
            // The count is written before the pairs, each a name followed by its formula text as a
            // dynamic string.
            Serializer.Export_ShortInt(parameters.Count, "ParameterCount");
            foreach (ISchDataParameter parameter in parameters)
            {
                Serializer.Export_String(parameter.GetName(), "Name");
                Serializer.Export_DynamicString(parameter.GetFormulaText(), "Text");
            }
        }

        /// <summary>
        /// The component's own parameters, in child order.
        /// </summary>
        protected void GetPartFieldParametersV15(ISchDataComponent component, List<ISchDataParameter> parameters)
        {
            // Adds to the list it is given without clearing it, so ExportComponentV15 passes a new
            // list for every component.
            ISchDataContainer container = (ISchDataContainer)component;
            for (int index = 0; index < container.Count(); index++)
            {
                if (container.GetAt(index) is ISchDataParameter parameter)
                {
                    parameters.Add(parameter);
                }
            }
        }
    }
}
