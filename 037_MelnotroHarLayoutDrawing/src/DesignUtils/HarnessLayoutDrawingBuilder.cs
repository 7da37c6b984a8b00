/*
 * Builds and updates the layout drawing model from data-model objects. It creates the model
 * builder around a new HarnessLayoutDrawing, filters object types against the layout ignore set,
 * and dispatches each add, update or delete by object type. The data drawing given to the
 * constructor supplies the document's id, the whole-document process action and the model itself.
 * Types outside the handled list are logged as errors and no exception is raised.
 */
using System;

using NLog;

using Rt_Schematic;

using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Design;

using RT_SchDataModel;

using Melnotro.Har.Base.Design;
using Melnotro.Har.LayoutDrawing.Design;
using Melnotro.Har.LayoutDrawing.Utils;
using Melnotro.Har.Base.DesignUtils;

using Melnotro.Sch.Interfaces.Design;
using Melnotro.Sch.Interfaces.Objects.Harness;

namespace Melnotro.Har.LayoutDrawing.DesignUtils
{
    public class HarnessLayoutDrawingBuilder : HarnessDocumentBuilder
    {
        #region Properties

        /// <summary>
        /// The base model builder is narrowed with as, so this is null when the base holds a
        /// builder of another type.
        /// </summary>
        public HarnessLayoutDrawingModelBuilder ModelBuilder => base.ModelBuilder as HarnessLayoutDrawingModelBuilder;

        private ISchDataHarnessLayoutDrawing DataLayoutDrawing { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// The data drawing is stored for the model-builder and process-action hooks below.
        /// </summary>
        public HarnessLayoutDrawingBuilder(ISchDataHarnessLayoutDrawing dataLayoutDrawing)
        {
            DataLayoutDrawing = dataLayoutDrawing;
        }

        #endregion

        #region HarnessDocumentBuilder members

        protected override HarnessDocumentModelBuilder CreateModelBuilder(string documentFilePath,
                                                                           HarnessDocumentState documentState)
        {
            // The document id comes from the data drawing's own unique id, so the model document
            // and its data object share one identity. The object initializer sets State before the
            // document reaches the model builder constructor.
            return new HarnessLayoutDrawingModelBuilder(new HarnessLayoutDrawing(new Layer2Id(DataLayoutDrawing.GetUniqueId()), DataLayoutDrawing, documentFilePath)
            {
                State = documentState
            });
        }

        protected override ProcessAction CreateWholeDocumentScopeProcessAction()
        {
            // The process action for the whole document is keyed on the data drawing itself.
            return new ProcessAction(DataLayoutDrawing);
        }

        /// <summary>
        /// A type is supported when it is not in the layout ignore set, which is the base harness
        /// set plus eHarnessWiringDiagram. For example, an eHarnessWiringDiagram object is rejected
        /// here.
        /// </summary>
        protected override bool IsObjectTypeSupported(TObjectId dataObjectType) =>
            !HarnessLayoutDrawingModelConsts.IgnoredObjectsTypes.Contains(dataObjectType);

        /// <summary>
        /// deleteExisting only changes the word in the log message: true logs Update and false logs
        /// Addition.
        /// </summary>
        protected override void AddOrUpdateObject(ISchDataObject dataObject, TObjectId dataObjectType, Layer2Id dataObjectId, bool deleteExisting)
        {
            switch (dataObjectType)
            {
                case TObjectId.eHarnessLayoutDrawing:
                    // When the type says drawing but the object is not an
                    // ISchDataHarnessLayoutDrawing, nothing is updated.
                    if (dataObject is ISchDataHarnessLayoutDrawing dataLayoutDrawing)
                    {
                        ModelBuilder.UpdateDocument(dataLayoutDrawing);
                    }
                    break;

                case TObjectId.eHarnessLayoutConnector:
                    break;

                case TObjectId.eHarnessLayoutSplice:
                    break;

                case TObjectId.eHarnessLayoutCable:
                    break;

                case TObjectId.eHarnessLayoutLabel:
                    break;

                case TObjectId.eHarnessLayoutConnectionPoint:
                    break;

                case TObjectId.eHarnessBundle:
                    break;

                case TObjectId.eHarnessLayoutTable:
                    break;

                case TObjectId.eHarnessLayoutNote:
                    break;

                // Any type not listed is logged as an error and then ignored.
                default:
                    Logger.Error("{0} of {1} is impossible in the context of Harness Layout Drawing.",
                        deleteExisting ? "Update" : "Addition",
                        dataObjectType);

                    break;
            }
        }

        /// <summary>
        /// Deletion switches on the same list of types as addition; only types outside that list
        /// reach the error log.
        /// </summary>
        protected override void DeleteObject(ISchDataObject dataObject, TObjectId dataObjectType, Layer2Id dataObjectId)
        {
            switch (dataObjectType)
            {
                case TObjectId.eHarnessLayoutDrawing:
                    break;

                case TObjectId.eHarnessLayoutConnector:
                    break;

                case TObjectId.eHarnessLayoutSplice:
                    break;

                case TObjectId.eHarnessLayoutCable:
                    break;

                case TObjectId.eHarnessLayoutLabel:
                    break;

                case TObjectId.eHarnessLayoutConnectionPoint:
                    break;

                case TObjectId.eHarnessBundle:
                    break;

                case TObjectId.eHarnessLayoutTable:
                    break;

                case TObjectId.eHarnessLayoutNote:
                    break;

                default:
                    Logger.Error("Deletion of {0} is impossible in the context of Harness Layout Drawing.", dataObjectType);
                    break;
            }
        }

        #endregion

        #region Private members

        /// <summary>
        /// One NLog logger per class, shared by all builder instances.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion
    }
}
