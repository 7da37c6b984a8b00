/*
 * Exposes one PCB pad, taken from the base stack object as an RT_PCB.IPCB_Pad3, as a bindable
 * property object. Scalar properties read the pad's state directly, write through CallDomainSetter
 * or InvokeDomainMethod, and then raise OnPropertyChanged. Per-layer accessors take a
 * Basic.TV7_Layer and cover size, shape, offset, corner radius and custom shape; several readers
 * redirect simple-mode SMD pads whose layer is not a signal layer to the top layer.
 * LayerSizesAndShapes builds a list of layer wrappers whose rows depend on pad mode and on custom
 * paste-mask support, with one list cached per mode. Paste and solder mask layers keep a small
 * per-layer cache that getters fill, and top solder is copied to bottom solder while
 * UseSameExpansions is set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Melnotro.Designer.InteractiveProperties;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using PCB;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPadDataObject : PcbStackObjectDataObject, IPcbLayerSizeAndShapeDataObject, IPcbThermalReliefDataObject, IPcbPrimitiveWithRotation, INamedObject, IBaseStackDataObject
    {
        /// <summary>
        /// Holds the same text as the name of the LayerSizesAndShapes property below.
        /// </summary>
        public const string LayerSizeAndShapesPropertyName = "LayerSizesAndShapes";
        /// <summary>
        /// Angle applied by SetDefaultValueForCounterholeFeature when a counterhole becomes a
        /// countersink.
        /// </summary>
        public const double DefaultCounterSinkAngle = 90;
        /// <summary>
        /// Added to HoleSize to give the starting diameter of a new counterhole; for a HoleSize of
        /// 300000 a new counterhole starts at 400000.
        /// </summary>
        public const int DefaultCounterHoleSizeDelta = 100000;

        /// <summary>
        /// Raw IDs of the four mask layers. The switches below compare Basic.TV7_Layer.ID against
        /// them, and the mask cache is keyed by them.
        /// </summary>
        private const uint TopPasteLayerId = 35;
        private const uint BottomPasteLayerId = 36;
        private const uint TopSolderLayerId = 37;
        private const uint BottomSolderLayerId = 38;
        /// <summary>
        /// Compared with the low byte of Layer.ID to tell a multi-layer (through-hole) pad from a
        /// single-layer one.
        /// </summary>
        private const byte MultiLayerId = 74;

        /// <summary>
        /// Local per-mask-layer cache holding shape kind, offsets, corner radius, region shape,
        /// fill-hole flag and corner selections. The outer class fills it from its getters, and
        /// CopyFrom copies one entry into another.
        /// </summary>
        private class PasteAndSolderLayersDataTemp
        {
            public RT_PCB.TShapeSubKind CustomShapeKind { get; set; }
            public int X { get; set; }
            public int Y { get; set; }
            public byte CornerRadiusStackSize { get; set; }
            public RT_PCB.IPCB_RegionShape ShapeGeometryOnLayer { get; set; }
            public bool FillHole { get; set; }

            public PasteAndSolderLayersDataTemp()
            {
            }

            /// <summary>
            /// The corner dictionary holds all four TRectCorner values from construction, so every
            /// corner lookup finds its key.
            /// </summary>
            public bool GetCornerValue(RT_PCB.TRectCorner corner)
            {
                return cornerValue[corner];
            }

            public void SetCornerValue(RT_PCB.TRectCorner corner, bool value)
            {
                cornerValue[corner] = value;
            }

            public void EditShape()
            {

            }
            /// <summary>
            /// Copies every field, including the four corner flags one by one. ShapeGeometryOnLayer
            /// is an interface reference, so after the copy both entries point at the same region
            /// shape object.
            /// </summary>
            public void CopyFrom(PasteAndSolderLayersDataTemp other)
            {
                this.CustomShapeKind = other.CustomShapeKind;
                this.X = other.X;
                this.Y = other.Y;
                this.CornerRadiusStackSize = other.CornerRadiusStackSize;
                this.ShapeGeometryOnLayer = other.ShapeGeometryOnLayer;
                this.FillHole = other.FillHole;
                this.cornerValue[RT_PCB.TRectCorner.eCornerLowerLeft] = other.cornerValue[RT_PCB.TRectCorner.eCornerLowerLeft];
                this.cornerValue[RT_PCB.TRectCorner.eCornerLowerRight] = other.cornerValue[RT_PCB.TRectCorner.eCornerLowerRight];
                this.cornerValue[RT_PCB.TRectCorner.eCornerUpperLeft] = other.cornerValue[RT_PCB.TRectCorner.eCornerUpperLeft];
                this.cornerValue[RT_PCB.TRectCorner.eCornerUpperRight] = other.cornerValue[RT_PCB.TRectCorner.eCornerUpperRight];
            }

            /// <summary>
            /// All four corners start as false.
            /// </summary>
            private readonly Dictionary<RT_PCB.TRectCorner, bool> cornerValue = new()
            {
                {RT_PCB.TRectCorner.eCornerLowerLeft, false },
                {RT_PCB.TRectCorner.eCornerLowerRight, false },
                {RT_PCB.TRectCorner.eCornerUpperLeft, false },
                {RT_PCB.TRectCorner.eCornerUpperRight, false },
            };
        }

        /// <summary>
        /// Keys are exactly the four mask layer IDs, so indexing with any other ID throws
        /// KeyNotFoundException. Callers guard first with IsLayerPasteOrSolderMask or with a switch
        /// on these IDs.
        /// </summary>
        private Dictionary<uint, PasteAndSolderLayersDataTemp> PasteAndSolderLayersDataTempDictionary
        {
            get;
        } = new()
        {
            { TopSolderLayerId, new PasteAndSolderLayersDataTemp()},
            { BottomSolderLayerId, new PasteAndSolderLayersDataTemp()},
            { TopPasteLayerId, new PasteAndSolderLayersDataTemp()},
            { BottomPasteLayerId, new PasteAndSolderLayersDataTemp()}
        };

        /// <summary>
        /// Hides the base ParentObject behind a typed view. It is null when the base object is
        /// missing or is not an IPCB_Pad3, which is why many members test it first.
        /// </summary>
        protected RT_PCB.IPCB_Pad3 ParentObject => base.ParentObject as RT_PCB.IPCB_Pad3;

        /// <summary>
        /// Holds one layer-wrapper collection per pad mode. GetActualLayers creates each one on
        /// first request and later refills it in place.
        /// </summary>
        private readonly Dictionary<RT_PCB.TPadMode, PcbLayerWrapperCollection<IPcbPadLayerWrapper>>
            dictionarySizesAndShapes = [];

        public PcbPadDataObject()
        {
        }

        /// <summary>
        /// Passes the pad to the base as a stack object; the typed ParentObject property casts it
        /// back.
        /// </summary>
        public PcbPadDataObject(RT_PCB.IPCB_Pad3 parentObject, IDataObjectHelper DataObjectHelper)
            : base(parentObject as RT_PCB.IPCB_StackObject, DataObjectHelper)
        {

        }

        /// <summary>
        /// Always reports the pad object ID as an int.
        /// </summary>
        public override int ObjectId
        {
            get { return (int)RT_PCB.TObjectId.ePadObject; }
        }
        #region RT_PCB.IPCB_Pad2
        public RT_PCB.TExtendedHoleType HoleType
        {
            get => GetHoleType();
            set => SetHoleType(value);
        }

        public double HoleRotation
        {
            get => GetHoleRotation();
            set => SetHoleRotation(value);
        }

        public int HoleWidth
        {
            get => GetHoleWidth();
            set => SetHoleWidth(value);
        }

        public string Name
        {
            get => GetName();
            set => SetName(value);
        }

        public int PinPackageLength
        {
            get => GetPinPackageLength();
            set => SetPinPackageLength(value);
        }

        public int JumperID
        {
            get => GetJumperID();
            set => SetJumperID(value);
        }

        public RT_PCB.TDaisyChainStyle DaisyChainStyle
        {
            get => GetDaisyChainStyle();
            set => SetDaisyChainStyle(value);
        }
        #endregion
        #region IPCB_Pad
        public int XPadOffsetAllLayers
        {
            get => GetXPadOffsetAllLayers();
            set => SetXPadOffsetAllLayers(value);
        }

        public int YPadOffsetAllLayers
        {
            get => GetYPadOffsetAllLayers();
            set => SetYPadOffsetAllLayers(value);
        }

        public bool IsTopPasteEnabled
        {
            get => GetIsTopPasteEnabled();
            set => SetIsTopPasteEnabled(value);
        }

        public bool IsBottomPasteEnabled
        {
            get => GetIsBottomPasteEnabled();
            set => SetIsBottomPasteEnabled(value);
        }
        #endregion

        #region Domain Getters and Setters
        /// <summary>
        /// Each getter reads the pad state directly. Each setter hands the write to
        /// CallDomainSetter with a lambda calling the matching SetState_ method, then raises
        /// OnPropertyChanged with the public property name.
        /// </summary>
        private RT_PCB.TExtendedHoleType GetHoleType()
        {
            return ParentObject.GetState_HoleType();
        }

        private void SetHoleType(RT_PCB.TExtendedHoleType newValue)
        {
            CallDomainSetter<RT_PCB.TExtendedHoleType>(val =>
            {
                ParentObject.SetState_HoleType(val);
            }, newValue);

            OnPropertyChanged(nameof(HoleType));
        }

        private double GetHoleRotation()
        {
            return ParentObject.GetState_HoleRotation();
        }

        private void SetHoleRotation(double newValue)
        {
            CallDomainSetter<double>(val =>
            {
                ParentObject.SetState_HoleRotation((double)val);
            }, newValue);

            OnPropertyChanged(nameof(HoleRotation));
        }

        private int GetHoleWidth()
        {
            return ParentObject.GetState_HoleWidth();
        }

        private void SetHoleWidth(int newValue)
        {
            CallDomainSetter<int>(val =>
            {
                ParentObject.SetState_HoleWidth(val);
            }, newValue);

            OnPropertyChanged(nameof(HoleWidth));
        }

        private string GetName()
        {
            return ParentObject.GetState_Name();
        }

        private void SetName(string newValue)
        {
            CallDomainSetter<string>(val =>
            {
                ParentObject.SetState_Name(val);
            }, newValue);

            OnPropertyChanged(nameof(Name));
        }

        private int GetPinPackageLength()
        {
            return ParentObject.GetState_PinPackageLength();
        }

        private void SetPinPackageLength(int newValue)
        {
            CallDomainSetter<int>(val =>
            {
                ParentObject.SetState_PinPackageLength(val);
            }, newValue);

            OnPropertyChanged(nameof(PinPackageLength));
        }

        private int GetJumperID()
        {
            return ParentObject.GetState_JumperID();
        }

        private void SetJumperID(int newValue)
        {
            CallDomainSetter<int>(val =>
            {
                ParentObject.SetState_JumperID(val);
            }, newValue);

            OnPropertyChanged(nameof(JumperID));
        }

        private RT_PCB.TDaisyChainStyle GetDaisyChainStyle()
        {
            return ParentObject.GetState_DaisyChainStyle();
        }

        private void SetDaisyChainStyle(RT_PCB.TDaisyChainStyle newValue)
        {
            CallDomainSetter<RT_PCB.TDaisyChainStyle>(val =>
            {
                ParentObject.SetState_DaisyChainStyle(val);
            }, newValue);

            OnPropertyChanged(nameof(DaisyChainStyle));
        }
        private int GetXPadOffsetAllLayers()
        {
            return ParentObject.GetState_XPadOffsetAllLayers();
        }

        private void SetXPadOffsetAllLayers(int newValue)
        {
            CallDomainSetter<int>(val =>
            {
                ParentObject.SetState_XPadOffsetAllLayers(val);
            }, newValue);

            OnPropertyChanged(nameof(XPadOffsetAllLayers));
        }

        private int GetYPadOffsetAllLayers()
        {
            return ParentObject.GetState_YPadOffsetAllLayers();
        }

        private void SetYPadOffsetAllLayers(int newValue)
        {
            CallDomainSetter<int>(val =>
            {
                ParentObject.SetState_YPadOffsetAllLayers(val);
            }, newValue);

            OnPropertyChanged(nameof(YPadOffsetAllLayers));
        }

        /// <summary>
        /// The paste flags live on the IPCB_Pad4 view of the pad, so these accessors cast
        /// ParentObject to that type.
        /// </summary>
        private bool GetIsTopPasteEnabled()
        {
            return (ParentObject as RT_PCB.IPCB_Pad4).GetState_IsTopPasteEnabled();
        }

        private void SetIsTopPasteEnabled(bool newValue)
        {
            CallDomainSetter<bool>(val =>
            {
                (ParentObject as RT_PCB.IPCB_Pad4).SetState_IsTopPasteEnabled(val);
            }, newValue);

            OnPropertyChanged(nameof(IsTopPasteEnabled));
        }

        private bool GetIsBottomPasteEnabled()
        {
            return (ParentObject as RT_PCB.IPCB_Pad4).GetState_IsBottomPasteEnabled();
        }

        private void SetIsBottomPasteEnabled(bool newValue)
        {
            CallDomainSetter<bool>(val =>
            {
                (ParentObject as RT_PCB.IPCB_Pad4).SetState_IsBottomPasteEnabled(val);
            }, newValue);

            OnPropertyChanged(nameof(IsBottomPasteEnabled));
        }

        #endregion

        /// <summary>
        /// Reacts only to the two solder layer IDs; edits on paste layers leave the cache as it is.
        /// </summary>
        void RefreshBottomSolderByTop(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case BottomSolderLayerId:
                case TopSolderLayerId:
                    RefreshBottomSolderByTop();
                    break;
            }
        }

        /// <summary>
        /// While UseSameExpansions is on, overwrites the bottom solder cache with the top one. An
        /// edit on either solder layer therefore ends with bottom equal to top in the cache.
        /// </summary>
        void RefreshBottomSolderByTop()
        {
            if (UseSameExpansions)
            {
                PasteAndSolderLayersDataTempDictionary[BottomSolderLayerId].CopyFrom(PasteAndSolderLayersDataTempDictionary[TopSolderLayerId]);
            }
        }
        /// <summary>
        /// Maps each mask layer to the matching mask on the other board side, for example top paste
        /// to bottom paste. Any other ID throws ArgumentException.
        /// </summary>
        public static RT_PCB.TV6_Layer GetPairLayerId(uint layerId)
        {
            switch (layerId)
            {
                case TopSolderLayerId:
                    return RT_PCB.TV6_Layer.eBottomSolder;
                case BottomSolderLayerId:
                    return RT_PCB.TV6_Layer.eTopSolder;
                case TopPasteLayerId:
                    return RT_PCB.TV6_Layer.eBottomPaste;
                case BottomPasteLayerId:
                    return RT_PCB.TV6_Layer.eTopPaste;
                default:
                    throw new ArgumentException(nameof(layerId));
            }
        }

        /// <summary>
        /// Gives the copper layer whose shape seeds the pair layer in SetShapeForPasteAndSolder. A
        /// top mask's pair lies on the bottom, so the bottom copper layer is returned; bottom masks
        /// get the top copper layer.
        /// </summary>
        Basic.TV7_Layer GetPairSourceLayerId(uint layerId)
        {
            switch (layerId)
            {
                case TopPasteLayerId:
                case TopSolderLayerId:
                    return V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomLayer);
                case BottomPasteLayerId:
                case BottomSolderLayerId:
                    return V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopLayer);
                default:
                    throw new ArgumentException(nameof(layerId));
            }
        }

        /// <summary>
        /// Every read rebuilds the wrapper list and may refill the cached collection, so this is
        /// not a cheap getter.
        /// </summary>
        public INotifyEnumerator<IPcbPadLayerWrapper> LayerSizesAndShapes
        {
            get
            {
                return GetActualLayers();
            }
        }

        /// <summary>
        /// In a PCB library, a pad not placed on a board is reported shifted by LibraryBoardOrigin.
        /// A missing pad reads as 0.
        /// </summary>
        protected override int GetLocationX()
        {
            if (ParentObject == null)
            {
                return 0;
            }

            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                return (int)(ParentObject.GetState_XLocation() + LibraryBoardOrigin);
            }
            else
            {
                return (int)ParentObject.GetState_XLocation();
            }
        }

        /// <summary>
        /// Same rule as GetLocationX, on the Y axis.
        /// </summary>
        protected override int GetLocationY()
        {
            if (ParentObject == null)
            {
                return 0;
            }

            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                return (int)(ParentObject.GetState_YLocation() + LibraryBoardOrigin);
            }
            else
            {
                return (int)ParentObject.GetState_YLocation();
            }
        }

        /// <summary>
        /// Removes the library offset, then moves the shared union by the difference from the
        /// stored X, then stores X. The delta must be taken before SetState_XLocation, or it would
        /// be zero. Example: origin 1000, stored X 500 and newValue 2000 give value 1000, a union
        /// move of 500, then X 1000.
        /// </summary>
        protected override void SetLocationX(int newValue)
        {
            if (ParentObject == null)
            {
                return;
            }

            int value = newValue;

            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                value -= LibraryBoardOrigin;
            }

            (ParentObject as RT_PCB.IPCB_Primitive2).GetState_SharedUnion()?.MoveByXY((int)value - ParentObject.GetState_XLocation(), 0);
            ParentObject.SetState_XLocation(value);
        }

        /// <summary>
        /// Mirror of SetLocationX on the Y axis, with the same order: move the union, then store.
        /// </summary>
        protected override void SetLocationY(int newValue)
        {
            if (ParentObject == null)
            {
                return;
            }

            int value = newValue;

            if (IsInPcbLibrary && !ParentObject.GetState_InBoard())
            {
                value -= LibraryBoardOrigin;
            }

            (ParentObject as RT_PCB.IPCB_Primitive2).GetState_SharedUnion()?.MoveByXY(0, (int)value - ParentObject.GetState_YLocation());
            ParentObject.SetState_YLocation(value);
        }

        /// <summary>
        /// If a collection is cached for the current Mode, it is refilled only when the fresh list
        /// differs, so callers keep receiving the same instance. The first call for a mode stores
        /// the fresh list itself.
        /// </summary>
        private PcbLayerWrapperCollection<IPcbPadLayerWrapper> GetActualLayers()
        {
            PcbLayerWrapperCollection<IPcbPadLayerWrapper> result;

            if (dictionarySizesAndShapes.TryGetValue(Mode, out result))
            {
                PcbLayerWrapperCollection<IPcbPadLayerWrapper> newResult = GetLayerSizesAndShapes();

                if (AnyLayerChanges(result, newResult))
                {
                    result.Clear();

                    foreach (var item in newResult)
                    {
                        result.Add(item);
                    }
                }

                return result;
            }
            else
            {
                result = GetLayerSizesAndShapes();
                dictionarySizesAndShapes[Mode] = result;

                return result;
            }
        }

        /// <summary>
        /// A change means the counts differ or some position wraps a different object by
        /// object.Equals. The same objects in a different order also count as a change.
        /// </summary>
        private bool AnyLayerChanges(PcbLayerWrapperCollection<IPcbPadLayerWrapper> result, PcbLayerWrapperCollection<IPcbPadLayerWrapper> newResult)
        {
            if (result.Count != newResult.Count)
            {
                return true;
            }

            for (int i = 0; i < newResult.Count; ++i)
            {
                if (!object.Equals(result[i].WrappedObject, newResult[i].WrappedObject))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handed to every collection built in GetLayerSizesAndShapes. When invoked, it notifies
        /// the cached collections of all modes, not only the current one.
        /// </summary>
        private void RefreshLayersInfo()
        {
            foreach (var layerWrapperCollection in dictionarySizesAndShapes.Values)
            {
                layerWrapperCollection.NotifyPropertiesChanged(false);
            }
        }

        /// <summary>
        /// Throws unless Mode is Simple. A pad on the multi-layer is ThPad; otherwise it is SmdPad,
        /// plus SmdTopLayer or SmdBottomLayer when its signal layer equals the pad's top or bottom
        /// layer. Example: a pad on the top copper layer gives SmdPad | SmdTopLayer, while one on
        /// another signal layer gives plain SmdPad.
        /// </summary>
        public SimpleModePadType GetSimpleModePadType()
        {
            if (Mode != RT_PCB.TPadMode.ePadMode_Simple)
            {
                throw new InvalidOperationException("GetSimpleModePadType can be called for pads in Simple mode only");
            }

            var result = SimpleModePadType.ThPad;

            if ((byte)Layer.ID != MultiLayerId)
            {
                result = SimpleModePadType.SmdPad;

                if (global::PCB.PCBConstant.V6SignalLayersSet.Contains((RT_PCB.TV6_Layer)(byte)Layer.ID))
                {
                    if (IsTopLayerSelected)
                    {
                        result |= SimpleModePadType.SmdTopLayer;
                    }

                    if (IsBottomLayerSelected)
                    {
                        result |= SimpleModePadType.SmdBottomLayer;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike GetSimpleModePadType, this never throws: any mode other than Simple gives false.
        /// </summary>
        public bool IsSmdPad
        {
            get
            {
                return Mode == RT_PCB.TPadMode.ePadMode_Simple && (byte)Layer.ID != MultiLayerId;
            }
        }

        /// <summary>
        /// Builds a fresh collection. Copper rows are chosen by Mode; when custom pad paste masks
        /// are supported, a hole row and the top and bottom paste and solder rows follow. The three
        /// flags start true, so only the Simple SMD branch can drop the hole row or a board side.
        /// </summary>
        private PcbLayerWrapperCollection<IPcbPadLayerWrapper> GetLayerSizesAndShapes()
        {
            var result = new PcbLayerWrapperCollection<IPcbPadLayerWrapper>(RefreshLayersInfo);

            V7_Layer layer;
            bool topLayerSelected = true;
            bool bottomLayerSelected = true;
            bool layerSupports = true;

            switch (Mode)
            {
                case RT_PCB.TPadMode.ePadMode_Simple:
                    // With custom masks, a through-hole simple pad gets one multi-layer row. An
                    // SMD pad gets a row for its own layer, no hole row, and mask rows only for
                    // the side it sits on, so an SMD pad on another signal layer gets no mask
                    // rows.
                    if (CustomPadPasteMaskHelper.IsCustomPadPasteMaskSupported)
                    {
                        var padType = GetSimpleModePadType();

                        if (padType == SimpleModePadType.ThPad)
                        {
                            layer = new V7_Layer(RT_PCB.TLayerConstant.MULTILAYER);
                        }
                        else
                        {
                            layer = new V7_Layer(Layer);
                            layerSupports = false;
                            topLayerSelected = padType.HasFlag(SimpleModePadType.SmdTopLayer);
                            bottomLayerSelected = padType.HasFlag(SimpleModePadType.SmdBottomLayer);
                        }

                        // In both the through-hole and the SMD case, the top layer data is passed
                        // as changeDataLayer for this row.
                        var multiLayer = new V7_Layer(RT_PCB.TV6_Layer.eTopLayer).Data;
                        result.Add(WrapLayerSizeAndShape(layer, multiLayer));
                    }
                    else
                    {
                        // Without custom masks, simple mode shows a single top layer row.
                        layer = new V7_Layer(RT_PCB.TV6_Layer.eTopLayer);
                        result.Add(WrapLayerSizeAndShape(layer));
                    }
                    break;

                // Thermal relief mode shows three fixed rows: top, first mid layer and bottom.
                case RT_PCB.TPadMode.ePadMode_ThermalRelief:
                    layer = new V7_Layer(RT_PCB.TV6_Layer.eTopLayer);
                    result.Add(WrapLayerSizeAndShape(layer));

                    layer = new V7_Layer(RT_PCB.TV6_Layer.eMidLayer1);
                    result.Add(WrapLayerSizeAndShape(layer));

                    layer = new V7_Layer(RT_PCB.TV6_Layer.eBottomLayer);
                    result.Add(WrapLayerSizeAndShape(layer));

                    break;

                // Complex mode adds one row per signal layer of the board, hidden layers included,
                // in the order the helper visits them.
                case RT_PCB.TPadMode.ePadMode_Complex:

                    DataObjectHelper.PcbHelperService.IterateSignalLayersIncludeHidden(Board ,(layer) =>
                    {
                        result.Add(WrapLayerSizeAndShape(layer));
                    });

                    break;
            }

            if (CustomPadPasteMaskHelper.IsCustomPadPasteMaskSupported)
            {
                if (layerSupports)
                {
                    // The hole row comes from a separate wrapper, with this object as its owner.
                    layer = new V7_Layer(RT_PCB.TV6_Layer.ePadHoleLayer);
                    result.Add(PcbHoleSizeAndShapeWrapper.WrapHoleSizeAndShape(layer.ToString(), layer.Data, this));
                }

                // The helpers below can still drop a paste row when the layer stack is
                // single-sided on the other side.
                if (topLayerSelected)
                {
                    AddTopPasteAndSolderLayers(result);
                }

                if (bottomLayerSelected)
                {
                    AddBottomPasteAndSolderLayers(result);
                }
            }


            return result;
        }

        /// <summary>
        /// Walks every signal layer of the board, hidden ones included, calling action for each.
        /// </summary>
        public void IterateSignalLayersIncludeHidden(Action<RT_PCB.IPCB_LayerObject> action)
        {
            DataObjectHelper.PcbHelperService.IterateSignalLayersIncludeHidden(Board, action);
        }

        /// <summary>
        /// A layer stack in single-layer mode reports its copper side; any other stack, or none,
        /// counts as both sides.
        /// </summary>
        private RT_PCB.TCopperSide GetCopperSide()
        {
            return (ParentObject as RT_PCB.IPCB_StackObject)?.GetLayerStack() is RT_PCB.IPCB_SingleLayerMode singleLayerMode
                ? singleLayerMode.GetState_CopperSide()
                : RT_PCB.TCopperSide.eCopperSide_Both;
        }

        /// <summary>
        /// Adds top paste unless copper is on the bottom side only, then always adds top solder, so
        /// paste precedes solder in the list.
        /// </summary>
        private void AddTopPasteAndSolderLayers(PcbLayerWrapperCollection<IPcbPadLayerWrapper> result)
        {
            V7_Layer layer;

            if (GetCopperSide() != RT_PCB.TCopperSide.eCopperSide_Bottom)
            {
                layer = new V7_Layer(RT_PCB.TV6_Layer.eTopPaste);
                result.Add(WrapLayerSizeAndShape(layer));
            }

            layer = new V7_Layer(RT_PCB.TV6_Layer.eTopSolder);
            result.Add(WrapLayerSizeAndShape(layer));
        }

        /// <summary>
        /// Bottom counterpart of AddTopPasteAndSolderLayers; bottom paste is skipped when copper is
        /// on the top side only.
        /// </summary>
        private void AddBottomPasteAndSolderLayers(PcbLayerWrapperCollection<IPcbPadLayerWrapper> result)
        {
            V7_Layer layer;

            if (GetCopperSide() != RT_PCB.TCopperSide.eCopperSide_Top)
            {
                layer = new V7_Layer(RT_PCB.TV6_Layer.eBottomPaste);
                result.Add(WrapLayerSizeAndShape(layer));
            }

            layer = new V7_Layer(RT_PCB.TV6_Layer.eBottomSolder);
            result.Add(WrapLayerSizeAndShape(layer));
        }

        /// <summary>
        /// Builds the row for a fixed layer, named by GetLayerName. changeDataLayer is passed
        /// through as given and is null unless the Simple-mode branch supplies it.
        /// </summary>
        private IPcbPadLayerWrapper WrapLayerSizeAndShape(V7_Layer layer, Basic.TV7_Layer? changeDataLayer = null)
        {
            return PcbLayerSizeAndShapeWrapperBase.WrapLayerSizeAndShape(
                GetLayerName(layer), layer.Data, this,
                DataObjectHelper.OutlineVerticesUpdateService,
                DataObjectHelper.SettingsService, changeDataLayer);
        }

        /// <summary>
        /// Builds the row for a board layer object, using that object's own layer name rather than
        /// GetLayerName.
        /// </summary>
        private IPcbPadLayerWrapper WrapLayerSizeAndShape(RT_PCB.IPCB_LayerObject layerObj)
        {
            return PcbLayerSizeAndShapeWrapperBase.WrapLayerSizeAndShape(
                layerObj.GetState_LayerName(), new V7_Layer(layerObj.V7_LayerID()).Data, this,
                DataObjectHelper.OutlineVerticesUpdateService,
                DataObjectHelper.SettingsService);
        }

        /// <summary>
        /// Layers of the all-layer family use the layer's text. Other layers use the board's name
        /// for the layer, falling back to the layer text when the board returns null.
        /// </summary>
        public string GetLayerName(V7_Layer layer)
        {
            if (layer.IsAllLayerFamily())
            {
                return layer.ToString();
            }

            return Board.LayerName(layer.Data) ?? layer.ToString();
        }

        /// <summary>
        /// Redirects the layer for simple SMD pads, then writes the size and rebuilds the pad
        /// structure on that layer in one domain call. Size and shape are revalidated after that
        /// call.
        /// </summary>
        public void SetXStackSizeOnLayer(Basic.TV7_Layer layer, int x)
        {
            AmendLayerForSmdPad(ref layer);

            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_XStackSizeOnLayer(layer, x);
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        /// <summary>
        /// Reads 0 when there is no pad.
        /// </summary>
        public int GetXStackSizeOnLayer(Basic.TV7_Layer layer)
        {
            AmendLayerForSmdPad(ref layer);

            return ParentObject?.GetState_XStackSizeOnLayer(layer) ?? 0;
        }

        /// <summary>
        /// Mask layers are read from the pad and the result is written into the cache.
        /// </summary>
        public RT_PCB.IPCB_RegionShape GetShapeGeometryOnLayer(Basic.TV7_Layer layer)
        {
            // Null when the pad has no custom shape view or the shape is not a region shape; a
            // null result is cached too.
            var result = (ParentObject as RT_PCB.IPCB_CustomPadShape)?.GetProperty_CustomShape(layer) as RT_PCB.IPCB_RegionShape;

            if (IsLayerPasteOrSolderMask(layer))
            {
                PasteAndSolderLayersDataTempDictionary[layer.ID].ShapeGeometryOnLayer = result;
            }

            return result;
        }

        /// <summary>
        /// Layers passing IsLayerPasteOrSolderMask stop at the cached entry and do not reach
        /// EditShapeOnLayer on the pad.
        /// </summary>
        public void EditShape(Basic.TV7_Layer layer)
        {
            if (IsLayerPasteOrSolderMask(layer))
            {
                PasteAndSolderLayersDataTempDictionary[layer.ID].EditShape();
                return;
            }

            (ParentObject as RT_PCB.IPCB_CustomPadShape)?.EditShapeOnLayer(layer);
        }

        public RT_PCB.TPadMode GetMode()
        {
            return Mode;
        }

        /// <summary>
        /// Same flow as SetXStackSizeOnLayer, for the Y size.
        /// </summary>
        public void SetYStackSizeOnLayer(Basic.TV7_Layer layer, int y)
        {
            AmendLayerForSmdPad(ref layer);

            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_YStackSizeOnLayer(layer, y);
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        public int GetYStackSizeOnLayer(Basic.TV7_Layer layer)
        {
            AmendLayerForSmdPad(ref layer);

            return ParentObject?.GetState_YStackSizeOnLayer(layer) ?? 0;
        }

        /// <summary>
        /// Keeps a multi-layer pad's paired masks in step. When the new shape and the pair's
        /// current shape differ in being Unknown, the pair is first seeded from the opposite copper
        /// layer or cleared. Example: setting a known shape on top solder while bottom solder is
        /// Unknown gives bottom solder the bottom copper layer's kind and shape first. Layers other
        /// than masks throw from GetPairLayerId.
        /// </summary>
        public void SetShapeForPasteAndSolder(Basic.TV7_Layer layer, RT_PCB.TShape shape, RT_PCB.TShapeSubKind shapeKind)
        {
            var pairSolderLayer = new V7_Layer(GetPairLayerId(layer.ID));
            var pairSolderLayerShape = GetStackShapeOnLayer(pairSolderLayer.Data);


            if (!IsSingleLayerPad && (pairSolderLayerShape == RT_PCB.TShape.eShape_Unknown && shape != RT_PCB.TShape.eShape_Unknown ||
                 pairSolderLayerShape != RT_PCB.TShape.eShape_Unknown && shape == RT_PCB.TShape.eShape_Unknown))
            {
                if (shape != RT_PCB.TShape.eShape_Unknown)
                {
                    var sourceLayer = GetPairSourceLayerId(layer.ID);

                    SetCustomShapeKind(pairSolderLayer.Data, GetCustomShapeKind(sourceLayer));
                    SetShapeStackOnLayer(pairSolderLayer.Data, GetStackShapeOnLayer(sourceLayer));
                }
                else
                {
                    SetCustomShapeKind(pairSolderLayer.Data, RT_PCB.TShapeSubKind.eShapeKind_Unknown);
                    SetShapeStackOnLayer(pairSolderLayer.Data, RT_PCB.TShape.eShape_Unknown);
                }
            }

            // The kind is set before the shape, the same order used for the pair above.
            SetCustomShapeKind(layer, shapeKind);
            SetShapeStackOnLayer(layer, shape);
        }

        /// <summary>
        /// Writes the shape, applies custom shape defaults on the layer and rebuilds the pad
        /// structure in one domain call, then revalidates size and shape.
        /// </summary>
        public void SetShapeStackOnLayer(Basic.TV7_Layer layer, RT_PCB.TShape shape)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_StackShapeOnLayer(layer, shape);
                    (ParentObject as RT_PCB.IPCB_CustomPadShape)?.SetCustomShapeDefaultsOnLayer(layer);
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        /// <summary>
        /// Reads Unknown when there is no pad; simple SMD pads off the signal layers read from the
        /// top layer.
        /// </summary>
        public RT_PCB.TShape GetStackShapeOnLayer(Basic.TV7_Layer layer)
        {
            AmendLayerForSmdPad(ref layer);

            return ParentObject?.GetState_StackShapeOnLayer(layer) ?? RT_PCB.TShape.eShape_Unknown;
        }

        /// <summary>
        /// Applies only in Simple mode, which is tested first so GetSimpleModePadType cannot throw,
        /// to non-through-hole pads whose own Layer is not a signal layer. For those pads the
        /// requested layer is replaced by top layer data, whatever was asked.
        /// </summary>
        private void AmendLayerForSmdPad(ref Basic.TV7_Layer layer)
        {
            if (Mode == RT_PCB.TPadMode.ePadMode_Simple && GetSimpleModePadType() != SimpleModePadType.ThPad && !GlobalVars.PCBServer.LayerUtils().IsSignalLayer(Layer))
            {
                layer = new V7_Layer(RT_PCB.TV6_Layer.eTopLayer).Data;
            }
        }

        /// <summary>
        /// For mask layers, caches the value first and copies top solder to bottom under
        /// UseSameExpansions. It then writes the percentage to the pad and rebuilds the structure.
        /// </summary>
        public void SetCornerRadiusStackSizeOnLayerLegacy(Basic.TV7_Layer layer, byte cornerRadius)
        {
            if (IsLayerPasteOrSolderMask(layer))
            {
                PasteAndSolderLayersDataTempDictionary[layer.ID].CornerRadiusStackSize = cornerRadius;
                RefreshBottomSolderByTop(layer);
            }

            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ParentObject.SetState_StackCRPctOnLayer(layer, cornerRadius);
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        /// <summary>
        /// Reads from the amended layer and caches the value only when that layer is a mask layer.
        /// </summary>
        public byte GetCornerRadiusStackSizeOnLayerLegacy(Basic.TV7_Layer layer)
        {
            if (ParentObject == null)
            {
                return 0;
            }

            AmendLayerForSmdPad(ref layer);

            var result = ParentObject.GetState_StackCRPctOnLayer(layer);

            if (IsLayerPasteOrSolderMask(layer))
            {
                PasteAndSolderLayersDataTempDictionary[layer.ID].CornerRadiusStackSize = result;
            }

            return result;
        }

        public override Basic.TV7_Layer Layer
        {
            get { return GetLayer(); }
            set { SetLayer(value); }
        }

        /// <summary>
        /// Returns the default TV7_Layer when there is no pad.
        /// </summary>
        private Basic.TV7_Layer GetLayer()
        {
            return ParentObject?.GetState_V7Layer() ?? default;
        }

        public bool Plated
        {
            get { return GetPlated(); }
            set { SetPlated(value); }
        }

        /// <summary>
        /// Reads None when no counterhole exists in the top direction; any type other than
        /// countersink reads as Counterbore.
        /// </summary>
        public PadFeatureType TopCounterHoleFeature
        {
            get
            {
                var counterHoleParams = GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top);
                if (counterHoleParams == null)
                {
                    return PadFeatureType.None;
                }

                return counterHoleParams.GetCounterHoleType() == RT_PCB.TCounterHoleType.eCounterHoleType_Countersink
                    ? PadFeatureType.Countersink
                    : PadFeatureType.Counterbore;
            }
            set
            {
                SetCounterholeParams(() =>
                {
                    SetPadFeatureType(value, RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top);
                });
            }
        }

        /// <summary>
        /// With no top counterhole, the write is dropped. For a countersink, the depth is
        /// recomputed with GetDepthForDiameter(0) after the diameter changes.
        /// </summary>
        public int TopCounterHoleFeatureSize
        {
            get => GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top)?.GetDiameter() ?? 0;

            set
            {
                SetCounterholeParams(() =>
                {
                    var counterHoleParams = GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top);

                    if (counterHoleParams == null)
                    {
                        return;
                    }

                    counterHoleParams?.SetDiameter(value);

                    if (TopCounterHoleFeature == PadFeatureType.Countersink)
                    {
                        counterHoleParams.SetDepth(counterHoleParams.GetDepthForDiameter(0));
                    }
                });
            }
        }

        /// <summary>
        /// Writes nothing when no top counterhole exists.
        /// </summary>
        public int TopCounterHoleFeatureDepth
        {
            get => GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top)?.GetDepth() ?? 0;

            set
            {
                SetCounterholeParams(() =>
                {
                    GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top)?.SetDepth(value);
                });
            }
        }

        /// <summary>
        /// As with size, an angle change on a countersink also resets the depth from
        /// GetDepthForDiameter(0).
        /// </summary>
        public double TopCounterHoleFeatureAngle
        {
            get => GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top)?.GetAngle() ?? 0;
            set
            {
                SetCounterholeParams(() =>
                {
                    var counterHoleParams = GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top);

                    if (counterHoleParams == null)
                    {
                        return;
                    }

                    counterHoleParams.SetAngle(value);

                    if (TopCounterHoleFeature == PadFeatureType.Countersink)
                    {
                        counterHoleParams.SetDepth(counterHoleParams.GetDepthForDiameter(0));
                    }
                });
            }
        }

        /// <summary>
        /// Bottom-direction mirror of TopCounterHoleFeature.
        /// </summary>
        public PadFeatureType BottomCounterHoleFeature
        {
            get
            {
                var counterHoleParams = GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom);
                if (counterHoleParams == null)
                {
                    return PadFeatureType.None;
                }

                return counterHoleParams.GetCounterHoleType() == RT_PCB.TCounterHoleType.eCounterHoleType_Countersink
                    ? PadFeatureType.Countersink
                    : PadFeatureType.Counterbore;
            }
            set
            {
                SetCounterholeParams(() =>
                {
                    SetPadFeatureType(value, RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom);
                });
            }
        }

        /// <summary>
        /// Bottom counterpart of TopCounterHoleFeatureSize.
        /// </summary>
        public int BottomCounterHoleFeatureSize
        {
            get => GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom)?.GetDiameter() ?? 0;
            set
            {
                SetCounterholeParams(() =>
                {
                    var counterHoleParams = GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom);

                    if (counterHoleParams == null)
                    {
                        return;
                    }

                    counterHoleParams.SetDiameter(value);

                    if (BottomCounterHoleFeature == PadFeatureType.Countersink)
                    {
                        counterHoleParams.SetDepth(counterHoleParams.GetDepthForDiameter(0));
                    }
                });
            }
        }

        public int BottomCounterHoleFeatureDepth
        {
            get => GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom)?.GetDepth() ?? 0;
            set
            {
                SetCounterholeParams(() =>
                {
                    GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom)?.SetDepth(value);
                });
            }
        }

        public double BottomCounterHoleFeatureAngle
        {
            get => GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom)?.GetAngle() ?? 0;
            set
            {
                SetCounterholeParams(() =>
                {
                    var counterHoleParams = GetPadFeature(RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Bottom);

                    if (counterHoleParams == null)
                    {
                        return;
                    }

                    counterHoleParams.SetAngle(value);

                    if (BottomCounterHoleFeature == PadFeatureType.Countersink)
                    {
                        counterHoleParams.SetDepth(counterHoleParams.GetDepthForDiameter(0));
                    }
                });
            }
        }

        /// <summary>
        /// True for any layer other than the multi-layer.
        /// </summary>
        public bool IsSingleLayerPad
        {
            get
            {
                return Layer.ID != V7_Layer.MultiLayer().ID;
            }
        }

        /// <summary>
        /// Distance between the board's top and bottom Z, used by GetDepthByDirection to limit
        /// counterhole depths.
        /// </summary>
        public int BoardThickness
        {
            get
            {
                Board.GetState_ZTopBottom(out var top, out var bottom);
                return Convert.ToInt32(bottom - top);
            }
        }

        /// <summary>
        /// With no list, None does nothing; any other type creates a list from the board factory,
        /// attaches it and adds one entry. With a list, entries in the given direction are deleted
        /// for None or retyped otherwise, and one is added if none matched. A list left empty is
        /// detached.
        /// </summary>
        private void SetPadFeatureType(PadFeatureType value, RT_PCB.TCounterHoleDirection direction)
        {
            if (ParentObject == null)
            {
                return;
            }

            var internalFeatures = ParentObject?.GetProperty_CounterHoles();

            if (internalFeatures == null)
            {
                if (value == PadFeatureType.None)
                {
                    return;
                }

                // A new entry takes material from Plated, diameter HoleSize plus
                // DefaultCounterHoleSizeDelta, a depth clamped by GetDepthByDirection, then its
                // direction, and only then the type defaults.
                internalFeatures = (Board as RT_PCB.IPCB_CounterHoleFactory).CreateCounterHoleParamsList();
                ParentObject.SetProperty_CounterHoles(internalFeatures);

                var param = internalFeatures.AddNew();
                param.SetMaterial(Plated ? RT_PCB.TCounterHoleMaterial.eCounterHoleMaterial_Plated : RT_PCB.TCounterHoleMaterial.eCounterHoleMaterial_NotPlated);
                param.SetDiameter(HoleSize + DefaultCounterHoleSizeDelta);
                param.SetDepth(GetDepthByDirection(param.GetDepth(), direction));
                param.SetDirection(direction);

                SetDefaultValueForCounterholeFeature(value, param);

                return;
            }

            bool isChanged = false;
            for (int i = 0; i < internalFeatures.GetCount(); i++)
            {
                var param = internalFeatures.GetParams(i);

                if (param.GetDirection() == direction)
                {
                    if (value == PadFeatureType.None)
                    {
                        internalFeatures.Delete(i);
                        isChanged = true;

                    }
                    else
                    {
                        SetDefaultValueForCounterholeFeature(value, param);
                        isChanged = true;
                    }
                }
            }

            if (value != PadFeatureType.None && !isChanged)
            {
                var param = internalFeatures.AddNew();
                param.SetMaterial(Plated ? RT_PCB.TCounterHoleMaterial.eCounterHoleMaterial_Plated : RT_PCB.TCounterHoleMaterial.eCounterHoleMaterial_NotPlated);
                param.SetDiameter(HoleSize + DefaultCounterHoleSizeDelta);
                param.SetDepth(GetDepthByDirection(param.GetDepth(), direction));
                param.SetDirection(direction);

                SetDefaultValueForCounterholeFeature(value, param);
            }

            // The pad never keeps an empty list; the property is set to null instead.
            if (internalFeatures.GetCount() == 0)
            {
                ParentObject.SetProperty_CounterHoles(null);
            }
        }

        /// <summary>
        /// Clamps depth to the thickness the opposite side's counterhole leaves, and room below
        /// zero gives 0. Example: thickness 1600 and bottom depth 600 leave 1000 for the top, so
        /// 1200 becomes 1000 while 800 stays 800.
        /// </summary>
        private int GetDepthByDirection(int currentDepth, RT_PCB.TCounterHoleDirection direction)
        {
            var opositeDepth = direction == RT_PCB.TCounterHoleDirection.eCounterHoleDirection_Top
                ? BoardThickness - BottomCounterHoleFeatureDepth
                : BoardThickness - TopCounterHoleFeatureDepth;

            if (opositeDepth < 0)
            {
                return 0;
            }

            if (currentDepth >= opositeDepth)
            {
                return opositeDepth;
            }

            return currentDepth;
        }

        /// <summary>
        /// An entry that already has the wanted type is left untouched. Counterbore sets angle 0;
        /// countersink sets DefaultCounterSinkAngle and a depth from GetDepthForDiameter(0).
        /// SetPadFeatureType never passes None here.
        /// </summary>
        private void SetDefaultValueForCounterholeFeature(PadFeatureType value, RT_PCB.IPCB_CounterHoleParams internalFeature)
        {
            RT_PCB.TCounterHoleType type_currentValue = internalFeature.GetCounterHoleType();
            RT_PCB.TCounterHoleType type_value = value == PadFeatureType.Counterbore
                ? RT_PCB.TCounterHoleType.eCounterHoleType_Counterbore
                : RT_PCB.TCounterHoleType.eCounterHoleType_Countersink;

            if (type_currentValue == type_value)
            {
                return;
            }

            if (value == PadFeatureType.Counterbore)
            {
                internalFeature.SetAngle(0);
                return;
            }

            internalFeature.SetAngle(DefaultCounterSinkAngle);
            internalFeature.SetDepth(internalFeature.GetDepthForDiameter(0));
        }

        /// <summary>
        /// Every counterhole edit runs between UntieCounterHoles and UpdateCounterHoles, with the
        /// edit itself inside InvokeDomainMethod.
        /// </summary>
        private void SetCounterholeParams(Action setter)
        {
            ParentObject?.UntieCounterHoles();
            InvokeDomainMethod(setter);
            ParentObject?.UpdateCounterHoles();
        }

        /// <summary>
        /// Returns the first entry for the direction, or null when there is no list or no match.
        /// </summary>
        private RT_PCB.IPCB_CounterHoleParams GetPadFeature(RT_PCB.TCounterHoleDirection direction)
        {
            var internalFeatures = ParentObject?.GetProperty_CounterHoles();

            if (internalFeatures == null)
            {
                return null;
            }

            for (int i = 0; i < internalFeatures.GetCount(); i++)
            {
                var features = internalFeatures.GetParams(i);
                if (features.GetDirection() == direction)
                {
                    return features;
                }
            }

            return null;
        }

        /// <summary>
        /// Moving from a signal layer to a layer that is not one resets the custom mask shapes;
        /// SwapMaskLayersIfNeeded runs on every layer change.
        /// </summary>
        private void UpdateCustomShapesData(Basic.TV7_Layer oldLayer, Basic.TV7_Layer newLayer)
        {
            var oldV7 = new V7_Layer(oldLayer);
            var newV7 = new V7_Layer(newLayer);

            if (oldV7.IsOnSignalLayers() && !newV7.IsOnSignalLayers())
            {
                (ParentObject as RT_PCB.IPCB_CustomPadShape)?.ResetMaskShapes();
            }

            (ParentObject as RT_PCB.IPCB_Primitive2).SwapMaskLayersIfNeeded();
        }

        /// <summary>
        /// Any target other than the multi-layer clears hole size, width and rotation and forces
        /// Simple mode before the layer changes. The old layer is read after those resets but
        /// before SetState_V7Layer, so UpdateCustomShapesData sees both values. The notification is
        /// raised outside the domain call.
        /// </summary>
        private void SetLayer(Basic.TV7_Layer newValue)
        {
            if (ParentObject == null)
            {
                return;
            }

            InvokeDomainMethod(() =>
            {
                if ((byte)newValue.ID != MultiLayerId)
                {
                    ParentObject.SetState_HoleSize(0);
                    ParentObject.SetState_HoleWidth(0);
                    ParentObject.SetState_HoleRotation(0);
                    ParentObject.SetState_Mode(RT_PCB.TPadMode.ePadMode_Simple);
                }

                var oldLayer = Layer;

                ParentObject.SetState_V7Layer(newValue);

                UpdateCustomShapesData(oldLayer, newValue);
            });

            OnPropertyChanged(nameof(Layer));
        }

        /// <summary>
        /// Returns the typed pad, which is null when the wrapped object is not an IPCB_Pad3.
        /// </summary>
        public RT_PCB.IPCB_Pad GetSourcePad()
        {
            return ParentObject;
        }

        private bool GetPlated()
        {
            return ParentObject?.GetState_Plated() ?? false;
        }

        /// <summary>
        /// Plating and counterhole material change inside the same domain setter, so existing
        /// counterholes stay in step with the plated flag.
        /// </summary>
        private void SetPlated(bool newValue)
        {
            if (ParentObject == null)
            {
                return;
            }

            CallDomainSetter<bool>(val =>
            {
                ParentObject.SetState_Plated(val);
                SetMaterialForCounterholes(val);
            }, newValue);

            OnPropertyChanged(nameof(Plated));
        }

        /// <summary>
        /// Rewrites the material of every counterhole between UntieCounterHoles and
        /// UpdateCounterHoles; with no list there is nothing to do.
        /// </summary>
        private void SetMaterialForCounterholes(bool plated)
        {
            var internalFeatures = ParentObject?.GetProperty_CounterHoles();

            if (internalFeatures == null)
            {
                return;
            }

            ParentObject?.UntieCounterHoles();

            for (int i = 0; i < internalFeatures.GetCount(); i++)
            {
                var param = internalFeatures.GetParams(i);

                param.SetMaterial(plated ? RT_PCB.TCounterHoleMaterial.eCounterHoleMaterial_Plated : RT_PCB.TCounterHoleMaterial.eCounterHoleMaterial_NotPlated);

            }

            ParentObject?.UpdateCounterHoles();
        }

        /// <summary>
        /// Skipped when the pad has no custom shape view.
        /// </summary>
        public void SetCustomShapeKind(Basic.TV7_Layer layer, RT_PCB.TShapeSubKind shapeKind)
        {
            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                InvokeDomainMethod(() =>
                {
                    customShape.SetProperty_CustomShapeKind(layer, shapeKind);
                });
            }
        }

        /// <summary>
        /// Returns the Unknown kind when the pad has no custom shape view.
        /// </summary>
        public RT_PCB.TShapeSubKind GetCustomShapeKind(Basic.TV7_Layer layer)
        {
            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                return customShape.GetProperty_CustomShapeKind(layer);
            }

            return RT_PCB.TShapeSubKind.eShapeKind_Unknown;
        }

        /// <summary>
        /// The eight corner accessors all go through GetCornerValue and SetCornerValue with a fixed
        /// corner.
        /// </summary>
        public bool GetCustomShapeUpperLeftCornerSelected(Basic.TV7_Layer layer)
        {
            return GetCornerValue(layer, RT_PCB.TRectCorner.eCornerUpperLeft);
        }

        public void SetCustomShapeUpperLeftCornerSelectedOnLayer(Basic.TV7_Layer layer, bool value)
        {
            SetCornerValue(layer, RT_PCB.TRectCorner.eCornerUpperLeft, value);
        }

        public bool GetCustomShapeUpperRightCornerSelected(Basic.TV7_Layer layer)
        {
            return GetCornerValue(layer, RT_PCB.TRectCorner.eCornerUpperRight);
        }

        public void SetCustomShapeUpperRightCornerSelectedOnLayer(Basic.TV7_Layer layer, bool value)
        {
            SetCornerValue(layer, RT_PCB.TRectCorner.eCornerUpperRight, value);
        }

        public bool GetCustomShapeLowerLeftCornerSelected(Basic.TV7_Layer layer)
        {
            return GetCornerValue(layer, RT_PCB.TRectCorner.eCornerLowerLeft);
        }

        public void SetCustomShapeLowerLeftCornerSelectedOnLayer(Basic.TV7_Layer layer, bool value)
        {
            SetCornerValue(layer, RT_PCB.TRectCorner.eCornerLowerLeft, value);
        }

        public bool GetCustomShapeLowerRightCornerSelected(Basic.TV7_Layer layer)
        {
            return GetCornerValue(layer, RT_PCB.TRectCorner.eCornerLowerRight);
        }

        public void SetCustomShapeLowerRightCornerSelectedOnLayer(Basic.TV7_Layer layer, bool value)
        {
            SetCornerValue(layer, RT_PCB.TRectCorner.eCornerLowerRight, value);
        }

        /// <summary>
        /// Only the two paste layers are accepted; other IDs throw ArgumentException.
        /// </summary>
        public bool GetEnablePasteLayer(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                    return IsTopPasteEnabled;
                case BottomPasteLayerId:
                    return IsBottomPasteEnabled;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public void SetEnablePasteLayer(Basic.TV7_Layer layer, bool value)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                    IsTopPasteEnabled = value;
                    break;
                case BottomPasteLayerId:
                    IsBottomPasteEnabled = value;
                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// Maps each solder layer to its own tenting flag; other IDs throw.
        /// </summary>
        public void SetTentedSolderLayer(Basic.TV7_Layer layer, bool value)
        {
            switch (layer.ID)
            {
                case TopSolderLayerId:
                    IsTentingTop = value;
                    break;
                case BottomSolderLayerId:
                    IsTentingBottom = value;
                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public bool GetTentedSolderLayer(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopSolderLayerId:
                    return IsTentingTop;
                case BottomSolderLayerId:
                    return IsTentingBottom;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// Both paste layers share one mode, and both solder layers share another.
        /// </summary>
        public RT_PCB.TMaskExpansionMode GetMaskExpansionMode(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    return PasteMaskExpansionMode;
                case TopSolderLayerId:
                case BottomSolderLayerId:
                    return SolderMaskExpansionMode;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public void SetMaskExpansionMode(Basic.TV7_Layer layer, RT_PCB.TMaskExpansionMode value)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    PasteMaskExpansionMode = value;
                    break;
                case TopSolderLayerId:
                case BottomSolderLayerId:
                    SolderMaskExpansionMode = value;
                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// Paste expansion is one value for both sides, while solder keeps separate top and bottom
        /// values.
        /// </summary>
        public int GetMaskExpansion(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    return PasteMaskExpansion;
                case TopSolderLayerId:
                    return SolderMaskExpansionTop;
                case BottomSolderLayerId:
                    return SolderMaskExpansionBottom;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// An absolute paste value switches percent mode off. A bottom solder value on a
        /// simple-mode SMD pad is also copied to top solder; a top solder value is never copied
        /// down.
        /// </summary>
        public void SetMaskExpansion(Basic.TV7_Layer layer, int value)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    UsePercentPasteMaskExpansion = false;
                    PasteMaskExpansion = value;
                    break;
                case TopSolderLayerId:
                    SolderMaskExpansionTop = value;
                    break;
                case BottomSolderLayerId:
                    SolderMaskExpansionBottom = value;

                    if (Mode == RT_PCB.TPadMode.ePadMode_Simple
                        && GetSimpleModePadType().HasFlag(SimpleModePadType.SmdPad))
                    {
                        SolderMaskExpansionTop = value;
                    }

                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public double GetPasteMaskExpansionPercent(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    return PasteMaskExpansionPercent;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// Setting a percentage switches percent mode on, the reverse of SetMaskExpansion.
        /// </summary>
        public void SetPasteMaskExpansionPercent(Basic.TV7_Layer layer, double value)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    UsePercentPasteMaskExpansion = true;
                    PasteMaskExpansionPercent = value;
                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public bool GetUsePercentPasteMaskExpansion(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    return UsePercentPasteMaskExpansion;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// The fill-hole flag exists only in the local cache and is neither read from nor written
        /// to the pad here.
        /// </summary>
        public bool GetPasteFillHole(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    return PasteAndSolderLayersDataTempDictionary[layer.ID].FillHole;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public void SetPasteFillHole(Basic.TV7_Layer layer, bool value)
        {
            switch (layer.ID)
            {
                case TopPasteLayerId:
                case BottomPasteLayerId:
                    PasteAndSolderLayersDataTempDictionary[layer.ID].FillHole = value;
                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public bool GetSolderFromHoleEdge(Basic.TV7_Layer layer)
        {
            switch (layer.ID)
            {
                case TopSolderLayerId:
                case BottomSolderLayerId:
                    return SolderMaskExpansionFromHoleEdge;
                default:
                    throw new ArgumentException("layer");
            }
        }

        /// <summary>
        /// Both solder layers share this flag. Afterwards, top solder is copied to bottom in the
        /// cache when UseSameExpansions is on.
        /// </summary>
        public void SetSolderFromHoleEdge(Basic.TV7_Layer layer, bool value)
        {
            switch (layer.ID)
            {
                case TopSolderLayerId:
                case BottomSolderLayerId:
                    SolderMaskExpansionFromHoleEdge = value;
                    RefreshBottomSolderByTop();
                    break;
                default:
                    throw new ArgumentException("layer");
            }
        }

        public bool GetUseSameShapesForTopAndBottomSolder()
        {
            return UseSameExpansions;
        }

        /// <summary>
        /// Turning the option on immediately copies the top solder cache to bottom.
        /// </summary>
        public void SetUseSameShapesForTopAndBottomSolder(bool value)
        {
            UseSameExpansions = value;
            RefreshBottomSolderByTop();
        }

        /// <summary>
        /// For mask layers, the cache is updated first, with the top-to-bottom solder copy. The
        /// pad's rectangle parameters are then updated when present, and mask layers also get their
        /// pad structure rebuilt.
        /// </summary>
        private void SetCornerValue(Basic.TV7_Layer layer, RT_PCB.TRectCorner corner, bool value)
        {
            if (IsLayerPasteOrSolderMask(layer))
            {
                PasteAndSolderLayersDataTempDictionary[layer.ID].SetCornerValue(corner, value);

                RefreshBottomSolderByTop(layer);
            }

            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                (customShape.GetState_CustomShapeInfo(layer)?.GetState_CustomShapeParameters()
                    as RT_PCB.IPCB_CustomShapeRectParameters)?.SetState_CornerEnabled(corner, value);

                if (IsLayerPasteOrSolderMask(layer))
                {
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                }
            }
        }

        /// <summary>
        /// Reads true when the custom shape view, the shape info or the rectangle parameters are
        /// missing. For mask layers the result is written back into the cache, so reads also
        /// refresh it.
        /// </summary>
        private bool GetCornerValue(Basic.TV7_Layer layer, RT_PCB.TRectCorner corner)
        {
            bool result = true;

            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                result = (customShape.GetState_CustomShapeInfo(layer)?.GetState_CustomShapeParameters()
                    as RT_PCB.IPCB_CustomShapeRectParameters)?.GetState_CornerEnabled(corner) ?? true;
            }

            if (IsLayerPasteOrSolderMask(layer))
            {
                PasteAndSolderLayersDataTempDictionary[layer.ID].SetCornerValue(corner, result);
            }

            return result;
        }

        /// <summary>
        /// True only when the pad's own layer is a signal or multi-layer, custom pad paste masks
        /// are supported, and the given layer is a paste or solder mask layer.
        /// </summary>
        private bool IsLayerPasteOrSolderMask(Basic.TV7_Layer layer)
        {
            var isSignalLayer = (this as IPcbLayerSizeAndShapeDataObject)?.IsSignalLayer ?? false;

            if (isSignalLayer && !PcbHelper.IsCustomPadPasteMaskSupported())
            {
                return false;
            }

            V7_Layer v7_Layer = new(layer);

            if (isSignalLayer)
            {
                if (v7_Layer.IsPasteMaskLayer() || v7_Layer.IsSolderMaskLayer())
                {
                    return true;
                }
            }

            return false;
        }

        public double Rotation
        {
            get => GetRotation();
            set => SetRotation(value);
        }

        /// <summary>
        /// Multi-layer pads count as signal-layer pads here; no pad gives false.
        /// </summary>
        bool IPcbLayerSizeAndShapeDataObject.IsSignalLayer
        {
            get
            {
                if (ParentObject == null)
                {
                    return false;
                }

                V7_Layer v7_Layer = new(ParentObject.GetState_V7Layer());
                return v7_Layer.IsSignalLayer() || v7_Layer.IsMultiLayer();
            }
        }

        public double GetRotation()
        {
            return ParentObject?.GetState_Rotation() ?? 0;
        }

        /// <summary>
        /// Mask transforms are reset to their last state before the rotation changes and rebuilt
        /// afterwards, all in one domain call. Without a pad there is no change and no
        /// notification.
        /// </summary>
        public void SetRotation(double value)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ResetPadStructureOnMaskLayers();

                    ParentObject.SetState_Rotation(value);

                    UpdatePadStructureOnMaskLayers();
                });

                OnPropertyChanged(nameof(Rotation));
            }
        }

        /// <summary>
        /// Compares Layer with the IPCB_Pad4 top layer by ID.
        /// </summary>
        public bool IsTopLayerSelected
        {
            get => Layer.ID == GetTopLayer().ID;
        }

        public Basic.TV7_Layer GetTopLayer()
        {
            return (ParentObject as RT_PCB.IPCB_Pad4).GetState_TopLayer();
        }

        public bool IsBottomLayerSelected
        {
            get => Layer.ID == GetBottomLayer().ID;
        }

        /// <summary>
        /// A component with primitive lock set blocks all mask edits. Solder layers are editable
        /// when not tented and paste layers when enabled; any other layer gives false.
        /// </summary>
        public bool IsPoosibleToEditCustomMaskOnLayer(Basic.TV7_Layer layer)
        {
            var isLock = ParentObject?.GetState_Component()?.GetState_PrimitiveLock();

            if (isLock == true)
            {
                return false;
            }

            switch (layer.ID)
            {
                case TopSolderLayerId:
                    return !IsTentingTop;
                case BottomSolderLayerId:
                    return !IsTentingBottom;
                case TopPasteLayerId:
                    return IsTopPasteEnabled;
                case BottomPasteLayerId:
                    return IsBottomPasteEnabled;
                default:
                    return false;
            }
        }

        public Basic.TV7_Layer GetBottomLayer()
        {
            return (ParentObject as RT_PCB.IPCB_Pad4)?.GetState_BottomLayer() ?? default;
        }

        /// <summary>
        /// Per-layer offsets use the V6 layer form, converted with V7ToV6.
        /// </summary>
        public int GetXPadOffsetOnLayer(Basic.TV7_Layer layer)
        {
            return ParentObject?.GetState_XPadOffsetOnLayer(V7_Layer.V7ToV6(layer)) ?? 0;
        }

        /// <summary>
        /// Uses the same bracket as SetRotation: mask transforms are reset before the offset
        /// changes. Afterwards only the given layer's structure is rebuilt, then size and shape are
        /// revalidated.
        /// </summary>
        public void SetXPadOffsetOnLayer(Basic.TV7_Layer layer, int value)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ResetPadStructureOnMaskLayers();

                    ParentObject.SetState_XPadOffsetOnLayer(V7_Layer.V7ToV6(layer), value);

                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        public int GetYPadOffsetOnLayer(Basic.TV7_Layer layer)
        {
            return ParentObject?.GetState_YPadOffsetOnLayer(V7_Layer.V7ToV6(layer)) ?? 0;
        }

        public void SetYPadOffsetOnLayer(Basic.TV7_Layer layer, int value)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    ResetPadStructureOnMaskLayers();

                    ParentObject.SetState_YPadOffsetOnLayer(V7_Layer.V7ToV6(layer), value);

                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        /// <summary>
        /// Rebuilds the structure on all four mask layers; does nothing without custom pad paste
        /// mask support or an IPCB_Pad4.
        /// </summary>
        public void UpdatePadStructureOnMaskLayers()
        {
            if (PcbHelper.IsCustomPadPasteMaskSupported())
            {
                if (ParentObject is RT_PCB.IPCB_Pad4 pad)
                {
                    pad.UpdatePadStructureOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopSolder));
                    pad.UpdatePadStructureOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomSolder));
                    pad.UpdatePadStructureOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopPaste));
                    pad.UpdatePadStructureOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomPaste));
                }
            }

        }

        /// <summary>
        /// Resets the shared union's transform on all four mask layers, skipping the calls when
        /// there is no union.
        /// </summary>
        public void ResetPadStructureOnMaskLayers()
        {
            if (PcbHelper.IsCustomPadPasteMaskSupported())
            {
                if (ParentObject is RT_PCB.IPCB_Primitive2 primitive)
                {
                    var union = primitive.GetState_SharedUnion();

                    union?.ResetTransormToLastStateOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopSolder));
                    union?.ResetTransormToLastStateOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomSolder));
                    union?.ResetTransormToLastStateOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopPaste));
                    union?.ResetTransormToLastStateOnLayer(V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomPaste));
                }
            }
        }

        /// <summary>
        /// True when any of the four mask layers has its custom mask in edit mode.
        /// </summary>
        public bool IsInEditPadMode
        {
            get
            {
                var layers = new[]
                {
                    V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopSolder),
                    V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomSolder),
                    V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eTopPaste),
                    V7_Layer.V6ToV7(RT_PCB.TV6_Layer.eBottomPaste)
                };

                if (ParentObject == null)
                {
                    return false;
                }

                foreach (var layer in layers)
                {
                    if (PcbHelper.Pad.IsCustomMaskInEditMode(ParentObject, layer))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The corner-radius readers amend the layer for simple SMD pads; the matching writers use
        /// the layer as given.
        /// </summary>
        public double GetStackCRPctExOnLayer(Basic.TV7_Layer layer)
        {
            AmendLayerForSmdPad(ref layer);

            return ParentObject.GetState_StackCRPctExOnLayer(layer);
        }

        public void SetStackCRPctExOnLayer(Basic.TV7_Layer layer, double value)
        {
            ParentObject.SetState_StackCRPctExOnLayer(layer, value);
        }

        public int GetStackCRSizeOnLayer(Basic.TV7_Layer layer)
        {
            AmendLayerForSmdPad(ref layer);

            return ParentObject.GetState_StackCRSizeOnLayer(layer);
        }

        public void SetStackCRSizeOnLayer(Basic.TV7_Layer layer, int value)
        {
            ParentObject.SetState_StackCRSizeOnLayer(layer, value);
        }

        public bool GetStackCRUsePercentOnLayer(Basic.TV7_Layer layer)
        {
            AmendLayerForSmdPad(ref layer);

            return ParentObject.GetState_StackCRUsePercentOnLayer(layer);
        }

        public void SetStackCRUsePercentOnLayer(Basic.TV7_Layer layer, bool value)
        {
            ParentObject.SetState_StackCRUsePercentOnLayer(layer, value);
        }

        /// <summary>
        /// Switches the layer to percent mode before writing the percentage, then rebuilds the
        /// structure and revalidates.
        /// </summary>
        public void SetCornerRadiusPercent(Basic.TV7_Layer layer, double value)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    SetStackCRUsePercentOnLayer(layer, true);
                    SetStackCRPctExOnLayer(layer, value);
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        /// <summary>
        /// Switches the layer to absolute mode before writing the size.
        /// </summary>
        public void SetCornerRadius(Basic.TV7_Layer layer, int value)
        {
            if (ParentObject != null)
            {
                InvokeDomainMethod(() =>
                {
                    SetStackCRUsePercentOnLayer(layer, false);
                    SetStackCRSizeOnLayer(layer, value);
                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        /// <summary>
        /// With custom paste masks, the expansion counts as enabled when either side's paste is
        /// enabled.
        /// </summary>
        protected override bool GetPasteMaskExpansionEnabled()
        {
            if (PcbHelper.IsCustomPadPasteMaskSupported())
            {
                var pad = ParentObject as RT_PCB.IPCB_Pad4;
                return pad.GetState_IsTopPasteEnabled() || pad.GetState_IsBottomPasteEnabled();
            }

            return base.GetPasteMaskExpansionEnabled();
        }

        /// <summary>
        /// Sets the paste expansion mode and both side flags together. The mode is Manual when
        /// enabling or when the pad reports the pad object ID, and NA otherwise.
        /// </summary>
        protected override void SetPasteMaskExpansionEnabled(bool newValue)
        {
            if (PcbHelper.IsCustomPadPasteMaskSupported())
            {
                CallDomainSetter<bool>(val =>
                {
                    var expansionMode = val || ParentObject.GetState_ObjectID() == RT_PCB.TObjectId.ePadObject
                        ? RT_PCB.TMaskExpansionMode.eMaskExpansionMode_Manual
                        : RT_PCB.TMaskExpansionMode.eMaskExpansionMode_NA;

                    (ParentObject as RT_PCB.IPCB_Primitive2).SetState_PasteMaskExpansionMode(expansionMode);

                    var pad = ParentObject as RT_PCB.IPCB_Pad4;
                    pad.SetState_IsTopPasteEnabled(val);
                    pad.SetState_IsBottomPasteEnabled(val);
                }, newValue);
            }
            else
            {
                base.SetPasteMaskExpansionEnabled(newValue);
            }
        }

        /// <summary>
        /// Reads 0 when the pad has no custom shape view or the layer's parameters are not donut
        /// parameters.
        /// </summary>
        public int GetDonutOuterDiameterOnLayer(Basic.TV7_Layer layer)
        {
            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                return (customShape.GetState_CustomShapeInfo(layer)?
                    .GetState_CustomShapeParameters() as RT_PCB.IPCB_CustomShapeDonutParameters)
                    ?.GetSatete_OuterDiameter() ?? 0;
            }
            return 0;
        }

        /// <summary>
        /// When the parameters are not donut ones, the write is skipped, but the structure is still
        /// rebuilt and revalidated.
        /// </summary>
        public void SetDonutOuterDiameterOnLayer(Basic.TV7_Layer layer, int value)
        {
            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                InvokeDomainMethod(() =>
                {
                    (customShape.GetState_CustomShapeInfo(layer)?.GetState_CustomShapeParameters()
                        as RT_PCB.IPCB_CustomShapeDonutParameters)?.SetSatete_OuterDiameter(value);

                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        public int GetDonutWidthOnLayer(Basic.TV7_Layer layer)
        {
            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                return (customShape.GetState_CustomShapeInfo(layer)?.
                    GetState_CustomShapeParameters() as RT_PCB.IPCB_CustomShapeDonutParameters)?.
                    GetSatete_Width() ?? 0;
            }
            return 0;
        }

        /// <summary>
        /// Same flow as SetDonutOuterDiameterOnLayer, for the donut width.
        /// </summary>
        public void SetDonutWidthOnLayer(Basic.TV7_Layer layer, int value)
        {
            if (ParentObject is RT_PCB.IPCB_CustomPadShape customShape)
            {
                InvokeDomainMethod(() =>
                {
                    (customShape.GetState_CustomShapeInfo(layer)?.GetState_CustomShapeParameters()
                        as RT_PCB.IPCB_CustomShapeDonutParameters)?.SetSatete_Width(value);

                    (ParentObject as RT_PCB.IPCB_Pad4)?.UpdatePadStructureOnLayer(layer);
                });

                ParentObject.ReValidateSizeShape();
            }
        }

        #region IStackObjectDataObject
        /// <summary>
        /// Net delay comes from PropagationDelay, and net length comes from PinPackageLength.
        /// </summary>
        public override double NetElementIndividualDelay => this.PropagationDelay;

        public override long NetElementIndividualLength => this.PinPackageLength;
        #endregion

        /// <summary>
        /// Casts the shared pad template filter to PadViaTemplateFilter.
        /// </summary>
        public override PadViaTemplateFilter GetTemplateFilter()
        {
            return (PadViaTemplateFilter)PcbPrimitiveDataObject.PadTemplateFilter;
        }

    }
}
