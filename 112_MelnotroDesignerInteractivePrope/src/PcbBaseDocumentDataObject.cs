/*
 * Presents a PCB board document to the properties panel. It exposes board-level state, such as the
 * display unit, the route tool path layer, the grids, the cursor snap options, the selection
 * filter and the sheet, and it reads project, managed and variant parameters through the
 * workspace. When a board is present at construction, OnCreating builds wrapper objects around the
 * board's sub-objects, and Dispose releases them before calling the base. Edits run through
 * InvokeDomainMethod, which brackets the action with modify and import pre/post-process calls and
 * then invalidates the view. In SelectionEditMode the action runs bare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Basic;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using PCBInterfaces;
using RT_ClientServerInterface;
using RT_PCB;
using RT_Workspace;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.BoardParameters;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public abstract class PcbBaseDocumentDataObject : PcbPrimitiveDataObject, IDocumentDataObject, IBoardParametersSource
    {
        /// <summary>
        /// The wrapper fields below stay null unless ParentObject was non-null during construction,
        /// and the matching properties hand them out as they are, so callers must allow for null.
        /// </summary>
        private PcbSelectionFilter selectionFilter = null;
        private PcbCursorSnapOptionsWrapper cursorSnapOptions = null;
        /// <summary>
        /// Stays null even on a board when the board is not an IPCB_Board3D or is not 3D routed.
        /// </summary>
        private PcbSketchesGridManagerWrapper sketchesGridManager = null;
        private PcbGridManagerWrapper gridManager = null;
        private PcbSheetWrapper pcbSheet = null;

        public virtual bool IsLibrary => false;

        public override IPCB_Board GetBoard()
        {
            return ParentObject;
        }

        /// <summary>
        /// Resolves the workspace document by the board's file name and then takes that document's
        /// project. The result is null when there is no board, no workspace or no matching
        /// document, or when the project is not an IProject.
        /// </summary>
        public IProject GetProject()
        {
            if (ParentObject != null)
            {
                global::DXP.IDXPDocument document = global::DXP.GlobalVars.Client.GetDXPWorkspace()?.DM_GetDocumentFromPath(ParentObject.GetState_FileName());
                return document?.DM_Project() as IProject;
            }

            return null;
        }

        public Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow.ISelectionFilterAdapter GetPcbSelectionFilter()
        {
            return new SelectionFilterAdapter(this.ParentObject.GetState_SelectionFilter());
        }

        /// <summary>
        /// Adds the parameter to this board's project and returns whatever the project then reports
        /// under that name. Returns null without a project.
        /// </summary>
        public IParameter AddParameter(string name, string value)
        {
            IProject project = GetProject();
            if (project == null) return null;

            project.DM_AddParameter(name, value);
            return project.DM_GetParameterByName(name);
        }

        public bool RemoveParameter(IParameter parameter)
        {
            IProject project = GetProject();
            if (project == null) return false;

            project.DM_RemoveParameter(parameter);
            // Success is judged by no parameter of that name remaining afterwards, so if the
            // project still holds another parameter with the same name, false is returned.
            return project.DM_GetParameterByName(parameter.DM_Name()) == null;
        }

        /// <summary>
        /// Looks the project up by the given path rather than through this board. An unknown path
        /// gives a count of 0, so the lambda never runs and an empty dictionary comes back.
        /// </summary>
        public IReadOnlyDictionary<string, string> GetProjectParameters(string projectPath)
        {
            IProject project = global::DXP.GlobalVars.Client.GetDXPWorkspace()?.DM_GetProjectFromPath(projectPath);
            return ToDictionary(project?.DM_ParameterCount() ?? 0, i => project.DM_Parameters(i));
        }

        public IReadOnlyDictionary<string, string> GetManagedParameters(string projectPath)
        {
            IProject project = global::DXP.GlobalVars.Client.GetDXPWorkspace()?.DM_GetProjectFromPath(projectPath);
            return ToDictionary(project?.DM_ManagedParameterCount() ?? 0, i => project.DM_ManagedParameters(i));
        }

        public IReadOnlyDictionary<string, string> GetVariantParameters(string projectPath, string variantId)
        {
            IProject project = global::DXP.GlobalVars.Client.GetDXPWorkspace()?.DM_GetProjectFromPath(projectPath);
            // The variant is matched by unique id. No project, or no variant with that id, leaves
            // variant null, which gives a count of 0 and an empty dictionary.
            IProjectVariant variant = Enumerable.Range(0, project?.DM_ProjectVariantCount() ?? 0)
                .Select(i => project.DM_ProjectVariants(i)).FirstOrDefault(v => v.DM_UniqueId() == variantId);
            return ToDictionary(variant?.DM_ParameterCount() ?? 0, i => variant.DM_Parameters(i));
        }

        /// <summary>
        /// Copies count parameters into a name-to-value map. A later parameter with the same name
        /// overwrites an earlier one, so names A=1 then A=2 yield A=2. A count of 0 returns an
        /// empty map without calling parameterAt.
        /// </summary>
        private static IReadOnlyDictionary<string, string> ToDictionary(int count, Func<int, IParameter> parameterAt)
        {
            var parameters = new Dictionary<string, string>();
            for (int i = 0; i < count; i++)
            {
                IParameter parameter = parameterAt(i);
                parameters[parameter.DM_Name()] = parameter.DM_Value();
            }

            return parameters;
        }

        public PcbCursorSnapOptionsWrapper CursorSnapOptions => cursorSnapOptions;

        public IPCB_CursorSnapOptions GetCursorSnapOptions()
        {
            return ParentObject.GetState_CursorSnapOptions();
        }

        public PcbSelectionFilter SelectionFilter => selectionFilter;

        public PcbSketchesGridManagerWrapper SketchesGridManager => sketchesGridManager;

        /// <summary>
        /// Read straight from the board, so unlike SketchesGridManager it does not depend on
        /// Is3DRouted. It is null only when the board is not an IPCB_Board3D.
        /// </summary>
        public IPCB_SketchesGridManager SketchesGrid => (ParentObject as IPCB_Board3D)?.GetState_SketchesGridManager();

        public PcbGridManagerWrapper GridManager => gridManager;

        public IPCB_GridManager GetPcbGridManager()
        {
            return ParentObject.GetState_GridManager();
        }

        public PcbSheetWrapper PcbSheet => pcbSheet;

        public IPCB_Sheet GetPcbSheet()
        {
            return ParentObject.GetState_PCBSheet();
        }

        /// <summary>
        /// Returns false when no grid manager wrapper was built.
        /// </summary>
        public bool RunGridEditor(PcbPlacementGridWrapper grid)
        {
            return GridManager?.RunGridEditor(ParentObject, grid) ?? false;
        }

        /// <summary>
        /// The wrappers are disposed whatever the value of disposing, and before the base releases
        /// its own state.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            CursorSnapOptions?.Dispose();
            SelectionFilter?.Dispose();
            sketchesGridManager?.Dispose();
            GridManager?.Dispose();
            PcbSheet?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method has been overridden to make the PCB_Board2 do import_FromUser_PreProcess() before a parameter is set and
        /// import_FromUser_PostProcess() afterwards.
        /// </summary>
        public override void InvokeDomainMethod(Action method)
        {
            // Without a board the action is dropped silently.
            if (ParentObject == null)
                return;

            // In selection edit mode the action runs with no modify bracketing, no import
            // pre/post-processing and no invalidation.
            if (DisplayMode == PropertiesPanelDisplayMode.SelectionEditMode)
            {
                method();
                return;
            }

            // The extra reference taken here is owned by the releaser and is let go when the using
            // block ends, whatever happens inside it.
            var parentObject = ComObjectReleaser.AddRcwRef(ParentObject);
            using (var releaser = new ComObjectReleaser(parentObject))
            {
                // BeginModify comes first and EndModify sits in the outer finally, so the modify
                // bracket closes even when pre-processing or the action throws. Post-processing
                // runs in the inner finally, so it always happens before EndModify.
                parentObject.BeginModify();
                try
                {
                    (parentObject as IPCB_Primitive2).Import_FromUser_PreProcess();
                    try
                    {
                        method();
                    }
                    finally
                    {
                        // Objects that hold primitive defaults skip both graphical invalidation
                        // and window invalidation.
                        if (!IsPrimitiveDefaults)
                        {
                            Board.ViewManager_GraphicallyInvalidatePrimitive(parentObject);
                        }

                        (parentObject as IPCB_Primitive2).Import_FromUser_PostProcess();
                    }
                }
                finally
                {
                    parentObject.EndModify();

                    if (!IsPrimitiveDefaults)
                    {
                        ParentObject.ViewManager_InvalidateWindows();
                    }
                }
            }
        }

        /// <summary>
        /// Same sequence as InvokeDomainMethod, but with no BeginModify/EndModify bracket around
        /// the pre/post-processing.
        /// </summary>
        public override void InvokeDomainMethod_WithoutModify(Action method)
        {
            if (ParentObject == null)
                return;

            if (DisplayMode == PropertiesPanelDisplayMode.SelectionEditMode)
            {
                method();
                return;
            }

            var parentObject = ComObjectReleaser.AddRcwRef(ParentObject);
            using (var releaser = new ComObjectReleaser(parentObject))
            {
                try
                {
                    (parentObject as IPCB_Primitive2).Import_FromUser_PreProcess();
                    try
                    {
                        method();
                    }
                    finally
                    {
                        if (!IsPrimitiveDefaults)
                        {
                            Board.ViewManager_GraphicallyInvalidatePrimitive(parentObject);
                        }

                        (parentObject as IPCB_Primitive2).Import_FromUser_PostProcess();
                    }
                }
                finally
                {
                    if (!IsPrimitiveDefaults)
                    {
                        ParentObject.ViewManager_InvalidateWindows();
                    }
                }
            }
        }

        /// <summary>
        /// Both begin and end are null-safe, so calling them without a board does nothing.
        /// </summary>
        public override void BeginModify()
        {
            ParentObject?.BeginModify();
        }

        public override void EndModify()
        {
            ParentObject?.EndModify();
        }

        public override void CancelModify()
        {
            ParentObject.CancelModify();
        }

        /// <summary>
        /// Deselects the Routing Toolpath layer in the object of the stackup then uses the "setup" interface to define
        /// the new layer based on the information passed in.
        /// </summary>
        private void UpdateLayerToolPath(Basic.TV7_Layer layer)
        {
            // deselect the current layer
            var layerObject = ParentObject.GetState_LayerStack()?.LayerObject(this.RouteToolPathLayer);
            // The old layer is renamed back to its original display name before anything else,
            // because RouteToolPathLayer keeps reporting the previous layer until
            // SetupRouteToolPathLayer runs at the end.
            if (layerObject != null)
            {
                layerObject.SetState_LayerName((layerObject as IPCB_LayerObject_V7)?.GetState_LayerOriginalDispalayName());
            }

            //select the new layer toolpath and set the name of that layer object to Route Tool Path
            layerObject = ParentObject.GetState_LayerStack()?.LayerObject(layer);
            if (layerObject != null)
            {
                layerObject.SetState_LayerName("Route Tool Path");
            }

            ParentObject.SetupRouteToolPathLayer(layer);
        }

        public Basic.TV7_Layer RouteToolPathLayer
        {
            get { return ParentObject.GetState_RouteToolPathLayer(); }
            set
            {
                // The change notification is raised even when InvokeDomainMethod returned early
                // because there is no board.
                InvokeDomainMethod(() => { UpdateLayerToolPath(value); });

                OnPropertyChanged(nameof(RouteToolPathLayer));
            }
        }

        public WrapperList<Providers.PCB.DataModel.PcbLayerWrapper> RouteToolPathLayers
        {
            // Builds a fresh list on every read.
            get { return new WrapperList<Providers.PCB.DataModel.PcbLayerWrapper>(GetFreeMechanicalLayers()); }
        }

        public IEnumerable<IPCB_LayerObject> EnumerateRouteToolPathLayers()
        {
            // Yields the current route tool path layer first, if one is set and it is found among
            // the mechanical layers, and then the free mechanical layers in display order.
            if (!LayerIsEmpty(RouteToolPathLayer))
            {
                IPCB_LayerObject mechLayer = EnumerateMechanicalLayers(false).FirstOrDefault(l => l.V7_LayerID().ID == RouteToolPathLayer.ID);
                if (mechLayer != null)
                    yield return mechLayer;
            }

            foreach (IPCB_LayerObject l in EnumerateFreeMechanicalLayerListInDisplayOrder())
                yield return l;
        }

        private IEnumerable<Providers.PCB.DataModel.PcbLayerWrapper> GetFreeMechanicalLayers()
        {
            if (!LayerIsEmpty(RouteToolPathLayer))
            {
                // Mirrors EnumerateRouteToolPathLayers for wrappers. The current layer's wrapper
                // has IsRouteToolPathLayer cleared before it is yielded ahead of the free layers.
                var wrapper = GetLayerListInDisplayOrder(false, false, true, false, false, false, true, false, false)
                    .FirstOrDefault(l => l.V7Layer.ID == RouteToolPathLayer.ID);
                if (wrapper != null)
                    wrapper.IsRouteToolPathLayer = false;

                yield return wrapper;
            }

            foreach (var l in GetFreeMechanicalLayerListInDisplayOrder())
                yield return l;
        }

        /// <summary>
        /// A layer ID of 0 is treated as no layer assigned.
        /// </summary>
        private bool LayerIsEmpty(Basic.TV7_Layer layer)
        {
            return (layer.ID == 0);
        }

        public PcbBaseDocumentDataObject()
        {
            // OnCreating builds wrappers only when ParentObject is non-null at this point.
            OnCreating();
        }

        public PcbBaseDocumentDataObject(IPCB_Board2 parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper)
        {
            OnCreating();
        }

        protected IPCB_Board2 ParentObject
        {
            // Null when the underlying object is not an IPCB_Board2.
            get { return base.ParentObject as IPCB_Board2; }
        }

        public TUnit DisplayUnit
        {
            get { return GetDisplayUnit(); }
            set
            {
                SetDisplayUnit(value);
            }
        }

        /// <summary>
        /// This OnCreating is private, so a derived class's own OnCreating runs separately after
        /// this one, from the derived constructor.
        /// </summary>
        private void OnCreating()
        {
            if (ParentObject != null)
            {
                cursorSnapOptions = new PcbCursorSnapOptionsWrapper(ParentObject.GetState_CursorSnapOptions(), this);
                selectionFilter = new PcbSelectionFilter(ParentObject.GetState_SelectionFilter(), false);
                if (ParentObject is IPCB_Board3D pcb3D && pcb3D.Is3DRouted())
                {
                    sketchesGridManager = new PcbSketchesGridManagerWrapper(pcb3D.GetState_SketchesGridManager(), this);
                }
                gridManager = new PcbGridManagerWrapper(ParentObject.GetState_GridManager(), this);
                pcbSheet = new PcbSheetWrapper(ParentObject.GetState_PCBSheet(), this);
            }
        }

        private TUnit GetDisplayUnit()
        {
            return ParentObject.GetState_DisplayUnit();
        }

        private void SetDisplayUnit(TUnit newValue)
        {
            // Goes through CallDomainSetter and then raises the notification. Derived board
            // classes react to this property name.
            CallDomainSetter((val) =>
            {
                ParentObject.SetState_DisplayUnit(val);
            }, newValue);
            OnPropertyChanged(nameof(DisplayUnit));
        }
    }
}
