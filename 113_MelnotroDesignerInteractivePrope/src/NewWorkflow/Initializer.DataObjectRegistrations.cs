/*
 * Fills a DataStorage with one registration per PCB property-panel object kind. Each registration
 * ties an id to strings, a list of property data items and, in many cases, a view model Type.
 * RegisterDataObjects makes these calls in a fixed sequence, mostly through RegisterDataObject and
 * once through RegisterDataObjectEx. Each item list is built by calling a GetPropertyDataItems_
 * getter while the arguments are evaluated. Ids come either from typeof(T).GUID of a data object
 * class or from static id members on those classes, so several ids can share one data object name,
 * view model name and getter. One runtime check, PcbHelper.IsPcbAdvancedViaFencingAvailable, picks
 * which item lists the via stitching and via shielding ids receive.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Initialization;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentTextLink;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal partial class Initializer
    {
        /// <summary>
        /// Registers each id into the caller's storage, one call per id, in the order written. The
        /// calls share a positional layout: id, a short key, a display label, the property item
        /// list, a Type or null, a data object name, a view model name or null, and a final string.
        /// The reuse block entry passes InternalName and DisplayName in the key and label places.
        /// The library entry alone uses RegisterDataObjectEx, which has no Type slot and adds a
        /// LibraryFootprint tab group through the named AdditionalGroups tuple. The board, library
        /// and 3D board lists come from static getters on Documents; all others come from getters
        /// on Initializer. A null storage throws NullReferenceException at the first call, before
        /// anything is registered.
        /// </summary>
        private void RegisterDataObjects(DataStorage propertyDataStorage)
        {
            // id -> PcbBoardDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbBoardDataObject).GUID,
                                                   "Board",
                                                   "Board",
                                                   Documents.GetPropertyDataItems_PcbBoardDataObject(),
                                                   null,
                                                   nameof(PcbBoardDataObject),
                                                   null,
                                                   "PcbBoard");
            
            // id -> PcbLibraryDataObject
            propertyDataStorage.RegisterDataObjectEx(typeof(PcbLibraryDataObject).GUID,
                                                     "LibraryOptions",
                                                     "Library Options",
                                                     Documents.GetPropertyDataItems_PcbLibraryDataObject(), 
                                                     nameof(PcbLibraryDataObject),
                                                     null,
                                                     "PcbLibrary",
                                                     AdditionalGroups: (TabGroupIdConstants.LibraryFootprint, typeof(LibraryFootprintPropertiesViewModel)));

            // id -> PcbBoard3DDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbBoard3DDataObject).GUID,
                                                   "Board3d",
                                                   "Board 3D",
                                                   Documents.GetPropertyDataItems_PcbBoard3DDataObject(),
                                                   null,
                                                   nameof(PcbBoard3DDataObject),
                                                   null,
                                                   "PcbBoard3D");

            // id -> PcbComponentDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbComponentDataObject).GUID,
                                                   "Component",
                                                   "Component",
                                                   this.GetPropertyDataItems_PcbComponentDataObject(),
                                                   typeof(DesignatorLinkViewModel),
                                                   nameof(PcbComponentDataObject),
                                                   nameof(PcbComponentViewModel),
                                                   "PcbComponent");

            // id -> PcbComponentDataObject.PcbReuseBlockDataObjectType
            propertyDataStorage.RegisterDataObject(PcbComponentDataObject.PcbReuseBlockDataObjectType,
                                                   "DesignReuse",
                                                   "Design Reuse",
                                                   this.GetPropertyDataItems_PcbComponentDataObject_ReuseBlock(),
                                                   null,
                                                   nameof(PcbComponentDataObject),
                                                   nameof(PcbComponentViewModel),
                                                   "PcbComponent");

            // id -> PcbPadDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbPadDataObject).GUID,
                                                   "Pad",
                                                   "Pad",
                                                   this.GetPropertyDataItems_PcbPadDataObject(),
                                                   typeof(DesignatorViewModel),
                                                   nameof(PcbPadDataObject),
                                                   nameof(PcbPadViewModel),
                                                   "PcbPad");

            // id -> PcbViaDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbViaDataObject).GUID,
                                                   "Via",
                                                   "Via",
                                                   this.GetPropertyDataItems_PcbViaDataObject(),
                                                   typeof(PadViaStackViewModel),
                                                   nameof(PcbViaDataObject),
                                                   nameof(PcbViaViewModel),
                                                   "PcbVia");

            // id -> PcbTrackDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbTrackDataObject).GUID,
                                                   "Track",
                                                   "Track",
                                                   this.GetPropertyDataItems_PcbTrackDataObject(),
                                                   typeof(TrackWidthViewModel),
                                                   nameof(PcbTrackDataObject),
                                                   nameof(PcbTrackViewModel),
                                                   "PcbTrack");

            // id -> PcbArcDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbArcDataObject).GUID,
                                                   "Arc",
                                                   "Arc",
                                                   this.GetPropertyDataItems_PcbArcDataObject(),
                                                   typeof(ArcGeometryViewModel), 
                                                   nameof(PcbArcDataObject),
                                                   nameof(PcbArcViewModel),
                                                   "PcbArc");

            // id -> PcbFillDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbFillDataObject).GUID,
                                                   "Fill",
                                                   "Fill",
                                                   this.GetPropertyDataItems_PcbFillDataObject(),
                                                   typeof(LayerViewModel),
                                                   nameof(PcbFillDataObject),
                                                   nameof(PcbFillViewModel),
                                                   "PcbFill");

            // id -> PcbRegionDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbRegionDataObject).GUID,
                                                   "Region",
                                                   "Region",
                                                   this.GetPropertyDataItems_PcbRegionDataObject(),
                                                   typeof(LayerViewModel),
                                                   nameof(PcbRegionDataObject),
                                                   nameof(PcbRegionViewModel),
                                                   "PcbRegion");

            // id -> PcbTrackDataObject.PcbWirebondDataObjectType
            propertyDataStorage.RegisterDataObject(PcbTrackDataObject.PcbWirebondDataObjectType,
                                                   "Wirebond",
                                                   "Bond Wire",
                                                   this.GetPropertyDataItems_PcbWirebondDataObject(),
                                                   typeof(TrackWidthViewModel),
                                                   nameof(PcbTrackDataObject),
                                                   nameof(PcbTrackViewModel),
                                                   "PcbTrack");

            // id -> PcbRectangleToolDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbRectangleToolDataObject).GUID,
                                                   "Rectangle",
                                                   "Rectangle",
                                                   this.GetPropertyDataItems_PcbRectangleToolDataObject(),
                                                   typeof(LocationViewModel),
                                                   nameof(PcbRectangleToolDataObject),
                                                   nameof(PcbRectangleToolViewModel),
                                                   "PcbRectangleTool");

            // id -> PcbFillDataObject.PcbFillKeepOutDataObjectType
            propertyDataStorage.RegisterDataObject(PcbFillDataObject.PcbFillKeepOutDataObjectType,
                                                   "Keepout-Fill",
                                                   "Keepout - Fill",
                                                   this.GetPropertyDataItems_PcbKeepoutFillDataObject(),
                                                   typeof(RestrictedLayerViewModel),
                                                   nameof(PcbFillDataObject),
                                                   nameof(PcbFillViewModel),
                                                   "PcbFillKeepout");

            // id -> PcbArcDataobject.PcbArcKeepOutDataObjectType
            propertyDataStorage.RegisterDataObject(PcbArcDataObject.PcbArcKeepOutDataObjectType,
                                                   "Keepout-Arc",
                                                   "Keepout - Arc",
                                                   this.GetPropertyDataItems_PcbKeepoutArcDataObject(),
                                                   typeof(ArcGeometryViewModel), 
                                                   nameof(PcbArcDataObject),
                                                   nameof(PcbArcViewModel),
                                                   "PcbArcKeepout");

            // id -> PcbTrackDataObject.PcbTrackKeepOutDataObjectType
            propertyDataStorage.RegisterDataObject(PcbTrackDataObject.PcbTrackKeepOutDataObjectType,
                                                   "Keepout-Track",
                                                   "Keepout - Track",
                                                   this.GetPropertyDataItems_PcbKeepoutTrackDataObject(),
                                                   typeof(TrackWidthViewModel),
                                                   nameof(PcbTrackDataObject),
                                                   nameof(PcbTrackViewModel),
                                                   "PcbTrackKeepout");

            // id -> PcbRoomDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbRoomDataObject).GUID,
                                                   "Room",
                                                   "Room",
                                                   this.GetPropertyDataItems_PcbRoomDataObject(),
                                                   null,
                                                   nameof(PcbRoomDataObject),
                                                   nameof(PcbRoomViewModel),
                                                   "PcbRoom");
            
            // id -> PcbRegionDataObject.DataObjectType.PcbRegionKeepOut
            propertyDataStorage.RegisterDataObject(PcbRegionDataObject.PcbRegionKeepOutDataObjectType,
                                                   "Keepout-Region",
                                                   "Keepout - Region",
                                                   this.GetPropertyDataItems_PcbKeepoutRegionDataObject(),
                                                   typeof(RestrictedLayerViewModel),
                                                   nameof(PcbRegionDataObject),
                                                   nameof(PcbRegionViewModel),
                                                   "PcbRegionKeepout");

            // id -> PcbTextDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbTextDataObject).GUID,
                                                   "Text",
                                                   "Text",
                                                   this.GetPropertyDataItems_TextDataObject(),
                                                   typeof(TextTypeViewModel),
                                                   nameof(PcbTextDataObject),
                                                   nameof(PcbTextViewModel),
                                                   "PcbText");

            // id -> PcbTextDataObject.PcbDesignatorObjectTypeId
            propertyDataStorage.RegisterDataObject(
                                                   PcbTextDataObject.PcbDesignatorObjectTypeId,
                                                   "Designator",
                                                   "Parameter",
                                                   this.GetPropertyDataItems_DesignatorDataObject(),
                                                   typeof(TextTypeViewModel),
                                                   nameof(PcbTextDataObject),
                                                   nameof(PcbTextViewModel),
                                                   "PcbDesignator");

            // id -> PcbTextDataObject.PcbCommentObjectTypeId
            propertyDataStorage.RegisterDataObject(
                                                        PcbTextDataObject.PcbCommentObjectTypeId,
                                                        "Comment",
                                                        "Parameter",
                                                        this.GetPropertyDataItems_CommentDataObject(),
                                                        typeof(TextTypeViewModel),
                                                        nameof(PcbTextDataObject),
                                                        nameof(PcbTextViewModel),
                                                        "PcbComment");

            // id -> PcbNetDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbNetDataObject).GUID, 
                                                   "Net", 
                                                   "Net",
                                                   this.GetPropertyDataItems_NetDataObject(),
                                                   null,
                                                   nameof(PcbNetDataObject), 
                                                   nameof(PcbNetViewModel), 
                                                   "PcbNet");

            // id -> PcbAccordionDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbAccordionDataObject).GUID, 
                                                   "Accordion", 
                                                   "Accordion",
                                                   this.GetPropertyDataItems_PcbAccordionDataObject(),
                                                   typeof(LayerViewModel),
                                                   nameof(PcbAccordionDataObject), 
                                                   nameof(PcbAccordionViewModel), 
                                                   "PcbAccordion");

            // id -> PcbAccordionDataObject.DataObjectType.PcbTromboneDataObjectType
            propertyDataStorage.RegisterDataObject(
                                                        PcbAccordionDataObject.PcbTromboneDataObjectType,
                                                        "Trombone",
                                                        "Trombone",
                                                        this.GetPropertyDataItems_PcbAccordionDataObject(),
                                                        typeof(LayerViewModel),
                                                        nameof(PcbAccordionDataObject),
                                                        nameof(PcbAccordionViewModel),
                                                        "PcbAccordion");

            // id -> PcbAccordionDataObject.DataObjectType.PcbSawtoothDataObjectType
            propertyDataStorage.RegisterDataObject(
                                                        PcbAccordionDataObject.PcbSawtoothDataObjectType,
                                                        "Sawtooth",
                                                        "Sawtooth",
                                                        this.GetPropertyDataItems_PcbAccordionDataObject(),
                                                        typeof(LayerViewModel),
                                                        nameof(PcbAccordionDataObject),
                                                        nameof(PcbAccordionViewModel),
                                                        "PcbAccordion");

            // id -> PcbAccordionDataObject.DataObjectType.AutoTuningDataObjectType
            propertyDataStorage.RegisterDataObject(PcbAccordionDataObject.AutoTuningDataObjectType, 
                                                   "AutoTuning", 
                                                   "Auto Tuning Process",
                                                   this.GetPropertyDataItems_PcbAccordionAutoTuningDataObject(),
                                                   null,
                                                   "PcbAutoLengthTuning", 
                                                   "PcbAutoLengthTuning", 
                                                   "PcbAccordion");

            // id -> PcbAccordionDataObject.DataObjectType.FaceFillingDataObjectType
            propertyDataStorage.RegisterDataObject(
                                                        PcbAccordionDataObject.FaceFillingDataObjectType,
                                                        "FaceFilling",
                                                        "Face Filling",
                                                        this.GetPropertyDataItems_PcbFaceFillingDataObject(),
                                                        null,
                                                        "PcbFaceFilling", 
                                                        "PcbFaceFilling", 
                                                        "PcbAccordion");

            // The availability check runs once per call of this method, and its result decides
            // both via registrations below. Both branches register the same two GUIDs with
            // identical keys, labels, null Type and name strings. Only the getter differs: the
            // _PcbViaFencing_Stitching and _PcbViaFencing_Shielding getters on one path, and
            // GetPropertyDataItems_PcbViaStitchingDataObject and _PcbViaShieldingDataObject on the
            // other. Either path therefore registers each of the two ids exactly once. When a
            // string argument is edited in one branch, edit it in the other too, or the two paths
            // will register the same id under different names.
            if (PcbHelper.IsPcbAdvancedViaFencingAvailable())
            {
                // id -> PcbViaStitchingDataObject
                propertyDataStorage.RegisterDataObject(typeof(PcbViaStitchingDataObject).GUID,
                                                       "ViaStitching",
                                                       "Via Stitching",
                                                       this.GetPropertyDataItems_PcbViaFencing_Stitching(),
                                                       null,
                                                       nameof(PcbViaStitchingDataObject),
                                                       "PcbViaStitchingViewModel",
                                                       "PcbViaStitching");

                // id -> PcbViaShieldingDataObject
                propertyDataStorage.RegisterDataObject(typeof(PcbViaShieldingDataObject).GUID,
                                                       "ViaShielding",
                                                       "Via Shielding",
                                                       this.GetPropertyDataItems_PcbViaFencing_Shielding(),
                                                       null,
                                                       nameof(PcbViaShieldingDataObject),
                                                       "PcbViaShieldingViewModel",
                                                       "PcbViaShielding");

            }
            else
            {
                // id -> PcbViaStitchingDataObject
                propertyDataStorage.RegisterDataObject(typeof(PcbViaStitchingDataObject).GUID,
                                                       "ViaStitching",
                                                       "Via Stitching",
                                                       this.GetPropertyDataItems_PcbViaStitchingDataObject(),
                                                       null,
                                                       nameof(PcbViaStitchingDataObject),
                                                       "PcbViaStitchingViewModel",
                                                       "PcbViaStitching");

                // id -> PcbViaShieldingDataObject
                propertyDataStorage.RegisterDataObject(typeof(PcbViaShieldingDataObject).GUID,
                                                       "ViaShielding",
                                                       "Via Shielding",
                                                       this.GetPropertyDataItems_PcbViaShieldingDataObject(),
                                                       null,
                                                       nameof(PcbViaShieldingDataObject),
                                                       "PcbViaShieldingViewModel",
                                                       "PcbViaShielding");

            }

            // id -> PcbPolygonPourDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbPolygonPourDataObject).GUID,
                                                   "PolygonPour",
                                                   "Polygon Pour",
                                                   this.GetPropertyDataItems_PcbPolygonPourDataObject(),
                                                   typeof(DesignatorViewModel),
                                                   nameof(PcbPolygonPourDataObject), 
                                                   nameof(PcbPolygonPourViewModel), 
                                                   "PcbPolygonPour");

            // id -> Pcb3DBodyDataObject
            propertyDataStorage.RegisterDataObject(typeof(Pcb3DBodyDataObject).GUID,
                                                   "3DBody",
                                                   "3D Body",
                                                   this.GetPropertyDataItems_Pcb3dBodyDataObject(),
                                                   typeof(Body3dModelTypesViewModel),
                                                   nameof(Pcb3DBodyDataObject),
                                                   nameof(Pcb3DBodyViewModel),
                                                   "Pcb3DBody");

            // id -> PcbSplitPlaneDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbSplitPlaneDataObject).GUID, 
                                                   "SplitPlane", 
                                                   "Split Plane",
                                                   this.GetPropertyDataItems_PcbSplitPlaneDataObject(),
                                                   typeof(LayerViewModel),
                                                   nameof(PcbSplitPlaneDataObject), 
                                                   nameof(PcbSplitPlaneViewModel), 
                                                   "PcbSplitPlane");
            
            // id -> PcbReuseBlockDataObject
            propertyDataStorage.RegisterDataObject(
                                                   PcbReuseBlockDataObject.PcbReuseBlockTypeId,
                                                   PcbReuseBlockDataObject.InternalName,
                                                   PcbReuseBlockDataObject.DisplayName,
                                                   this.GetPropertyDataItems_ReuseBlockDataObject(),
                                                   typeof(ReuseBlockNameViewModel),
                                                   "PcbReuseBlock", 
                                                   "PcbReuseBlock", 
                                                   "PcbReuseBlock");

            // id -> DrillTable
            propertyDataStorage.RegisterDataObject(typeof(PcbDrillTableDataObject).GUID,
                                                   "DrillTable",
                                                   "Drill Table",
                                                   this.GetPropertyDataItems_PcbDrillTableDataObject(),
                                                   typeof(DrillTableActionsViewModel),
                                                   nameof(PcbDrillTableDataObject),
                                                   nameof(PcbDrillTableViewModel),
                                                   "PcbDrillTable");

            // id -> Layer Stack Table
            propertyDataStorage.RegisterDataObject(typeof(PcbLayerStackTableDataObject).GUID,
                                                   "LayerStackTable",
                                                   "Layer Stack Table",
                                                   this.GetPropertyDataItems_PcbLayerStackTableDataObject(),
                                                   typeof(LayerViewModel),
                                                   nameof(PcbLayerStackTableDataObject),
                                                   nameof(PcbLayerStackTableViewModel),
                                                   "PcbLayerStackTable");

            // id -> PcbBendDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbBendDataObject).GUID, 
                                                   "Bend", 
                                                   "Bend",
                                                   GetPropertyDataItems_PcbBendDataObject(),
                                                   null,
                                                   nameof(PcbBendDataObject), 
                                                   nameof(PcbBendViewModel),
                                                   "PcbBend");

            // Starts a run of ten dimension registrations that share one shape. The id is
            // Type.GUID of the dimension data object class, the fifth argument is
            // typeof(LayerViewModel) in every one, and the sixth is nameof of that class. The
            // seventh and eighth are string literals rather than nameof expressions. The compiler
            // does not tie those literals to any class, so renaming a dimension view model class
            // leaves them unchanged; they must be edited by hand. Each dimension kind has its own
            // GetPropertyDataItems_ getter.
            propertyDataStorage.RegisterDataObject(typeof(PcbBaselineDimensionDataObject).GUID, 
                                                                   "BaselineDimension", 
                                                                   "Baseline Dimension",
                                                                   GetPropertyDataItems_PcbBaselineDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbBaselineDimensionDataObject), 
                                                                   "PcbBaselineDimension",
                                                                   "PcbBaselineDimension");

            // For the linear dimension, nameof(PcbLinearDimensionDataObject) becomes the
            // compile-time string "PcbLinearDimensionDataObject". The seventh and eighth arguments
            // are both "PcbLinearDimension", which is that class name without its DataObject
            // suffix. The key "LinearDimension" and the label "Linear Dimension" differ only by
            // the space, as in many entries in this method.
            propertyDataStorage.RegisterDataObject(typeof(PcbLinearDimensionDataObject).GUID, 
                                                                   "LinearDimension", 
                                                                   "Linear Dimension",
                                                                   GetPropertyDataItems_PcbLinearDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbLinearDimensionDataObject), 
                                                                   "PcbLinearDimension",
                                                                   "PcbLinearDimension");

            // Linear diameter is its own id with its own getter,
            // GetPropertyDataItems_PcbLinearDiameterDimensionDataObject, rather than reusing the
            // linear dimension's list. The two kinds can therefore carry different property items,
            // even though both name LayerViewModel as their Type.
            propertyDataStorage.RegisterDataObject(typeof(PcbLinearDiameterDimensionDataObject).GUID, 
                                                                   "LinearDiameterDimension", 
                                                                   "Linear Diameter Dimension",
                                                                   GetPropertyDataItems_PcbLinearDiameterDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbLinearDiameterDimensionDataObject), 
                                                                   "PcbLinearDiameterDimension",
                                                                   "PcbLinearDiameterDimension");

            // As in every call here, the getter runs as the fourth argument before
            // RegisterDataObject itself runs, because C# evaluates arguments left to right. The
            // method has no try/catch, so an exception from this getter leaves the angular
            // dimension unregistered and skips every registration after it.
            propertyDataStorage.RegisterDataObject(typeof(PcbAngularDimensionDataObject).GUID, 
                                                                   "AngularDimension", 
                                                                   "Angular Dimension",
                                                                   GetPropertyDataItems_PcbAngularDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbAngularDimensionDataObject), 
                                                                   "PcbAngularDimension",
                                                                   "PcbAngularDimension");

            // Center dimension entry: its sixth argument is "PcbCenterDimensionDataObject" through
            // nameof, and its seventh and eighth are the literal "PcbCenterDimension". The fifth
            // argument is a Type object, not an instance, so no LayerViewModel is created in this
            // method.
            propertyDataStorage.RegisterDataObject(typeof(PcbCenterDimensionDataObject).GUID, 
                                                                   "CenterDimension", 
                                                                   "Center Dimension",
                                                                   GetPropertyDataItems_PcbCenterDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbCenterDimensionDataObject), 
                                                                   "PcbCenterDimension",
                                                                   "PcbCenterDimension");

            // Ordinate dimension: the id is Type.GUID of PcbOrdinateDimensionDataObject, the items
            // come from GetPropertyDataItems_PcbOrdinateDimensionDataObject, and the seventh
            // argument is "PcbOrdinateDimension". Type.GUID returns the class's GuidAttribute
            // value when one is present, so changing such an attribute changes the id this entry
            // registers under.
            propertyDataStorage.RegisterDataObject(typeof(PcbOrdinateDimensionDataObject).GUID, 
                                                                   "OrdinateDimension", 
                                                                   "Ordinate Dimension",
                                                                   GetPropertyDataItems_PcbOrdinateDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbOrdinateDimensionDataObject), 
                                                                   "PcbOrdinateDimension",
                                                                   "PcbCenterDimension");

            // Leader dimension, with the same shape as the rest of the run. The key
            // "LeaderDimension" is second and the label "Leader Dimension" third, an order every
            // RegisterDataObject call in this method keeps. Its seventh argument is
            // "PcbLeaderDimension".
            propertyDataStorage.RegisterDataObject(typeof(PcbLeaderDimensionDataObject).GUID, 
                                                                   "LeaderDimension", 
                                                                   "Leader Dimension",
                                                                   GetPropertyDataItems_PcbLeaderDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbLeaderDimensionDataObject), 
                                                                   "PcbLeaderDimension",
                                                                   "PcbOrdinateDimension");

            // The key here is "OriginalDimension", but the label is just "Dimension". It is the
            // only label in this run that drops the first word of its key. The seventh and eighth
            // arguments, "PcbOriginalDimension", still keep that word.
            propertyDataStorage.RegisterDataObject(typeof(PcbOriginalDimensionDataObject).GUID, 
                                                                   "OriginalDimension", 
                                                                   "Dimension",
                                                                   GetPropertyDataItems_PcbOriginalDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbOriginalDimensionDataObject), 
                                                                   "PcbOriginalDimension",
                                                                   "PcbOriginalDimension");

            // Radial dimension. As with the linear pair, radial and radial diameter are separate
            // ids with separate getters: GetPropertyDataItems_PcbRadialDimensionDataObject here
            // and the diameter getter in the next call.
            propertyDataStorage.RegisterDataObject(typeof(PcbRadialDimensionDataObject).GUID, 
                                                                   "RadialDimension", 
                                                                   "Radial Dimension",
                                                                   GetPropertyDataItems_PcbRadialDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbRadialDimensionDataObject), 
                                                                   "PcbRadialDimension",
                                                                   "PcbRadialDimension");

            // Last entry of the dimension run. After it the entries return to mixed forms,
            // starting with two line-routing ids that pass nameof(PcbTrackDataObject) and
            // nameof(PcbTrackViewModel), the same names the track entries use.
            propertyDataStorage.RegisterDataObject(typeof(PcbRadialDiameterDimensionDataObject).GUID, 
                                                                   "RadialDiameterDimension", 
                                                                   "Radial Diameter Dimension",
                                                                   GetPropertyDataItems_PcbRadialDiameterDimensionDataObject(),
                                                                   typeof(LayerViewModel),
                                                                   nameof(PcbRadialDiameterDimensionDataObject), 
                                                                   "PcbRadialDiameterDimension",
                                                                   "PcbRadialDiameterDimension");

            // id -> PcbLineRoutingDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbLineRoutingInteractiveProcessDataObject).GUID, 
                                                   "LineRoutingInteractiveProcess",
                                                   "Track",
                                                   this.GetPropertyDataItems_PcbLineRoutingInteractiveProcessDataObject(),
                                                   typeof(LineWidthViewModel), 
                                                   nameof(PcbTrackDataObject),
                                                   nameof(PcbTrackViewModel),
                                                   "PcbTrack");

            // id -> PcbLineRoutingInteractiveProcessDataObject.PcbLineRoutingInteractiveProcessKeepOutDataObjectType
            propertyDataStorage.RegisterDataObject(PcbLineRoutingInteractiveProcessDataObject.PcbLineRoutingInteractiveProcessKeepOutDataObjectType,
                                                   "Keepout-LineRoutingInteractiveProcess",
                                                   "Keepout - Track",
                                                   this.GetPropertyDataItems_PcbLineRoutingInteractiveProcessKeepOutDataObject(),
                                                   typeof(LineWidthViewModel), 
                                                   nameof(PcbTrackDataObject),
                                                   nameof(PcbTrackViewModel),
                                                   "PcbTrackKeepout");

            // id -> PcbBoardRegionsDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbBoardRegionDataObject).GUID,
                                                   "BoardRegion",
                                                   "Board Region",
                                                   this.GetPropertyDataItems_PcbBoardRegionDataObject(),
                                                   typeof(DesignatorViewModel),
                                                   nameof(PcbBoardRegionDataObject),
                                                   "PcbBoardRegion",
                                                   "PcbBoardRegion");

            // id -> PcbLengthTuningInteractiveProcessDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbLengthTuningInteractiveProcessDataObject).GUID,
                                                                                   "LengthTuningAccordion",
                                                                                   "Accordion",
                                                                                   this.GetPropertyDataItems_PcbLengthTuningInteractiveProcessDataObject(),
                                                                                   null,
                                                                                   nameof(PcbAccordionDataObject),
                                                                                   nameof(PcbAccordionViewModel),
                                                                                   "PcbAccordion");

            // id -> PcbLengthTuningInteractiveProcessDataObject.TromboneDataObjectType
            propertyDataStorage.RegisterDataObject(
                                                                   PcbLengthTuningInteractiveProcessDataObject.TromboneDataObjectType, 
                                                                   "LengthTuningTrombone",
                                                                   "Trombone",
                                                                   this.GetPropertyDataItems_PcbLengthTuningInteractiveProcessDataObject(),
                                                                   null,
                                                                   nameof(PcbAccordionDataObject),
                                                                   nameof(PcbAccordionViewModel),
                                                                   "PcbAccordion");

            // id -> PcbLengthTuningInteractiveProcessDataObject.SawtoothDataObjectType
            propertyDataStorage.RegisterDataObject(PcbLengthTuningInteractiveProcessDataObject.SawtoothDataObjectType, 
                                                                                  "LengthTuningSawtooth",
                                                                                  "Sawtooth",
                                                                                  this.GetPropertyDataItems_PcbLengthTuningInteractiveProcessDataObject(),
                                                                                  null,
                                                                                  nameof(PcbAccordionDataObject),
                                                                                  nameof(PcbAccordionViewModel),
                                                                                  "PcbAccordion");

            // id -> PcbDiffPairLengthTuningInteractiveProcessDataObject
            propertyDataStorage.RegisterDataObject(typeof(PcbDiffPairLengthTuningInteractiveProcessDataObject).GUID, 
                                                                                  "DiffPairLengthTuning",
                                                                                  "Differential Pair Length Tuning",
                                                                                  this.GetPropertyDataItems_PcbLengthTuningInteractiveProcessDataObject(),
                                                                                  null,
                                                                                  nameof(PcbAccordionDataObject),
                                                                                  nameof(PcbAccordionViewModel),
                                                                                  "PcbAccordion");

            // Interactive routing names typeof(RoutingPreviewViewModel) as its Type. The quick
            // routing entry and both differential pair routing entries below pass the same Type,
            // so all four routing ids name one view model class. Its label, "Interactive Routing",
            // adds a word to the key "Routing" rather than only a space.
            propertyDataStorage.RegisterDataObject(typeof(PcbRoutingInteractiveProcessDataObject).GUID, 
                                                   "Routing", 
                                                   "Interactive Routing",
                                                   this.GetPropertyDataItems_PcbRoutingInteractiveProcessDataObject(),
                                                   typeof(RoutingPreviewViewModel),
                                                   nameof(PcbRoutingInteractiveProcessDataObject), 
                                                   nameof(PcbRoutingInteractiveProcessViewModel),
                                                   "PcbRoutingInteractiveProcess");

            // Quick routing repeats every argument of the interactive routing entry above except
            // three: the id, the key and the label. The id is the static member
            // PcbRoutingInteractiveProcessQuickDataObject rather than a class GUID.
            // GetPropertyDataItems_PcbRoutingInteractiveProcessDataObject is called a second time
            // here, so any change to that getter's items applies to both routing ids.
            propertyDataStorage.RegisterDataObject(PcbRoutingInteractiveProcessDataObject.PcbRoutingInteractiveProcessQuickDataObject,
                                                                            "QuickRouting",
                                                                            "Quick Interactive Routing",
                                                                            this.GetPropertyDataItems_PcbRoutingInteractiveProcessDataObject(),
                                                                            typeof(RoutingPreviewViewModel),
                                                                            nameof(PcbRoutingInteractiveProcessDataObject),
                                                                            nameof(PcbRoutingInteractiveProcessViewModel),
                                                                            "PcbRoutingInteractiveProcess");

            // Differential pair routing has its own class GUID, getter and nameof names, and keeps
            // RoutingPreviewViewModel as its Type. Its eighth argument is the full
            // "PcbDiffPairRoutingInteractiveProcess" rather than a shortened form.
            propertyDataStorage.RegisterDataObject(typeof(PcbDiffPairRoutingInteractiveProcessDataObject).GUID,
                                                   "DiffPairRouting",
                                                   "Differential Pair Routing",
                                                   this.GetPropertyDataItems_PcbDiffPairRoutingInteractiveProcessDataObject(),
                                                   typeof(RoutingPreviewViewModel),
                                                   nameof(PcbDiffPairRoutingInteractiveProcessDataObject), 
                                                   nameof(PcbDiffPairRoutingInteractiveProcessViewModel),
                                                   "PcbDiffPairRoutingInteractiveProcess");

            // Mirrors the quick routing pairing: the id is a static member on
            // PcbDiffPairRoutingInteractiveProcessDataObject, with the same getter, Type and names
            // as the differential pair entry above. Only the key "QuickDiffPairRouting", the label
            // "Quick Differential Pair Routing" and the id keep the two registrations apart.
            propertyDataStorage.RegisterDataObject(PcbDiffPairRoutingInteractiveProcessDataObject.PcbDiffPairRoutingInteractiveProcessQuickDataObject,
                                                                            "QuickDiffPairRouting",
                                                   "Quick Differential Pair Routing",
                                                   this.GetPropertyDataItems_PcbDiffPairRoutingInteractiveProcessDataObject(),
                                                   typeof(RoutingPreviewViewModel),
                                                   nameof(PcbDiffPairRoutingInteractiveProcessDataObject),
                                                   nameof(PcbDiffPairRoutingInteractiveProcessViewModel),
                                                   "PcbDiffPairRoutingInteractiveProcess");

            // Multi-routing passes null as its Type, unlike the four routing entries before it.
            // Its eighth argument is the literal "PcbMultiRouteInteractiveProcessDataObject", the
            // data object class name spelled out in full, where most entries use a shorter
            // Pcb-prefixed form. The class says MultiRoute while the key says "MultiRouting".
            propertyDataStorage.RegisterDataObject(typeof(PcbMultiRouteInteractiveProcessDataObject).GUID, 
                                                   "MultiRouting", 
                                                   "Multi-Routing",
                                                   this.GetPropertyDataItems_PcbMultiRouteInteractiveProcessDataObject(),
                                                   null,
                                                   nameof(PcbMultiRouteInteractiveProcessDataObject), 
                                                   nameof(PcbMultiRouteInteractiveProcessViewModel),
                                                   "PcbMultiRouteInteractiveProcessDataObject");

            // Interactive sliding has the same argument shape as multi-routing: a null Type,
            // nameof for both names, and a literal last argument equal to the data object class
            // name. A rename of PcbSlidingInteractiveProcessDataObject would therefore update the
            // sixth argument through nameof but leave the eighth as written.
            propertyDataStorage.RegisterDataObject(typeof(PcbSlidingInteractiveProcessDataObject).GUID, 
                                                   "InteractiveSliding", 
                                                   "Interactive Sliding",
                                                   this.GetPropertyDataItems_PcbSlidingInteractiveProcessDataObject(),
                                                   null,
                                                   nameof(PcbSlidingInteractiveProcessDataObject), 
                                                   nameof(PcbSlidingInteractiveProcessViewModel),
                                                   "PcbSlidingInteractiveProcessDataObject");

            // Via dragging follows the same pattern: no header, and a literal icon key that
            // matches the class name. No part has its classic view model: its name is a string.
            propertyDataStorage.RegisterDataObject(typeof(PcbViaDraggingInteractiveProcessDataObject).GUID, 
                                                   "InteractiveViaDragging", 
                                                   "Interactive Via Dragging",
                                                   this.GetPropertyDataItems_PcbViaDraggingInteractiveProcessDataObject(),
                                                   null,
                                                   nameof(PcbViaDraggingInteractiveProcessDataObject), 
                                                   "PcbViaDraggingInteractiveProcessViewModel",
                                                   "PcbViaDraggingInteractiveProcessDataObject");

            // Design view entry: it passes null as the Type, nameof for both the data object and
            // view model names, and the short "PcbDesignView" as its last argument.
            propertyDataStorage.RegisterDataObject(typeof(PcbDesignViewDataObject).GUID, 
                                                   "DesignView", 
                                                   "Design View",
                                                   this.GetPropertyDataItems_PcbDesignViewDataObject(),
                                                   null,
                                                   nameof(PcbDesignViewDataObject), 
                                                   nameof(PcbDesignViewViewModel), 
                                                   "PcbDesignView");

            // Embedded board array is the one entry in this method whose Type is
            // DesignViewSourceDocumentViewModel. Apart from that it keeps the usual layout, with
            // nameof for both names and "PcbEmbeddedBoardArray" last.
            propertyDataStorage.RegisterDataObject(typeof(PcbEmbeddedBoardArrayDataObject).GUID, 
                                                                                      "EmbeddedBoardArray", 
                                                                                      "Embedded Board Array",
                                                                                      this.GetPropertyDataItems_PcbEmbeddedBoardArrayDataObject(),
                                                                                      typeof(DesignViewSourceDocumentViewModel),
                                                                                      nameof(PcbEmbeddedBoardArrayDataObject), 
                                                                                      nameof(PcbEmbeddedBoardArrayViewModel), 
                                                                                      "PcbEmbeddedBoardArray");

            // For the OLE object, the sixth, seventh and eighth arguments are all the literal
            // "PcbOleObject" rather than nameof expressions, so none of them follows the
            // PcbOleObjectDataObject class name. The label "OLE Object" differs from the key
            // "OleObject" in case as well as spacing.
            propertyDataStorage.RegisterDataObject(typeof(PcbOleObjectDataObject).GUID, 
                                                                   "OleObject",
                                                                   "OLE Object",
                                                                   this.GetPropertyDataItems_PcbOleObjectDataObject(), 
                                                                   typeof(LayerViewModel),
                                                                   "PcbOleObject",
                                                                   "PcbOleObject", 
                                                                   "PcbOleObject");
            
            // Final registration. Like the board and 3D board entries, it passes null both as the
            // Type and as the seventh argument. Its sixth argument is the literal
            // "PcbConnectionLine" rather than nameof(PcbConnectionLineDataObject). Nothing after
            // it in this method reads the earlier registrations.
            propertyDataStorage.RegisterDataObject(typeof(PcbConnectionLineDataObject).GUID, 
                                                   "ConnectionLine",
                                                   "Connection Line",
                                                   this.GetPropertyDataItems_PcbConnectionLineDataObject(), 
                                                   null,
                                                   "PcbConnectionLine", 
                                                   null, 
                                                   "PcbConnectionLine");

        }
    }
}
