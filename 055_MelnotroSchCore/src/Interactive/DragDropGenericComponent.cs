/*
 * Handles dropping a vault-stored generic component onto a schematic view by reacting to a drag
 * object's enter, leave and drop events. On enter it checks the vault manager, the shared
 * schematic component, the target vault and the symbol revision. It then asks the library
 * interface for placement parameters and starts an integrated-component drag through the base
 * class. The loaded and drawn flags live on the dragged object, and the overrides read and write
 * them there. On drop, a loaded symbol is placed through the object editor at the dragged
 * component's current location.
 */
using RT_DragDrop;
using RT_DragDrop2;
using System;
using System.Collections.Generic;
using System.Text;
using RT_PerformanceAnalytics;
using Rt_Schematic;
using Rt_EDMS;
using Melnotro.Edp.Classes.DataHelpers;
using Melnotro.Sch.Base.Utils;
using Melnotro.Edp.Classes;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Core.Utils;
using RT_ClientServerInterface;
using SCHInterfaces;
using Basic;
using Melnotro.Edp.Classes.Utils;
using TPlacementMode = SCHInterfaces.TPlacementMode;

namespace Melnotro.Sch.Core.Interactive
{
    /// <summary>
    /// Every override first casts the incoming object to IDragDropGenericComponentObject; for any
    /// other kind of object it does nothing, returns, or reports false.
    /// </summary>
    public class DragDropGenericComponent : DragDropTargetBase

    {
        public DragDropGenericComponent(ISchDocument schDocument, ISCHPainter painter)
            : base(schDocument, painter)
        {
        }

        /// <summary>
        /// A rectangle is reported only once the symbol is both loaded and drawn. In
        /// integrated-component mode br takes the shared component's full bounds. In any other mode
        /// the method still returns true, with br left at its default value.
        /// </summary>
        protected override bool GetBoundingRectangle(IDragDropObject dragDropObject, out TCoordRect br)
        {
            br = default(TCoordRect);

            var dragDropGenericComponentObject = dragDropObject as IDragDropGenericComponentObject;
            var component = dragDropGenericComponentObject;
            if (component != null && (component.GetSymbolLoaded() && component.GetSymbolDrawn()))
            {
                if (DragMode == DragVaultComponentMode.IntegratedComponent)
                {
                    var iSch_GraphicalObject = GetGlobalSchComponent() as ISch_GraphicalObject;
                    br = iSch_GraphicalObject.BoundingRectangle_Full();
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// These four accessors forward the loaded and drawn flags to the dragged object, so the
        /// drag state travels with the object rather than this target. Non-generic objects read as
        /// false and their writes are ignored.
        /// </summary>
        protected override bool GetSymbolLoaded(IDragDropObject dragDropObject)
        {
            if (dragDropObject is IDragDropGenericComponentObject dragDropGenericComponentObject)
            {
                return dragDropGenericComponentObject.GetSymbolLoaded();
            }

            return false;
        }

        protected override void SetSymbolLoaded(IDragDropObject dragDropObject, bool loaded)
        {
            if (dragDropObject is IDragDropGenericComponentObject dragDropGenericComponentObject)
            {
                dragDropGenericComponentObject.SetSymbolLoaded(loaded);
            }
        }

        protected override bool GetSymbolDrawn(IDragDropObject dragDropObject)
        {
            if (dragDropObject is IDragDropGenericComponentObject dragDropGenericComponentObject)
            {
                return dragDropGenericComponentObject.GetSymbolDrawn();
            }

            return false;
        }

        protected override void SetSymbolDrawn(IDragDropObject dragDropObject, bool drawn)
        {
            if (dragDropObject is IDragDropGenericComponentObject dragDropGenericComponentObject)
            {
                dragDropGenericComponentObject.SetSymbolDrawn(drawn);
            }
        }

        /// <summary>
        /// Any failed check returns false and leaves the object's loaded flag unchanged; the flag
        /// is set only after every check passes. PreProcess has already run by the time the GUID,
        /// vault or revision checks can fail.
        /// </summary>
        protected override bool HandleEnter(IDragDropObject dragDropObject, IServerDocumentView serverDocumentView)
        {
            var dgdgco = dragDropObject as IDragDropGenericComponentObject;
            if (dgdgco == null)
            {
                return false;
            }

            var vaultManager = new VaultHelperService().GetVaultManager();
            if (vaultManager == null)
            {
                return false;
            }
            // The wrapper's scope spans every later step, so the vault manager is held until enter
            // handling finishes.
            using (new ComWrapper<Rt_EDMS.IEDMS_VaultManager>(vaultManager))
            {
                // Without the shared schematic component there is nothing to draw or place, so the
                // drag is refused before any preprocessing.
                if (GetGlobalSchComponent() == null)

                {
                    return false;
                }

                PreProcess();

                var parametersDictionary = ParameterUtils.ParseParametersStateString(dgdgco.GetParameters());
                LookupStartTimeFromParams(parametersDictionary);

                PlacementSource = TPlacementSource.ePlacementSource_PlacedFromComponentDropped;

                var vaultGuid = dgdgco.GetVaultGUID();
                var symbolRevisionGuid = dgdgco.GetSymbolRevisionGUID();
                // Both GUIDs are required: the vault GUID selects the installed vault and the
                // symbol revision GUID selects the revision to fetch.
                if (string.IsNullOrEmpty(symbolRevisionGuid) || string.IsNullOrEmpty(vaultGuid))
                {
                    return false;
                }
                var iEDMS_Vault = vaultManager.GetInstalledVaultByGUID(vaultGuid);
                if (iEDMS_Vault == null)
                {
                    return false;
                }

                using var iedmsVaultWrapper = new ComWrapper<IEDMS_Vault>(iEDMS_Vault);
                var tedmsVaultFlags = new TEDMS_VaultFlags(new[] { TEDMS_VaultFlag.eDMFlag_GetRevisionForBranches });
                var iULB_ItemRevisionsResult = iEDMS_Vault.GetItemRevisionsByGUID(symbolRevisionGuid, tedmsVaultFlags, null, null);
                var iEDM_RecordResultList = iULB_ItemRevisionsResult.GetResult();

                using var iEDM_RecordResultListWrapper = new ComWrapper<IEDM_RecordResultList>(iEDM_RecordResultList);
                // An unsuccessful record result stops the drag; the vault and result wrappers are
                // released when the method exits.
                if (!iEDM_RecordResultList.GetSuccess())
                {
                    return false;
                }

                // The first item revision is wrapped only so it is released on exit; the drag
                // itself starts from the GUIDs, not from this revision object.
                using var iULBItemRevisionWrapper = new ComWrapper<IULB_ItemRevision>(iULB_ItemRevisionsResult.GetFirstItemRevision());
                var success = BeginDragVaultComponent(dgdgco, vaultGuid, symbolRevisionGuid);
                // Storing the outcome on the object lets GetSymbolLoaded and HandleDrop later tell
                // whether there is anything to place.
                dgdgco.SetSymbolLoaded(success);
                return success;
            }
        }

        /// <summary>
        /// Builds the placement request from the object's vault, symbol, footprint and template
        /// GUIDs plus its own parameter string. It then passes both the raw reply and its parsed
        /// form to the base class to start the integrated-component drag.
        /// </summary>
        private bool BeginDragVaultComponent(IDragDropGenericComponentObject dragGenericComponent, string vaultGuid, string revisionGuid)
        {
            var iLibraryInterface = EDP.Utils.GetLibraryInterface();
            using var iLibraryInterfaceWrapper = new ComWrapper<RT_LibraryInterface.ILibraryInterface>(iLibraryInterface);
            var parameters = iLibraryInterface.GetGenericComponentPlacementParameters(dragGenericComponent.GetVaultGUID(),
                dragGenericComponent.GetSymbolRevisionGUID(), dragGenericComponent.GetFootprintRevisionGUID(),
                dragGenericComponent.GetTemplateGUID(), dragGenericComponent.GetParameters());
            // An empty reply gives nothing to place, so the drag is not started and false reaches
            // SetSymbolLoaded in HandleEnter.
            if(string.IsNullOrEmpty(parameters))
            {
                return false;
            }
            
            var paramDictionary = ParameterUtils.ParseParametersStateString(parameters);
            return BeginDragIntegratedComponent(parameters, paramDictionary, dragGenericComponent);
        }

        /// <summary>
        /// When the drag leaves the view, a drawn symbol is drawn again through
        /// ExportToScreenInvert and its drawn flag is cleared, so a later enter starts unmarked.
        /// </summary>
        protected override void HandleLeave(IDragDropObject dragDropObject)
        {
            var dragDropGenericComponentObject = dragDropObject as IDragDropGenericComponentObject;
            if (dragDropGenericComponentObject != null)
            {
                if (dragDropGenericComponentObject.GetSymbolDrawn())
                {
                    if (DragMode == DragVaultComponentMode.IntegratedComponent)
                    {
                        ExportToScreenInvert(GetGlobalSchComponent());
                    }
                    dragDropGenericComponentObject.SetSymbolDrawn(false);
                }
                // This runs for any generic object, whether or not its symbol was drawn.
                DragLeavePostProcess();
            }
        }

        protected override void HandleDrop(IDragDropObject dragDropObject)
        {
            if (!(dragDropObject is IDragDropGenericComponentObject dragDropGenericComponentObject))
            {
                return;
            }

            // A drop without a loaded symbol, for example after HandleEnter failed, only runs
            // post-processing.
            if (!dragDropGenericComponentObject.GetSymbolLoaded())
            {
                PostProcess();
                return;
            }

            // Of the dragged object's parameters, only PlacingFromDatabase is carried into the
            // placement request.
            var parsedCompParms = ParameterUtils.ParseParametersStateString(dragDropGenericComponentObject.GetParameters());
            if (DragMode == DragVaultComponentMode.IntegratedComponent)
            {
                // The keys are matched case-insensitively. For a component at (1000, 2000) the
                // joined string carries ModalMode True, Location.x 1000 and Location.y 2000, plus
                // PlacingFromDatabase when present.
                var parametersString = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    { "ModalMode", "True" }
                };
                var component = GetGlobalSchComponent();
                var componentLocation = component.GetState_Location();
                parametersString.Add("Location.x", componentLocation.X.ToString());
                parametersString.Add("Location.y", componentLocation.Y.ToString());
                
                if (parsedCompParms.TryGetValue("PlacingFromDatabase", out var placeFromDB))
                {
                    parametersString.Add("PlacingFromDatabase", placeFromDB);
                }

                var parameters = ParameterUtils.JoinParametersIntoString(parametersString);
                // The first graphical view of the server document is wrapped for the placement and
                // passed to PlaceObject together with the dragged component.
                using var iserverDocumentViewWrapper = new ComWrapper<ISCH_GraphicalViewInterface>(SchDocument.ServerDocument().GetFirstGraphicalView());
                IGraphicalObject createdObject = null;
                ObjectEditor.PlaceObject(TObjectId.eComponent, new StringBuilder(parameters),
                    TPlacementMode.ePlacementMode_ReadyToPlace, SchDocument, iserverDocumentViewWrapper.Value, ref createdObject, component, 0);
                // PlaceObject may leave createdObject null, so only an object that was actually
                // created is invalidated for repainting.
                if (createdObject != null)
                {
                    createdObject.GraphicallyInvalidate();
                }
            }
            // Once the symbol was loaded, post-processing runs whatever the drag mode.
            PostProcess();
        }
    }  
}
