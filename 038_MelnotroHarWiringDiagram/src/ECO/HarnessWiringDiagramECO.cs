/*
 * Receives ECO callbacks for a harness wiring diagram and turns reference-design components and
 * nets into document objects. Components go to HarnessComponentECO, which places them on a grid.
 * Nets become logical signals linking two harness pins. A net can be linked only once its parts'
 * components are in the document, because GetNetConnections finds them through the
 * SystemDesignUniqueId parameter that component placement writes. DM_End resets the component
 * placer, and the remove, member and change callbacks report success without editing the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.DataModel.EngineObjects.BaseObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Har.Base;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Har.WiringDiagram.ECO
{
    public class HarnessWiringDiagramECO : IECO
    {
        private readonly ISchDocument harnessDocument;
        private readonly HarnessComponentECO harnessComponentEco;

        public HarnessWiringDiagramECO(ISchDocument harnessDocument)
        {
            this.harnessDocument = harnessDocument;
            harnessComponentEco = new HarnessComponentECO(harnessDocument);
        }

        public void DM_Begin()
        {
        }

        /// <summary>
        /// Marks the end of a design specification and resets the component placement state.
        /// </summary>
        public void DM_End()
        {
            harnessComponentEco.Reset();
        }

        /// <summary>
        /// Adds a component or a net of the reference design to the harness document
        /// in the given ECO mode.
        /// </summary>
        public bool DM_AddObject(TECO_Mode mode, IDMObject referenceObject)
        {
            // A reference object that is neither a component nor a net is rejected with false.
            switch (referenceObject)
            {
                case IComponent referenceComponent:
                    return harnessComponentEco.AddObject(mode, referenceComponent);
                case INet referenceNet:
                    return AddNet(mode, referenceNet);
            }

            return false;
        }

        public bool DM_RemoveObject(TECO_Mode mode, IDMObject objectToRemove)
        {
            return true;
        }

        public bool DM_AddMemberToObject(TECO_Mode mode, IDMObject referenceMember,
            IDMObject referenceParent, IDMObject targetParent)
        {
            return true;
        }

        public bool DM_RemoveMemberFromObject(TECO_Mode mode, IDMObject memberObject, IDMObject parentObject)
        {
            return true;
        }

        public bool DM_ChangeObject(TECO_Mode mode, TModificationKind kind, IDMObject objectToChange, IDMObject referenceObject,
            IUpdateParameterOptions updateParameterOptions)
        {
            return true;
        }
        
        private bool AddNet(TECO_Mode mode, INet referenceNet)
        {
            switch (mode)
            {
                // Nets need no preparation pass, so SaveFirst and CheckFirst accept them.
                case TECO_Mode.SaveFirst:
                    return true;
                case TECO_Mode.CheckFirst:
                    return true;
                case TECO_Mode.Execute:
                    return AddHarnessLogicalSignal(referenceNet);
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        private bool AddHarnessLogicalSignal(INet referenceNet)
        {
            var connections = GetNetConnections(referenceNet);
            // A signal needs two ends; a net matching fewer than two harness pins adds nothing and
            // returns false.
            if (connections.Count < 2)
            {
                return false;
            }

            ISchHarnessLogicalSignal templateSignal =
                ObjectsFactory.Instance.GetGlobalObject(TObjectId.HarnessLogicalSignal,
                        harnessDocument.GetState_UnitSystem()) as
                    ISchHarnessLogicalSignal;
            if (templateSignal is null)
            {
                return false;
            }

            ISchHarnessLogicalSignal harnessLogicalSignal =
                templateSignal.I_Replicate_ForgetOriginal() as ISchHarnessLogicalSignal;
            if (harnessLogicalSignal is null)
            {
                return false;
            }

            
            (string connectorUniqueId, string pinUniqueId) = connections.First();
            (string connectorUniqueId2, string pinUniqueId2) = connections.Last();
            
            // Only the first and last matched pins are used: a net matching pins A, B and C yields
            // one signal from A to C, and B gets no link.
            harnessLogicalSignal.SetState_Connection1(connectorUniqueId, pinUniqueId);
            harnessLogicalSignal.SetState_Connection2(connectorUniqueId2, pinUniqueId2);

            harnessDocument.I_RegisterInDocument(harnessLogicalSignal);
            harnessDocument.GraphicallyInvalidate();
            return true;
        }
        
        /// <summary>
        /// Builds one (component id, pin id) pair for each net pin that resolves to a harness pin,
        /// in the net's pin order.
        /// </summary>
        private List<(string connectorUniqueId, string pinUniqueId)> GetNetConnections(INet referenceNet)
        {
            int pinsCount = referenceNet.DM_PinCount();
            List<(string connectorUniqueId, string pinUniqueId)> connections = new List<(string connectorUniqueId, string pinUniqueId)>();
            for (int i = 0; i < pinsCount; i++)
            {
                INetItem pin = referenceNet.DM_Pins(i);
                IPart part = pin?.DM_Part();
                // Pins without a part cannot be matched to a component and are skipped.
                if (part is null)
                {
                    continue;
                }

                string pinName = pin?.DM_PinName() ?? string.Empty;
                string partUniqueId = part.DM_UniqueIdName();
                foreach (ISchHarnessComponent harnessComponent in
                         SchIterator.GetObjects<ISchHarnessComponent>(harnessDocument, TLookupDepth.Shallow, TObjectId.WiringDiagramComponent))
                {
                    ISchParameter uniqueIdParam =
                        harnessComponent.GetState_ParameterByName("SystemDesignUniqueId");
                    // Components are matched by exact, case-sensitive comparison of the
                    // SystemDesignUniqueId parameter with the part's unique id name; components
                    // without the parameter are passed over.
                    if (uniqueIdParam is null || !string.Equals(uniqueIdParam.GetState_Text(), partUniqueId))
                    {
                        continue;
                    }

                    foreach (ISchHarnessPin harnessPin in
                             SchIterator.GetObjects<ISchHarnessPin>(harnessComponent, TLookupDepth.Shallow, TObjectId.WiringDiagramPin))
                    {
                        // Pin names, unlike ids, are compared ignoring case, so a net pin named a1
                        // matches a harness pin named A1.
                        if (string.Equals(pinName, harnessPin?.GetState_Name(), StringComparison.OrdinalIgnoreCase))
                        {
                            string harnessPinUniqueId = harnessPin?.GetState_UniqueId();
                            connections.Add((harnessComponent.GetState_UniqueId(), harnessPinUniqueId));
                            break;
                        }
                    }

                    // The search stops at the first component whose id matches, whether or not one
                    // of its pins matched, so a pin with no same-named harness pin adds no entry.
                    break;
                }
            }

            return connections;
        }
    }
}
