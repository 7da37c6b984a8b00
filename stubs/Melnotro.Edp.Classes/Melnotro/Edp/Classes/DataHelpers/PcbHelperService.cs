// Stand-in for the host's Melnotro.Edp.Classes.DataHelpers.PcbHelperService: layer look-ups on a board's layer stack.
using System.Collections.Generic;
using System;
using System.Linq;
using Melnotro.Edp.Interfaces.DataHelpers;
using RT_PCB;

namespace Melnotro.Edp.Classes.DataHelpers
{
    public class PcbHelperService : IPcbHelperService
    {
        public string GetClassNamesForNet(IPCB_Net net, IPCB_Board board) => string.Empty;
        public string GetClassNamesForPrimitive(IPCB_Primitive primitive, TClassMemberKind memberKind, IPCB_Board board, bool addSuperClasses = false) => string.Empty;
        public string GetClassNameForNet(IPCB_Net net, IPCB_Board board) => string.Empty;
        public Dictionary<TClassMemberKind, List<string>> GetClassNamesForPrimitives(IPCB_Board board, Dictionary<TClassMemberKind, IPCB_Primitive> primitives, bool addSuperClasses)
            => primitives.ToDictionary(p => p.Key, p => GetClassNamesForPrimitive(p.Value, p.Key, board, addSuperClasses).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList());
        public string GetClassNameForDiffPair(IPCB_DifferentialPair diffPair, IPCB_Board board) => string.Empty;
        public string GetClassNameForSignal(IPCB_PinPair signal, IPCB_Board board) => string.Empty;
        public IPCB_PadViaTemplate GetPadViaTemplateById(string id, IPCB_Board board) => null;
        public IPCB_PadViaTemplate GetPadViaTemplateForPrimitive(IPCB_Primitive primitive, IPCB_Board board) => null;
        public IEnumerable<IPCB_Net> GetNetList(IPCB_Board board) => Enumerable.Empty<IPCB_Net>();
        public void RunDrillPairsDialog(IPCB_Board board) { }
        public IEnumerable<IPCB_DrillLayerPair> GetDrillPairs(IPCB_Board board)
        {
            var count = board?.GetState_DrillLayerPairsCount() ?? 0;
            for (var i = 0; i < count; i++)
                yield return board.GetState_LayerPair(i);
        }
        public void IterateSignalLayersIncludeHidden(IPCB_Board board, Action<IPCB_LayerObject> action)
        {
            foreach (var layer in GetSignalLayers(board))
                action(layer);
        }
        public IEnumerable<IPCB_LayerObject> GetElectricalLayers(IPCB_Board board) => GetSignalLayers(board).Concat(GetInternalPlaneLayers(board));
        public IEnumerable<IPCB_LayerObject> GetMechanicalLayers(IPCB_Board board) => Enumerable.Empty<IPCB_LayerObject>();
        public IEnumerable<IPCB_LayerObject> GetMiscLayers(IPCB_Board board, bool includeKeepout = false) => Enumerable.Empty<IPCB_LayerObject>();
        public IEnumerable<IPCB_LayerObject> GetFreeMechanicalLayers(IPCB_Board board) => Enumerable.Empty<IPCB_LayerObject>();
        public IEnumerable<IPCB_LayerObject> GetLayersInDisplayOrder(IPCB_Board board, bool includeKeepout = false) => GetElectricalLayers(board);
        public IEnumerable<IPCB_LayerObject> ApplyValidLayerSet(IEnumerable<IPCB_LayerObject> layers, PCBInterfaces.IPCB_LayerRestriction layerRestriction) => layers;
        public IEnumerable<IPCB_LayerObject> AddLayerIfNotInSet(IEnumerable<IPCB_LayerObject> layers, Basic.TV7_Layer? layer, IPCB_Board board) => layers;
        public IPCB_LayerObject GetKeepoutLayer(IPCB_Board board) => null;
        public void OpenLayerStackManagerDialog(string parameters = null) { }

        /// <summary>A primitive is alive while it still sits on a board.</summary>
        /// <summary>A primitive is alive while the host still holds it.</summary>
        public static bool IsPrimitiveAlive(IPCB_Primitive primitive) => primitive != null && primitive.I_ObjectAddress() != System.IntPtr.Zero;

        public static bool IsPrimitiveInBoardAlive(IPCB_Primitive primitive) => primitive?.GetState_Board() != null;

        public IEnumerable<IPCB_LayerObject> GetSignalLayers(IPCB_Board board, bool singleLayerModeComponentLayers) => GetSignalLayers(board);

        public IEnumerable<IPCB_LayerObject> GetSignalLayers(IPCB_Board board)
        {
            return GetLayers(board, TLayerClassID.eLayerClass_Signal);
        }

        public IEnumerable<IPCB_LayerObject> GetInternalPlaneLayers(IPCB_Board board)
        {
            return GetLayers(board, TLayerClassID.eLayerClass_InternalPlane);
        }

        private static IEnumerable<IPCB_LayerObject> GetLayers(IPCB_Board board, TLayerClassID layerClass)
        {
            var layers = new List<IPCB_LayerObject>();
            var stack = board?.GetState_LayerStack();
            for (var layer = stack?.First(layerClass); layer != null; layer = stack.Next(layerClass, layer))
            {
                layers.Add(layer);
            }

            return layers;
        }
    }
}
