/*
 * Hosts a harness wiring diagram as a server document. The constructor builds the schematic data
 * document, attaches a view and undo/redo, sends the created notification and prepares drawing.
 * Placing a harness wire and querying that command's state both go through the view's graphical
 * interface. ECO processing goes to one HarnessWiringDiagramECO, created on first request.
 */
using System.Text;
using Melnotro.Har.Base;
using Melnotro.Har.Base.Editor;
using RT_ClientServerInterface;
using RT_SchDataModel;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.Preferences;
using Melnotro.Sch.Interfaces.Compilation;
using Melnotro.Har.WiringDiagram.ECO;

namespace Melnotro.Har.WiringDiagram
{
    public class HarnessWiringDiagramServerDocument : HarnessServerDocumentBase
    {
        #region Private Fields

        private HarnessWiringDiagramECO harnessWiringDiagramEco;

        #endregion Private Fields

        #region Public Constructors

        public HarnessWiringDiagramServerDocument(IServerModule serverModule, 
            IHarnessCoreHelper harnessHelper,
            IHarnessChangesWatcher harnessChangesWatcher,
            string kind, string fileName)
            : base(serverModule, harnessHelper, harnessChangesWatcher, kind, fileName)
        {
            // The document is created, given this owner and set to the preferred unit system
            // before the view is made, because the view receives it.
            SchDocument = ObjectsFactory.Instance.CreateObjectById(TObjectId.HarnessDocument) as ISchDocument;
            SchDocument.SetOwner(this);
            SchDocument.SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem());

            AddView(harnessHelper.CreateWDDocView(this, SchDocument as ISch_Document));
            UndoRedo = CreateUndoRedo();

            SendDocumentCreatedNotification();

            PrepareForDrawing();
        }

        #endregion Public Constructors

        #region Public Methods

        public override int GetLocalWindowKind()
        {
            return 3;
        }

        public override void PlaceHarnessWire(IServerDocumentView view, StringBuilder parameters)
        {
            // Views without the graphical interface are ignored; the object placed through the ref
            // argument is not used afterwards.
            if (view is ISCH_GraphicalViewInterface graphicalView)
            {
                IGraphicalObject placedObject = null;
                graphicalView.ObjectEditor().PlaceObject(TObjectId.WiringDiagramWire, parameters, TPlacementMode.HarnessInterconnection,
                    SchDocument, graphicalView, ref placedObject);
            }
        }

        public override void GetState_PlaceHarnessWire(IServerDocumentView view, StringBuilder parameters, ref bool enabled,
            ref bool argChecked, ref bool visible, StringBuilder caption, StringBuilder argImage)
        {
            bool contextSensitive = IsContextSensitive(parameters.ToString());
            if (view is ISCH_GraphicalViewInterface graphicalView)
            {
                // For a graphical view the command starts enabled. In a context-sensitive call it
                // stays enabled only if the context menu holds a harness entry, a wiring-diagram
                // wire of any orientation, or a port.
                enabled = true;
                if (enabled && contextSensitive)
                {
                    enabled =
                        graphicalView.GetState_ContextMenuObjectsCount(TObjectId.HarnessEntry) > 0 ||
                        graphicalView.GetState_ContextMenuObjectsCount(TObjectId.WiringDiagramWire) > 0 ||
                        graphicalView.GetState_ContextMenuObjectsCount(TObjectId.WiringDiagramWireHorizontal) > 0 ||
                        graphicalView.GetState_ContextMenuObjectsCount(TObjectId.WiringDiagramWireVertical) > 0 ||
                        graphicalView.GetState_ContextMenuObjectsCount(TObjectId.WiringDiagramWireDiagonal) > 0 ||
                        graphicalView.GetState_ContextMenuObjectsCount(TObjectId.Port) > 0;
                }
            }

            // Calls that are not context-sensitive are always visible, and context-sensitive ones
            // only when enabled; a non-graphical view leaves enabled as passed in.
            visible = !contextSensitive | enabled;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override IECO GetECO()
        {
            // Created once and reused, so positions registered in a SaveFirst pass are still held
            // when the Execute pass of the same ECO runs.
            return harnessWiringDiagramEco ?? (harnessWiringDiagramEco = new HarnessWiringDiagramECO(SchDocument));
        }

        #endregion Protected Methods
    }
}
