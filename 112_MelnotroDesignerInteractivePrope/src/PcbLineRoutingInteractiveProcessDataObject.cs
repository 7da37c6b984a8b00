/*
 * Presents an interactive line-routing process to a property panel: its current layer, its line
 * width and its keepout restriction flags. Reads go straight to the process object, and writes
 * pass through CallDomainSetter and then raise a property-changed notification. Whether keepouts
 * are being placed changes two things: which layers are offered and which type identifier the
 * object reports. The keepout flags work only when the process also implements
 * IPCB_KeepoutRestrictions; otherwise they read false and writes are ignored.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Edp.Classes;
using Autofac;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Melnotro;
using Melnotro.Edp.Interfaces;
using Basic;
using RT_PCB;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbLineRoutingInteractiveProcessDataObject : BasePcbInteractiveProcessDataObject,
        IPcbLineWidthDataObject, ILayerLocatedDataObject, IKeepoutDataObject
    {
        #region Layers

        /// <summary>
        /// ToArray takes a snapshot, so each read of Layers walks the board's layers again and
        /// returns a new array.
        /// </summary>
        public IEnumerable<PcbLayerWrapper> Layers => GetLayers().ToArray();

        /// <summary>
        /// In keepout mode both keepout and signal layers pass; otherwise every layer passes except
        /// keepout layers, so signal layers are offered in both modes.
        /// </summary>
        private static bool IsLayerAcceptable(IPCB_LayerObject layer, bool placingKeepOuts)
        {
            var v7Layer = new global::PCB.V7_Layer(layer.V7_LayerID());
            if (placingKeepOuts)
            {
                return v7Layer.IsKeepOutLayer() || v7Layer.IsSignalLayer();
            }

            return !v7Layer.IsKeepOutLayer();
        }

        private IEnumerable<IPCB_LayerObject> GetLayersInDisplayOrder()
        {
            // The lambda runs lazily, so PlacingKeepOuts is read again for each layer while the
            // result is enumerated, not once when the query is built.
            return ((IEdpDataObjectHelper)DataObjectHelper).PcbHelperService.GetLayersInDisplayOrder(Board, true)
                .Where(layer => IsLayerAcceptable(layer, PlacingKeepOuts));
        }

        private IEnumerable<PcbLayerWrapper> GetLayers()
        {
            foreach (var layer in GetLayersInDisplayOrder())
            {
                var v7Layer = layer.V7_LayerID();
                // Keepout layers are shown under the label "All Layers" instead of their own layer
                // name.
                var layerName = new global::PCB.V7_Layer(v7Layer).IsKeepOutLayer() ? "All Layers" : layer.GetState_LayerName();
                var layerColor = ColorUtils.PcbColorToColor(v7Layer.LayerColor());
                var isRouteToolPathLayer = LayerHelper.IsRouteToolPathLayer(v7Layer, Board);
                yield return new PcbLayerWrapper(v7Layer, layerName, layerColor, isRouteToolPathLayer);
            }
        }

        #endregion

        #region Keepout

        /// <summary>
        /// Null when the process does not implement IPCB_KeepoutRestrictions; the five flags below
        /// test for that before reading or writing.
        /// </summary>
        private IPCB_KeepoutRestrictions KeepoutRestrictions => ParentObject as IPCB_KeepoutRestrictions;

        public bool IsKeepoutForTrack
        {
            // Reads false without a restrictions object, and its setter then does nothing; the
            // other four flags behave the same way.
            get => KeepoutRestrictions?.GetState_IsKeepoutForTrack() ?? false;
            set
            {
                if (KeepoutRestrictions != null)
                {
                    KeepoutRestrictions.SetState_IsKeepoutForTrack(value);
                }
            }
        }

        public bool IsKeepoutForVia
        {
            get => KeepoutRestrictions?.GetState_IsKeepoutForVia() ?? false;
            set
            {
                if (KeepoutRestrictions != null)
                {
                    KeepoutRestrictions.SetState_IsKeepoutForVia(value);
                }
            }
        }

        public bool IsKeepoutForCopper
        {
            get => KeepoutRestrictions?.GetState_IsKeepoutForCopper() ?? false;
            set
            {
                if (KeepoutRestrictions != null)
                {
                    KeepoutRestrictions.SetState_IsKeepoutForCopper(value);
                }
            }
        }

        public bool IsKeepoutForSmdPad
        {
            get => KeepoutRestrictions?.GetState_IsKeepoutForSMDPad() ?? false;
            set
            {
                if (KeepoutRestrictions != null)
                {
                    KeepoutRestrictions.SetState_IsKeepoutForSMDPad(value);
                }
            }
        }

        public bool IsKeepoutForThPad
        {
            get => KeepoutRestrictions?.GetState_IsKeepoutForTHPad() ?? false;
            set
            {
                if (KeepoutRestrictions != null)
                {
                    KeepoutRestrictions.SetState_IsKeepoutForTHPad(value);
                }
            }
        }

        #endregion


        public IEnumerable<IPCB_LayerObject> GetAvailableLayers()
        {
            return GetLayersInDisplayOrder();
        }

        /// <summary>
        /// Layer and ActiveLayer both alias CurrentLayer, so setting either one raises a change
        /// notification only under the name CurrentLayer.
        /// </summary>
        public TV7_Layer Layer { get => CurrentLayer; set => CurrentLayer = value; }
        public TV7_Layer ActiveLayer { get => CurrentLayer; set => CurrentLayer = value; }

        public override Guid ObjectTypeId
        {
            get
            {
                // While keepouts are being placed, a separate type identifier is reported, so this
                // object is told apart from ordinary line routing.
                if (PlacingKeepOuts == true)
                {
                    return PcbLineRoutingInteractiveProcessKeepOutDataObjectType;
                }
                else
                {
                    return base.ObjectTypeId;
                }
            }
        }
        public static Guid PcbLineRoutingInteractiveProcessKeepOutDataObjectType = new Guid("1c538342-b1ef-4409-9f91-46367d86d6c2");
        
        public bool Keepout => PlacingKeepOuts;


        public PcbLineRoutingInteractiveProcessDataObject()
        {
        }

        public PcbLineRoutingInteractiveProcessDataObject(IPCB_InteractiveLineRoutingProcess parentObject,
            IDataObjectHelper DataObjectHelper)
            : base(parentObject, DataObjectHelper) { }

        /// <summary>
        /// Hides the base ParentObject with a cast; if the base object is not a line-routing
        /// process this is null, and the getters below would throw NullReferenceException.
        /// </summary>
        protected new IPCB_InteractiveLineRoutingProcess ParentObject
            => base.ParentObject as IPCB_InteractiveLineRoutingProcess;

        public override int ObjectId => 6;

        #region Properties
        public bool PlacingKeepOuts
        {
            get => GetPlacingKeepOuts();
        }
        public TV7_Layer CurrentLayer
        {
            get => GetCurrentLayer();
            set => SetCurrentLayer(value);
        }
        public int LineWidth
        {
            get => GetLineWidth();
            set => SetLineWidth(value);
        }
        #endregion
        #region Methods
        private bool GetPlacingKeepOuts()
        {
            return ParentObject.GetState_PlacingKeepOuts();
        }

        private TV7_Layer GetCurrentLayer()
        {
            return ParentObject.GetState_CurrentLayer();
        }

        private void SetCurrentLayer(TV7_Layer newValue)
        {
            // The process setter runs inside CallDomainSetter, and the notification is raised only
            // after that call returns.
            CallDomainSetter(val =>
            {
                ParentObject.SetState_CurrentLayer(val);
            }, newValue);
            OnPropertyChanged(nameof(CurrentLayer));
        }

        private int GetLineWidth()
        {
            return ParentObject.GetState_LineWidth();
        }

        private void SetLineWidth(int newValue)
        {
            CallDomainSetter(val =>
            {
                ParentObject.SetState_LineWidth(val);
            }, newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        #endregion

    }

}
