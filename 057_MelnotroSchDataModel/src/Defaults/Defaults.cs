/*
 * Keeps one default template object for each schematic object id and unit system, and saves these
 * templates to, and reloads them from, a pair of files that share a base name. CreateGlobalObjects
 * must run first. It fills the dictionary with two separately built objects per id, one set to
 * English defaults and one to Metric. It builds them through CreateGlobalObject, which uses global
 * subclasses for ports, cross-sheet connectors and sheet entries and sends every other id to the
 * CreateObject factory. Saving places the ParametricObjects subset on a temporary sheet and
 * serializes it. Loading copies each loaded object onto its matching template and then clears the
 * templates' unique ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.EngineObjects.Harness;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.DataModel.Objects.Harness;
using Melnotro.Sch.DataModel.Utils;
using RT_SchDataModel;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.DataModel.Defaults
{
    /// <summary>
    /// Each instance holds its own dictionary, so templates changed through one Defaults object are
    /// not seen through another; only the id list and CreateObject are static.
    /// </summary>
    public class Defaults
    {
        /// <summary>
        /// These are the ids SaveDefaultPrimitivesForUnitSystem writes to the defaults files. Ids
        /// outside this list, such as eDesignator or eSheet, still get templates but are never
        /// saved. eEmbeddedBoard, eEmbeddedFPGA and eCircle have no case in CreateObject, so their
        /// templates are null and saving skips them.
        /// </summary>
        private static readonly TObjectId[] ParametricObjects =
        {
            TObjectId.eArc,
            TObjectId.eBezier,
            TObjectId.eBus,
            TObjectId.eBusEntry,
            TObjectId.eEllipse,
            TObjectId.eEllipticalArc,
            TObjectId.eErrorMarker,
            TObjectId.eImage,
            TObjectId.eJunction,
            TObjectId.eLabel,
            TObjectId.eLine,
            TObjectId.eNetLabel,
            TObjectId.eNoERC,
            TObjectId.eComponent,
            TObjectId.ePie,
            TObjectId.ePin,
            TObjectId.ePolygon,
            TObjectId.ePolyline,
            TObjectId.ePort,
            TObjectId.eCrossSheetConnector,
            TObjectId.ePowerObject,
            TObjectId.eRectangle,
            TObjectId.eRoundRectangle,
            TObjectId.eSheetEntry,
            TObjectId.eSheetSymbol,
            TObjectId.eSymbol,
            TObjectId.eTemplate,
            TObjectId.eTextFrame,
            TObjectId.eNote,
            TObjectId.eCompileMask,
            TObjectId.eProbe,
            TObjectId.eWire,
            TObjectId.eParameter,
            TObjectId.eHarnessConnector,
            TObjectId.eHarnessEntry,
            TObjectId.eSignalHarness,
            TObjectId.eEmbeddedBoard,
            TObjectId.eEmbeddedFPGA,
            TObjectId.eBlanket,
            TObjectId.eHyperlink,
            TObjectId.eCircle
        };

        /// <summary>
        /// The key is the object id plus the unit system. A value can be null for an id the factory
        /// does not build; the key still exists, so a lookup succeeds and yields null.
        /// </summary>
        private readonly Dictionary<Tuple<TObjectId, TUnitSystem>, ISch_BasicContainer> globalObjects;

        public Defaults()
        {
            globalObjects = new Dictionary<Tuple<TObjectId, TUnitSystem>, ISch_BasicContainer>();
        }

        /// <summary>
        /// Calling this a second time on the same instance throws, because Dictionary.Add rejects a
        /// key that is already present.
        /// </summary>
        public void CreateGlobalObjects()
        {
            // Distinct drops repeated enum values, so two enum names that share one number produce
            // a single key pair instead of a second Add that would throw.
            foreach (TObjectId objectId in Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>().Distinct())
            {
                ISch_BasicContainer o;
                // A fresh object is built for each unit system so that English and Metric defaults
                // can change independently; one shared instance would let a change made for one
                // unit show up in the other.
                o = CreateGlobalObject(objectId);
                // The null-conditional call skips ids that have no factory case, but the null is
                // still stored under both keys.
                o?.SetState_Default(TUnitSystem.eUnitSystem_Englsh);
                globalObjects.Add(Tuple.Create(objectId, TUnitSystem.eUnitSystem_Englsh), o);
                o = CreateGlobalObject(objectId);
                o?.SetState_Default(TUnitSystem.eUnitSystem_Metric);
                globalObjects.Add(Tuple.Create(objectId, TUnitSystem.eUnitSystem_Metric), o);
            }
        }

        /// <summary>
        /// Returns null in two cases: when the pair was never added, as before CreateGlobalObjects
        /// runs, and when the stored template is itself null.
        /// </summary>
        public ISch_BasicContainer GetGlobalObject(TObjectId objectId, TUnitSystem unitSystem)
        {
            if (globalObjects.TryGetValue(Tuple.Create(objectId, unitSystem), out var result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Only ePort, eCrossSheetConnector and eSheetEntry get global subclasses, which keep
        /// DefaultCrossRefHidden in their own data object. Every other id gets what CreateObject
        /// returns when it is given no data object.
        /// </summary>
        private static ISch_BasicContainer CreateGlobalObject(TObjectId objectId)
        {
            switch (objectId)
            {
                case TObjectId.ePort:
                    return GlobalEngineObjects.GlobalSchPort.Create();
                case TObjectId.eCrossSheetConnector:
                    return GlobalEngineObjects.GlobalSchCrossSheetConnector.Create();
                case TObjectId.eSheetEntry:
                    return GlobalEngineObjects.GlobalSchSheetEntry.Create();
                default:
                    return CreateObject(objectId);
            }
        }

        /// <summary>
        /// Maps an object id to its engine object and passes dataObject through an as cast, so a
        /// data object of the wrong class reaches Create as null instead of throwing. Ids without a
        /// case return null, so callers must check the result. extendedObjectId is read only for
        /// eWire and eCommentThread.
        /// </summary>
        public static ISch_BasicContainer CreateObject(TObjectId objectId, ISchDataObject dataObject = null,
            TExtendedObjectId extendedObjectId = TExtendedObjectId.eExtendedObjectId_None)
        {
            switch (objectId)
            {
                case TObjectId.eNote:
                    return SchNote.Create(dataObject as SchDataNote);
                case TObjectId.eProbe:
                    return SchProbe.Create(dataObject as SchDataProbe);
                case TObjectId.eRectangle:
                    return SchRectangle.Create(dataObject as SchDataRectangle);
                case TObjectId.eLine:
                    return SchLine.Create(dataObject as SchDataLine);
                case TObjectId.eConnectionLine:
                    return SchConnectionLine.Create(dataObject as SchDataConnectionLine);
                case TObjectId.eBusEntry:
                    return SchBusEntry.Create(dataObject as SchDataBusEntry);
                case TObjectId.eArc:
                    return SchArc.Create(dataObject as SchDataArc);
                case TObjectId.eEllipticalArc:
                    return SchEllipticalArc.Create(dataObject as SchDataEllipticalArc);
                case TObjectId.eRoundRectangle:
                    return SchRoundRectangle.Create(dataObject as SchDataRoundRectangle);
                case TObjectId.eImage:
                    return SchImage.Create(dataObject as SchDataImage);
                case TObjectId.ePie:
                    return SchPie.Create(dataObject as SchDataPie);
                case TObjectId.eTextFrame:
                    return SchTextFrame.Create(dataObject as SchDataTextFrame);
                case TObjectId.eEllipse:
                    return SchEllipse.Create(dataObject as SchDataEllipse);
                case TObjectId.eJunction:
                    return SchJunction.Create(dataObject as SchDataJunction);
                case TObjectId.ePolygon:
                    return SchPolygon.Create(dataObject as SchDataPolygon);
                case TObjectId.ePolyline:
                    return SchPolyline.Create(dataObject as SchDataPolyline);
                case TObjectId.eWire:
                    // eWire with eExtendedObject_IntelligentWire gives SchIntelligentWire, and any
                    // other extended id gives SchWire; both are built from the same SchDataWire
                    // data class.
                    return extendedObjectId == TExtendedObjectId.eExtendedObject_IntelligentWire
                        ? SchIntelligentWire.Create(dataObject as SchDataWire)
                        : SchWire.Create(dataObject as SchDataWire);
                case TObjectId.eBus:
                    return SchBus.Create(dataObject as SchDataBus);
                case TObjectId.eBezier:
                    return SchBezier.Create(dataObject as SchDataBezier);
                case TObjectId.eLabel:
                    return SchLabel.Create(dataObject as SchDataLabel);
                case TObjectId.eHyperlink:
                    return SchHyperlink.Create(dataObject as SchDataHyperlink);
                case TObjectId.eNetLabel:
                    return SchNetLabel.Create(dataObject as SchDataNetLabel);
                case TObjectId.eDesignator:
                    return SchDesignator.Create(dataObject as SchDataDesignator);
                case TObjectId.eComponent:
                    return SchComponent.Create(dataObject as SchDataComponent);
                case TObjectId.eParameter:
                    return SchParameter.Create(dataObject as SchDataParameter);
                case TObjectId.eParameterSet:
                    return SchParameterSet.Create(dataObject as SchDataParameterSet);
                case TObjectId.eParameterList:
                    return SchParameterList.Create(dataObject as SchDataParameterList);
                case TObjectId.eSheetName:
                    return SchSheetName.Create(dataObject as SchDataSheetName);
                case TObjectId.eSheetFileName:
                    return SchSheetFileName.Create(dataObject as SchDataSheetFileName);
                case TObjectId.eSheet:
                    return SchSheet.Create(dataObject as SchDataSheet);
                case TObjectId.eLibrary:
                    return SchLib.Create(dataObject as SchDataLibrary);
                case TObjectId.eSymbol:
                    return SchSymbol.Create(dataObject as SchDataSymbol);
                case TObjectId.eNoERC:
                    return SchNoErc.Create(dataObject as SchDataNoERC);
                case TObjectId.eErrorMarker:
                    return SchErrorMarker.Create(dataObject as SchDataErrorMarker);
                case TObjectId.ePin:
                    return SchPin.Create(dataObject as SchDataPin);
                case TObjectId.ePort:
                    return SchPort.Create(dataObject as SchDataPort);
                case TObjectId.ePowerObject:
                    return SchPowerObject.Create(dataObject as SchDataPower);
                case TObjectId.eSheetEntry:
                    return SchSheetEntry.Create(dataObject as SchDataSheetEntry);
                case TObjectId.eSheetSymbol:
                    return SchSheetSymbol.Create(dataObject as SchDataSheetSymbol);
                case TObjectId.eTemplate:
                    return SchTemplate.Create(dataObject as SchDataTemplate);
                case TObjectId.eTaskHolder:
                    return SchTaskHolder.Create(dataObject as SchDataTaskHolder);
                case TObjectId.eMapDefiner:
                    return SchMapDefiner.Create(dataObject as SchDataMapDefiner);
                case TObjectId.eImplementationMap:
                    return SchImplementationMap.Create(dataObject as SchDataImplementationMap);
                case TObjectId.eImplementation:
                    return SchImplementation.Create(dataObject as SchDataImplementation);
                case TObjectId.eImplementationList:
                    return SchImplementationList.Create(dataObject as SchDataImplementationList);
                case TObjectId.eCrossSheetConnector:
                    return SchCrossSheetConnector.Create(dataObject as SchDataCrossSheetConnector);
                case TObjectId.eCompileMask:
                    return SchCompileMask.Create(dataObject as SchDataCompileMask);
                case TObjectId.eHarnessConnector:
                    return SchHarnessConnector.Create(dataObject as SchDataHarnessConnector);
                case TObjectId.eHarnessEntry:
                    return SchHarnessEntry.Create(dataObject as SchDataHarnessEntry);
                case TObjectId.eHarnessType:
                    return SchHarnessConnectorType.Create(dataObject as SchDataHarnessConnectorType);
                case TObjectId.eSignalHarness:
                    return SchSignalHarness.Create(dataObject as SchDataSignalHarness);
                case TObjectId.eBlanket:
                    return SchBlanket.Create(dataObject as SchDataBlanket);
                case TObjectId.eClipBoardContainer:
                    return SchClipBoardContainer.Create(dataObject as SchDataClipBoardContainer);
                case TObjectId.eCommentThread:
                    // The Review extended id selects SchReviewGraphicalObject instead of
                    // SchCommentThread; both take a SchDataCommentThread.
                    if (extendedObjectId == TExtendedObjectId.eExtendedObjectId_Review)
                        return SchReviewGraphicalObject.Create(dataObject as SchDataCommentThread);
                    return SchCommentThread.Create(dataObject as SchDataCommentThread);
                case TObjectId.eCommentThreadNote:
                    return SchCommentThreadNote.Create(dataObject as SchDataCommentThreadNote);
                case TObjectId.eHarnessWiringDiagram:
                    return SchHarnessWiringDiagram.Create(dataObject as SchDataHarnessWiringDiagram);
                case TObjectId.eHarnessLayoutDrawing:
                    return SchHarnessLayoutDrawing.Create(dataObject as SchDataHarnessLayoutDrawing);
                case TObjectId.eHarnessComponent:
                    return SchHarnessComponent.Create(dataObject as SchDataHarnessComponent);
                case TObjectId.eHarnessWire:
                    return SchHarnessWire.Create(dataObject as SchDataHarnessWire);
                case TObjectId.eSplice:
                    return SchSpliceObject.Create(dataObject as SchDataSplice);
                case TObjectId.eHarnessLayoutLabel:
                    return SchHarnessLayoutLabel.Create(dataObject as SchDataHarnessLayoutLabel);
                case TObjectId.eHarnessLayoutConnectionPoint:
                    return SchHarnessLayoutConnectionPoint.Create(dataObject as SchDataHarnessLayoutConnectionPoint);
                case TObjectId.eHarnessBundle:
                    return SchHarnessBundle.Create(dataObject as SchDataHarnessBundle);
                case TObjectId.eHarnessLogicalSignal:
                    return SchHarnessLogicalSignal.Create(dataObject as SchDataHarnessLogicalSignal);
                case TObjectId.eHarnessPin:
                    return SchHarnessPin.Create(dataObject as SchDataHarnessPin);
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Writes two files from one fileName, Metric first and then English; each unit's file is
        /// produced independently of the other.
        /// </summary>
        public void SaveDefaultPrimitives(string fileName)
        {
            SaveDefaultPrimitivesForUnitSystem(fileName, TUnitSystem.eUnitSystem_Metric);
            SaveDefaultPrimitivesForUnitSystem(fileName, TUnitSystem.eUnitSystem_Englsh);
        }

        private void SaveDefaultPrimitivesForUnitSystem(string fileName, TUnitSystem unitSystem)
        {
            // Only the extension changes, so the two unit systems write sibling files that differ
            // only in extension.
            fileName = GetFileNameForUnit(fileName, unitSystem);

            // This sheet exists only to carry the templates through serialization.
            SchSheet sheet = SchSheet.Create(null);
            List<IBasicContainer> lstCont = new List<IBasicContainer>();
            foreach (TObjectId objectId in ParametricObjects)
            {
                ISch_BasicContainer contObject;
                // The is check also filters out null templates, because null is never an
                // IBasicContainer.
                if (globalObjects.TryGetValue(Tuple.Create(objectId, unitSystem), out contObject) && contObject is IBasicContainer)
                {
                    sheet.AddContainedObject((IBasicContainer)contObject);
                    // lstCont records exactly what was added, so the same objects can be detached
                    // after the save.
                    lstCont.Add((IBasicContainer)contObject);
                }
            }
            // LoadDefaultPrimitivesForUnitSystem reads with the same serializer type and format
            // version.
            SaveLoadUtilsBase.SaveSheetFile(sheet, fileName, TSerializerType.eSchDataModelDefaultSerializer,
                TFileFormatVersion.eFileFormatVersion_Ver1, false);
            // Detaches each template and clears its owner, so the long-lived templates are not
            // left owned by the temporary sheet.
            lstCont.ForEach(o => sheet.RemoveContainedObjectAndClearOwnerContainer(o));
        }

        /// <summary>
        /// English is loaded before Metric. A missing file for one unit leaves that unit's
        /// templates unchanged and does not stop the other unit from loading.
        /// </summary>
        public void LoadDefaultPrimitives(string fileName)
        {
            LoadDefaultPrimitivesForUnitSystem(fileName, TUnitSystem.eUnitSystem_Englsh);
            LoadDefaultPrimitivesForUnitSystem(fileName, TUnitSystem.eUnitSystem_Metric);
        }

        private void LoadDefaultPrimitivesForUnitSystem(string fileName, TUnitSystem unitSystem)
        {
            fileName = GetFileNameForUnit(fileName, unitSystem);
            // Returning here also skips ResetUniqueIDsForUnit, so the unique ids stay as they are
            // when there is no file.
            if (!File.Exists(fileName))
                return;
            SchSheet sheet = SchSheet.Create(null);
            // If loading reports failure, nothing is copied, but the unique ids are still reset
            // below.
            if (SaveLoadUtilsBase.LoadSheetFile(sheet, fileName, TSerializerType.eSchDataModelDefaultSerializer,
                TFileFormatVersion.eFileFormatVersion_Ver1, false))
            {
                // Walks the objects the sheet owns, limited to the spatial object ids. Each object
                // is matched to a template by its own object id, so if a file holds two objects
                // with the same id, both are copied onto one template and the later one wins.
                foreach (SchBasicContainer x in new SchIterator(sheet.DataObject, TLookupDepth.eLookupDepth_Owned,
                    new TObjectSet(SchDataConsts.SpatialObjectObjectIdSet)))
                {
                    IGraphicalObject graphicalObject = x as IGraphicalObject;
                    if (graphicalObject != null && globalObjects.TryGetValue(
                        Tuple.Create(graphicalObject.GetState_ObjectId(), unitSystem), out var value))
                    {
                        // The existing template is passed as the target, so the dictionary entry
                        // is updated in place and not replaced.
                        graphicalObject.I_CopyTo_ForgetOriginal(value as IBasicContainer);
                    }
                }
            }

            // Clears the ids of every template for this unit, not only the templates the file
            // touched.
            ResetUniqueIDsForUnit(unitSystem);
        }

        /// <summary>
        /// The extension for each unit comes from Consts.cDefaultPrimitivesFileExtension; a null
        /// entry falls back to an empty extension.
        /// </summary>
        private static string GetFileNameForUnit(string fileName, TUnitSystem unitSystem)
        {
            return Path.ChangeExtension(fileName, Consts.cDefaultPrimitivesFileExtension[unitSystem] ?? string.Empty);
        }

        /// <summary>
        /// Skips keys that are absent or hold null. Enum values are not de-duplicated here, so an
        /// aliased value simply clears the same template twice.
        /// </summary>
        private void ResetUniqueIDsForUnit(TUnitSystem unitSystem)
        {
            foreach (TObjectId objectId in Enum.GetValues(typeof(TObjectId)).Cast<TObjectId>())
            {
                if (globalObjects.TryGetValue(Tuple.Create(objectId, unitSystem), out var container) &&
                    container != null)
                {
                    container.SetState_UniqueId(string.Empty);
                }
            }
        }
    }
}
