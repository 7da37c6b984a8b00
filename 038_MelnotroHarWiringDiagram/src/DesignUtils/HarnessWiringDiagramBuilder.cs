/*
 * Turns change notifications for a harness wiring diagram's data model into calls on a
 * HarnessWiringDiagramModelBuilder, which the base class gets from CreateModelBuilder. Types in
 * HarnessWiringDiagramModelConsts.IgnoredObjectsTypes are reported unsupported. The remaining
 * types are dispatched by TObjectId to add, update or delete the document, components and wires. A
 * changed or deleted pin is not handled on its own: its owning component is re-added with
 * deleteExisting set. Connectors and logical signals are accepted but cause no model change.
 */
using Melnotro.Har.WiringDiagram.Design;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Har.Base.DesignUtils;
using Melnotro.Sch.Interfaces.Objects.Harness;
using Melnotro.Sch.Layer2Base.DesignUtils;
using Melnotro.Sch.Layer2Base.Design;
using Rt_Schematic;
using Melnotro.Sch.Interfaces.Design;
using NLog;
using RT_SchDataModel;
using Melnotro.Har.WiringDiagram.Utils;

namespace Melnotro.Har.WiringDiagram.DesignUtils
{
    public class HarnessWiringDiagramBuilder : HarnessDocumentBuilder
    {
        #region Private Static Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion Private Static Fields

        #region Public Properties

        /// <summary>
        /// The as-cast yields null if the base builder is of another type; the dispatch methods
        /// below call it without a check, relying on CreateModelBuilder having made this type.
        /// </summary>
        public new HarnessWiringDiagramModelBuilder ModelBuilder => base.ModelBuilder as HarnessWiringDiagramModelBuilder;

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// The data diagram given at construction; it supplies the model document's unique id and
        /// is the scope of the whole-document process action.
        /// </summary>
        private ISchDataHarnessWiringDiagram DataWiringDiagram { get; }

        #endregion Private Properties

        #region Public Constructors

        public HarnessWiringDiagramBuilder(ISchDataHarnessWiringDiagram dataWiringDiagram)
        {
            DataWiringDiagram = dataWiringDiagram;
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override HarnessDocumentModelBuilder CreateModelBuilder(string documentFilePath,
            HarnessDocumentState documentState)
        {
            // The model document's Layer2Id comes from the data diagram's unique id, so both share
            // one identity; the state is set in the initializer, before the model builder receives
            // the document.
            return new HarnessWiringDiagramModelBuilder(new HarnessWiringDiagram(
                new Layer2Id(DataWiringDiagram.GetUniqueId()), DataWiringDiagram, documentFilePath)
            {
                State = documentState
            });
        }

        protected override ProcessAction CreateWholeDocumentScopeProcessAction()
        {
            return new ProcessAction(DataWiringDiagram);
        }

        protected override bool IsObjectTypeSupported(TObjectId dataObjectType)
        {
            return !HarnessWiringDiagramModelConsts.IgnoredObjectsTypes.Contains(dataObjectType);
        }

        protected override void AddOrUpdateObject(ISchDataObject dataObject,
            TObjectId dataObjectType, Layer2Id dataObjectId, bool deleteExisting)
        {
            switch (dataObjectType)
            {
                case TObjectId.HarnessDocument:
                    // Each case also checks the interface; an object with the right TObjectId but
                    // the wrong interface is skipped silently.
                    if (dataObject is ISchDataHarnessWiringDiagram dataWiringDiagram)
                    {
                        ModelBuilder.UpdateDocument(dataWiringDiagram);
                    }
                    break;
                case TObjectId.WiringDiagramComponent:
                    if (dataObject is ISchDataHarnessComponent dataMechanicalComponent)
                    {
                        ModelBuilder.AddOrUpdateComponent(dataMechanicalComponent, dataObjectId, deleteExisting);
                    }
                    break;
                case TObjectId.WiringDiagramWire:
                    if (dataObject is ISchDataHarnessWire dataWire)
                    {
                        ModelBuilder.AddOrUpdateWire(dataWire, dataObjectId, deleteExisting);
                    }
                    break;
                case TObjectId.WiringDiagramPin:
                    // A changed pin refreshes its owning component instead of being modelled
                    // separately.
                    UpdateOwnerComponent(dataObject);
                    break;
                // Known types with nothing to build here, skipped without reaching the error log.
                case TObjectId.HarnessConnector:
                case TObjectId.HarnessLogicalSignal:
                    break;
                default:
                    // deleteExisting picks the wording: true is logged as an update, false as an
                    // addition.
                    Logger.Error("{0} of {1} is impossible in the context of Harness Wiring Diagram.",
                        deleteExisting ? "Update" : "Addition", dataObjectType);
                    break;
            }
        }

        protected override void DeleteObject(ISchDataObject dataObject, TObjectId dataObjectType,
            Layer2Id dataObjectId)
        {
            switch (dataObjectType)
            {
                case TObjectId.WiringDiagramComponent:
                    // Components and wires are removed by id, with the generic argument naming the
                    // model type to delete.
                    ModelBuilder.DeleteObject<HarnessComponent>(dataObjectId);
                    break;

                case TObjectId.WiringDiagramWire:
                    ModelBuilder.DeleteObject<HarnessWire>(dataObjectId);
                    break;

                case TObjectId.WiringDiagramPin:
                    // Deleting a pin, like changing one, re-adds its owner component with
                    // deleteExisting set.
                    UpdateOwnerComponent(dataObject);
                    break;
                case TObjectId.HarnessDocument:
                case TObjectId.HarnessConnector:
                case TObjectId.HarnessLogicalSignal:
                    break;
                default:
                    Logger.Error("Deletion of {0} is impossible in the context of Harness Wiring Diagram.", dataObjectType);
                    break;
            }
        }

        private void UpdateOwnerComponent(ISchDataObject dataObject)
        {
            // Nothing happens if the pin has no owner or its owner is not a harness component.
            if (dataObject.GetOwnerContainer() is ISchDataHarnessComponent ownerComponent)
            {
                var ownerComponentId = new Layer2Id(ownerComponent.GetUniqueId());
                // The owner is registered for auto-connect before it is re-added with
                // deleteExisting true.
                ModelBuilder.RegisterAutoConnectObjectId(ownerComponentId);
                ModelBuilder.AddOrUpdateComponent(ownerComponent, ownerComponentId, true);
            }
        }

        #endregion Protected Methods
    }
}
