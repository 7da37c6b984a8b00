/*
 * Exposes an embedded board array as an editable property object. Location and rotation read and
 * write the wrapped embedded board's state, and the child board, when one is attached, supplies
 * the layers and transmit parameters that can be listed and switched on or off. The layer and
 * parameter members that take no board argument check IsChildBoard first, and return an empty
 * result or do nothing when there is no child board. Both layer listings are built by
 * EnumerateLayersInDisplayOrder, so wrappers and tuples come out in the same order. Origin,
 * rotation, layer and parameter writes go through CallDomainSetter or InvokeDomainMethod, while
 * location writes call the board's setters directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

using EnumIPCB_Layer = Basic.TV7_Layer;
using RT_PCB;
using Melnotro.Edp.Classes;
using Basic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    [XmlRoot(nameof(PcbEmbeddedBoardArrayDataObject))]
    [EdpObjectSpecificClass()]
    public partial class PcbEmbeddedBoardArrayDataObject : PcbPrimitiveWithLocationDataObject, IPcbPrimitiveWithRotation, IDocumentPathDataObject, ILayersDataObject
    {
        public const string LinkedLocationToEmbeddedBoardOriginPropertyName = "LinkedLocationToEmbeddedBoardOrigin";
        public const string RotationPropertyName = "Rotation";

        #region Data access overloads

        /// <summary>
        /// Location is taken straight from the embedded board's X/Y state, with no library-origin
        /// offset applied in either direction.
        /// </summary>
        protected override int GetLocationX()
        {
            return ParentObject.GetState_XLocation()/*tx:this.X*/;
        }

        protected override int GetLocationY()
        {
            return ParentObject.GetState_YLocation()/*tx:this.Y*/;
        }

        protected override void SetLocationX(int newValue)
        {
            ParentObject.SetState_XLocation(newValue)/*tx:this.X*/;
        }

        protected override void SetLocationY(int newValue)
        {
            ParentObject.SetState_YLocation(newValue)/*tx:this.Y*/;
        }

        #endregion

        #region Properties

        public bool LinkedLocationToEmbeddedBoardOrigin
        {
            get => GetLinkedLocationToEmbeddedBoardOrigin();
            set => SetLinkedLocationToEmbeddedBoardOrigin(value);
        }

        /// <summary>
        /// Only the entire-board origin mode reads as true; any other mode reads as false.
        /// </summary>
        private bool GetLinkedLocationToEmbeddedBoardOrigin() => ParentObject.GetState_OriginMode() == TEmbeddedBoardOriginMode.eOrigin_EntireBoard;

        private void SetLinkedLocationToEmbeddedBoardOrigin(/*t:bool*/ bool newValue)
        {
            // True selects entire-board origin mode and false selects selected-objects mode, so a
            // write always leaves one of these two modes set.
            CallDomainSetter<TEmbeddedBoardOriginMode>(val => ParentObject.SetState_OriginMode(val), newValue ? TEmbeddedBoardOriginMode.eOrigin_EntireBoard : TEmbeddedBoardOriginMode.eOrigin_SelectedObjects);
            OnPropertyChanged(nameof(X));
        }

        public double Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }

        /// <summary>
        /// Reads through RotationAngle from the other part of this class, so Rotation and
        /// RotationAngle report the same board rotation.
        /// </summary>
        private double GetRotation() => this.RotationAngle/*tx:this.Rotation*/;

        private void SetRotation(/*t:double*/ double newValue)
        {
            double rotation = newValue;
            // Writes the same rotation state that RotationAngle's setter writes; listeners are
            // then told that X changed.
            CallDomainSetter<double>(val => ParentObject.SetState_Rotation(val), rotation);
            OnPropertyChanged(nameof(X));
        }

        public bool IsChildBoard
        {
            // False when the wrapped board is missing or has no child board attached; the
            // null-conditional stops a missing board from throwing here.
            get => ParentObject?.GetState_ChildBoard() != null;
        }

        public IEnumerable<PcbEmbeddedBoardLayerWrapper> EmbeddedBoardLayers
        {
            get
            {
                // Without a child board the result is an empty sequence rather than null, so
                // callers can enumerate it without checking.
                if (!IsChildBoard)
                    return Enumerable.Empty<PcbEmbeddedBoardLayerWrapper>();

                var curBoard = ParentObject.GetState_ChildBoard();
                return GetLayerListInDisplayOrder(curBoard);
            }
        }

        /// <summary>
        /// Builds a materialized list with one wrapper per layer in display order, so enumerating
        /// the result again does not query the board again; a null board gives an empty list.
        /// </summary>
        public IEnumerable<PcbEmbeddedBoardLayerWrapper> GetLayerListInDisplayOrder(IPCB_Board curBoard)
        {
            if (curBoard == null)
                return Enumerable.Empty<PcbEmbeddedBoardLayerWrapper>();

            var layerList = new List<PcbEmbeddedBoardLayerWrapper>();
            foreach (var layer in EnumerateLayersInDisplayOrder(curBoard))
            {
                var layerId = layer.V7_LayerID();
                var name = layer.GetState_LayerName();
                // Each wrapper gets the layer id, the embedded board, this object, the layer name,
                // the layer colour converted to a display colour, and whether the layer is a route
                // tool path layer on this board.
                layerList.Add(new PcbEmbeddedBoardLayerWrapper(layerId, ParentObject, this, name, ColorUtils.PcbColorToColor(Melnotro.Edp.Classes.Extensions.LayerColor(layerId)), Helpers.LayerHelper.IsRouteToolPathLayer(layerId, curBoard)));
            }

            return layerList;
        }

        /// <summary>
        /// Lazy iterator: the child-board checks and layer queries run only when enumeration
        /// starts, and again on each new enumeration. Visible is the board's transmit-enabled flag
        /// for that layer, or false when the board reference is null.
        /// </summary>
        public IEnumerable<(EnumIPCB_Layer Layer, string Name, bool Visible)> EnumerateLayers()
        {
            if (!IsChildBoard)
                yield break;

            var curBoard = ParentObject.GetState_ChildBoard();
            if (curBoard == null)
                yield break;

            var layers = EnumerateLayersInDisplayOrder(curBoard);
            foreach (var layer in layers)
            {
                var layerId = layer.V7_LayerID();
                var name = layer.GetState_LayerName();
                yield return (layerId, name, ParentObject?.GetState_TransmitLayersEnabled(layerId) ?? false);
            }
        }

        /// <summary>
        /// Yields the filtered signal, internal plane, misc and mechanical layers, then the keepout
        /// layer last. The keepout layer is added after ApplyValidLayerSet, so that filter never
        /// removes it.
        /// </summary>
        public IEnumerable<IPCB_LayerObject> EnumerateLayersInDisplayOrder(IPCB_Board curBoard)
        {
            // The cast throws InvalidCastException if the helper does not implement
            // IEdpDataObjectHelper. Because this is an iterator, that happens on first
            // enumeration, not at the call.
            var helper = (IEdpDataObjectHelper)DataObjectHelper;

            // The embedded board is passed as the layer restriction; if it does not implement
            // IPCB_LayerRestriction, the argument is null.
            var sortedSignalLayers = helper.PcbHelperService.ApplyValidLayerSet(
                helper.PcbHelperService.GetSignalLayers(curBoard, false)
                    .Concat(helper.PcbHelperService.GetInternalPlaneLayers(curBoard)
                        .Concat(helper.PcbHelperService.GetMiscLayers(curBoard, false))
                        .Concat(helper.PcbHelperService.GetMechanicalLayers(curBoard))),
                ParentObject as PCBInterfaces.IPCB_LayerRestriction);

            // Arrange them like  signal layers, internal, mechanical etc.
            foreach (var layer in sortedSignalLayers)
                yield return layer;

            yield return helper.PcbHelperService.GetKeepoutLayer(curBoard);
        }

        public IEnumerable<PcbEmbeddedBoardParameterWrapper> EmbeddedBoardParameters
        {
            get => GetEmbeddedBoardParameters();
        }

        private IEnumerable<PcbEmbeddedBoardParameterWrapper> GetEmbeddedBoardParameters()
        {
            if (!IsChildBoard)
                return Enumerable.Empty<PcbEmbeddedBoardParameterWrapper>();

            // CollectTransmitParameters runs first on every access, before the count is read and
            // the names are fetched by index. For example, a count of 3 reads the names at 0, 1
            // and 2.
            ParentObject?.CollectTransmitParameters();
            var transmitParameterCount = ParentObject?.GetState_TransmitParametersCount() ?? 0;

            var parameters = new List<PcbEmbeddedBoardParameterWrapper>();

            for (int i = 0; i < transmitParameterCount; i++)
            {
                var name = ParentObject?.GetState_TransmitParametersName(i);
                parameters.Add(new PcbEmbeddedBoardParameterWrapper(name, ParentObject, this));
            }

            return parameters;
        }

        /// <summary>
        /// Same steps as GetEmbeddedBoardParameters, but lazy and yielding bare names, so
        /// collection happens when enumeration begins, not at the call.
        /// </summary>
        public IEnumerable<string> EnumerateParameters()
        {
            if (!IsChildBoard)
                yield break;

            ParentObject?.CollectTransmitParameters();
            var parametersCount = ParentObject?.GetState_TransmitParametersCount() ?? 0;
            for (int i = 0; i < parametersCount; i++)
            {
                var name = ParentObject?.GetState_TransmitParametersName(i);
                yield return name;
            }
        }

        /// <summary>
        /// Applies one enabled value to every given layer inside a single InvokeDomainMethod call;
        /// layers not passed keep their current state.
        /// </summary>
        public void SetVisibleLayers(IEnumerable<PcbEmbeddedBoardLayerWrapper> layers, bool enabled)
        {
            if (!IsChildBoard)
                return;

            InvokeDomainMethod(() =>
            {
                foreach (var layer in layers)
                {
                    ParentObject.SetState_TransmitLayersEnabled(layer.V7Layer, enabled);
                }
            });
        }

        /// <summary>
        /// Sets every display-order layer of the child board, enabling exactly those in
        /// setVisibleLayers and disabling the rest; layers in the set that the board does not list
        /// are ignored. Example: display layers A, B and keepout with the set {A} leave A enabled
        /// and B and keepout disabled, and a null set disables them all.
        /// </summary>
        public void SetVisibleLayers(IEnumerable<EnumIPCB_Layer> setVisibleLayers)
        {
            if (!IsChildBoard)
                return;

            // Also returns early when the wrapped object's native address is zero, before any
            // board state is read.
            if (this.ParentObject == null || this.ParentObject.I_ObjectAddress() == IntPtr.Zero)
                return;

            var curBoard = ParentObject.GetState_ChildBoard();
            if (curBoard == null)
                return;

            // The sequence is lazy, so the board's layer queries actually run inside
            // InvokeDomainMethod below.
            var layers = EnumerateLayersInDisplayOrder(curBoard);
            // Materialized once so that Contains does not re-enumerate the caller's sequence for
            // each layer.
            var tv7Layers = setVisibleLayers == null ? new List<EnumIPCB_Layer>() : setVisibleLayers.ToList();

            InvokeDomainMethod(() =>
            {
                foreach (var layer in layers)
                {
                    var layerId = layer.V7_LayerID();
                    ParentObject.SetState_TransmitLayersEnabled(layerId, tv7Layers.Contains(layerId));
                }
            });
        }

        public void SetVisibleLayer(EnumIPCB_Layer layer, bool enabled)
        {
            if (!IsChildBoard)
                return;

            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_TransmitLayersEnabled(layer, enabled);
            });
        }

        public void SetVisibleParameter(string parameterName, bool enabled)
        {
            if (!IsChildBoard)
                return;

            InvokeDomainMethod(() =>
            {
                ParentObject.SetState_TransmitParametersEnabled(parameterName, enabled);
            });
        }

        public bool GetVisibleParameter(string parameterName)
        {
            // Short-circuits to false without a child board, so the board is never asked for a
            // parameter flag in that case.
            return IsChildBoard && ParentObject.GetState_TransmitParametersEnabled(parameterName);
        }

        #endregion
    }
}
