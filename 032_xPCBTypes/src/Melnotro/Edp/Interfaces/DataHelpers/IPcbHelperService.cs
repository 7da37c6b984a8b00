/*
 * Declares PCB helper operations. They look up class names for nets, primitives, differential
 * pairs and pin-pair signals, find pad/via templates, list nets, drill pairs and layers by kind,
 * filter or extend layer sets, and open the drill-pair and layer-stack dialogs. Most methods take
 * the board as an argument instead of relying on a stored one.
 */
using System;
using System.Collections.Generic;
using PCBInterfaces;

namespace Melnotro.Edp.Interfaces.DataHelpers
{
    /// <summary>
    /// Provides some common helper functions for working with PCB document.
    /// </summary>
    public interface IPcbHelperService
    {
        string GetClassNamesForNet(RT_PCB.IPCB_Net net, RT_PCB.IPCB_Board board);
        /// <summary>
        /// addSuperClasses defaults to false. C# optional defaults are compiled into each call
        /// site, so changing this default does not affect callers that are already built.
        /// </summary>
        string GetClassNamesForPrimitive(RT_PCB.IPCB_Primitive primitive, RT_PCB.TClassMemberKind memberKind, RT_PCB.IPCB_Board board, bool addSuperClasses = false);
        string GetClassNameForNet(RT_PCB.IPCB_Net net, RT_PCB.IPCB_Board board);
        /// <summary>
        /// The input is keyed by TClassMemberKind, so it carries at most one primitive per kind;
        /// the result is also keyed by kind, with a list of names per key.
        /// </summary>
        Dictionary<RT_PCB.TClassMemberKind, List<string>> GetClassNamesForPrimitives(RT_PCB.IPCB_Board board, Dictionary<RT_PCB.TClassMemberKind, RT_PCB.IPCB_Primitive> primitives, bool addSuperClasses = false);
        string GetClassNameForDiffPair(RT_PCB.IPCB_DifferentialPair diffPair, RT_PCB.IPCB_Board board);
        string GetClassNameForSignal(RT_PCB.IPCB_PinPair signal, RT_PCB.IPCB_Board board);

        RT_PCB.IPCB_PadViaTemplate GetPadViaTemplateById(string id, RT_PCB.IPCB_Board board);
        RT_PCB.IPCB_PadViaTemplate GetPadViaTemplateForPrimitive(RT_PCB.IPCB_Primitive primitive, RT_PCB.IPCB_Board board);

        IEnumerable<RT_PCB.IPCB_Net> GetNetList(RT_PCB.IPCB_Board board);

        void RunDrillPairsDialog(RT_PCB.IPCB_Board board);

        IEnumerable<RT_PCB.IPCB_DrillLayerPair> GetDrillPairs(RT_PCB.IPCB_Board board);

        void IterateSignalLayersIncludeHidden(RT_PCB.IPCB_Board board, Action<RT_PCB.IPCB_LayerObject> action);
        IEnumerable<RT_PCB.IPCB_LayerObject> GetElectricalLayers(RT_PCB.IPCB_Board board);

        IEnumerable<RT_PCB.IPCB_LayerObject> GetSignalLayers(RT_PCB.IPCB_Board board);

        /// <summary>
        /// Overload that adds the singleLayerModeComponentLayers flag; the one-argument form above
        /// takes no flag.
        /// </summary>
        IEnumerable<RT_PCB.IPCB_LayerObject> GetSignalLayers(RT_PCB.IPCB_Board board, bool singleLayerModeComponentLayers);

        IEnumerable<RT_PCB.IPCB_LayerObject> GetInternalPlaneLayers(RT_PCB.IPCB_Board board);

        IEnumerable<RT_PCB.IPCB_LayerObject> GetMechanicalLayers(RT_PCB.IPCB_Board board);

        IEnumerable<RT_PCB.IPCB_LayerObject> GetMiscLayers(RT_PCB.IPCB_Board board, bool includeKeepout = false);

        IEnumerable<RT_PCB.IPCB_LayerObject> GetFreeMechanicalLayers(RT_PCB.IPCB_Board board);

        IEnumerable<RT_PCB.IPCB_LayerObject> GetLayersInDisplayOrder(RT_PCB.IPCB_Board board, bool includeKeepout = false);

        /// <summary>
        /// Takes no board, so filtering relies only on the given layers and the restriction object.
        /// </summary>
        IEnumerable<RT_PCB.IPCB_LayerObject> ApplyValidLayerSet(IEnumerable<RT_PCB.IPCB_LayerObject> layers, IPCB_LayerRestriction layerRestriction);

        /// <summary>
        /// The layer parameter is nullable, so a caller can pass no layer.
        /// </summary>
        IEnumerable<RT_PCB.IPCB_LayerObject> AddLayerIfNotInSet(IEnumerable<RT_PCB.IPCB_LayerObject> layers, Basic.TV7_Layer? layer, RT_PCB.IPCB_Board board);

        RT_PCB.IPCB_LayerObject GetKeepoutLayer(RT_PCB.IPCB_Board board);

        void OpenLayerStackManagerDialog(string parameters = null);
    }
}
