/*
 * Finds the board primitive behind a result-table row and highlights it, and maps physical layer
 * IDs to their positions in the stack. NavigateToResultComponent chooses a lookup by the row's
 * type. Via results are found by board coordinates and start and end layers through BoardUtils.
 * Pin results are found by a spatial search for a pad whose descriptor matches. Both lookups read
 * the board held by the simulator, and a null from either leaves the board unhighlighted.
 */
using EDP;
using PCB;
using PDNAnalyzer.Common;
using PDNAnalyzer.Source_Code;
using PDNAnalyzer.WPF.ViewModel;
using PDNA.DataModel;
using PDNA.Services;
using System;
using System.Collections.Generic;

namespace PDNAnalyzer.WPF.ViewModel.ResultTables
{
    public static class ResultTableNavigateToBoardComponent
    {
        public static void NavigateToResultComponent(this SimulatorManager simulator, object targetObject)
        {
            // A null row returns at once, and a row that is neither a ViaResult nor a
            // PinObjectResult leaves foundObject null, so nothing is highlighted.
            if (targetObject == null)
                return;

            IPCB_Primitive foundObject = null;
            if (targetObject is ViaResult)
                foundObject = FindViaPrimitive(simulator, targetObject as ViaResult);

            if (targetObject is PinObjectResult)
                foundObject = FindPinPrimitive(simulator, targetObject as PinObjectResult);

            if (foundObject != null)
                PDNAServiceProvider.ADService.HighlightPrimitive(foundObject);
        }

        /// <summary>
        /// Walks the physical layers from the first in the stack and numbers them in order from 0,
        /// keyed by V7 layer ID, so three physical layers give their IDs mapped to 0, 1 and 2. A
        /// repeated ID would make Add throw.
        /// </summary>
        public static Dictionary<uint, int> GetV7LayersIDStack(this IPCB_Board board)
        {
            int id = 0;
            IPCB_LayerStack layerStack = board.GetState_LayerStack();
            IPCB_LayerObject layerObj = layerStack.First(TLayerClassID.ePCBLayerClass_Physical);

            Dictionary<uint, int> idStack = new Dictionary<uint, int>();
            while (layerObj != null)
            {
                uint layerId = layerObj.V7_LayerID().ID;
                idStack.Add(layerId, id++);

                layerObj = layerStack.Next(TLayerClassID.ePCBLayerClass_Physical, layerObj);
            }

            return idStack;
        }

        private static IPCB_Primitive FindViaPrimitive(SimulatorManager simulator, ViaResult targetViaResult)
        {
            // The result location is converted from mils and shifted by the board origin to give
            // the board coordinates used for the search.
            int xOrigin = simulator.Board.GetState_XOrigin();
            int yOrigin = simulator.Board.GetState_YOrigin();

            var posX = Utils.MilsToCoord(targetViaResult.LocationX) + xOrigin;
            var posY = Utils.MilsToCoord(targetViaResult.LocationY) + yOrigin;
            var layerStart = LayerObject.FindByOdbName(targetViaResult.StartLayer, simulator.Layers);
            var layerEnd = LayerObject.FindByOdbName(targetViaResult.EndLayer, simulator.Layers);

            var layerIdStack = GetV7LayersIDStack(simulator.Board);
            return BoardUtils.FindViaOrPadByCoords(simulator.Board, posX, posY, layerStart.LayerObj, layerEnd.LayerObj, layerIdStack);
        }

        private static IPCB_Primitive FindPinPrimitive(SimulatorManager simulator, PinObjectResult targetPinResult)
        {
            // Limits the search to pads on any layer inside a square reaching 2 coordinate units
            // either side of the pin position, then takes the first pad whose pin descriptor
            // matches, ignoring case.
            TObjectSet objectsPads = new TObjectSet(TObjectId.ePadObject);
            IPCB_SpatialIterator spIterator = simulator.Board.SpatialIterator_Create();
            spIterator.AddFilter_ObjectSet(objectsPads);
            spIterator.AddFilter_LayerSet(PCBConstant.V6AllLayersSet);
            spIterator.AddFilter_Area(targetPinResult.Pin.X - 2, targetPinResult.Pin.Y - 2, targetPinResult.Pin.X + 2, targetPinResult.Pin.Y + 2);

            IPCB_Primitive pad = spIterator.FirstPCBObject();

            while (pad != null)
            {
                var descr = (pad as IPCB_Pad).GetState_PinDescriptorString();

                if (string.IsNullOrEmpty(descr) == false && descr.Equals(targetPinResult.Pin.Descriptor, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The iterator is destroyed on both exits: the early return on a match and the
                    // fall-through when no pad matches.
                    simulator.Board.SpatialIterator_Destroy(ref spIterator);
                    return pad;
                }

                pad = spIterator.NextPCBObject();
            }

            simulator.Board.SpatialIterator_Destroy(ref spIterator);

            return null;
        }
    }
}
