/*
 * Saves and loads harness wiring diagrams and harness layout drawings through the shared harness
 * data model, and exports any schematic document as SVG. Each save or load picks a sheet event
 * handler from the file format version. It then passes the document's data object to the data
 * model's export or import call. On failure it shows an error and returns false. Loads also
 * refresh the document's environment variables after a successful import. The v50 methods fix the
 * version at 5, the SVG methods share one routine, and GetSerializerType maps a kind string onto a
 * serializer type.
 */
using System;
using System.Linq;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Interfaces;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.Interfaces;
using Melnotro.Sch.DataModel.ImportExport.EventHandlers;
using Melnotro.Sch.DataModel.ImportExportHarness;
using Melnotro.Sch.DataModel.Utils;
using rt_basic;
using Rt_Schematic;
using SCHInterfaces;
using ISchDocument = SCHInterfaces.ISchDocument;

namespace Melnotro.Har.Base
{
    public class HarnessSaveLoadUtils : SaveLoadUtils, IHarnessSaveLoadUtils
    {
        /// <summary>
        /// Created on first access and reused afterwards; the check and the assignment are not
        /// locked.
        /// </summary>
        public static HarnessSaveLoadUtils Instance => instance ?? (instance = new HarnessSaveLoadUtils());
        private static HarnessSaveLoadUtils instance;

        /// <summary>
        /// Only versions 4 and 5 get a handler; for any other version the handler stays null and is
        /// passed to ExportObject as null.
        /// </summary>
        public bool SaveHarnessWiringDiagram(ISchDocument harnessWiringDiagram, string fileName, RT_SchDataModel.TSerializerType serializerType, RT_SchDataModel.TFileFormatVersion version, bool provideStatus = true)
        {
            IDataModelEventHandler saveHandler = null;
            switch (version)
            {
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_4:
                    saveHandler = new SchSheetV4SaveEventHandler(provideStatus);
                    break;
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_5:
                    saveHandler = new SchSheetV5SaveEventHandler(provideStatus);
                    break;
            }

            string errorMessage;

            // If the document is not an IDataObjectOwner, the null-conditional call yields null
            // and that null is exported. The cast throws InvalidCastException if the harness data
            // model instance is not a SchDataModel.
            if (!((SchDataModel)HarnessDataModel.Instance).ExportObject((harnessWiringDiagram as IDataObjectOwner)?.GetDataObject(),
                fileName,
                serializerType, version, saveHandler, out errorMessage))
            {
                // The message is shown to the user here, so the caller receives only false and
                // never the error text.
                DXP.Utils.ShowError("Save file error: " + errorMessage, "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same handler choice as the save path, but using the load handlers for versions 4 and 5.
        /// </summary>
        public bool LoadHarnessWiringDiagram(ISchDocument harnessWiringDiagram, string fileName, RT_SchDataModel.TSerializerType serializerType, RT_SchDataModel.TFileFormatVersion version, bool provideStatus = true)
        {
            IDataModelEventHandler loadHandler = null;
            switch (version)
            {
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_4:
                    loadHandler = new SchSheetV4LoadEventHandler(provideStatus);
                    break;
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_5:
                    loadHandler = new SchSheetV5LoadEventHandler(provideStatus);
                    break;
            }

            string errorMessage;
            if (!((SchDataModel)HarnessDataModel.Instance).ImportObject((harnessWiringDiagram as IDataObjectOwner)?.GetDataObject(),
                fileName, serializerType,
                version, loadHandler, out errorMessage))
            {
                DXP.Utils.ShowError("Load file error: " + errorMessage, "");
                return false;
            }

            // Reached only after a successful import; a failed load returns before the environment
            // variables are touched.
            harnessWiringDiagram.UpdateEnvironmentVariables();

            return true;
        }



        /// <summary>
        /// Identical in flow to SaveHarnessWiringDiagram, differing only in the parameter it reads
        /// the data object from.
        /// </summary>
        public bool SaveHarnessLayoutDrawing(ISchDocument harnessLayoutDrawing, string fileName, RT_SchDataModel.TSerializerType serializerType, RT_SchDataModel.TFileFormatVersion version, bool provideStatus = true)
        {
            IDataModelEventHandler saveHandler = null;
            switch (version)
            {
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_4:
                    saveHandler = new SchSheetV4SaveEventHandler(provideStatus);
                    break;
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_5:
                    saveHandler = new SchSheetV5SaveEventHandler(provideStatus);
                    break;
            }

            string errorMessage;

            if (!((SchDataModel)HarnessDataModel.Instance).ExportObject((harnessLayoutDrawing as IDataObjectOwner)?.GetDataObject(),
                fileName,
                serializerType, version, saveHandler, out errorMessage))
            {
                DXP.Utils.ShowError("Save file error: " + errorMessage, "");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Identical in flow to LoadHarnessWiringDiagram, including the environment variable update
        /// after a successful import.
        /// </summary>
        public bool LoadHarnessLayoutDrawing(ISchDocument harnessLayoutDrawing, string fileName, RT_SchDataModel.TSerializerType serializerType, RT_SchDataModel.TFileFormatVersion version, bool provideStatus = true)
        {
            IDataModelEventHandler loadHandler = null;
            switch (version)
            {
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_4:
                    loadHandler = new SchSheetV4LoadEventHandler(provideStatus);
                    break;
                case RT_SchDataModel.TFileFormatVersion.eTFF_Version_5:
                    loadHandler = new SchSheetV5LoadEventHandler(provideStatus);
                    break;
            }

            string errorMessage;
            if (!((SchDataModel)HarnessDataModel.Instance).ImportObject((harnessLayoutDrawing as IDataObjectOwner)?.GetDataObject(),
                fileName, serializerType,
                version, loadHandler, out errorMessage))
            {
                DXP.Utils.ShowError("Load file error: " + errorMessage, "");
                return false;
            }

            harnessLayoutDrawing.UpdateEnvironmentVariables();

            return true;
        }

        /// <summary>
        /// Matching is by case-insensitive substring, and the order of the checks decides overlaps.
        /// For example, "json ascii" contains both words but yields Json_Ascii, because ASCII is
        /// tested first. A null kind throws on the first Contains call.
        /// </summary>
        public RT_SchDataModel.TSerializerType GetSerializerType(string kind)
        {
            if (kind.Contains("ASCII", StringComparison.OrdinalIgnoreCase))
                return RT_SchDataModel.TSerializerType.eTSFT_Json_Ascii;

            if (kind.Contains("JSON", StringComparison.OrdinalIgnoreCase))
                return RT_SchDataModel.TSerializerType.eTSFT_Json;

            if (kind.Contains("BINARY", StringComparison.OrdinalIgnoreCase))
                return RT_SchDataModel.TSerializerType.eTSFT_Binary;

            // Any kind containing none of the three words ends here, so callers get an exception
            // rather than a default serializer.
            throw new ArgumentException("GetSerializerType: Unexpected kind " + kind);
        }

        public bool Save_Document_Svg(string fileName, ISchDocument document)
        {
            // The double cast through object lets the interface cast compile. If the document does
            // not implement ISch_Document, it throws at run time. Polyline optimization runs
            // before the bounding rectangle is read.
            var painter = PainterFactory.Instance.GetMetafilePainter();
            ((ISch_Document)(object)document).OptimizeUseOfPolylines();

            // The virtual rectangle's size is the absolute span of the bounding box scaled by
            // 0.00001 and rounded. For example, x1 = 0 and x2 = 2,500,000 give a width of 25.
            // Using Abs makes the result the same whichever corner is larger.
            var docArea = document.GetState_OwnBoundingRectangle();
            TRect virtualRect = new TRect()
            {
                Left = 0,
                Top = 0,
                Right = (int) Math.Round(Math.Abs(docArea.x1 - docArea.x2) * 0.00001),
                Bottom = (int) Math.Round(Math.Abs(docArea.y1 - docArea.y2) * 0.00001)
            };
            // Maps the scaled virtual rectangle onto the document's original coordinates, so the
            // SVG covers exactly the bounding box.
            painter.SetVirtualRectOnRect(virtualRect, docArea.x1, docArea.y1, docArea.x2, docArea.y2);

            painter.Export_ToSvg((IGraphicalObject)document, fileName);

            // Always true; any failure during painting or export surfaces as an exception rather
            // than as false.
            return true;
        }

        /// <summary>
        /// Both SVG wrappers delegate to the shared routine, so harness type makes no difference to
        /// SVG output.
        /// </summary>
        public bool Save_HarnessWiringDiagram_Svg(string fileName, ISchHarnessWiringDiagram document)
        {
            return Save_Document_Svg(fileName, document);
        }

        /// <summary>
        /// Pins the format to version 5, so the version 5 save handler is always chosen.
        /// </summary>
        public bool Save_HarnessWiringDiagram_v50(string fileName, RT_SchDataModel.TSerializerType serializerType, ISchHarnessWiringDiagram document, bool provideStatusFeedback)
        {
            return (SaveHarnessWiringDiagram(document, fileName, serializerType, RT_SchDataModel.TFileFormatVersion.eTFF_Version_5, provideStatusFeedback));
        }

        /// <summary>
        /// Pins the format to version 5, so the version 5 load handler and the environment variable
        /// refresh apply.
        /// </summary>
        public bool Load_HarnessWiringDiagram_v50(string fileName, RT_SchDataModel.TSerializerType serializerType, ISchHarnessWiringDiagram document, bool provideStatusFeedback)
        {
            return (LoadHarnessWiringDiagram(document, fileName, serializerType, RT_SchDataModel.TFileFormatVersion.eTFF_Version_5, provideStatusFeedback));
        }

        public bool Save_HarnessLayoutDrawing_Svg(string fileName, ISchHarnessLayoutDrawing document)
        {
            return Save_Document_Svg(fileName, document);
        }

        /// <summary>
        /// Same version 5 pinning as the wiring diagram wrapper, applied to layout drawings.
        /// </summary>
        public bool Save_HarnessLayoutDrawing_v50(string fileName, RT_SchDataModel.TSerializerType serializerType, ISchHarnessLayoutDrawing document, bool provideStatusFeedback)
        {
            return SaveHarnessLayoutDrawing(document, fileName, serializerType, RT_SchDataModel.TFileFormatVersion.eTFF_Version_5, provideStatusFeedback);
        }

        /// <summary>
        /// Loads a layout drawing in version 5 format, with the same error display and false return
        /// on failure.
        /// </summary>
        public bool Load_HarnessLayoutDrawing_v50(string fileName, RT_SchDataModel.TSerializerType serializerType, ISchHarnessLayoutDrawing document, bool provideStatusFeedback)
        {
            return LoadHarnessLayoutDrawing(document, fileName, serializerType, RT_SchDataModel.TFileFormatVersion.eTFF_Version_5, provideStatusFeedback);
        }
    }
}
