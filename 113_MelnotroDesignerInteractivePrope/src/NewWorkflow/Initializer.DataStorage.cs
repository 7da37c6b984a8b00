/*
 * Fills the DataStorage.Instance object with everything the PCB property panel needs, and does
 * nothing on later calls once a run has finished. InitializeDataStorage first stores three
 * factories in instance fields. It then registers the board, footprint-library and 3D document
 * kinds, each with a delegate that builds shared data when invoked, and all three share one
 * resource dictionary and one support object. Next it pairs each property view model type with its
 * view and a PropVmFactoryReflection holding that model's extra dependencies, taken from the
 * Initializer's service, formatter and converter fields. The common mappings and
 * RegisterDataObjects run last, and only then is isInitialized set.
 */
using System;
using System.Diagnostics;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.Views;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentTextLink;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ReuseBlock;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TestPoint;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.ArcGeometry;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.AccordionPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.Body3dModelTypes;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.NetInformation;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.Views.PolygonPourPreview;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.Data;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View;
using PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow
{
    internal partial class Initializer
    {
        /// <summary>
        /// Fills the shared DataStorage for the PCB provider. It registers the board,
        /// footprint-library and 3D document kinds first, then maps each property view model to the
        /// view that shows it, and finally adds the common properties and the data objects. Once it
        /// completes, later calls return at once.
        /// </summary>
        public void InitializeDataStorage()
        {
            // The flag is set only on the last line, so a call that throws partway leaves it
            // false. A later call then starts over from the top and repeats every registration
            // that had already gone through before the throw.
            if (isInitialized)
            {
                // A repeat call after a finished run ends here. The loader factory fields
                // therefore keep the objects built by the first run, and nothing in this method
                // assigns them again.
                return;
            }

            var sw = new Stopwatch();

            // These three factories are stored in fields before any lambda below is built. The
            // shared-data lambdas read the fields through the instance when they are invoked, so
            // they see whatever the fields hold at that moment, not a copy taken here.
            componentDataLoaderFactory = new PcbComponentDataLoaderFactory(vaultItemService, colorService);
            // Both loader factories are built from the same vault item service and color service,
            // passed in the same order. Each document kind's shared data later receives both
            // factories side by side.
            reuseBlockDataLoaderFactory = new PcbReuseBlockDataLoaderFactory(vaultItemService, colorService);
            // The net-information factory is handed to NetInformationViewModel below. It must
            // therefore exist before that registration runs.
            additionalNetInformationViewModelFactory = new AdditionalNetInformationViewModelFactory(settingsService,
                delayFormatter, 
                lengthFormatter, 
                currentFormatter,
                resistanceFormatter);

            // Every registration below goes through this one local, and so do the common
            // initializer and RegisterDataObjects at the end. All PCB document kinds and property
            // mappings therefore land in the same storage object.
            var newWorkflow = DataStorage.Instance;

            // One ResourceDictionary and one external-support object are shared by all three
            // document kinds registered below. A change made to either one through one kind is
            // therefore seen by the other two.
            var res = new ResourceDictionary();
            // Both objects are created once per run. The resource dictionary is passed on empty,
            // and nothing in this method adds entries to it.
            var externalSupportInfo = new PcbExternalObjectSupportInfo();

            // The filter is fetched each time the delegate runs, not when it is built here. If
            // PCBServer is null or is not an IPCBServerModule, the conditional access yields null
            // and the adapter is built around that null.
            Func<ISelectionFilterAdapter> getPostSelectionFilterPcb = () =>
            {
                // The same DocumentKind.PCB text is both the argument to the server here and the
                // registration key below, so the filter requested always matches the kind it is
                // stored under.
                var postSelectionFilter =
                    (global::PCB.GlobalVars.PCBServer as PCBInterfaces.IPCBServerModule)?.GetInspectorSelectionFilter(
                        DocumentKind.PCB.ToString());
                // A new adapter is constructed unconditionally, so the delegate itself never
                // returns null. When the server lookup yields nothing, the caller gets an adapter
                // wrapping a null filter instead.
                return new SelectionFilterAdapter(postSelectionFilter);
            };
            // The kind is keyed by the enum's ToString. The shared-data factory passes nameof of
            // the same member, and for a single named enum value both give the same text; for
            // example, DocumentKind.PCB gives "PCB" either way. Each invocation of the lambda
            // builds a new PcbPropertiesSharedData.
            newWorkflow.RegisterDocumentKindData(
                new DocumentKindData(DocumentKind.PCB.ToString(), getPostSelectionFilterPcb,
                    () => new PcbPropertiesSharedData(nameof(DocumentKind.PCB), analyticsService, componentDataLoaderFactory, reuseBlockDataLoaderFactory, lengthFormatter), res, externalSupportInfo));

            // This delegate is the same as the board one but asks the server for the
            // footprint-library filter. Its key must match the DocumentKind.PCBLIB name used in
            // the registration below it.
            Func<ISelectionFilterAdapter> getPostSelectionFilterPcbLib = () =>
            {
                // Only the kind passed to GetInspectorSelectionFilter differs from the board
                // delegate. The cast and the null handling are the same, and the server is looked
                // up again on every call.
                var postSelectionFilter =
                    (global::PCB.GlobalVars.PCBServer as PCBInterfaces.IPCBServerModule)?.GetInspectorSelectionFilter(
                        DocumentKind.PCBLIB.ToString());
                // As with the board delegate, an adapter is returned even when no filter was
                // obtained.
                return new SelectionFilterAdapter(postSelectionFilter);
            };
            // The library kind reuses the very same res, externalSupportInfo and factory fields as
            // the board kind. Only its key, the name given to its shared data and its filter
            // delegate differ.
            newWorkflow.RegisterDocumentKindData(
                new DocumentKindData(DocumentKind.PCBLIB.ToString(), getPostSelectionFilterPcbLib, () => new PcbPropertiesSharedData(nameof(DocumentKind.PCBLIB), analyticsService, componentDataLoaderFactory, reuseBlockDataLoaderFactory, lengthFormatter), res, externalSupportInfo));

            // The 3D kind is registered with no selection-filter delegate, unlike the board and
            // library kinds. It still gets its own shared data built from the same factories and
            // formatters.
            newWorkflow.RegisterDocumentKindData(
                new DocumentKindData(DocumentKind.Pcb3DR.ToString(), null,
                    () => new PcbPropertiesSharedData(nameof(DocumentKind.Pcb3DR), analyticsService, componentDataLoaderFactory, reuseBlockDataLoaderFactory, lengthFormatter), res, externalSupportInfo));

            // This takes the factory built at the top of the method rather than separate
            // formatters. Moving this line above that assignment would pass null.
            newWorkflow.RegisterProperty(typeof(NetInformationViewModel), typeof(NetInformationView),
                new PropVmFactoryReflection<NetInformationViewModel>(new object[] {additionalNetInformationViewModelFactory}));

            // Each mapping pairs a view model type with the view that shows it. The object array
            // holds the extra dependencies handed to the factory for that view model, so keep its
            // contents and order in step with what the view model takes whenever either side
            // changes.
            newWorkflow.RegisterProperty(typeof(DesignatorViewModel), typeof(SimpleTextBoxWithBtnPropertyView),
                new PropVmFactoryReflection<DesignatorViewModel>());
            // LayerViewModel and RestrictedLayerViewModel share one view, and
            // RouteToolPathLayerViewModel uses it too further down. A change to LayerView affects
            // all three.
            newWorkflow.RegisterProperty(typeof(LayerViewModel), typeof(LayerView),
                new PropVmFactoryReflection<LayerViewModel>());
            // Each object array here is built when its line runs, so it holds whatever the fields
            // contain at that point. Unlike the shared-data lambdas above, a field assigned later
            // is never seen by these factories. This entry, like many below, passes no array at
            // all and gets nothing extra from the Initializer's fields.
            newWorkflow.RegisterProperty(typeof(RestrictedLayerViewModel), typeof(LayerView),
                new PropVmFactoryReflection<RestrictedLayerViewModel>());
            // The navigation service goes to every model here that links to another object: the
            // net editor, the locked-primitive info, the shared group, the text parameter
            // navigator, and the designator and comment links.
            newWorkflow.RegisterProperty(typeof(NetEditorViewModel), typeof(NetEditorView),
                new PropVmFactoryReflection<NetEditorViewModel>(new object[] { navigationPcbService }));
            // Delay values take the delay formatter, not the length formatter, yet they use the
            // same plain text box view as dozens of length fields. The formatter is what sets this
            // entry apart from its neighbours.
            newWorkflow.RegisterProperty(typeof(PropagationDelayViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<PropagationDelayViewModel>(new object[] {delayFormatter}));
            // This is a length in the same generic text box as the delay above. The two entries
            // differ only in the formatter handed over.
            newWorkflow.RegisterProperty(typeof(PinPackageLengthViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<PinPackageLengthViewModel>(new object[] { lengthFormatter }));
            // This enumerated choice uses the shared combo box and is given no formatter or
            // converter.
            newWorkflow.RegisterProperty(typeof(ElectricalTypeViewModel), typeof(SimpleComboBoxPropertyView),
                new PropVmFactoryReflection<ElectricalTypeViewModel>());
            newWorkflow.RegisterProperty(typeof(TemplateViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<TemplateViewModel>());
            // The library selector is one of the entries with a dedicated view rather than one of
            // the shared Simple*PropertyView types.
            newWorkflow.RegisterProperty(typeof(LibraryViewModel),
                typeof(LibraryView), new PropVmFactoryReflection<LibraryViewModel>());
            // The jumper id is the only mapping in this method that uses the numeric up-down view.
            newWorkflow.RegisterProperty(typeof(JumperIdViewModel),
                typeof(SimpleNumericUpDownPropertyView), new PropVmFactoryReflection<JumperIdViewModel>());
            // The polar and plain location models take a double converter as well as the length
            // formatter. The Cartesian one takes only the formatter.
            newWorkflow.RegisterProperty(typeof(LocationViewModel), typeof(LocationView),
                new PropVmFactoryReflection<LocationViewModel>(new object[] {lengthFormatter, doubleConverter}));
            // The polar location takes the same two dependencies in the same order as the plain
            // location: the length formatter first and the double converter second.
            newWorkflow.RegisterProperty(typeof(LocationPolarViewModel), typeof(LocationPolarView),
                new PropVmFactoryReflection<LocationPolarViewModel>(new object[] { lengthFormatter, doubleConverter }));
            newWorkflow.RegisterProperty(typeof(LocationCartesianViewModel), typeof(LocationCartesianView),
                new PropVmFactoryReflection<LocationCartesianViewModel>(new object[] { lengthFormatter }));
            // The visualizer takes settings before analytics. BoardGridManagerViewModel further
            // down takes the same two services the other way round, so copying an array between
            // these two entries would swap them.
            newWorkflow.RegisterProperty(typeof(PadViaVisualizerViewModel), typeof(PadViaVisualizerView),
                new PropVmFactoryReflection<PadViaVisualizerViewModel>(new object[] {settingsService, analyticsService}));
            // This has four dependencies in a fixed order: formatter, shape service, then the
            // double and byte percentage converters.
            newWorkflow.RegisterProperty(typeof(PadViaStackViewModel), typeof(PadViaStackView),
                new PropVmFactoryReflection<PadViaStackViewModel>(new object[]
                {
                    lengthFormatter, shapeService, doublePercentageConvertor, bytePercentageConvertor
                }));
            // The hole view gets only the length formatter. The pad-stack entry just above is the
            // one that also needs the shape service and both percentage converters.
            newWorkflow.RegisterProperty(typeof(HoleViewModel), typeof(HoleView),
                new PropVmFactoryReflection<HoleViewModel>(new object[] {lengthFormatter}));
            // The angle-degree converter comes after the length formatter.
            // Board3dAlignmentGridViewModel takes the identical pair in the identical order.
            newWorkflow.RegisterProperty(typeof(PadFeaturesViewModel), typeof(PadFeaturesView),
                new PropVmFactoryReflection<PadFeaturesViewModel>(new object[] { lengthFormatter, angleDegreeConverter}));
            // Fabrication and assembly test points share TestPointView.
            newWorkflow.RegisterProperty(typeof(FabricationTestPointViewModel), typeof(TestPointView),
                new PropVmFactoryReflection<FabricationTestPointViewModel>());
            // Like the fabrication model above, this test point model is given no dependencies.
            newWorkflow.RegisterProperty(typeof(AssemblyTestPointViewModel), typeof(TestPointView),
                new PropVmFactoryReflection<AssemblyTestPointViewModel>());
            // Rectangle size has its own view. The chamfer/fillet size and the track width that
            // follow use the plain text box, each with the single length formatter.
            newWorkflow.RegisterProperty(typeof(RectangleSizeViewModel), typeof(RectangleSizeView),
                new PropVmFactoryReflection<RectangleSizeViewModel>(new object[] { lengthFormatter }));
            newWorkflow.RegisterProperty(typeof(RectangleChamferFilletSizeViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<RectangleChamferFilletSizeViewModel>(new object[] { lengthFormatter }));
            newWorkflow.RegisterProperty(typeof(RectangleTrackWidthViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<RectangleTrackWidthViewModel>(new object[] { lengthFormatter }));
            // Corner mode is the only rectangle entry that goes to the combo box and gets no
            // formatter.
            newWorkflow.RegisterProperty(typeof(RectangleCornerModeViewModel), typeof(SimpleComboBoxPropertyView),
                new PropVmFactoryReflection<RectangleCornerModeViewModel>());
            // Keepout restrictions get a dedicated view and no dependencies.
            newWorkflow.RegisterProperty(typeof(KeepoutRestrictionsViewModel), typeof(KeepoutRestrictionsView),
                new PropVmFactoryReflection<KeepoutRestrictionsViewModel>());
            // Paste mask is the only mask entry that also takes the double percentage converter,
            // placed after the length formatter. The field is named doublePercentageConvertor and
            // must be referenced by that name.
            newWorkflow.RegisterProperty(typeof(PasteMaskViewModel), typeof(PadPasteMaskView),
                new PropVmFactoryReflection<PasteMaskViewModel>(new object[]
                {
                    lengthFormatter, doublePercentageConvertor
                }));
            // The solder mask model maps to ViaSolderMaskView, while the paste mask above maps to
            // PadPasteMaskView. The solder mask takes only the length formatter.
            newWorkflow.RegisterProperty(typeof(SolderMaskViewModel), typeof(ViaSolderMaskView),
                new PropVmFactoryReflection<SolderMaskViewModel>(new object[] { lengthFormatter }));
            newWorkflow.RegisterProperty(typeof(PrimitiveLockedInfoViewModel),
                typeof(PrimitiveLockedInfoView),
                new PropVmFactoryReflection<PrimitiveLockedInfoViewModel>(new object[] {navigationPcbService}));
            // pcbHelperService goes to three models in this method: the drill pair, the board info
            // and the via-fencing template layer pairs.
            newWorkflow.RegisterProperty(typeof(DrillPairViewModel),
                typeof(DrillPairView), new PropVmFactoryReflection<DrillPairViewModel>(new object[] {pcbHelperService}));
            // Via types and features come with no dependencies, unlike the pad and hole entries
            // above that need the length formatter.
            newWorkflow.RegisterProperty(typeof(ViaTypesAndFeaturesViewModel), typeof(ViaTypesAndFeaturesView),
                new PropVmFactoryReflection<ViaTypesAndFeaturesViewModel>());

            // The view type is written with its namespace so that the name resolves to the PCB
            // arc-geometry view rather than to a type of the same name in another imported
            // namespace.
            newWorkflow.RegisterProperty(typeof(ArcGeometryViewModel),
                typeof(Providers.PCB.Views.NewWorkflow.Views.ArcGeometry.ArcGeometryView),
                new PropVmFactoryReflection<ArcGeometryViewModel>(new object[]
                {
                    settingsService,
                    lengthFormatter,
                    doubleConverter,
                    analyticsService
                }));
            // Shared groups take only the navigation service.
            newWorkflow.RegisterProperty(typeof(SharedGroupViewModel), typeof(SharedGroupView),
                new PropVmFactoryReflection<SharedGroupViewModel>(new object[] {navigationPcbService}));
            // Track width, start, end and length all take the length formatter alone. Only the
            // view differs: the start and end use the double text box, and width and length use
            // the single one.
            newWorkflow.RegisterProperty(typeof(TrackWidthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<TrackWidthViewModel>(new object[] {lengthFormatter}));
            // SimpleDoubleTextBoxPropertyView is also used by the dimension start and end points,
            // the wirebonding length and the board sheet coordinates, each with the length
            // formatter.
            newWorkflow.RegisterProperty(typeof(TrackStartViewModel),
                typeof(SimpleDoubleTextBoxPropertyView),
                new PropVmFactoryReflection<TrackStartViewModel>(new object[] { lengthFormatter }));
            // This entry mirrors the start entry exactly apart from the model type.
            newWorkflow.RegisterProperty(typeof(TrackEndViewModel),
                typeof(SimpleDoubleTextBoxPropertyView),
                new PropVmFactoryReflection<TrackEndViewModel>(new object[] { lengthFormatter }));
            // Track length uses the single text box even though, like start and end, it takes the
            // length formatter.
            newWorkflow.RegisterProperty(typeof(TrackLengthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<TrackLengthViewModel>(new object[] {lengthFormatter}));
            // Region kind is a combo box choice with no dependencies.
            newWorkflow.RegisterProperty(typeof(RegionKindViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<RegionKindViewModel>());
            // The arc approximation view needs the length formatter only.
            newWorkflow.RegisterProperty(typeof(RegionArcApproxViewModel),
                typeof(RegionArcApproxView), new PropVmFactoryReflection<RegionArcApproxViewModel>(new object[] {lengthFormatter}));
            // The area is shown read-only in a text block and formatted by the area formatter, not
            // the length formatter.
            newWorkflow.RegisterProperty(typeof(AreaViewModel),
                typeof(SimpleTextBlockPropertyView), new PropVmFactoryReflection<AreaViewModel>(new object[] {areaFormatter}));
            // angleConverter is used by this entry alone. It is a separate field from the
            // angleDegreeConverter given to the pad features and the 3D alignment grid.
            newWorkflow.RegisterProperty(typeof(OutlineVerticesViewModel),
                typeof(OutlineVerticesView), new PropVmFactoryReflection<OutlineVerticesViewModel>(new object[]
                {
                    settingsService,
                    lengthFormatter, 
                    angleConverter
                }));
            // The profile takes the same four dependencies in the same order as the arc geometry
            // entry: settings, length formatter, double converter, then analytics.
            newWorkflow.RegisterProperty(typeof(WirebondingProfileViewModel),
                typeof(WirebondingProfileView),
                new PropVmFactoryReflection<WirebondingProfileViewModel>(new object[]
                {
                    settingsService,
                    lengthFormatter,
                    doubleConverter,
                    analyticsService
                }));
            // Wirebonding length shares the double text box view with the track start and end.
            newWorkflow.RegisterProperty(typeof(WirebondingLengthViewModel),
                typeof(SimpleDoubleTextBoxPropertyView),
                new PropVmFactoryReflection<WirebondingLengthViewModel>(new object[] { lengthFormatter }));
            // Cavity height, like most single lengths, is a plain text box with the length
            // formatter.
            newWorkflow.RegisterProperty(typeof(RegionCavityHeightViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<RegionCavityHeightViewModel>(new object[] { lengthFormatter }));
            // Text type gets a dedicated view and nothing injected.
            newWorkflow.RegisterProperty(typeof(TextTypeViewModel),
                typeof(TextTypeView), new PropVmFactoryReflection<TextTypeViewModel>());
            // The text models that use the "WithFontsAvailabilityCheck" views are grouped by view
            // here. Mirror, font height, width and height all go through that family.
            newWorkflow.RegisterProperty(typeof(TextMirrorViewModel),
                typeof(SimpleCheckBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<TextMirrorViewModel>());
            // Font height uses the font-availability text box and the length formatter, the same
            // pair as text width and height below.
            newWorkflow.RegisterProperty(typeof(TextFontHeightViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<TextFontHeightViewModel>(new object[] { lengthFormatter }));
            // Font type sits among the font-check entries but has its own view. It is the only
            // text model here that gets both the length formatter and the analytics service.
            newWorkflow.RegisterProperty(typeof(TextFontTypeViewModel),
                typeof(TextFontTypeView), new PropVmFactoryReflection<TextFontTypeViewModel>(new object[] {lengthFormatter, analyticsService}));
            // Width matches font height: it has the same view and the same single formatter.
            newWorkflow.RegisterProperty(typeof(TextWidthViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView), new PropVmFactoryReflection<TextWidthViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(TextHeightViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<TextHeightViewModel>(new object[] { lengthFormatter }));
            // Render mode takes the length formatter even though it has a dedicated view.
            // Symbology mode right after it takes nothing.
            newWorkflow.RegisterProperty(typeof(TextRenderModeViewModel),
                typeof(TextRenderModeView), new PropVmFactoryReflection<TextRenderModeViewModel>(new object[] {lengthFormatter }));
            newWorkflow.RegisterProperty(typeof(TextSymbologyModeViewModel),
                typeof(TextSymbologyModeView),
                new PropVmFactoryReflection<TextSymbologyModeViewModel>());
            // The QR mode model receives only the analytics service, while the QR size mode after
            // it receives only the length formatter.
            newWorkflow.RegisterProperty(typeof(TextQrModeViewModel),
                typeof(TextQrModeView), new PropVmFactoryReflection<TextQrModeViewModel>(new object[] {analyticsService}));
            newWorkflow.RegisterProperty(typeof(TextQrSizeModeViewModel),
                typeof(TextQrSizeModeView),
                new PropVmFactoryReflection<TextQrSizeModeViewModel>(new object[] { lengthFormatter }));
            // Border mode follows the QR size pattern: a dedicated view with the length formatter
            // only.
            newWorkflow.RegisterProperty(typeof(TextBorderModeViewModel),
                typeof(TextBorderModeView),
                new PropVmFactoryReflection<TextBorderModeViewModel>(new object[] { lengthFormatter }));
            // Parameter name is plain text with no formatter.
            newWorkflow.RegisterProperty(typeof(TextParameterNameViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<TextParameterNameViewModel>());
            newWorkflow.RegisterProperty(typeof(TextParameterNavigateToComponentViewModel),
                typeof(TextParameterNavigateToComponentView),
                new PropVmFactoryReflection<TextParameterNavigateToComponentViewModel>(new object[] { navigationPcbService }));
            // Auto-position has its own view and no dependencies.
            newWorkflow.RegisterProperty(typeof(TextParameterAutoPositionViewModel),
                typeof(TextParameterAutoPositionView),
                new PropVmFactoryReflection<TextParameterAutoPositionViewModel>());

            // Component parameters take no dependencies. The board and library footprint parameter
            // entries further down each take the settings service.
            newWorkflow.RegisterProperty(typeof(ComponentParametersViewModel),
                typeof(ComponentParametersView), new PropVmFactoryReflection<ComponentParametersViewModel>());
            // Designator and comment links share ComponentTextLinkView, and both need the
            // navigation service.
            newWorkflow.RegisterProperty(typeof(DesignatorLinkViewModel),
                typeof(ComponentTextLinkView), new PropVmFactoryReflection<DesignatorLinkViewModel>(new object[] { navigationPcbService }));
            // This entry has the same shape as the designator link; only the view model type
            // differs.
            newWorkflow.RegisterProperty(typeof(CommentLinkViewModel),
                typeof(ComponentTextLinkView), new PropVmFactoryReflection<CommentLinkViewModel>(new object[] { navigationPcbService }));

            // The component area uses an editable text box. The plain area above uses a read-only
            // text block.
            newWorkflow.RegisterProperty(typeof(ComponentAreaViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<ComponentAreaViewModel>(new object[] { areaFormatter }));
            // Among the component entries, only area and height carry a dependency. The rest, like
            // this one, get none.
            newWorkflow.RegisterProperty(typeof(ComponentSourceDescriptionViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ComponentSourceDescriptionViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentKindViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<ComponentKindViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentDesignItemIdViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ComponentDesignItemIdViewModel>());
            // Component source shares the text box with a button with the designator near the top,
            // the footprint name below and the design view source document.
            newWorkflow.RegisterProperty(typeof(ComponentSourceViewModel),
                typeof(SimpleTextBoxWithBtnPropertyView), new PropVmFactoryReflection<ComponentSourceViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentRevisionStateViewModel),
                typeof(ComponentRevisionStateView),
                new PropVmFactoryReflection<ComponentRevisionStateViewModel>());
            // Component height takes the length formatter, while the component area above takes
            // the area formatter.
            newWorkflow.RegisterProperty(typeof(ComponentHeightViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<ComponentHeightViewModel>(new object[] { lengthFormatter }));
            // Opacity takes the double percentage converter alone, with no length formatter.
            newWorkflow.RegisterProperty(typeof(Body3dOpacityViewModel),
                typeof(Body3dOpacityView), new PropVmFactoryReflection<Body3dOpacityViewModel>(new object[] { doublePercentageConvertor }));
            newWorkflow.RegisterProperty(typeof(ComponentPrimitivesLockViewModel),
                typeof(ComponentPrimitivesLockView),
                new PropVmFactoryReflection<ComponentPrimitivesLockViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentFootprintNameViewModel),
                typeof(SimpleTextBoxWithBtnPropertyView), new PropVmFactoryReflection<ComponentFootprintNameViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentFootprintSourceViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ComponentFootprintSourceViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentFootprintDesignItemIdViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ComponentFootprintDesignItemIdViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentFootprintDescriptionViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ComponentFootprintDescriptionViewModel>());
            // Pin swapping and part swapping are the two component check boxes, and both take
            // nothing.
            newWorkflow.RegisterProperty(typeof(ComponentEnablePinSwappingViewModel),
                typeof(SimpleCheckBoxPropertyView),
                new PropVmFactoryReflection<ComponentEnablePinSwappingViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentEnablePartSwappingViewModel),
                typeof(SimpleCheckBoxPropertyView),
                new PropVmFactoryReflection<ComponentEnablePartSwappingViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentSourceDesignatorViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<ComponentSourceDesignatorViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentHierarchicalPathViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<ComponentHierarchicalPathViewModel>());
            newWorkflow.RegisterProperty(typeof(ComponentChannelOffsetViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<ComponentChannelOffsetViewModel>());
            // The reuse block link and the reuse block entries each get a dedicated view and no
            // dependencies. The reuse-block loader factory built at the top goes only into the
            // shared data, not into these view models.
            newWorkflow.RegisterProperty(typeof(ComponentReuseBlockLinkViewModel),
                typeof(ComponentReuseBlockLinkView),
                new PropVmFactoryReflection<ComponentReuseBlockLinkViewModel>());

            newWorkflow.RegisterProperty(typeof(ComponentReuseBlockViewModel),
                typeof(ComponentReuseBlockView),
                new PropVmFactoryReflection<ComponentReuseBlockViewModel>());


            // This model takes the delay formatter first and the length formatter second. The same
            // order is used for both interactive net models further down.
            newWorkflow.RegisterProperty(typeof(NetPropertiesViewModel),
                typeof(NetPropertiesView),
                new PropVmFactoryReflection<NetPropertiesViewModel>(new object[] { delayFormatter, lengthFormatter }));
            // The plain diff-pair information model takes nothing. Its interactive counterpart
            // near the board health entries takes the delay and length formatters.
            newWorkflow.RegisterProperty(typeof(DiffPairInformationViewModel),
                typeof(DiffPairInformationView),
                new PropVmFactoryReflection<DiffPairInformationViewModel>());

            // Unlike the net models, the accordion target takes the length formatter first and the
            // delay formatter second.
            newWorkflow.RegisterProperty(typeof(AccordionTargetViewModel2),
                typeof(AccordionTargetView2), new PropVmFactoryReflection<AccordionTargetViewModel2>(new object[] {lengthFormatter, delayFormatter}));
            // Accordion preview has the longest array in this method: settings, length formatter,
            // double converter, double percentage converter, then analytics.
            newWorkflow.RegisterProperty(typeof(AccordionPreviewViewModel),
                typeof(AccordionPreviewView), new PropVmFactoryReflection<AccordionPreviewViewModel>(new object[]
                {
                    settingsService,
                    lengthFormatter,
                    doubleConverter,
                    doublePercentageConvertor,
                    analyticsService
                }));

            // Stitching and shielding parameters each take the length formatter alone, as do the
            // via-fencing stitching and shielding entries near the end.
            newWorkflow.RegisterProperty(typeof(StitchingParametersViewModel),
                typeof(StitchingParametersView), new PropVmFactoryReflection<StitchingParametersViewModel>(new object[]
                {
                    lengthFormatter
                }));

            newWorkflow.RegisterProperty(typeof(ShieldingParametersViewModel),
                typeof(ShieldingParametersView), new PropVmFactoryReflection<ShieldingParametersViewModel>(new object[]
                {
                    lengthFormatter
                }));

            // The via-net template has a dedicated view and no dependencies.
            newWorkflow.RegisterProperty(typeof(ShieldingTemplateViaNetViewModel),
                typeof(ShieldingTemplateViaNetView), new PropVmFactoryReflection<ShieldingTemplateViaNetViewModel>());

            // Primitive designator text and description are plain text boxes without dependencies.
            newWorkflow.RegisterProperty(typeof(PcbPrimitiveDesignatorTextViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<PcbPrimitiveDesignatorTextViewModel>());

            newWorkflow.RegisterProperty(typeof(PcbPrimitiveDescriptionViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<PcbPrimitiveDescriptionViewModel>());

            // The reuse-block name and health indicator views come from the common view namespace,
            // not from the PCB views.
            newWorkflow.RegisterProperty(typeof(ReuseBlockNameViewModel),
                typeof(Common.Views.NewWorkflow.Views.ReuseBlockNameView),
                new PropVmFactoryReflection<ReuseBlockNameViewModel>());
            // The PCB layout, revision id and source fields of a reuse block are plain text boxes.
            // They sit between the two entries whose views come from the common namespace.
            newWorkflow.RegisterProperty(typeof(ReuseBlockPCBLayoutViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ReuseBlockPCBLayoutViewModel>());
            newWorkflow.RegisterProperty(typeof(ReuseBlockRevisionIDViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ReuseBlockRevisionIDViewModel>());
            newWorkflow.RegisterProperty(typeof(ReuseBlockSourceViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<ReuseBlockSourceViewModel>());
            // The health indicator needs the color service and the vault helper service, in that
            // order.
            newWorkflow.RegisterProperty(typeof(ReuseBlockHealthIndicatorViewModel),
                typeof(Common.Views.NewWorkflow.Views.HealthIndicatorView),
                new PropVmFactoryReflection<ReuseBlockHealthIndicatorViewModel>(new object[]
                {
                    colorService,
                    vaultHelperService
                }));

            // Pour actions get a dedicated view and no dependencies; the preview below is the one
            // that needs services.
            newWorkflow.RegisterProperty(typeof(PolygonPourActionsViewModel), typeof(PolygonPourActionsView),
                new PropVmFactoryReflection<PolygonPourActionsViewModel>());
            // The pour preview uses a square-mils formatter here, not the areaFormatter used
            // elsewhere for areas.
            newWorkflow.RegisterProperty(typeof(PolygonPourPreviewViewModel),
                typeof(PolygonPourPreviewView),
                new PropVmFactoryReflection<PolygonPourPreviewViewModel>(new object[]
                {
                    settingsService,
                    lengthFormatter, 
                    squareMilsFormatter,
                    analyticsService
                }));

            // Table alignment uses the plain combo box, while units and the drill-table layer
            // pairs further down use the combo box with the font-availability check.
            newWorkflow.RegisterProperty(typeof(TableAlignmentViewModel),
                typeof(SimpleComboBoxPropertyView),
                new PropVmFactoryReflection<TableAlignmentViewModel>());
            // The drill-table footer, layer-stack board thickness and several dimension text
            // settings reuse the font-availability check views.
            newWorkflow.RegisterProperty(typeof(DrillTableFooterViewModel),
                typeof(SimpleCheckBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DrillTableFooterViewModel>());
            // Table line width is the only table entry that puts the length formatter into a plain
            // text box; the other table entries that take it have dedicated views.
            newWorkflow.RegisterProperty(typeof(TableLineWidthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<TableLineWidthViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(UnitsViewModel),
                typeof(SimpleComboBoxWithFontsAvailabilityCheckView), new PropVmFactoryReflection<UnitsViewModel>());
            // Dual units get a dedicated view and no dependencies.
            newWorkflow.RegisterProperty(typeof(DrillTableDualUnitsViewModel),
                typeof(DrillTableDualUnitsView),
                new PropVmFactoryReflection<DrillTableDualUnitsViewModel>());
            newWorkflow.RegisterProperty(typeof(LayerStackTableBoardThicknessViewModel),
                typeof(SimpleCheckBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<LayerStackTableBoardThicknessViewModel>());
            newWorkflow.RegisterProperty(typeof(LayerStackTableBoardMapViewModel),
                typeof(LayerStackTableBoardMapView),
                new PropVmFactoryReflection<LayerStackTableBoardMapViewModel>());
            // The layer-stack columns take settings and then the length formatter. The drill-table
            // columns below add the view representation service in front of that same pair.
            newWorkflow.RegisterProperty(typeof(LayerStackTableColumnsViewModel),
                typeof(LayerStackTableColumnsView),
                new PropVmFactoryReflection<LayerStackTableColumnsViewModel>(new object[] { settingsService, lengthFormatter }));
            // The drill-table columns and symbols both depend on the view representation service.
            // For the columns it is the first argument.
            newWorkflow.RegisterProperty(typeof(DrillTableColumnsViewModel),
                typeof(DrillTableColumnsView),
                new PropVmFactoryReflection<DrillTableColumnsViewModel>(new object[]
                {
                    viewRepresentationService,
                    settingsService,
                    lengthFormatter
                }));
            // Symbols take the view representation service alone.
            newWorkflow.RegisterProperty(typeof(DrillTableSymbolsViewModel),
                typeof(DrillTableSymbolsView),
                new PropVmFactoryReflection<DrillTableSymbolsViewModel>(new object[]
                {
                    viewRepresentationService
                }));
            // The drill table's actions, layer pairs and precision entries take no dependencies.
            newWorkflow.RegisterProperty(typeof(DrillTableActionsViewModel),
                typeof(DrillTableActionsView),
                new PropVmFactoryReflection<DrillTableActionsViewModel>());
            newWorkflow.RegisterProperty(typeof(DrillTableLayersPairsViewModel),
                typeof(SimpleComboBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DrillTableLayersPairsViewModel>());
            newWorkflow.RegisterProperty(typeof(DrillTablePrecisionViewModel),
                typeof(DrillTablePrecisionView),
                new PropVmFactoryReflection<DrillTablePrecisionViewModel>());

            // Bend name is free text with nothing injected.
            newWorkflow.RegisterProperty(typeof(BendNameViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<BendNameViewModel>());
            // The bend angle takes the plain double converter rather than the length formatter,
            // because it is an angle, not a length.
            newWorkflow.RegisterProperty(typeof(BendAngleViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<BendAngleViewModel>(new object[]
                {
                    doubleConverter
                }));
            // Unlike the bend angle above, the radius takes the length formatter.
            newWorkflow.RegisterProperty(typeof(BendRadiusViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<BendRadiusViewModel>(new object[]{lengthFormatter}));
            // Bend line properties take both: the length formatter first, then the double
            // converter.
            newWorkflow.RegisterProperty(typeof(BendLinePropertiesViewModel), typeof(BendLinePropertiesView),
                new PropVmFactoryReflection<BendLinePropertiesViewModel>(new object[] { lengthFormatter, doubleConverter }));
            // Bend stack regions take only the settings service.
            newWorkflow.RegisterProperty(typeof(BendStackRegionsViewModel), typeof(BendStackRegionsView),
                new PropVmFactoryReflection<BendStackRegionsViewModel>(new object[] { settingsService }));

            // Extension line width, pick gap and offset use the plain text box with the length
            // formatter. The text gap after them uses the font-check text box instead.
            newWorkflow.RegisterProperty(typeof(DimensionExtensionLineWidthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionExtensionLineWidthViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(DimensionExtensionPickGapViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionExtensionPickGapViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(DimensionExtensionOffsetViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionExtensionOffsetViewModel>(new object[] {lengthFormatter}));
            // Text gap is the first dimension entry on the font-availability text box. Prefix,
            // suffix and leader text join it below, and text format and text position use the
            // font-check combo box.
            newWorkflow.RegisterProperty(typeof(DimensionTextGapViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView), new PropVmFactoryReflection<DimensionTextGapViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(DimensionArrowStyleViewModel),
                typeof(DimensionArrowStyleView), new PropVmFactoryReflection<DimensionArrowStyleViewModel>(new object[] {lengthFormatter}));
            // Dimension units and precision are plain combo boxes with no dependencies.
            newWorkflow.RegisterProperty(typeof(DimensionUnitsViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<DimensionUnitsViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionPrecisionViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<DimensionPrecisionViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionTextFormatViewModel),
                typeof(SimpleComboBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DimensionTextFormatViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionArrowLineWidthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionArrowLineWidthViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(DimensionExtensionLineHeightViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionExtensionLineHeightViewModel>(new object[] {lengthFormatter}));
            // Start and end points use the double text box, matching the track start and end
            // entries.
            newWorkflow.RegisterProperty(typeof(DimensionStartPointViewModel),
                typeof(SimpleDoubleTextBoxPropertyView), new PropVmFactoryReflection<DimensionStartPointViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(DimensionEndPointViewModel),
                typeof(SimpleDoubleTextBoxPropertyView), new PropVmFactoryReflection<DimensionEndPointViewModel>(new object[] {lengthFormatter}));
            // The sample field is a plain text box with no formatter, unlike the dimension sizes
            // around it.
            newWorkflow.RegisterProperty(typeof(DimensionSampleViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionSampleViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionPrefixViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DimensionPrefixViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionSuffixViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DimensionSuffixViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionTextPositionViewModel),
                typeof(SimpleComboBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DimensionTextPositionViewModel>());
            // Arrow position stays on the plain combo box, unlike the text position just above it.
            newWorkflow.RegisterProperty(typeof(DimensionArrowPositionViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<DimensionArrowPositionViewModel>());
            newWorkflow.RegisterProperty(typeof(DimensionLeaderTextViewModel),
                typeof(SimpleTextBoxWithFontsAvailabilityCheckView),
                new PropVmFactoryReflection<DimensionLeaderTextViewModel>());
            // The angular step likewise uses the double converter. The other dimension sizes use
            // the length formatter.
            newWorkflow.RegisterProperty(typeof(DimensionAngularStepViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionAngularStepViewModel>(new object[] {doubleConverter}));
            // Center size goes back to the length formatter after the angular step's double
            // converter.
            newWorkflow.RegisterProperty(typeof(DimensionCenterSizeViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<DimensionCenterSizeViewModel>(new object[] {lengthFormatter}));
            // Shape and style has a dedicated view but only the length formatter.
            newWorkflow.RegisterProperty(typeof(DimensionShapeAndStyleViewModel),
                typeof(DimensionShapeAndStyleView), new PropVmFactoryReflection<DimensionShapeAndStyleViewModel>(new object[] {lengthFormatter}));

            // General line width uses the plain text box and the length formatter.
            newWorkflow.RegisterProperty(typeof(LineWidthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<LineWidthViewModel>(new object[] {lengthFormatter}));
            // The component unique id is a plain text box with no dependencies.
            newWorkflow.RegisterProperty(typeof(ComponentUniqueIdViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<ComponentUniqueIdViewModel>());
            // Snapping-to and snap-on-layers take nothing; the snapping-objects entry after them
            // takes the length formatter.
            newWorkflow.RegisterProperty(typeof(BoardSnappingToViewModel),
                typeof(BoardSnappingToView),
                new PropVmFactoryReflection<BoardSnappingToViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardSnapOnLayersViewModel),
                typeof(BoardSnapOnLayersView),
                new PropVmFactoryReflection<BoardSnapOnLayersViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardObjectsForSnappingViewModel),
                typeof(BoardObjectsForSnappingView),
                new PropVmFactoryReflection<BoardObjectsForSnappingViewModel>(new object[] { lengthFormatter }));
            // The board size needs three dependencies: the length and area formatters and the
            // double percentage converter.
            newWorkflow.RegisterProperty(typeof(BoardSizeViewModel),
                typeof(BoardSizeView), new PropVmFactoryReflection<BoardSizeViewModel>(new object[]
                {
                    lengthFormatter,
                    areaFormatter,
                    doublePercentageConvertor
                }));
            // The grid manager takes analytics and then settings. The guide manager below puts the
            // length formatter in front of that same pair.
            newWorkflow.RegisterProperty(typeof(BoardGridManagerViewModel),
                typeof(BoardGridManagerView), new PropVmFactoryReflection<BoardGridManagerViewModel>(new object[] {analyticsService, settingsService}));
            newWorkflow.RegisterProperty(typeof(BoardGuideManagerViewModel),
                typeof(BoardGuideManagerView), new PropVmFactoryReflection<BoardGuideManagerViewModel>(new object[] {lengthFormatter, analyticsService, settingsService}));
            // Board info takes analytics and then the PCB helper service.
            newWorkflow.RegisterProperty(typeof(BoardInfoViewModel), typeof(BoardInfoView),
                new PropVmFactoryReflection<BoardInfoViewModel>(new object[] {analyticsService, pcbHelperService}));
            // Board units are shown with the common document-units view.
            newWorkflow.RegisterProperty(typeof(BoardUnitsViewModel), typeof(Common.Views.NewWorkflow.Views.DocumentUnitsView),
                new PropVmFactoryReflection<BoardUnitsViewModel>());
            // The polygon naming scheme and the designator display are plain combo boxes.
            newWorkflow.RegisterProperty(typeof(BoardPolygonNamingSchemeViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<BoardPolygonNamingSchemeViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardDesignatorDisplayViewModel),
                typeof(SimpleComboBoxPropertyView), new PropVmFactoryReflection<BoardDesignatorDisplayViewModel>());
            // Sheet coordinates use the double text box, while sheet width and height use the
            // single text box. All three take the length formatter.
            newWorkflow.RegisterProperty(typeof(BoardSheetCoordinatesViewModel),
                typeof(SimpleDoubleTextBoxPropertyView), new PropVmFactoryReflection<BoardSheetCoordinatesViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(BoardSheetWidthViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<BoardSheetWidthViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(BoardSheetHeightViewModel),
                typeof(SimpleTextBoxPropertyView), new PropVmFactoryReflection<BoardSheetHeightViewModel>(new object[] {lengthFormatter}));
            // The sheet lock is a plain check box with no dependencies.
            newWorkflow.RegisterProperty(typeof(BoardSheetLockViewModel),
                typeof(SimpleCheckBoxPropertyView),
                new PropVmFactoryReflection<BoardSheetLockViewModel>());
            // Board parameters and both health-check entries take only the settings service.
            newWorkflow.RegisterProperty(typeof(BoardParametersViewModel),
                typeof(BoardParametersView),
                new PropVmFactoryReflection<BoardParametersViewModel>(new object[] { settingsService }));
            newWorkflow.RegisterProperty(typeof(BoardHealthCheckCategoriesViewModel),
                typeof(BoardHealthCheckCategoriesView),
                new PropVmFactoryReflection<BoardHealthCheckCategoriesViewModel>(new object[] { settingsService }));
            newWorkflow.RegisterProperty(typeof(BoardHealthCheckIssuesViewModel),
                typeof(BoardHealthCheckIssuesView),
                new PropVmFactoryReflection<BoardHealthCheckIssuesViewModel>(new object[] { settingsService }));
            // This interactive model takes the same formatter pair as NetPropertiesViewModel. It
            // does not take the AdditionalNetInformationViewModelFactory that
            // NetInformationViewModel receives.
            newWorkflow.RegisterProperty(typeof(NetInformationInteractiveViewModel),
                typeof(NetInformationInteractiveView),
                new PropVmFactoryReflection<NetInformationInteractiveViewModel>(new object[] { delayFormatter, lengthFormatter }));
            newWorkflow.RegisterProperty(typeof(DiffPairInformationInteractiveViewModel),
                typeof(DiffPairInformationInteractiveView),
                new PropVmFactoryReflection<DiffPairInformationInteractiveViewModel>(new object[] { delayFormatter, lengthFormatter }));

            // Design view source is the only mapping that uses the combo button view. The source
            // document below uses the text box with a button.
            newWorkflow.RegisterProperty(typeof(DesignViewSourceViewModel), typeof(SimpleComboButtonPropertyView),
                new PropVmFactoryReflection<DesignViewSourceViewModel>());
            newWorkflow.RegisterProperty(typeof(DesignViewSourceDocumentViewModel),
                typeof(SimpleTextBoxWithBtnPropertyView),
                new PropVmFactoryReflection<DesignViewSourceDocumentViewModel>());
            // Define area is the only mapping that uses the plain button view.
            newWorkflow.RegisterProperty(typeof(DesignViewDefineAreaViewModel), typeof(SimpleButtonPropertyView),
                new PropVmFactoryReflection<DesignViewDefineAreaViewModel>());
            newWorkflow.RegisterProperty(typeof(DesignViewMirrorViewModel), typeof(SimpleCheckBoxPropertyView),
                new PropVmFactoryReflection<DesignViewMirrorViewModel>());
            // The design-view scale is the only mapping here that uses the scale converter.
            newWorkflow.RegisterProperty(typeof(DesignViewScaleViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<DesignViewScaleViewModel>(new object[] { scaleConverter}));
            newWorkflow.RegisterProperty(typeof(DesignViewTitleViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<DesignViewTitleViewModel>());
            // The font entry has its own view and no dependencies. Area takes the length
            // formatter, and layers take the settings service.
            newWorkflow.RegisterProperty(typeof(DesignViewFontViewModel), typeof(DesignViewFontView),
                new PropVmFactoryReflection<DesignViewFontViewModel>());
            newWorkflow.RegisterProperty(typeof(DesignViewAreaViewModel), typeof(DesignViewAreaView),
                new PropVmFactoryReflection<DesignViewAreaViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(DesignViewLayersViewModel), typeof(DesignViewLayersView),
                new PropVmFactoryReflection<DesignViewLayersViewModel>(new object[] { settingsService}));

            // Column and row counts are plain text boxes without a formatter, and link is a check
            // box.
            newWorkflow.RegisterProperty(typeof(BoardArrayColumnViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<BoardArrayColumnViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardArrayRowViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<BoardArrayRowViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardArrayLinkViewModel), typeof(SimpleCheckBoxPropertyView),
                new PropVmFactoryReflection<BoardArrayLinkViewModel>());
            // Arrange takes the length formatter and options takes nothing. Parameters takes the
            // settings service, as the board parameters entry does.
            newWorkflow.RegisterProperty(typeof(BoardArrayArrangeViewModel), typeof(BoardArrayArrangeView),
                new PropVmFactoryReflection<BoardArrayArrangeViewModel>(new object[] { lengthFormatter }));
            newWorkflow.RegisterProperty(typeof(BoardArrayOptionsViewModel), typeof(BoardArrayOptionsView),
                new PropVmFactoryReflection<BoardArrayOptionsViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardArrayParametersViewModel), typeof(BoardArrayParametersView),
                new PropVmFactoryReflection<BoardArrayParametersViewModel>(new object[] { settingsService }));

            // Region actions, priority, 3D lock and layer stack take no dependencies. Priority is
            // a plain text box and the 3D lock is a check box.
            newWorkflow.RegisterProperty(typeof(BoardRegionActionsViewModel), typeof(BoardRegionActionsView),
                new PropVmFactoryReflection<BoardRegionActionsViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardRegionPriorityViewModel), typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<BoardRegionPriorityViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardRegionLocked3DViewModel), typeof(SimpleCheckBoxPropertyView),
                new PropVmFactoryReflection<BoardRegionLocked3DViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardRegionLayerStackViewModel), typeof(BoardRegionLayerStackView),
                new PropVmFactoryReflection<BoardRegionLayerStackViewModel>());
            // The 3D alignment grid uses the angle-degree converter, as the pad features do above.
            newWorkflow.RegisterProperty(typeof(Board3dAlignmentGridViewModel),
                typeof(Board3dAlignmentGridView),
                new PropVmFactoryReflection<Board3dAlignmentGridViewModel>(new object[] { lengthFormatter, angleDegreeConverter}));
            // Like the other two LayerView entries, this one is given no dependencies.
            newWorkflow.RegisterProperty(typeof(RouteToolPathLayerViewModel),
                typeof(LayerView),
                new PropVmFactoryReflection<RouteToolPathLayerViewModel>());
            // Library footprint properties take the length and area formatters in that order, as
            // BoardSizeViewModel does before its percentage converter.
            newWorkflow.RegisterProperty(typeof(LibraryFootprintPropertiesViewModel),
                typeof(LibraryFootprintPropertiesView), new PropVmFactoryReflection<LibraryFootprintPropertiesViewModel>(new object[]
                {
                    lengthFormatter,
                    areaFormatter
                }));
            // Library footprint parameters take the settings service only.
            newWorkflow.RegisterProperty(typeof(LibraryFootprintParametersViewModel),
                typeof(LibraryFootprintParametersView),
                new PropVmFactoryReflection<LibraryFootprintParametersViewModel>(new object[] { settingsService }));

            // The 3D body identifier and the board side take nothing, and the board side is a
            // plain combo box.
            newWorkflow.RegisterProperty(typeof(Body3dIdentifierViewModel),
                typeof(SimpleTextBoxPropertyView),
                new PropVmFactoryReflection<Body3dIdentifierViewModel>());
            newWorkflow.RegisterProperty(typeof(BoardSideViewModel),
                typeof(SimpleComboBoxPropertyView),
                new PropVmFactoryReflection<BoardSideViewModel>());
            // Color info has a dedicated view and no dependencies, while snap points take settings
            // and then the length formatter.
            newWorkflow.RegisterProperty(typeof(Body3dColorInfoViewModel),
                typeof(Body3dColorInfoView),
                new PropVmFactoryReflection<Body3dColorInfoViewModel>());
            newWorkflow.RegisterProperty(typeof(Body3dSnapPointsViewModel),
                typeof(Body3dSnapPointsView),
                new PropVmFactoryReflection<Body3dSnapPointsViewModel>(new object[] { settingsService, lengthFormatter }));

            // This array starts with the double converter, then the length formatter. It ends with
            // the color and vault helper services, the same pair in the same order that the
            // reuse-block health indicator takes.
            newWorkflow.RegisterProperty(typeof(Body3dModelTypesViewModel),
                typeof(Body3dModelTypesView),
                new PropVmFactoryReflection<Body3dModelTypesViewModel>(new object[]
                {
                    doubleConverter,
                    lengthFormatter,
                    colorService,
                    vaultHelperService
                }));
            // The two OLE entries each have a dedicated view and receive nothing.
            newWorkflow.RegisterProperty(typeof(OleObjectEditDataViewModel), typeof(OleObjectEditDataView),
                new PropVmFactoryReflection<OleObjectEditDataViewModel>());
            newWorkflow.RegisterProperty(typeof(OleObjectPlaceHolderViewModel), typeof(OleObjectPlaceHolderView),
                new PropVmFactoryReflection<OleObjectPlaceHolderViewModel>());
            // Connection lines take only the length formatter.
            newWorkflow.RegisterProperty(typeof(ConnectionLinePropertiesViewModel), typeof(ConnectionLinePropertiesView),
                new PropVmFactoryReflection<ConnectionLinePropertiesViewModel>(new object[] { lengthFormatter }));
            // Diff-pair gap, route mode and vertex action all share the combo box view with
            // shortcut.
            newWorkflow.RegisterProperty(typeof(RoutingDiffPairGapViewModel), typeof(SimpleComboBoxWithShortcutPropertyView),
                new PropVmFactoryReflection<RoutingDiffPairGapViewModel>());
            // Rules, corner style, gloss effort, element and clearance options, length gauge and
            // pad entry stability all map to dedicated views with no dependencies.
            newWorkflow.RegisterProperty(typeof(RoutingRulesViewModel), typeof(RoutingRulesView),
                new PropVmFactoryReflection<RoutingRulesViewModel>());
            // Routing preview takes settings, the length formatter and analytics, in that order.
            // The multi-routing preview below takes only the length formatter.
            newWorkflow.RegisterProperty(typeof(RoutingPreviewViewModel), typeof(RoutingPreviewView),
                new PropVmFactoryReflection<RoutingPreviewViewModel>(new object[] { settingsService, lengthFormatter, analyticsService }));
            newWorkflow.RegisterProperty(typeof(MultiRoutingPreviewViewModel), typeof(MultiRoutingPreviewView),
                new PropVmFactoryReflection<MultiRoutingPreviewViewModel>(new object[] {lengthFormatter}));
            newWorkflow.RegisterProperty(typeof(RoutingRouteModeViewModel), typeof(SimpleComboBoxWithShortcutPropertyView),
                new PropVmFactoryReflection<RoutingRouteModeViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingCornerStyleViewModel), typeof(RoutingCornerStyleView),
                new PropVmFactoryReflection<RoutingCornerStyleViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingGlossEffortViewModel), typeof(RoutingGlossEffortView),
                new PropVmFactoryReflection<RoutingGlossEffortViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingElementOptionsViewModel), typeof(RoutingElementOptionsView),
                new PropVmFactoryReflection<RoutingElementOptionsViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingClearanceOptionsViewModel), typeof(RoutingClearanceOptionsView),
                new PropVmFactoryReflection<RoutingClearanceOptionsViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingLengthGaugeViewModel), typeof(RoutingLengthGaugeView),
                new PropVmFactoryReflection<RoutingLengthGaugeViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingPadEntryStabilityViewModel), typeof(RoutingPadEntryStabilityView),
                new PropVmFactoryReflection<RoutingPadEntryStabilityViewModel>());
            // The preferred clearance and the miter/arc size both go through the ratio converter
            // rather than the length formatter.
            newWorkflow.RegisterProperty(typeof(RoutingPreferredClearanceViewModel), typeof(RoutingPreferredClearanceView),
                new PropVmFactoryReflection<RoutingPreferredClearanceViewModel>(new object[] { ratioConverter }));
            newWorkflow.RegisterProperty(typeof(RoutingMiterAndArcSizeViewModel), typeof(RoutingMiterAndArcSizeView),
                new PropVmFactoryReflection<RoutingMiterAndArcSizeViewModel>(new object[] { ratioConverter }));
            // Subnet jumper length goes back to the length formatter, unlike the two
            // ratio-converter entries before it.
            newWorkflow.RegisterProperty(typeof(RoutingSubnetJumperLengthViewModel), typeof(RoutingSubnetJumperLengthView),
                new PropVmFactoryReflection<RoutingSubnetJumperLengthViewModel>(new object[] { lengthFormatter }));
            // Hugging style, sliding options and via-dragging options take no dependencies. Vertex
            // action, between them, is the third entry on the shortcut combo box.
            newWorkflow.RegisterProperty(typeof(RoutingHuggingStyleViewModel), typeof(RoutingHuggingStyleView),
                new PropVmFactoryReflection<RoutingHuggingStyleViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingVertexActionViewModel), typeof(SimpleComboBoxWithShortcutPropertyView),
                new PropVmFactoryReflection<RoutingVertexActionViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingSlidingOptionsViewModel), typeof(RoutingSlidingOptionsView),
                new PropVmFactoryReflection<RoutingSlidingOptionsViewModel>());
            newWorkflow.RegisterProperty(typeof(RoutingViaDraggingOptionsViewModel), typeof(RoutingViaDraggingOptionsView),
                new PropVmFactoryReflection<RoutingViaDraggingOptionsViewModel>());

            // The via-fencing shielding and stitching parameter entries take the length formatter
            // alone, like the plain shielding and stitching entries above, but they map to their
            // own views.
            newWorkflow.RegisterProperty(typeof(ViaFencingShieldingParametersViewModel), typeof(ViaFencingShieldingParametersView),
                new PropVmFactoryReflection<ViaFencingShieldingParametersViewModel>(new object[]
                {
                    lengthFormatter
                }));
            newWorkflow.RegisterProperty(typeof(ViaFencingStitchingParametersViewModel), typeof(ViaFencingStitchingParametersView),
                new PropVmFactoryReflection<ViaFencingStitchingParametersViewModel>(new object[]
                {
                    lengthFormatter
                }));
            // The via-fencing layer pairs reuse the drill pair view pattern and need the PCB
            // helper service, as DrillPairViewModel does.
            newWorkflow.RegisterProperty(typeof(ViaFencingTemplateLayerPairsViewModel), typeof(ViaFencingDrillPairView),
                new PropVmFactoryReflection<ViaFencingTemplateLayerPairsViewModel>(new object[]
                {
                    pcbHelperService
                }));
            // The stitching rule also takes only the length formatter.
            newWorkflow.RegisterProperty(typeof(ViaFencingStitchingRuleViewModel), typeof(ViaFencingStitchingRuleView),
                new PropVmFactoryReflection<ViaFencingStitchingRuleViewModel>(new object[]
                {
                    lengthFormatter
                }));

            // Common property mappings are added only after all the PCB-specific ones. They go
            // into the same storage instance.
            Common.Views.NewWorkflow.CommonInitializer.InitCommonProperties(newWorkflow);

            // Data objects are registered last, after every view mapping is in place.
            RegisterDataObjects(newWorkflow);

            sw.Stop();
            // The flag is set only after every step above has finished.
            isInitialized = true;
        }
    }
}
