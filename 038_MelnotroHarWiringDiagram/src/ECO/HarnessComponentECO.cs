/*
 * Places library components into a harness document during an ECO, in passes driven by TECO_Mode.
 * In SaveFirst each reference component's unique id is registered with a lazily created
 * ObjectPositioner, so the grid is sized by how many components will arrive. Execute then loads
 * the matching library component, copies it into a fresh wiring-diagram component and puts it at
 * the next grid position. Reset discards the positioner, so the next ECO starts a new grid read
 * from the current sheet size.
 */
using System;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Har.Base;
using RT_Library;
using RT_SchDataModel;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Har.WiringDiagram.ECO
{
    public partial class HarnessComponentECO
    {
        private readonly ISchDocument harnessDocument;
        /// <summary>
        /// Lazy, so the sheet size is read when the first component is registered or placed, not
        /// when this object is built.
        /// </summary>
        private Lazy<ObjectPositioner> objectPositioner;

        public HarnessComponentECO(ISchDocument harnessDocument)
        {
            this.harnessDocument = harnessDocument;
            Reset();
        }

        public bool AddObject(TECO_Mode mode, IComponent referenceComponent)
        {
            switch (mode)
            {
                case TECO_Mode.SaveFirst:
                    // Only counts the component toward the grid; nothing is placed until Execute.
                    objectPositioner.Value.RegisterObjectToPlace(referenceComponent.DM_UniqueId());
                    return true;
                case TECO_Mode.CheckFirst:
                    return true;
                case TECO_Mode.Execute:
                    return AddHarnessComponent(referenceComponent);
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        public void Reset()
        {
            objectPositioner = new Lazy<ObjectPositioner>(() =>
                new ObjectPositioner(harnessDocument.GetState_SheetSizeX(),
                    harnessDocument.GetState_SheetSizeY()));
        }

        private bool AddHarnessComponent(IComponent referenceComponent)
        {
            GetComponentLibraryData(referenceComponent, out TLibIdentifierKind componentLibraryType,
                out string componentLibraryName, out string componentName);
            ISchComponent libraryComponent =
                HarnessSaveLoadUtils.Instance.CreateAndLoadComponent(componentLibraryType,
                    componentLibraryName, componentName);
            if (libraryComponent is null)
            {
                // A library component that cannot be loaded makes Execute report failure and
                // leaves the document unchanged.
                return false;
            }

            PlaceComponent(libraryComponent, referenceComponent);
            return true;
        }

        private void PlaceComponent(ISchComponent libraryComponent, IComponent referenceComponent)
        {
            if (libraryComponent is null)
            {
                return;
            }

            ISchHarnessComponent harnessComponentTemplateObject =
                ObjectsFactory.Instance.GetGlobalObject(TObjectId.WiringDiagramComponent, harnessDocument.GetState_UnitSystem()) as
                    ISchHarnessComponent;
            if (!(harnessComponentTemplateObject is null))
            {
                // The global template from ObjectsFactory is replicated so each placement gets its
                // own object; the template itself is not registered.
                ISchHarnessComponent harnessComponent = harnessComponentTemplateObject.I_Replicate_ForgetOriginal() as ISchHarnessComponent;
                if (harnessComponent is null)
                {
                    return;
                }
                
                // Library content is copied onto the replica first, so the position, designator,
                // comment and parameter set afterwards take precedence over anything the copy
                // wrote.
                libraryComponent.I_CopyTo_ForgetOriginal(harnessComponent);
                // With no components registered, the grid has one cell, and the first position is
                // the sheet centre.
                var objectPosition = objectPositioner.Value.GetNextPosition();
                harnessComponent.MoveToXY(objectPosition.xPosition, objectPosition.yPosition);
                harnessComponent.SetState_xSizeySize();
                harnessComponent.GetState_Designator().SetState_Text(referenceComponent.DM_LogicalDesignator());
                harnessComponent.GetState_Comment().SetState_Text(referenceComponent.DM_Comment());
                // This parameter ties the placed component to its reference;
                // HarnessWiringDiagramECO.GetNetConnections finds components by comparing it with
                // each part's DM_UniqueIdName.
                harnessComponent.AddParameter(TParameterType.String, "SystemDesignUniqueId",
                    referenceComponent.DM_UniqueIdName());

                harnessDocument.I_RegisterInDocument(harnessComponent);
                harnessDocument.GraphicallyInvalidate();
            }
        }
    }
}
