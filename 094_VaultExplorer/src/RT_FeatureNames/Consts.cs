/*
 * Defines the string keys by which optional features and settings are looked up, each as a public
 * const on a single class. Most keys are dotted paths whose first segment names an area such as
 * System, UI, PCB, Schematic, 3DLayout or ComponentSearch, and several keys extend another key by
 * one or more segments. Being constants, the strings are copied into each calling assembly when it
 * is built, so a changed value reaches a caller only after that caller is rebuilt. Constant names
 * and key texts do not always agree, so a search for where a key is used should go by the string.
 */
using System.Collections.Generic;

namespace RT_FeatureNames
{
    /// <summary>
    /// Holds only const fields; nothing in this class reads, stores or checks the settings the keys
    /// name, so it fixes only the key text and not the type or default of the value behind it.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// Lookups by key compare the string, so the value rather than the constant name is what
        /// has to stay unchanged for existing callers.
        /// </summary>
        public const string cOptionExceptionReportListAllThreads = "System.ExceptionReport.ListAllThreads";
        public const string cOptionOCCAdvancedMemoryManager = "OCC.AdvancedMemoryManager";
        /// <summary>
        /// This key and the next share the System.Connectivity prefix and both concern SSL
        /// connection caching; this class defines no rule for which one wins when both are set.
        /// </summary>
        public const string cOptionConnectivityUseNonA365SslConnectionCaching = "System.Connectivity.UseNonA365SslConnectionCaching";
        public const string cOptionConnectivityDisableSslConnectionCaching = "System.Connectivity.DisableSslConnectionCaching";
        public const string cOptionUIFastPanelDrag = "UI.FastPanelDrag";
        public const string cOptionEDMSConnectivityMonitor = "EDMS.ConnectivityMonitor";
        /// <summary>
        /// Extends the EDMS.ConnectivityMonitor key above by one segment, so renaming the parent
        /// key without this one splits the pair apart.
        /// </summary>
        public const string cOptionEDMSConnectivityMonitorPollingInterval = "EDMS.ConnectivityMonitor.PollingInterval";
        public const string cOptionEDMSCache = "EDMS.Cache";
        public const string cOptionSystemSoftLocks = "System.SoftLocks";
        public const string cOptionSystemAllowBetaFeatures = "System.AllowBetaFeatures";//since 18.1.2
        public const string cOptionUISmartDocumentSwitching = "UI.SmartDocumentSwitching";
        public const string cOptionSystemPerformanceMonitor = "System.Performance.Monitor";
        /// <summary>
        /// Second key under System.ExceptionReport, beside the ListAllThreads key at the top of the
        /// class.
        /// </summary>
        public const string cOptionSystemExceptionReportAdvancedCallstack = "System.ExceptionReport.AdvancedCallstack";
        public const string cOptionMultiThreadedCompilation = "System.Multithreading.Compiler";//since 18.2.5
        /// <summary>
        /// Shares the System.Multithreading prefix with the Compiler key above; this class does not
        /// tie one to the other.
        /// </summary>
        public const string cOptionEDPMultithreading = "System.Multithreading.All";//since 18.2.8
        public const string cOptionHarnessDesignAvailable = "System.HarnessDesignAvailable";
        public const string cOptionRebuildNetsAfterLoad = "PCB.RebuildNetsAfterLoad";
        /// <summary>
        /// First of the PCB.Multithreading keys; PCB.Multithreading.Gloss further down shares the
        /// prefix, so a search by that prefix has to cover both places.
        /// </summary>
        public const string cOptionPCBMultiThreadedIterator = "PCB.Multithreading.Iterator"; //since 9.2
        public const string cOptionPCBMultithreadPolygonPourByLayer = "PCB.Multithreading.PolygonPourByLayer"; //since 13.6
        public const string cOptionPCBParallelDRC = "PCB.Multithreading.DRC";//since 18.1.1
        public const string cOptionPCBMeshingConcurrency = "PCB.Multithreading.MeshingConcurrency";
        /// <summary>
        /// ParallelGerber and ParallelODB form a pair under PCB.Manufacturing.
        /// </summary>
        public const string cOptionParallelGerber = "PCB.Manufacturing.ParallelGerber"; //since 16.0.12
        public const string cOptionParallelODB = "PCB.Manufacturing.ParallelODB"; //since 16.0.12
        public const string cOptionUseIncrementalNetbuild = "PCB.IncrementalNetbuild"; //since version 9.2
        /// <summary>
        /// PCB.ComponentDrag is a separate subtree from the PCB.Drag keys further down, so the two
        /// prefixes do not overlap.
        /// </summary>
        public const string cOptionComponentDragShowAverageHelper = "PCB.ComponentDrag.ShowAverageHelper";
        public const string cOptionComponentDragConnectionLimit = "PCB.ComponentDrag.ConnectionLimit";
        public const string cOptionComponentDragEnableDynamicReroute = "PCB.ComponentDrag.EnableDynamicReroute"; //since 18.0.0
        //PCB Undo Stack Size, 18.1.4
        public const string cOptionPCBUndoStackSize = "PCB.UndoStackSize";
        /// <summary>
        /// The key starts with Legacy even though the constant name does not, so it groups with the
        /// other Legacy.PCB keys rather than with PCB.
        /// </summary>
        public const string cOptionPCBLiveDrillTable = "Legacy.PCB.LiveDrillTable";
        //S#71896, S#71957
        public const string cOptionSchematicUndoStackSize = "Schematic.UndoStackSize";
        /// <summary>
        /// Schematic.UndoStackSize above parallels PCB.UndoStackSize; this group-undo key has no
        /// PCB counterpart in this class.
        /// </summary>
        public const string cOptionSchematicGroupUndo = "Schematic.GroupUndo";

        /// <summary>
        /// SheetSizeX and SheetSizeY are a pair under Schematic.SchLib and are best changed
        /// together.
        /// </summary>
        public const string cOptionSchematicSchLibSheetSizeX = "Schematic.SchLib.SheetSizeX";
        public const string cOptionSchematicSchLibSheetSizeY = "Schematic.SchLib.SheetSizeY";

        public const string cOptionSchematicDynamicCompiler = "Schematic.DynamicCompiler";
        /// <summary>
        /// The key adds two segments, Navigator.Autorefresh, to the Schematic.DynamicCompiler key
        /// above, while the constant name carries only Navigator.
        /// </summary>
        public const string cOptionSchematicDynamicCompilerNavigator = "Schematic.DynamicCompiler.Navigator.Autorefresh";
        /// <summary>
        /// The constant says NewRouter but the key text is Schematic.UseEnhancedRouter.
        /// </summary>
        public const string cOptionSchematicUseNewRouter = "Schematic.UseEnhancedRouter";
        public const string cOptionSchematicExtraOptimizations = "Schematic.ExtraPerformanceOptimizations";
        public const string cOptionSchematicUseAutomaticCrossReferences = "Schematic.UseAutomaticCrossReferences";

        // 06.27.2018 Alt schematic display settings.
        public const string COptionSchematicDrawingUseAntiAliasing = "Schematic.Drawing.UseAntiAliasing";

        // 08.16.2018 #59262
        public const string cOptionsCalculateFormulasInTextFrame = "Schematic.CalculateFormulasInTextFrame";

        // 08.16.2018 S#60241
        public const string cOptionSchematicShowRecursiveParametersInIPP = "Schematic.ShowRecursiveParametersInIPP";

        //S#61112
        public const string cOptionsNewIndexingOfSheetSymbols = "Schematic.NewIndexingOfSheetSymbols";
        //S#59923
        public const string cOptionsComponentClassesAndEnhancementParameterSet = "Schematic.ComponentClassesAndEnhancementParameterSet";
        //S#60765, S#60864
        public const string cOptionsCustomNamesForMultifunctionalPins = "Schematic.CustomNamesForMultifunctionalPins";
        //S#60181
        public const string cOptionsSheetSymbolDesignatorAsSpecialString = "Schematic.EnableSheetSymbolDesignatorAsSpecialString";
        //S#65962
        public const string cOptionsCustomDiffPairNaming = "Schematic.CustomDiffPairNaming";

        //66246
        public const string cOptionsSupportForAlternatePartsInMultichannels = "Schematic.SupportForAlternatePartsInMultichannels";

        public const string cOptionsLiveReferencesToDesignatorsAndNetsInTextFrames = "Schematic.LiveReferencesToDesignatorsAndNetsInTextFrames";

        public const string cOptionsAccessibilityOfObjectsOutsideTheOutlineOfSchematicPage = "Schematic.AccessibilityOfObjectsOutsideTheOutlineOfSchematicPage";

        public const string cOptionsFindTextAsModelessDialog = "Schematic.FindTextAsModelessDialog";

        public const string cOptionSchematicInternalPullUpDownResisotrsExist = "Schematic.InternalPullUpDownResistorsExist";

        public const string cOptionSchematicShowPropertiesDuringMove = "Schematic.ShowPropertiesDuringMove"; //since 15.5

        /// <summary>
        /// The key lives under Schematic.UI, not under the top-level UI prefix that the other UI
        /// constants use.
        /// </summary>
        public const string cOptionUIShowMoreOrLessParameters = "Schematic.UI.ShowMoreOrLessParameters";

        public const string cOptionSchematicUseAutomaticSheetNumbering = "Schematic.UseAutomaticSheetNumbering";

        /// <summary>
        /// The key text is Legacy.UnManagedLibraries; the Enabled in the constant name is not part
        /// of it.
        /// </summary>
        public const string cOptionUnManagedLibrariesEnabled = "Legacy.UnManagedLibraries";

        /// <summary>
        /// Offline mode has its own top-level prefix rather than System or UI.
        /// </summary>
        public const string cOptionOfflineModeEnabled = "NEXUS.OfflineMode";
        //S#64489
        public const string cOptionPCB3DModelsShowMode = "Legacy.PCB.3DModelsShowMode";
        //S#64803: option to add internal layer gloss < 25% to plane polygons
        public const string cOptionLegacyPCBInternalGloss = "Legacy.PCB.InternalGloss";
        //in z1 as preliminary solution (S#69314)
        public const string cOptionLegacyPCBDragging = "Legacy.PCB.Dragging";//for 17861

        // 25.11.2019 S#93014/S#92662
        public const string cOptionLegacyPCBDragVia = "Legacy.PCB.DragVia";
        /// <summary>
        /// Pairs with the Legacy.PCB.DragVia key just above.
        /// </summary>
        public const string cOptionLegacyPCBDragIsolatedVia = "Legacy.PCB.DragIsolatedVia";

        //for 19779 and #55671, fixed 20703
        public const string cOptionPCBRouterAggressiveArcs = "PCB.Router.AggressiveArcs";
        /// <summary>
        /// Legacy.PCB.Router is a separate subtree from PCB.Router, which holds the aggressive-arcs
        /// key above.
        /// </summary>
        public const string cOptionLegacyPCBRouterPushAndShove = "Legacy.PCB.Router.PushAndShove";
        public const string cOptionPCBCenteringAddedClearancePercentage = "PCB.Centering.AddedClearancePercentage";
        /// <summary>
        /// PCB.Drag here differs from the PCB.ComponentDrag prefix above; PCB.Drag.UndoOnBackspace
        /// further down joins this subtree.
        /// </summary>
        public const string cOptionPCBDragEnhancedExpansionBehavior = "PCB.Drag.EnhancedExpansionBehavior";
        /// <summary>
        /// PCB.Routing keys are spread through the class, including the pad-entry, retrace-panel,
        /// preview, loop and antenna keys below, so a prefix search has to span the whole class.
        /// </summary>
        public const string cOptionPCBRoutingAnyAngleDiffPairRouter = "PCB.Routing.AnyAngleDiffPairRouter";
        public const string cOptionPCBRoutingDragLimitedExpansion = "PCB.Routing.DragLimitedExpansion";
        /// <summary>
        /// Shares the PCB.Multithreading prefix with the iterator, polygon-pour, DRC and meshing
        /// keys near the top.
        /// </summary>
        public const string cOptionPCBMultithreadingGloss = "PCB.Multithreading.Gloss";
        /// <summary>
        /// First of the PCB.TraceTuning keys; the others follow below, while Legacy.PCB.TraceTuning
        /// lies outside this prefix.
        /// </summary>
        public const string cOptionPCBTraceTuningFillingStrength = "PCB.TraceTuning.FillingStrength";
        
        public const string cOptionPCBTraceTuningUseAdvancedAccordions = "PCB.TraceTuning.UseAdvancedAccordions"; //S#89329 enabled by default
        
        // 19.07.2019 S#82947, #58290
        public const string cOptionPCBRouterEnhancedPE = "PCB.Routing.EnhancedPadEntry";

        // 29.07.2019 #58236
        public const string cOptionPCBGlossRetracePanel = "PCB.Routing.GlossRetracePanel";

        // S#72736 - Follow, S#72024 - Follow Corner Style
        public const string cOptionPCBFollowCornerStyle = "PCB.Follow.CornerStyle";

        // S#79714, 14.03.2019
        public const string cOptionPCBRoutingShowPreview = "PCB.Routing.ShowPreview";
        public const string cOptionPCBDragUndoOnBackspace = "PCB.Drag.UndoOnBackspace";
        public const string cOptionPCBComponentSelection = "PCB.ComponentSelection";

        /// <summary>
        /// Parent key of the two PCB.ComponentAutoplacer keys that follow, each of which adds one
        /// segment to it.
        /// </summary>
        public const string cOptionPCBComponentAutoplacer = "PCB.ComponentAutoplacer";
        public const string cOptionPCBComponentAutoplacerGroupingCenters = "PCB.ComponentAutoplacer.GroupingCenters";
        public const string cOptionPCBComponentAutoplacerRunAfterECO = "PCB.ComponentAutoplacer.RunAfterECO";
        /// <summary>
        /// Legacy.PCB.TraceTuning is not under PCB.TraceTuning, so matching on the PCB.TraceTuning
        /// prefix skips it.
        /// </summary>
        public const string cOptionLegacyPCBTraceTuning = "Legacy.PCB.TraceTuning";
        public const string cOptionPCBTraceTuningDisableFilling = "PCB.TraceTuning.DisableFilling";
        public const string cOptionPCBTraceTuningPush = "PCB.TraceTuning.Push"; //S#72733
        public const string cOptionPCBTraceTuningAutoTuning = "PCB.TraceTuning.AutoTuning";
        // #65705
        public const string cOptionSimplifiedLoopRemoval = "PCB.Routing.SimplifiedLoops";
        // S#65840
        public const string cOptionViasForAntennas = "PCB.Routing.ControlAntennasWithVias";
        // 03/25/2018, #56843
        public const string cOptionUIPanelToDoList = "UI.PanelToDoList";
        // 03/26/2018, #56854
        public const string cOptionUIPanelClipboard = "UI.PanelClipboard";
        // Feb 20,2018
        public const string cOptionUIDisableFractalMode = "UI.DisableFractalMode";

        //S#60386
        public const string cOptionUIAutoComplete = "UI.AutoComplete";

        // 10/03/2014
        public const string cOptionUIUseScrollbarsInEditors = "UI.UseScrollbarsInEditors"; // S#30793

        //26.04.2018
        public const string cOptionUIProjectOptionsDefaultPrints = "UI.ProjectOptions.DefaultPrints";
        /// <summary>
        /// Shares UI.ProjectOptions with the DefaultPrints key above.
        /// </summary>
        public const string cOptionUIProjectOptionsSearchPaths = "UI.ProjectOptions.SearchPaths";

        //for 57284, S#61781
        public const string cOptionUIUseActiveBar = "UI.UseActiveBar";

        //for 59240, 9/14/2018
        public const string cOptionUIUseCollaborationBar = "UI.UseCollaborationBar"; // UserVoice ID - 9382649602

        public const string cOptionUISaveToServerPromotion = "UI.SaveToServerPromotion";

        //for #59560, 8/17/2018
        public const string cOptionLibraryMigratorModelsOnlyMode = "LibraryMigrator.ModelsOnlyMode";
        /// <summary>
        /// These keys share the LibraryMigrator prefix with the ModelsOnlyMode key above and form
        /// one group.
        /// </summary>
        public const string cOptionLibraryMigratorOptimizedMode = "LibraryMigrator.OptimizedMode";
        public const string cOptionLibraryMigratorDuplicatedModelCheck = "LibraryMigrator.DuplicatedModelCheck";
        public const string cOptionLibraryMigratorReleaseComponentsWithoutModels = "LibraryMigrator.ReleaseComponentsWithoutModels";

        //S#68359
        public const string cOptionReturnPathIgnoreArea = "PCB.Rules.ReturnPathIgnoreArea";

        // #69849
        public const string cOptionUpdateQueryOnPolygonNameChange = "PCB.Rules.UpdateQueryOnPolygonNameChange";
        // 71124
        public const string cOptionUpdateQueryOnComponentDesignatorChange = "PCB.Rules.UpdateQueryOnComponentDesignatorChange";

        // #71810
        public const string cOptionDRCDeadCopperNoNet = "PCB.Rules.DeadCopperNoNet";
        /// <summary>
        /// Pairs with DeadCopperNoNet above under PCB.Rules.
        /// </summary>
        public const string cOptionDRCDeadCopperInNet = "PCB.Rules.DeadCopperInNet";

        // S#64191
        public const string cOptionValidateModelWhenMeshing = "PCB.Meshing.ValidateModel";

        /// <summary>
        /// The key text PCB.Delay.Via is shorter than the constant name.
        /// </summary>
        public const string cOptionViaDelayCalculation = "PCB.Delay.Via";
        public const string cOptionPCBNetAnalysisCalculateImpedance = "PCB.NetAnalysis.CalculateImpedance";

        // for #60388
        public const string cOptionUseDynamicPour = "PCB.DynamicPour"; //since Melnotro Designer 16;

        /// <summary>
        /// Extends the PCB.DynamicPour key above with one more segment, MultiRouting.
        /// </summary>
        public const string cOptionUseDynamicPourMultipleRouting = "PCB.DynamicPour.MultiRouting"; // S#94638

        // for S#49831
        public const string cOptionUseMesh2dTriangulation = "PCB.UseMesh2dTriangulation";

        //#64017	Pour split planes with specifying net for open region and using short traces connection points
        public const string cOptionSplitPlanePouring = "PCB.SplitPlanes.Pouring";

        //#66974	Add ability to place than the same pads are being placed on external layers
        public const string cOptionViaPadsOnInternalPlanes = "PCB.SplitPlanes.ViaShapes";

        // 16.04.2018 S#57666 
        public const string cOptionRigidFlex20Enabled = "PCB.RigidFlex2.0";

        // 24.01.2019 #58380 layer stack planning
        public const string cOptionLSM20Enabled = "PCB.RigidFlex.SubstackPlanning";

        public const string cOptionDirectX11 = "PCB.DirectX11"; //since AD 17 R2

        /// <summary>
        /// Parent of the four PCB.EngineX keys below; the constant names mark each child with an
        /// underscore, while the key texts use a dot.
        /// </summary>
        public const string cOptionUseEngineX = "PCB.EngineX"; //since AD 17 R2
        public const string cOptionUseEngineX_RuleSystem = "PCB.EngineX.RuleSystem"; //since AD 17 R2
        public const string cOptionUseEngineX_Instancing = "PCB.EngineX.Instancing"; //since AD 17 R2
        public const string cOptionUseEngineX_ExpressionEngine = "PCB.EngineX.ExpressionEngine"; //since AD 17 R2
        public const string cOptionUseEngineX_ClearanceRule = "PCB.EngineX.ClearanceRule"; //since AD 17 R2

        //for S#70286
        public const string cOptionRigidFlexAdditionalLayers = "PCB.RigidFlex.AdditionalLayers"; //since AD 18 R0 ;

        /// <summary>
        /// These three PCB keys each use a different second segment: LayerDrawingOrder,
        /// Optimization and DRC.
        /// </summary>
        public const string cOptionLayerDrawingOrderProperMultilayer = "PCB.LayerDrawingOrder.ProperMultilayer";
        public const string cOptionOptimizationCommitChanges = "PCB.Optimization.CommitChanges";
        public const string cOptionDRCPerformanceMetrics = "PCB.DRC.PerformanceMetrics";

        /// <summary>
        /// UI.Unification groups this print-preview dialog key with the Gerber dialog keys below.
        /// </summary>
        public const string cOptionPrintPreviewCompositeDialog = "UI.Unification.PrintPreviewDialog";

        //26.07.2018 #68066
        public const string cOptionGerberCompositeDialog = "UI.Unification.GerberDialog";
        /// <summary>
        /// Extends UI.Unification.GerberDialog above with ShowMirrorColumn.
        /// </summary>
        public const string cOptionGerberCompositeDialogMirrorColumn = "UI.Unification.GerberDialog.ShowMirrorColumn";

        //S#66750
        public const string cOptionMultiselectionDragThreshold = "PCB.Rendering.MultiselectionDrag";

        // 12/21/2018, #68760
        public const string cOptionOptimizeComponentRotation = "PCB.CleanUp.OptimizeComponentRotation";

        public const string cOptionBOMCompare = "BOM.Compare";

        // 12/21/2018, #57779
        public const string cOptionSelectionOptimizeDelayOnClick = "PCB.Selection.OptimizeDelayOnClick";
        //#68970
        public const string	cOptionComponentAnyLayerPlacement = "PCB.Component.AnyLayerPlacement";

        // #69308	Add new option for enabling/disabling auto-rajusting of paste mask in the Pad properties dialog
        public const string	cOptionPad_NoPasteMask = "PCB.PasteMask.NoPaste";
        /// <summary>
        /// Joins the PCB.PasteMask.NoPaste key above; the value ends in Displaying3D, not ShowIn3D.
        /// </summary>
        public const string cOptionPad_PasteMask_ShowIn3D = "PCB.PasteMask.Displaying3D";
        public const string cOptionPad_PasteMask_Percentage = "PCB.PasteMask.Percentage";
        /// <summary>
        /// Percentage and OutputForVariants complete the PCB.PasteMask group.
        /// </summary>
        public const string cOptionPad_PasteMask_OutputForVariants = "PCB.PasteMask.OutputForVariants";

        public const string cOptionActiveBOMDesignPreview = "BOM.ActiveBOMDesignPreview";

        public const string cOptionPCBCounterHoles = "PCB.CounterHoles";

        //S#69503
        public const string cOptionIPC4761Support = "PCB.IPC4761Support";

        /// <summary>
        /// The constant name says LatestOCC while the key text is PCB.OpenCascadeLatestVersion.
        /// </summary>
        public const string cOptionUseLatestOCC = "PCB.OpenCascadeLatestVersion";
        public const string cOptionUseTeighaNet = "PCB.TeighaNet";

        public const string cOptionPreventSelfIntersections = "PCB.PreventSelfIntersections";
        public const string cOptionHealthCheckMonitor = "PCB.HealthCheckMonitor";

        //for 63442
        public const string cOptionPCBPrintNotFittedComponents = "PCB.PrintNotFittedComponents";
        //for 68957
        public const string cOptionPCBComponentLockPrimitives = "PCB.Component.LockPrimitives";

        //for 69159
        public const string cOptionPCBRulesRelativeTarget = "PCB.Rules.RelativeTarget";

        //for 69849
        public const string cOptionPCBCopyPasteNetsPriority = "PCB.CopyPaste.NetsPriority";

        // 18.06.2018, #63592
        public const string cOption3DLayoutEnable = "3DLayout.Enable";


        // 12.05.2019 #58970
        public const string cOption3DLayoutNetLineWidth = "3DLayout.NetLineWidth";

        // 13.05.2019 #58972
        public const string cOption3DLayoutNetLineTransparency = "3DLayout.NetLineTransparency";

        // 13.05.2019 #58975
        public const string cOption3DLayoutRenderElementsCountMultiplier = "3DLayout.RenderElementsCountMultiplier";


        //19.10.2018 S#62092
        public const string cOption3DLayoutRecordReplayRouter = "3DLayout.RecordReplayRouter";

        // 15.11.2018 S#64237
        public const string cOption3DLayoutCorrectTrackShapes = "3DLayout.CorrectTrackShapes";

        // 30.11.2018 S#63867
        public const string cOption3DLayoutAutoRoute = "3DLayout.AutoRoute";

        // S#65827
        public const string cOption3DLayoutTrackToTrackMergeMode = "3DLayout.TrackToTrackMergeMode";
        /// <summary>
        /// Pairs with TrackToTrackMergeMode above under 3DLayout.
        /// </summary>
        public const string cOption3DLayoutPadToTrackMergeMode = "3DLayout.PadToTrackMergeMode";

        // 28.11.2018
        public const string cOption3DLayoutMeshAgleDev = "3DLayout.Mesh.AgleDev";
        public const string cOption3DLayoutMeshSag = "3DLayout.Mesh.Sag";
        public const string cOption3DLayoutMeshSagRatio = "3DLayout.Mesh.SagRatio";
        public const string cOption3DLayoutMeshLength = "3DLayout.Mesh.Length";
        /// <summary>
        /// The RoutingMesh keys repeat the four Mesh children above, AgleDev, Sag, SagRatio and
        /// Length, one to one.
        /// </summary>
        public const string cOption3DLayoutRoutingMeshAgleDev = "3DLayout.RoutingMesh.AgleDev";
        public const string cOption3DLayoutRoutingMeshSag = "3DLayout.RoutingMesh.Sag";
        public const string cOption3DLayoutRoutingMeshSagRatio = "3DLayout.RoutingMesh.SagRatio";
        public const string cOption3DLayoutRoutingMeshLength = "3DLayout.RoutingMesh.Length";

        // 28.11.2018 S#64229
        public const string cOption3DLayoutExportExtrude = "3DLayout.Export.Extrude";

        // 28.11.2018 S#64229
        public const string cOption3DLayoutExportExtrudeIntoSubstrate = "3DLayout.Export.ExtrudeIntoSubstrate";

        // 28.11.2018 S#64229
        public const string cOption3DLayoutExportWithSubstrate = "3DLayout.Export.WithSubstrate";

        // 28.11.2018 S#64229
        public const string cOption3DLayoutExportAsSinglePart = "3DLayout.Export.AsSinglePart";

        // 28.11.2018 S#64236
        public const string cOption3DLayoutComponentDragKeepOrientation = "3DLayout.ComponentDrag.KeepOrientation";

        /// <summary>
        /// ComponentSearch keys start here; ComponentPartSearch.PerformanceMetrics below uses a
        /// different prefix, and the UseAdvancedCache, UseForModelsBrowsing and
        /// ComponentsAdoptionEnabled keys sit elsewhere in the class.
        /// </summary>
        public const string cOptionComponentSearchLegacyAFSFilters = "ComponentSearch.LegacyAFS.Filters";
        public const string cOptionComponentSearchBackgroundCaching = "ComponentSearch.BackgroundCaching";
        /// <summary>
        /// Extends ComponentSearch.BackgroundCaching with a Threads segment.
        /// </summary>
        public const string cOptionComponentSearchBackgroundCachingThreads = "ComponentSearch.BackgroundCaching.Threads";
        public const string cOptionComponentPartSearchPerformanceMetrics = "ComponentPartSearch.PerformanceMetrics";
        public const string cOptionComponentSearchInGridFiltering = "ComponentSearch.InGridFiltering";
        public const string cOptionComponentSearchAutoSearch = "ComponentSearch.AutoSearch";
        public const string cOptionComponentSearchGenericComponents = "ComponentSearch.GenericComponents";

        public const string cOptionComponentSearchUseAdvancedCache = "ComponentSearch.UseAdvancedCache";
        
        /// <summary>
        /// A single-segment key with no area prefix, like HideNonAvailableServerActions further
        /// down.
        /// </summary>
        public const string cOptionLibraryHealth = "LibraryHealth";

        public const string cOptionUIDesignReuse = "UI.DesignReuse";

        //07/06/2018, #65740
        public const string cOptionMPSShowSimulationModelPreview = "MPS.ShowSimulationModelPreview";

        //10/09/2018, #61966
        public const string cOptionSimulationMeasurements = "Simulation.Measurements";

        //#62947
        public const string cOptionSimulationSensitivity = "Simulation.Sensitivity";

        //#62719
        public const string cOptionSimulationModelAutoAssign = "Simulation.ModelAutoAssign";

        //#S#70268
        public const string cOptionSimulationDigitalNodes = "Simulation.DigitalNodes";

        //S#67875
        public const string cOptionSimulationNewSimModelDialogForServerComponent = "Simulation.NewSimModelDialogForServerComponent";

        //S#69730
        public const string cOptionMBSConnectionPathFindRebuildSegmentsCount = "MBS.Connection.PathFind.RebuildSegmentsCount";

        /// <summary>
        /// Legacy.Scripts and Legacy.MainWindowCaption add two more Legacy keys outside the PCB
        /// area.
        /// </summary>
        public const string cOptionLegacyScriptsSupportOldLanguages = "Legacy.Scripts.SupportOldLanguages";

        public const string cOptionLegacyMainWindowCaption = "Legacy.MainWindowCaption";

        // 07.08.2019 S#68611/#65000/#65168
        public const string cOptionPrinterSystemCreatePrinterDC = "System.PrinterSystem.CreatePrinterDC";

        public const string cOptionHideNonAvailableServerActions = "HideNonAvailableServerActions";

        /// <summary>
        /// Draftsman.OCC and Draftsman.UI nest under Draftsman, separate from the top-level OCC and
        /// UI prefixes.
        /// </summary>
        public const string cOptionDraftsmanOCCUseModelCache = "Draftsman.OCC.UseModelCache";
        public const string cOptionDraftsmanUISoftwareRender = "Draftsman.UI.SoftwareRender";

        public const string cOptionComponentSearchUseForModelsBrowsing = "ComponentSearch.UseForModelsBrowsing";

        /// <summary>
        /// Shares the Explorer prefix with the ShowSystemFolders key below.
        /// </summary>
        public const string cOptionExplorerShowContentVault = "Explorer.ShowContentVault";

        // S#71466/72493
        // Explorer.ShowSystemFolders
        public const string cOptionExplorerShowSystemFolders = "Explorer.ShowSystemFolders";

        /// <summary>
        /// Draftsman.Comments and BOM.Comments end in the same segment under different areas.
        /// </summary>
        public const string cOptionDraftsmanComments = "Draftsman.Comments";
        public const string cOptionBomComments = "BOM.Comments";

        // S#70286
        public const string cOptionModernBoardStackGenerator = "PCB.ModernBoardStackGenerator";

        // #69745
        public const string cOptionPCBRulesMinimumAnnularRingConnected = "PCB.Rules.MinimumAnnularRingConnected";

        public const string cOptionCreateLibraryDialog = "UI.CreateLibraryDialog";

        public const string cOptionUseCefSharp97 = "System.UseCefSharp97";

        public const string cOptionActionableDocumentStatuses = "UI.ActionableDocumentStatuses";

        // #82103
        public const string cOptionPCBRenderingSelfIntersectedRegions = "PCB.Rendering.SelfIntersectedRegions";

        public const string cOptionSynchronizationContext = "System.SynchronizationContext";

        // S#88557
        // Restore Component Adoption option
        public const string cOptionComponentAdoptionEnabled = "ComponentSearch.ComponentsAdoptionEnabled";

        //S#94177 N2056
        public const string cOptionPadCustomShape = "PCB.Pad.CustomShape";
        //S#94178 N2055
        public const string cOptionPadCustomShapeSnapPoints = "PCB.Pad.CustomShape.SnapPoints";
        //S#94176 N2054
        public const string cOptionPadCustomShapeFingers = "PCB.Pad.CustomShape.Finger";
        //S#96190 N2120
        public const string cOptionUIDocumentTabDropdownSorting = "UI.DocumentTabDropdownSorting";
        //S#102839
        public const string cOptionShowModernVariantsManagerDocument = "UI.ModernVariantsManager";
        //S#104147
        public const string cOptionPCBComponentModifiedToOutputs = "PCB.Component.ModifiedToOutputs";
        
    }
}
