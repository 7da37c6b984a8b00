/*
 * Hosts a harness layout drawing as a server document. The constructor creates the data document,
 * attaches a view and undo-redo, sends the creation notification and prepares drawing. Three place
 * commands each pass one object type to the graphical view's object editor for mouse-click
 * placement on this document, and their state handlers mark those commands enabled and visible.
 * The ECO object is created on the first request and reused after that.
 */
using Melnotro.Dxp.Classes;
using Melnotro.Dxp.Interfaces;
using Melnotro.Har.Base;
using Melnotro.Har.LayoutDrawing.ECO;

using Melnotro.Edp.Interfaces;
using Melnotro.Sch.DataModel;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.Preferences;

using Melnotro.Sch.Interfaces.Compilation;
using RT_ClientServerInterface;

using RT_SchDataModel;
using RT_Workspace;
using Rt_Schematic;

using SCHInterfaces;

namespace Melnotro.Har.LayoutDrawing
{
    public class HarnessLayoutDrawingServerDocument : HarnessServerDocumentBase
    {
        public HarnessLayoutDrawingServerDocument(IServerModule serverModule, IHarnessCoreHelper harnessHelper,
            IHarnessChangesWatcher harnessChangesWatcher, string kind, string fileName) :
            base(serverModule, harnessHelper, harnessChangesWatcher, kind, fileName)
        {
            // Creates the data document by type id, makes this server document its owner, then
            // gives it its default state in the default unit system from data preferences.
            SchDocument = ObjectsFactory.Instance.CreateObjectById(TObjectId.eHarnessLayoutDrawing) as ISchDocument;
            SchDocument.SetOwner(this);
            SchDocument.SetState_Default(SchDataPreferences.Instance.GetDefaultUnitSystem());

            // The constructor adds the view first, then creates undo-redo, then sends the creation
            // notification, and prepares drawing last.
            AddView(harnessHelper.CreateWDDocView(this, SchDocument as ISch_Document));
            UndoRedo = CreateUndoRedo();
            SendDocumentCreatedNotification();

            PrepareForDrawing();
        }

        /// <summary>
        /// Reports the local window kind as the DC_WEMON value cast to int.
        /// </summary>
        public override int GetLocalWindowKind() => (int) DC_LOCAL_WINDOWKIND.DC_WEMON;

        /// <summary>
        /// A view that is not a graphical view is ignored. For a graphical view, the editor places
        /// an eHarnessLayoutConnectionPoint by mouse click using the given parameters; the placed
        /// object returned through the ref is not used.
        /// </summary>
        public override void PlaceHarnessLayoutConnectionPoint(IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalView)
            {
                IGraphicalObject placedObject = null;
                graphicalView.ObjectEditor().PlaceObject(TObjectId.eHarnessLayoutConnectionPoint, parameters,
                    TPlacementMode.ePM_MouseClick, SchDocument, graphicalView, ref placedObject);
            }
        }

        /// <summary>
        /// Enabled and visible are set to true for any view; the checked flag, caption and image
        /// are left as they were passed in.
        /// </summary>
        public override void GetState_PlaceHarnessLayoutConnectionPoint(IServerDocumentView argView, System.Text.StringBuilder argParameters,
            ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = true;
            visible = true;
        }

        /// <summary>
        /// Follows the connection-point placement steps, for eHarnessLayoutLabel.
        /// </summary>
        public override void PlaceHarnessLayoutLabel(IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalView)
            {
                IGraphicalObject placedObject = null;
                graphicalView.ObjectEditor().PlaceObject(TObjectId.eHarnessLayoutLabel, parameters,
                    TPlacementMode.ePM_MouseClick, SchDocument, graphicalView, ref placedObject);
            }
        }

        /// <summary>
        /// Enabled and visible are set to true for any view; the other outputs are left unchanged.
        /// </summary>
        public override void GetState_PlaceHarnessLayoutLabel(IServerDocumentView view, System.Text.StringBuilder parameters,
            ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder caption, System.Text.StringBuilder image)
        {
            enabled = true;
            visible = true;
        }

        /// <summary>
        /// Follows the same placement steps, for eHarnessBundle.
        /// </summary>
        public override void PlaceHarnessBundle(IServerDocumentView view, System.Text.StringBuilder parameters)
        {
            if (view is ISCH_GraphicalViewInterface graphicalView)
            {
                IGraphicalObject placedObject = null;
                graphicalView.ObjectEditor().PlaceObject(TObjectId.eHarnessBundle, parameters,
                    TPlacementMode.ePM_MouseClick, SchDocument, graphicalView, ref placedObject);
            }
        }

        public override void GetState_PlaceHarnessBundle(IServerDocumentView argView, System.Text.StringBuilder argParameters,
            ref bool enabled, ref bool argChecked, ref bool visible,
            System.Text.StringBuilder argCaption, System.Text.StringBuilder argImage)
        {
            enabled = true;
            visible = true;
        }

        /// <summary>
        /// Creates the ECO on the first call and returns the stored instance on every later call.
        /// </summary>
        protected override IECO GetECO() => harnessLayoutDrawingECO ?? (harnessLayoutDrawingECO = new HarnessLayoutDrawingECO());

        private HarnessLayoutDrawingECO harnessLayoutDrawingECO;
    }
}
