namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public class Resources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources", typeof(Resources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }
    
    public static string AccordionEditor_1or2 {
        get {
            return ResourceManager.GetString("AccordionEditor_1or2", resourceCulture);
        }
    }
    
    public static string AccordionEditor_3or4 {
        get {
            return ResourceManager.GetString("AccordionEditor_3or4", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Accordion {
        get {
            return ResourceManager.GetString("AccordionEditor_Accordion", resourceCulture);
        }
    }
    
    public static string AccordionEditor_AccordionAutotuning {
        get {
            return ResourceManager.GetString("AccordionEditor_AccordionAutotuning", resourceCulture);
        }
    }
    
    public static string AccordionEditor_ActualHeight {
        get {
            return ResourceManager.GetString("AccordionEditor_ActualHeight", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Angle {
        get {
            return ResourceManager.GetString("AccordionEditor_Angle", resourceCulture);
        }
    }
    
    public static string AccordionEditor_AutoTuningProcess {
        get {
            return ResourceManager.GetString("AccordionEditor_AutoTuningProcess", resourceCulture);
        }
    }
    
    public static string AccordionEditor_FaceFilling {
        get {
            return ResourceManager.GetString("AccordionEditor_FaceFilling", resourceCulture);
        }
    }
    
    public static string AccordionEditor_FixedSize {
        get {
            return ResourceManager.GetString("AccordionEditor_FixedSize", resourceCulture);
        }
    }
    
    public static string AccordionEditor_InteractiveLengthTuning {
        get {
            return ResourceManager.GetString("AccordionEditor_InteractiveLengthTuning", resourceCulture);
        }
    }
    
    public static string AccordionEditor_MaxAmplitude {
        get {
            return ResourceManager.GetString("AccordionEditor_MaxAmplitude", resourceCulture);
        }
    }
    
    public static string AccordionEditor_MinAmplitude {
        get {
            return ResourceManager.GetString("AccordionEditor_MinAmplitude", resourceCulture);
        }
    }
    
    public static string AccordionEditor_MinHeight {
        get {
            return ResourceManager.GetString("AccordionEditor_MinHeight", resourceCulture);
        }
    }
    
    public static string AccordionEditor_MinJoint {
        get {
            return ResourceManager.GetString("AccordionEditor_MinJoint", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Miter {
        get {
            return ResourceManager.GetString("AccordionEditor_Miter", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Miter_Arcs {
        get {
            return ResourceManager.GetString("AccordionEditor_Miter_Arcs", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Miter_DegLines {
        get {
            return ResourceManager.GetString("AccordionEditor_Miter_DegLines", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Miter_Round {
        get {
            return ResourceManager.GetString("AccordionEditor_Miter_Round", resourceCulture);
        }
    }
    
    public static string AccordionEditor_OutputTracesCount {
        get {
            return ResourceManager.GetString("AccordionEditor_OutputTracesCount", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Radius {
        get {
            return ResourceManager.GetString("AccordionEditor_Radius", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Rounding {
        get {
            return ResourceManager.GetString("AccordionEditor_Rounding", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Sawtooth {
        get {
            return ResourceManager.GetString("AccordionEditor_Sawtooth", resourceCulture);
        }
    }
    
    public static string AccordionEditor_SawtoothAutotuning {
        get {
            return ResourceManager.GetString("AccordionEditor_SawtoothAutotuning", resourceCulture);
        }
    }
    
    public static string AccordionEditor_SemOrDot {
        get {
            return ResourceManager.GetString("AccordionEditor_SemOrDot", resourceCulture);
        }
    }
    
    public static string AccordionEditor_SingleSide {
        get {
            return ResourceManager.GetString("AccordionEditor_SingleSide", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Space {
        get {
            return ResourceManager.GetString("AccordionEditor_Space", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Step {
        get {
            return ResourceManager.GetString("AccordionEditor_Step", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Style {
        get {
            return ResourceManager.GetString("AccordionEditor_Style", resourceCulture);
        }
    }
    
    public static string AccordionEditor_ToothWidth {
        get {
            return ResourceManager.GetString("AccordionEditor_ToothWidth", resourceCulture);
        }
    }
    
    public static string AccordionEditor_Trombone {
        get {
            return ResourceManager.GetString("AccordionEditor_Trombone", resourceCulture);
        }
    }
    
    public static string AccordionTarget_ClipToTarget {
        get {
            return ResourceManager.GetString("AccordionTarget_ClipToTarget", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Column_Delay {
        get {
            return ResourceManager.GetString("AccordionTarget_Column_Delay", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Column_Length {
        get {
            return ResourceManager.GetString("AccordionTarget_Column_Length", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Column_MaxLimit {
        get {
            return ResourceManager.GetString("AccordionTarget_Column_MaxLimit", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Column_MinLimit {
        get {
            return ResourceManager.GetString("AccordionTarget_Column_MinLimit", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Column_RecentlyUsedDelays {
        get {
            return ResourceManager.GetString("AccordionTarget_Column_RecentlyUsedDelays", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Column_RecentlyUsedLengths {
        get {
            return ResourceManager.GetString("AccordionTarget_Column_RecentlyUsedLengths", resourceCulture);
        }
    }
    
    public static string AccordionTarget_LengthRules {
        get {
            return ResourceManager.GetString("AccordionTarget_LengthRules", resourceCulture);
        }
    }
    
    public static string AccordionTarget_MatchedNetLengthRules {
        get {
            return ResourceManager.GetString("AccordionTarget_MatchedNetLengthRules", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Source {
        get {
            return ResourceManager.GetString("AccordionTarget_Source", resourceCulture);
        }
    }
    
    public static string AccordionTarget_Target {
        get {
            return ResourceManager.GetString("AccordionTarget_Target", resourceCulture);
        }
    }
    
    public static string AccordionTarget_TargetDelay {
        get {
            return ResourceManager.GetString("AccordionTarget_TargetDelay", resourceCulture);
        }
    }
    
    public static string AccordionTargetLength_FromDiffPairs {
        get {
            return ResourceManager.GetString("AccordionTargetLength_FromDiffPairs", resourceCulture);
        }
    }
    
    public static string AccordionTargetLength_FromNet {
        get {
            return ResourceManager.GetString("AccordionTargetLength_FromNet", resourceCulture);
        }
    }
    
    public static string AccordionTargetLength_FromRules {
        get {
            return ResourceManager.GetString("AccordionTargetLength_FromRules", resourceCulture);
        }
    }
    
    public static string AccordionTargetLength_Manual {
        get {
            return ResourceManager.GetString("AccordionTargetLength_Manual", resourceCulture);
        }
    }
    
    public static string Actions {
        get {
            return ResourceManager.GetString("Actions", resourceCulture);
        }
    }
    
    public static string Add {
        get {
            return ResourceManager.GetString("Add", resourceCulture);
        }
    }
    
    public static string AddCartesianGrid {
        get {
            return ResourceManager.GetString("AddCartesianGrid", resourceCulture);
        }
    }
    
    public static string AddHorizontalGuide {
        get {
            return ResourceManager.GetString("AddHorizontalGuide", resourceCulture);
        }
    }
    
    public static string AdditionalOptions {
        get {
            return ResourceManager.GetString("AdditionalOptions", resourceCulture);
        }
    }
    
    public static string AddMinus45DegreeGuide {
        get {
            return ResourceManager.GetString("AddMinus45DegreeGuide", resourceCulture);
        }
    }
    
    public static string AddPlus45DegreeGuide {
        get {
            return ResourceManager.GetString("AddPlus45DegreeGuide", resourceCulture);
        }
    }
    
    public static string AddPolarGrid {
        get {
            return ResourceManager.GetString("AddPolarGrid", resourceCulture);
        }
    }
    
    public static string AddSnapPoint {
        get {
            return ResourceManager.GetString("AddSnapPoint", resourceCulture);
        }
    }
    
    public static string AddVerticalGuide {
        get {
            return ResourceManager.GetString("AddVerticalGuide", resourceCulture);
        }
    }
    
    public static string Alignment {
        get {
            return ResourceManager.GetString("Alignment", resourceCulture);
        }
    }
    
    public static string AlignmentGrid {
        get {
            return ResourceManager.GetString("AlignmentGrid", resourceCulture);
        }
    }
    
    public static string AllLayers {
        get {
            return ResourceManager.GetString("AllLayers", resourceCulture);
        }
    }
    
    public static string AllowViaPushing {
        get {
            return ResourceManager.GetString("AllowViaPushing", resourceCulture);
        }
    }
    
    public static string Angle {
        get {
            return ResourceManager.GetString("Angle", resourceCulture);
        }
    }
    
    public static string ApplyingChanges {
        get {
            return ResourceManager.GetString("ApplyingChanges", resourceCulture);
        }
    }
    
    public static string ArcAngleNegCW {
        get {
            return ResourceManager.GetString("ArcAngleNegCW", resourceCulture);
        }
    }
    
    public static string ArcGeometry_EndAngle {
        get {
            return ResourceManager.GetString("ArcGeometry_EndAngle", resourceCulture);
        }
    }
    
    public static string ArcGeometry_HidePreview {
        get {
            return ResourceManager.GetString("ArcGeometry_HidePreview", resourceCulture);
        }
    }
    
    public static string ArcGeometry_Radius {
        get {
            return ResourceManager.GetString("ArcGeometry_Radius", resourceCulture);
        }
    }
    
    public static string ArcGeometry_ShowPreview {
        get {
            return ResourceManager.GetString("ArcGeometry_ShowPreview", resourceCulture);
        }
    }
    
    public static string ArcGeometry_StartAngle {
        get {
            return ResourceManager.GetString("ArcGeometry_StartAngle", resourceCulture);
        }
    }
    
    public static string ArcGeometry_Width {
        get {
            return ResourceManager.GetString("ArcGeometry_Width", resourceCulture);
        }
    }
    
    public static string Arcs_ {
        get {
            return ResourceManager.GetString("Arcs_", resourceCulture);
        }
    }
    
    public static string Area {
        get {
            return ResourceManager.GetString("Area", resourceCulture);
        }
    }
    
    public static string Area_ {
        get {
            return ResourceManager.GetString("Area_", resourceCulture);
        }
    }
    
    public static string AreaOriginXAndY {
        get {
            return ResourceManager.GetString("AreaOriginXAndY", resourceCulture);
        }
    }
    
    public static string ArrowStyle {
        get {
            return ResourceManager.GetString("ArrowStyle", resourceCulture);
        }
    }
    
    public static string Assembly {
        get {
            return ResourceManager.GetString("Assembly", resourceCulture);
        }
    }
    
    public static string AssignNetToObjectCommandName {
        get {
            return ResourceManager.GetString("AssignNetToObjectCommandName", resourceCulture);
        }
    }
    
    public static string AutomaticallyRemoveLoops {
        get {
            return ResourceManager.GetString("AutomaticallyRemoveLoops", resourceCulture);
        }
    }
    
    public static string AutomaticallyTerminateRouting {
        get {
            return ResourceManager.GetString("AutomaticallyTerminateRouting", resourceCulture);
        }
    }
    
    public static string AutoShrinking {
        get {
            return ResourceManager.GetString("AutoShrinking", resourceCulture);
        }
    }
    
    public static string Axes {
        get {
            return ResourceManager.GetString("Axes", resourceCulture);
        }
    }
    
    public static string AxisSnapRange {
        get {
            return ResourceManager.GetString("AxisSnapRange", resourceCulture);
        }
    }
    
    public static string Bend_BendAngle {
        get {
            return ResourceManager.GetString("Bend_BendAngle", resourceCulture);
        }
    }
    
    public static string Bend_BendLine {
        get {
            return ResourceManager.GetString("Bend_BendLine", resourceCulture);
        }
    }
    
    public static string Bend_BendZone {
        get {
            return ResourceManager.GetString("Bend_BendZone", resourceCulture);
        }
    }
    
    public static string Bend_LineAngle {
        get {
            return ResourceManager.GetString("Bend_LineAngle", resourceCulture);
        }
    }
    
    public static string Bend_LineEnd {
        get {
            return ResourceManager.GetString("Bend_LineEnd", resourceCulture);
        }
    }
    
    public static string Bend_LineFoldIndex {
        get {
            return ResourceManager.GetString("Bend_LineFoldIndex", resourceCulture);
        }
    }
    
    public static string Bend_LineLength {
        get {
            return ResourceManager.GetString("Bend_LineLength", resourceCulture);
        }
    }
    
    public static string Bend_LineStart {
        get {
            return ResourceManager.GetString("Bend_LineStart", resourceCulture);
        }
    }
    
    public static string Bend_Name {
        get {
            return ResourceManager.GetString("Bend_Name", resourceCulture);
        }
    }
    
    public static string Bend_Radius {
        get {
            return ResourceManager.GetString("Bend_Radius", resourceCulture);
        }
    }
    
    public static string Bend_RegionsName {
        get {
            return ResourceManager.GetString("Bend_RegionsName", resourceCulture);
        }
    }
    
    public static string Bend_RegionsUsed {
        get {
            return ResourceManager.GetString("Bend_RegionsUsed", resourceCulture);
        }
    }
    
    public static string Bend_StackRegions {
        get {
            return ResourceManager.GetString("Bend_StackRegions", resourceCulture);
        }
    }
    
    public static string Board3d_EnableGrid {
        get {
            return ResourceManager.GetString("Board3d_EnableGrid", resourceCulture);
        }
    }
    
    public static string Board3d_HorizontalVerticalOffset {
        get {
            return ResourceManager.GetString("Board3d_HorizontalVerticalOffset", resourceCulture);
        }
    }
    
    public static string Board3d_HorizontalVerticalSize {
        get {
            return ResourceManager.GetString("Board3d_HorizontalVerticalSize", resourceCulture);
        }
    }
    
    public static string Board3d_PlaneKind {
        get {
            return ResourceManager.GetString("Board3d_PlaneKind", resourceCulture);
        }
    }
    
    public static string BoardInformation {
        get {
            return ResourceManager.GetString("BoardInformation", resourceCulture);
        }
    }
    
    public static string BoardParameters_AddButtonText {
        get {
            return ResourceManager.GetString("BoardParameters_AddButtonText", resourceCulture);
        }
    }
    
    public static string BoardParameters_AddButtonTooltip {
        get {
            return ResourceManager.GetString("BoardParameters_AddButtonTooltip", resourceCulture);
        }
    }
    
    public static string BoardParameters_DeleteSelectedItems {
        get {
            return ResourceManager.GetString("BoardParameters_DeleteSelectedItems", resourceCulture);
        }
    }
    
    public static string BoardParameters_EmptyStringMessage {
        get {
            return ResourceManager.GetString("BoardParameters_EmptyStringMessage", resourceCulture);
        }
    }
    
    public static string BoardParameters_NameColumnHeader {
        get {
            return ResourceManager.GetString("BoardParameters_NameColumnHeader", resourceCulture);
        }
    }
    
    public static string BoardParameters_PlaceButtonText {
        get {
            return ResourceManager.GetString("BoardParameters_PlaceButtonText", resourceCulture);
        }
    }
    
    public static string BoardParameters_PlaceButtonTooltipText {
        get {
            return ResourceManager.GetString("BoardParameters_PlaceButtonTooltipText", resourceCulture);
        }
    }
    
    public static string BoardParameters_RefreshButtonText {
        get {
            return ResourceManager.GetString("BoardParameters_RefreshButtonText", resourceCulture);
        }
    }
    
    public static string BoardParameters_RefreshButtonTooltipText {
        get {
            return ResourceManager.GetString("BoardParameters_RefreshButtonTooltipText", resourceCulture);
        }
    }
    
    public static string BoardParameters_StartDeleteButtonTooltip {
        get {
            return ResourceManager.GetString("BoardParameters_StartDeleteButtonTooltip", resourceCulture);
        }
    }
    
    public static string BoardParameters_ValueColumnHeader {
        get {
            return ResourceManager.GetString("BoardParameters_ValueColumnHeader", resourceCulture);
        }
    }
    
    public static string BoardRegion_3DLocked {
        get {
            return ResourceManager.GetString("BoardRegion_3DLocked", resourceCulture);
        }
    }
    
    public static string BoardRegion_AddCoverlay {
        get {
            return ResourceManager.GetString("BoardRegion_AddCoverlay", resourceCulture);
        }
    }
    
    public static string BoardRegion_LayerStack {
        get {
            return ResourceManager.GetString("BoardRegion_LayerStack", resourceCulture);
        }
    }
    
    public static string BoardRegion_Priority {
        get {
            return ResourceManager.GetString("BoardRegion_Priority", resourceCulture);
        }
    }
    
    public static string BoardRegion_RemoveCoverlay {
        get {
            return ResourceManager.GetString("BoardRegion_RemoveCoverlay", resourceCulture);
        }
    }
    
    public static string BoardRegion_UndefinedValue {
        get {
            return ResourceManager.GetString("BoardRegion_UndefinedValue", resourceCulture);
        }
    }
    
    public static string BoardSide {
        get {
            return ResourceManager.GetString("BoardSide", resourceCulture);
        }
    }
    
    public static string BoardSide_Bottom {
        get {
            return ResourceManager.GetString("BoardSide_Bottom", resourceCulture);
        }
    }
    
    public static string BoardSide_Top {
        get {
            return ResourceManager.GetString("BoardSide_Top", resourceCulture);
        }
    }
    
    public static string BoardSize {
        get {
            return ResourceManager.GetString("BoardSize", resourceCulture);
        }
    }
    
    public static string Body3d_3dModelType {
        get {
            return ResourceManager.GetString("Body3d_3dModelType", resourceCulture);
        }
    }
    
    public static string Body3d_3dModelType_Cylinder {
        get {
            return ResourceManager.GetString("Body3d_3dModelType_Cylinder", resourceCulture);
        }
    }
    
    public static string Body3d_3dModelType_Extruded {
        get {
            return ResourceManager.GetString("Body3d_3dModelType_Extruded", resourceCulture);
        }
    }
    
    public static string Body3d_3dModelType_Generic {
        get {
            return ResourceManager.GetString("Body3d_3dModelType_Generic", resourceCulture);
        }
    }
    
    public static string Body3d_3dModelType_Sphere {
        get {
            return ResourceManager.GetString("Body3d_3dModelType_Sphere", resourceCulture);
        }
    }
    
    public static string Body3d_AverageSnapPoints {
        get {
            return ResourceManager.GetString("Body3d_AverageSnapPoints", resourceCulture);
        }
    }
    
    public static string Body3d_Choose_ {
        get {
            return ResourceManager.GetString("Body3d_Choose_", resourceCulture);
        }
    }
    
    public static string Body3d_CylinderHeight {
        get {
            return ResourceManager.GetString("Body3d_CylinderHeight", resourceCulture);
        }
    }
    
    public static string Body3d_CylinderRadius {
        get {
            return ResourceManager.GetString("Body3d_CylinderRadius", resourceCulture);
        }
    }
    
    public static string Body3d_ModelFileName {
        get {
            return ResourceManager.GetString("Body3d_ModelFileName", resourceCulture);
        }
    }
    
    public static string Body3d_ModelSource_File {
        get {
            return ResourceManager.GetString("Body3d_ModelSource_File", resourceCulture);
        }
    }
    
    public static string Body3d_ModelSource_Undefined {
        get {
            return ResourceManager.GetString("Body3d_ModelSource_Undefined", resourceCulture);
        }
    }
    
    public static string Body3d_Modelsource_Vault {
        get {
            return ResourceManager.GetString("Body3d_Modelsource_Vault", resourceCulture);
        }
    }
    
    public static string Body3d_ModelStandoffHeight {
        get {
            return ResourceManager.GetString("Body3d_ModelStandoffHeight", resourceCulture);
        }
    }
    
    public static string Body3d_OverallHeight {
        get {
            return ResourceManager.GetString("Body3d_OverallHeight", resourceCulture);
        }
    }
    
    public static string Body3d_RotationX {
        get {
            return ResourceManager.GetString("Body3d_RotationX", resourceCulture);
        }
    }
    
    public static string Body3d_RotationY {
        get {
            return ResourceManager.GetString("Body3d_RotationY", resourceCulture);
        }
    }
    
    public static string Body3d_RotationZ {
        get {
            return ResourceManager.GetString("Body3d_RotationZ", resourceCulture);
        }
    }
    
    public static string Body3d_SnapPoints {
        get {
            return ResourceManager.GetString("Body3d_SnapPoints", resourceCulture);
        }
    }
    
    public static string Body3d_Source {
        get {
            return ResourceManager.GetString("Body3d_Source", resourceCulture);
        }
    }
    
    public static string Body3d_SphereRadius {
        get {
            return ResourceManager.GetString("Body3d_SphereRadius", resourceCulture);
        }
    }
    
    public static string Body3d_StandoffHeight {
        get {
            return ResourceManager.GetString("Body3d_StandoffHeight", resourceCulture);
        }
    }
    
    public static string Body3d_Texture {
        get {
            return ResourceManager.GetString("Body3d_Texture", resourceCulture);
        }
    }
    
    public static string Body3d_TextureCenter {
        get {
            return ResourceManager.GetString("Body3d_TextureCenter", resourceCulture);
        }
    }
    
    public static string Body3d_TextureFile {
        get {
            return ResourceManager.GetString("Body3d_TextureFile", resourceCulture);
        }
    }
    
    public static string Body3d_TextureRotation {
        get {
            return ResourceManager.GetString("Body3d_TextureRotation", resourceCulture);
        }
    }
    
    public static string Body3d_TextureSize {
        get {
            return ResourceManager.GetString("Body3d_TextureSize", resourceCulture);
        }
    }
    
    public static string Body3dOpacity {
        get {
            return ResourceManager.GetString("Body3dOpacity", resourceCulture);
        }
    }
    
    public static string BondWire {
        get {
            return ResourceManager.GetString("BondWire", resourceCulture);
        }
    }
    
    public static string Bottom {
        get {
            return ResourceManager.GetString("Bottom", resourceCulture);
        }
    }
    
    public static string Bottom_ {
        get {
            return ResourceManager.GetString("Bottom_", resourceCulture);
        }
    }
    
    public static string BottomSide {
        get {
            return ResourceManager.GetString("BottomSide", resourceCulture);
        }
    }
    
    public static string BringToFrontPolygonCommandName {
        get {
            return ResourceManager.GetString("BringToFrontPolygonCommandName", resourceCulture);
        }
    }
    
    public static string BusSpacing {
        get {
            return ResourceManager.GetString("BusSpacing", resourceCulture);
        }
    }
    
    public static string CannotPasteVerticesWhenSortedNotByIndex {
        get {
            return ResourceManager.GetString("CannotPasteVerticesWhenSortedNotByIndex", resourceCulture);
        }
    }
    
    public static string CavityHeight {
        get {
            return ResourceManager.GetString("CavityHeight", resourceCulture);
        }
    }
    
    public static string Changes_Apply {
        get {
            return ResourceManager.GetString("Changes_Apply", resourceCulture);
        }
    }
    
    public static string Changes_Cancel {
        get {
            return ResourceManager.GetString("Changes_Cancel", resourceCulture);
        }
    }
    
    public static string ChangesPending {
        get {
            return ResourceManager.GetString("ChangesPending", resourceCulture);
        }
    }
    
    public static string ChannelOffset {
        get {
            return ResourceManager.GetString("ChannelOffset", resourceCulture);
        }
    }
    
    public static string Checks {
        get {
            return ResourceManager.GetString("Checks", resourceCulture);
        }
    }
    
    public static string ChooseLocationPrompt {
        get {
            return ResourceManager.GetString("ChooseLocationPrompt", resourceCulture);
        }
    }
    
    public static string Color {
        get {
            return ResourceManager.GetString("Color", resourceCulture);
        }
    }
    
    public static string Columns {
        get {
            return ResourceManager.GetString("Columns", resourceCulture);
        }
    }
    
    public static string Comment {
        get {
            return ResourceManager.GetString("Comment", resourceCulture);
        }
    }
    
    public static string Component {
        get {
            return ResourceManager.GetString("Component", resourceCulture);
        }
    }
    
    public static string ComponentKindGraphical {
        get {
            return ResourceManager.GetString("ComponentKindGraphical", resourceCulture);
        }
    }
    
    public static string ComponentKindJumper {
        get {
            return ResourceManager.GetString("ComponentKindJumper", resourceCulture);
        }
    }
    
    public static string ComponentKindMechanical {
        get {
            return ResourceManager.GetString("ComponentKindMechanical", resourceCulture);
        }
    }
    
    public static string ComponentKindNetTieBOM {
        get {
            return ResourceManager.GetString("ComponentKindNetTieBOM", resourceCulture);
        }
    }
    
    public static string ComponentKindNetTieNoBOM {
        get {
            return ResourceManager.GetString("ComponentKindNetTieNoBOM", resourceCulture);
        }
    }
    
    public static string ComponentKindStandard {
        get {
            return ResourceManager.GetString("ComponentKindStandard", resourceCulture);
        }
    }
    
    public static string ComponentKindStandardNoBOM {
        get {
            return ResourceManager.GetString("ComponentKindStandardNoBOM", resourceCulture);
        }
    }
    
    public static string ComponentLinkToolTipText {
        get {
            return ResourceManager.GetString("ComponentLinkToolTipText", resourceCulture);
        }
    }
    
    public static string Components {
        get {
            return ResourceManager.GetString("Components", resourceCulture);
        }
    }
    
    public static string ComponentsArea_ {
        get {
            return ResourceManager.GetString("ComponentsArea_", resourceCulture);
        }
    }
    
    public static string ComponentShorten {
        get {
            return ResourceManager.GetString("ComponentShorten", resourceCulture);
        }
    }
    
    public static string ConfirmReuseBlockBatchDissolveCaption {
        get {
            return ResourceManager.GetString("ConfirmReuseBlockBatchDissolveCaption", resourceCulture);
        }
    }
    
    public static string ConfirmReuseBlockBatchDissolveText {
        get {
            return ResourceManager.GetString("ConfirmReuseBlockBatchDissolveText", resourceCulture);
        }
    }
    
    public static string ConfirmReuseBlockDissolveCaption {
        get {
            return ResourceManager.GetString("ConfirmReuseBlockDissolveCaption", resourceCulture);
        }
    }
    
    public static string ConfirmReuseBlockDissolveText {
        get {
            return ResourceManager.GetString("ConfirmReuseBlockDissolveText", resourceCulture);
        }
    }
    
    public static string ConflictResolution {
        get {
            return ResourceManager.GetString("ConflictResolution", resourceCulture);
        }
    }
    
    public static string ConnectionLine_Net {
        get {
            return ResourceManager.GetString("ConnectionLine_Net", resourceCulture);
        }
    }
    
    public static string ConnectionLine_NetClass {
        get {
            return ResourceManager.GetString("ConnectionLine_NetClass", resourceCulture);
        }
    }
    
    public static string ConnectionLine_NetLength {
        get {
            return ResourceManager.GetString("ConnectionLine_NetLength", resourceCulture);
        }
    }
    
    public static string Copy {
        get {
            return ResourceManager.GetString("Copy", resourceCulture);
        }
    }
    
    public static string CornerStyle {
        get {
            return ResourceManager.GetString("CornerStyle", resourceCulture);
        }
    }
    
    public static string Counterbore {
        get {
            return ResourceManager.GetString("Counterbore", resourceCulture);
        }
    }
    
    public static string Countersink {
        get {
            return ResourceManager.GetString("Countersink", resourceCulture);
        }
    }
    
    public static string Create {
        get {
            return ResourceManager.GetString("Create", resourceCulture);
        }
    }
    
    public static string CreatedBy {
        get {
            return ResourceManager.GetString("CreatedBy", resourceCulture);
        }
    }
    
    public static string CurrentLayer {
        get {
            return ResourceManager.GetString("CurrentLayer", resourceCulture);
        }
    }
    
    public static string DecrementPriority {
        get {
            return ResourceManager.GetString("DecrementPriority", resourceCulture);
        }
    }
    
    public static string Define {
        get {
            return ResourceManager.GetString("Define", resourceCulture);
        }
    }
    
    public static string DeleteConfirmation {
        get {
            return ResourceManager.GetString("DeleteConfirmation", resourceCulture);
        }
    }
    
    public static string Deleted {
        get {
            return ResourceManager.GetString("Deleted", resourceCulture);
        }
    }
    
    public static string DeleteSelectedItemsQuestion {
        get {
            return ResourceManager.GetString("DeleteSelectedItemsQuestion", resourceCulture);
        }
    }
    
    public static string Density_ {
        get {
            return ResourceManager.GetString("Density_", resourceCulture);
        }
    }
    
    public static string Depth {
        get {
            return ResourceManager.GetString("Depth", resourceCulture);
        }
    }
    
    public static string Description {
        get {
            return ResourceManager.GetString("Description", resourceCulture);
        }
    }
    
    public static string Designator {
        get {
            return ResourceManager.GetString("Designator", resourceCulture);
        }
    }
    
    public static string DesignatorDisplay {
        get {
            return ResourceManager.GetString("DesignatorDisplay", resourceCulture);
        }
    }
    
    public static string DesignItemId {
        get {
            return ResourceManager.GetString("DesignItemId", resourceCulture);
        }
    }
    
    public static string DesignReuse {
        get {
            return ResourceManager.GetString("DesignReuse", resourceCulture);
        }
    }
    
    public static string Diameter {
        get {
            return ResourceManager.GetString("Diameter", resourceCulture);
        }
    }
    
    public static string DieBondType {
        get {
            return ResourceManager.GetString("DieBondType", resourceCulture);
        }
    }
    
    public static string DifferentialPairInformation {
        get {
            return ResourceManager.GetString("DifferentialPairInformation", resourceCulture);
        }
    }
    
    public static string DiffPair_ClassName {
        get {
            return ResourceManager.GetString("DiffPair_ClassName", resourceCulture);
        }
    }
    
    public static string DiffPairGap {
        get {
            return ResourceManager.GetString("DiffPairGap", resourceCulture);
        }
    }
    
    public static string Dimension_AngularStep {
        get {
            return ResourceManager.GetString("Dimension_AngularStep", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowLength {
        get {
            return ResourceManager.GetString("Dimension_ArrowLength", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowLineWidth {
        get {
            return ResourceManager.GetString("Dimension_ArrowLineWidth", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowPosition {
        get {
            return ResourceManager.GetString("Dimension_ArrowPosition", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowSize {
        get {
            return ResourceManager.GetString("Dimension_ArrowSize", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowStyle {
        get {
            return ResourceManager.GetString("Dimension_ArrowStyle", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowStyleArrow {
        get {
            return ResourceManager.GetString("Dimension_ArrowStyleArrow", resourceCulture);
        }
    }
    
    public static string Dimension_ArrowStyleDot {
        get {
            return ResourceManager.GetString("Dimension_ArrowStyleDot", resourceCulture);
        }
    }
    
    public static string Dimension_CenterSize {
        get {
            return ResourceManager.GetString("Dimension_CenterSize", resourceCulture);
        }
    }
    
    public static string Dimension_EndPoint {
        get {
            return ResourceManager.GetString("Dimension_EndPoint", resourceCulture);
        }
    }
    
    public static string Dimension_ExtensionLineHeight {
        get {
            return ResourceManager.GetString("Dimension_ExtensionLineHeight", resourceCulture);
        }
    }
    
    public static string Dimension_ExtentionLineWidth {
        get {
            return ResourceManager.GetString("Dimension_ExtentionLineWidth", resourceCulture);
        }
    }
    
    public static string Dimension_ExtentionOffset {
        get {
            return ResourceManager.GetString("Dimension_ExtentionOffset", resourceCulture);
        }
    }
    
    public static string Dimension_ExtentionPickGap {
        get {
            return ResourceManager.GetString("Dimension_ExtentionPickGap", resourceCulture);
        }
    }
    
    public static string Dimension_Format {
        get {
            return ResourceManager.GetString("Dimension_Format", resourceCulture);
        }
    }
    
    public static string Dimension_LeaderArrowSize {
        get {
            return ResourceManager.GetString("Dimension_LeaderArrowSize", resourceCulture);
        }
    }
    
    public static string Dimension_LeaderShape {
        get {
            return ResourceManager.GetString("Dimension_LeaderShape", resourceCulture);
        }
    }
    
    public static string Dimension_LeaderShapeAutomatic {
        get {
            return ResourceManager.GetString("Dimension_LeaderShapeAutomatic", resourceCulture);
        }
    }
    
    public static string Dimension_LeaderShapeRound {
        get {
            return ResourceManager.GetString("Dimension_LeaderShapeRound", resourceCulture);
        }
    }
    
    public static string Dimension_LeaderShapeSquare {
        get {
            return ResourceManager.GetString("Dimension_LeaderShapeSquare", resourceCulture);
        }
    }
    
    public static string Dimension_LeaderText {
        get {
            return ResourceManager.GetString("Dimension_LeaderText", resourceCulture);
        }
    }
    
    public static string Dimension_Prefix {
        get {
            return ResourceManager.GetString("Dimension_Prefix", resourceCulture);
        }
    }
    
    public static string Dimension_PrimaryUnits {
        get {
            return ResourceManager.GetString("Dimension_PrimaryUnits", resourceCulture);
        }
    }
    
    public static string Dimension_Sample {
        get {
            return ResourceManager.GetString("Dimension_Sample", resourceCulture);
        }
    }
    
    public static string Dimension_StartPoint {
        get {
            return ResourceManager.GetString("Dimension_StartPoint", resourceCulture);
        }
    }
    
    public static string Dimension_Suffix {
        get {
            return ResourceManager.GetString("Dimension_Suffix", resourceCulture);
        }
    }
    
    public static string Dimension_TextGap {
        get {
            return ResourceManager.GetString("Dimension_TextGap", resourceCulture);
        }
    }
    
    public static string Dimension_TextPosition {
        get {
            return ResourceManager.GetString("Dimension_TextPosition", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Automatic {
        get {
            return ResourceManager.GetString("DimensionUnits_Automatic", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Centimeters {
        get {
            return ResourceManager.GetString("DimensionUnits_Centimeters", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Degrees {
        get {
            return ResourceManager.GetString("DimensionUnits_Degrees", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Inches {
        get {
            return ResourceManager.GetString("DimensionUnits_Inches", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Millimeters {
        get {
            return ResourceManager.GetString("DimensionUnits_Millimeters", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Mils {
        get {
            return ResourceManager.GetString("DimensionUnits_Mils", resourceCulture);
        }
    }
    
    public static string DimensionUnits_Radians {
        get {
            return ResourceManager.GetString("DimensionUnits_Radians", resourceCulture);
        }
    }
    
    public static string DimensionUnits_ValuePrecision {
        get {
            return ResourceManager.GetString("DimensionUnits_ValuePrecision", resourceCulture);
        }
    }
    
    public static string DisableTraceCenteringWhenDragging {
        get {
            return ResourceManager.GetString("DisableTraceCenteringWhenDragging", resourceCulture);
        }
    }
    
    public static string Display {
        get {
            return ResourceManager.GetString("Display", resourceCulture);
        }
    }
    
    public static string DisplayClearanceBoundaries {
        get {
            return ResourceManager.GetString("DisplayClearanceBoundaries", resourceCulture);
        }
    }
    
    public static string Document {
        get {
            return ResourceManager.GetString("Document", resourceCulture);
        }
    }
    
    public static string Done {
        get {
            return ResourceManager.GetString("Done", resourceCulture);
        }
    }
    
    public static string DrcViolations_ {
        get {
            return ResourceManager.GetString("DrcViolations_", resourceCulture);
        }
    }
    
    public static string DrillTable_AllLayerPairesCompositeTables {
        get {
            return ResourceManager.GetString("DrillTable_AllLayerPairesCompositeTables", resourceCulture);
        }
    }
    
    public static string DrillTable_AllLayerPairesSeparateTables {
        get {
            return ResourceManager.GetString("DrillTable_AllLayerPairesSeparateTables", resourceCulture);
        }
    }
    
    public static string DrillTable_DrillSymbols {
        get {
            return ResourceManager.GetString("DrillTable_DrillSymbols", resourceCulture);
        }
    }
    
    public static string DrillTable_DualPrecision {
        get {
            return ResourceManager.GetString("DrillTable_DualPrecision", resourceCulture);
        }
    }
    
    public static string DrillTable_DualUnits {
        get {
            return ResourceManager.GetString("DrillTable_DualUnits", resourceCulture);
        }
    }
    
    public static string DrillTable_EditColumns {
        get {
            return ResourceManager.GetString("DrillTable_EditColumns", resourceCulture);
        }
    }
    
    public static string DrillTable_LayersPairs {
        get {
            return ResourceManager.GetString("DrillTable_LayersPairs", resourceCulture);
        }
    }
    
    public static string DrillTable_PrimaryPrecision {
        get {
            return ResourceManager.GetString("DrillTable_PrimaryPrecision", resourceCulture);
        }
    }
    
    public static string DrillTable_PrimaryUnits {
        get {
            return ResourceManager.GetString("DrillTable_PrimaryUnits", resourceCulture);
        }
    }
    
    public static string DrillTable_Refresh {
        get {
            return ResourceManager.GetString("DrillTable_Refresh", resourceCulture);
        }
    }
    
    public static string DrillTable_SelectedLayerPair {
        get {
            return ResourceManager.GetString("DrillTable_SelectedLayerPair", resourceCulture);
        }
    }
    
    public static string DrillTable_ShowFooter {
        get {
            return ResourceManager.GetString("DrillTable_ShowFooter", resourceCulture);
        }
    }
    
    public static string DrillTable_TableBorderWidth {
        get {
            return ResourceManager.GetString("DrillTable_TableBorderWidth", resourceCulture);
        }
    }
    
    public static string ElectricalType {
        get {
            return ResourceManager.GetString("ElectricalType", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_BoardShape {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_BoardShape", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_ChildAndParentCompatible {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_ChildAndParentCompatible", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_ChildAndParentNotCompatible {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_ChildAndParentNotCompatible", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_ColumnCount {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_ColumnCount", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_ColumnMargin {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_ColumnMargin", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_ColumnSpacing {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_ColumnSpacing", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_Dimension {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_Dimension", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_DrillTable {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_DrillTable", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_LayerStackTable {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_LayerStackTable", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_LinkLocation {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_LinkLocation", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_PcbDocument {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_PcbDocument", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_RowCount {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_RowCount", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_RowMargin {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_RowMargin", resourceCulture);
        }
    }
    
    public static string EmbeddedBoardArray_RowSpacing {
        get {
            return ResourceManager.GetString("EmbeddedBoardArray_RowSpacing", resourceCulture);
        }
    }
    
    public static string Enabled {
        get {
            return ResourceManager.GetString("Enabled", resourceCulture);
        }
    }
    
    public static string EnablePartSwapping {
        get {
            return ResourceManager.GetString("EnablePartSwapping", resourceCulture);
        }
    }
    
    public static string EnablePinSwapping {
        get {
            return ResourceManager.GetString("EnablePinSwapping", resourceCulture);
        }
    }
    
    public static string ExportOutlineVerticesDialogTitle {
        get {
            return ResourceManager.GetString("ExportOutlineVerticesDialogTitle", resourceCulture);
        }
    }
    
    public static string ExportToCSV {
        get {
            return ResourceManager.GetString("ExportToCSV", resourceCulture);
        }
    }
    
    public static string ExtentionLine {
        get {
            return ResourceManager.GetString("ExtentionLine", resourceCulture);
        }
    }
    
    public static string Fabrication {
        get {
            return ResourceManager.GetString("Fabrication", resourceCulture);
        }
    }
    
    public static string Fills_ {
        get {
            return ResourceManager.GetString("Fills_", resourceCulture);
        }
    }
    
    public static string Font {
        get {
            return ResourceManager.GetString("Font", resourceCulture);
        }
    }
    
    public static string Footprint {
        get {
            return ResourceManager.GetString("Footprint", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Area {
        get {
            return ResourceManager.GetString("FootprintEditor_Area", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Description {
        get {
            return ResourceManager.GetString("FootprintEditor_Description", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Height {
        get {
            return ResourceManager.GetString("FootprintEditor_Height", resourceCulture);
        }
    }
    
    public static string FootprintEditor_ItemRevision {
        get {
            return ResourceManager.GetString("FootprintEditor_ItemRevision", resourceCulture);
        }
    }
    
    public static string FootprintEditor_LoadingRevision_StateTooltip {
        get {
            return ResourceManager.GetString("FootprintEditor_LoadingRevision_StateTooltip", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Name {
        get {
            return ResourceManager.GetString("FootprintEditor_Name", resourceCulture);
        }
    }
    
    public static string FootprintEditor_NavigateToLibrary {
        get {
            return ResourceManager.GetString("FootprintEditor_NavigateToLibrary", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Parameters {
        get {
            return ResourceManager.GetString("FootprintEditor_Parameters", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Parameters_Name {
        get {
            return ResourceManager.GetString("FootprintEditor_Parameters_Name", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Parameters_Validation_EmptyName {
        get {
            return ResourceManager.GetString("FootprintEditor_Parameters_Validation_EmptyName", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Parameters_Validation_NameUnique {
        get {
            return ResourceManager.GetString("FootprintEditor_Parameters_Validation_NameUnique", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Parameters_Value {
        get {
            return ResourceManager.GetString("FootprintEditor_Parameters_Value", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Properties {
        get {
            return ResourceManager.GetString("FootprintEditor_Properties", resourceCulture);
        }
    }
    
    public static string FootprintEditor_RemovedRevision_StateTooltip {
        get {
            return ResourceManager.GetString("FootprintEditor_RemovedRevision_StateTooltip", resourceCulture);
        }
    }
    
    public static string FootprintEditor_RevisionDescription {
        get {
            return ResourceManager.GetString("FootprintEditor_RevisionDescription", resourceCulture);
        }
    }
    
    public static string FootprintEditor_RevisionState {
        get {
            return ResourceManager.GetString("FootprintEditor_RevisionState", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Source {
        get {
            return ResourceManager.GetString("FootprintEditor_Source", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type {
        get {
            return ResourceManager.GetString("FootprintEditor_Type", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_Graphical {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_Graphical", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_Mechanical {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_Mechanical", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_NetTie_BOM {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_NetTie_BOM", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_NetTie_NoBOM {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_NetTie_NoBOM", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_Standard {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_Standard", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_Standard_Jumper {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_Standard_Jumper", resourceCulture);
        }
    }
    
    public static string FootprintEditor_Type_Standard_NoBom {
        get {
            return ResourceManager.GetString("FootprintEditor_Type_Standard_NoBom", resourceCulture);
        }
    }
    
    public static string FootprintEditor_UpdateRevision_StateTooltip {
        get {
            return ResourceManager.GetString("FootprintEditor_UpdateRevision_StateTooltip", resourceCulture);
        }
    }
    
    public static string FootprintName {
        get {
            return ResourceManager.GetString("FootprintName", resourceCulture);
        }
    }
    
    public static string Free {
        get {
            return ResourceManager.GetString("Free", resourceCulture);
        }
    }
    
    public static string FromRuleTemplate {
        get {
            return ResourceManager.GetString("FromRuleTemplate", resourceCulture);
        }
    }
    
    public static string FullStack {
        get {
            return ResourceManager.GetString("FullStack", resourceCulture);
        }
    }
    
    public static string General {
        get {
            return ResourceManager.GetString("General", resourceCulture);
        }
    }
    
    public static string GetSizeFromSheetLayer {
        get {
            return ResourceManager.GetString("GetSizeFromSheetLayer", resourceCulture);
        }
    }
    
    public static string GlossEffort_None {
        get {
            return ResourceManager.GetString("GlossEffort_None", resourceCulture);
        }
    }
    
    public static string GlossEffort_Strong {
        get {
            return ResourceManager.GetString("GlossEffort_Strong", resourceCulture);
        }
    }
    
    public static string GlossEffort_Weak {
        get {
            return ResourceManager.GetString("GlossEffort_Weak", resourceCulture);
        }
    }
    
    public static string GlossEffortNeighbor {
        get {
            return ResourceManager.GetString("GlossEffortNeighbor", resourceCulture);
        }
    }
    
    public static string GlossEffortRouted {
        get {
            return ResourceManager.GetString("GlossEffortRouted", resourceCulture);
        }
    }
    
    public static string GridManager {
        get {
            return ResourceManager.GetString("GridManager", resourceCulture);
        }
    }
    
    public static string Grids {
        get {
            return ResourceManager.GetString("Grids", resourceCulture);
        }
    }
    
    public static string GuideManager {
        get {
            return ResourceManager.GetString("GuideManager", resourceCulture);
        }
    }
    
    public static string Guides {
        get {
            return ResourceManager.GetString("Guides", resourceCulture);
        }
    }
    
    public static string HealthCheck {
        get {
            return ResourceManager.GetString("HealthCheck", resourceCulture);
        }
    }
    
    public static string HealthCheck_AllChecksDisabled {
        get {
            return ResourceManager.GetString("HealthCheck_AllChecksDisabled", resourceCulture);
        }
    }
    
    public static string HealthCheck_CategoriesContextMenu_FixIssues {
        get {
            return ResourceManager.GetString("HealthCheck_CategoriesContextMenu_FixIssues", resourceCulture);
        }
    }
    
    public static string HealthCheck_CategoriesContextMenu_RunCheck {
        get {
            return ResourceManager.GetString("HealthCheck_CategoriesContextMenu_RunCheck", resourceCulture);
        }
    }
    
    public static string HealthCheck_CheckAll {
        get {
            return ResourceManager.GetString("HealthCheck_CheckAll", resourceCulture);
        }
    }
    
    public static string HealthCheck_CheckCategoryError {
        get {
            return ResourceManager.GetString("HealthCheck_CheckCategoryError", resourceCulture);
        }
    }
    
    public static string HealthCheck_DeleteConfirmation_Message {
        get {
            return ResourceManager.GetString("HealthCheck_DeleteConfirmation_Message", resourceCulture);
        }
    }
    
    public static string HealthCheck_DeleteConfirmation_Title {
        get {
            return ResourceManager.GetString("HealthCheck_DeleteConfirmation_Title", resourceCulture);
        }
    }
    
    public static string HealthCheck_DisableChecks_ToolTip {
        get {
            return ResourceManager.GetString("HealthCheck_DisableChecks_ToolTip", resourceCulture);
        }
    }
    
    public static string HealthCheck_EnableChecks_ToolTip {
        get {
            return ResourceManager.GetString("HealthCheck_EnableChecks_ToolTip", resourceCulture);
        }
    }
    
    public static string HealthCheck_FixIssues {
        get {
            return ResourceManager.GetString("HealthCheck_FixIssues", resourceCulture);
        }
    }
    
    public static string HealthCheck_FixIssues_ToolTip {
        get {
            return ResourceManager.GetString("HealthCheck_FixIssues_ToolTip", resourceCulture);
        }
    }
    
    public static string HealthCheck_HowToFix {
        get {
            return ResourceManager.GetString("HealthCheck_HowToFix", resourceCulture);
        }
    }
    
    public static string HealthCheck_NoFixedIssue_Tooltip {
        get {
            return ResourceManager.GetString("HealthCheck_NoFixedIssue_Tooltip", resourceCulture);
        }
    }
    
    public static string HealthCheck_NoHealthCheckResults {
        get {
            return ResourceManager.GetString("HealthCheck_NoHealthCheckResults", resourceCulture);
        }
    }
    
    public static string HealthCheck_NoIssuesFound {
        get {
            return ResourceManager.GetString("HealthCheck_NoIssuesFound", resourceCulture);
        }
    }
    
    public static string HealthCheck_ProcessNotCompleted {
        get {
            return ResourceManager.GetString("HealthCheck_ProcessNotCompleted", resourceCulture);
        }
    }
    
    public static string HealthCheck_ResultsOutdated {
        get {
            return ResourceManager.GetString("HealthCheck_ResultsOutdated", resourceCulture);
        }
    }
    
    public static string HealthCheck_RunCheck {
        get {
            return ResourceManager.GetString("HealthCheck_RunCheck", resourceCulture);
        }
    }
    
    public static string HealthCheck_RunCheck_ToolTip {
        get {
            return ResourceManager.GetString("HealthCheck_RunCheck_ToolTip", resourceCulture);
        }
    }
    
    public static string HealthCheck_ShowIssuesOnly {
        get {
            return ResourceManager.GetString("HealthCheck_ShowIssuesOnly", resourceCulture);
        }
    }
    
    public static string HealthCheck_ShowLess {
        get {
            return ResourceManager.GetString("HealthCheck_ShowLess", resourceCulture);
        }
    }
    
    public static string HealthCheck_ShowMore {
        get {
            return ResourceManager.GetString("HealthCheck_ShowMore", resourceCulture);
        }
    }
    
    public static string HealthCheck_StatusPanel_CheckInProgress {
        get {
            return ResourceManager.GetString("HealthCheck_StatusPanel_CheckInProgress", resourceCulture);
        }
    }
    
    public static string HealthCheck_StatusPanel_IssuesDetected {
        get {
            return ResourceManager.GetString("HealthCheck_StatusPanel_IssuesDetected", resourceCulture);
        }
    }
    
    public static string HealthCheck_StatusPanel_IssuesNotDetected {
        get {
            return ResourceManager.GetString("HealthCheck_StatusPanel_IssuesNotDetected", resourceCulture);
        }
    }
    
    public static string HealthCheck_TabHeader_Category {
        get {
            return ResourceManager.GetString("HealthCheck_TabHeader_Category", resourceCulture);
        }
    }
    
    public static string HealthCheck_TabHeader_Issue {
        get {
            return ResourceManager.GetString("HealthCheck_TabHeader_Issue", resourceCulture);
        }
    }
    
    public static string HealthCheck_TabHeader_Issues {
        get {
            return ResourceManager.GetString("HealthCheck_TabHeader_Issues", resourceCulture);
        }
    }
    
    public static string HealthCheck_TabName {
        get {
            return ResourceManager.GetString("HealthCheck_TabName", resourceCulture);
        }
    }
    
    public static string Height {
        get {
            return ResourceManager.GetString("Height", resourceCulture);
        }
    }
    
    public static string HidePreview {
        get {
            return ResourceManager.GetString("HidePreview", resourceCulture);
        }
    }
    
    public static string HierarchicalPath {
        get {
            return ResourceManager.GetString("HierarchicalPath", resourceCulture);
        }
    }
    
    public static string HoleInformation {
        get {
            return ResourceManager.GetString("HoleInformation", resourceCulture);
        }
    }
    
    public static string HoleSize {
        get {
            return ResourceManager.GetString("HoleSize", resourceCulture);
        }
    }
    
    public static string Horizontal {
        get {
            return ResourceManager.GetString("Horizontal", resourceCulture);
        }
    }
    
    public static string Horizontal_ {
        get {
            return ResourceManager.GetString("Horizontal_", resourceCulture);
        }
    }
    
    public static string HuggingStyle {
        get {
            return ResourceManager.GetString("HuggingStyle", resourceCulture);
        }
    }
    
    public static string HuggingStyle_45Degree {
        get {
            return ResourceManager.GetString("HuggingStyle_45Degree", resourceCulture);
        }
    }
    
    public static string HuggingStyle_Mixed {
        get {
            return ResourceManager.GetString("HuggingStyle_Mixed", resourceCulture);
        }
    }
    
    public static string HuggingStyle_Rounded {
        get {
            return ResourceManager.GetString("HuggingStyle_Rounded", resourceCulture);
        }
    }
    
    public static string Identifier {
        get {
            return ResourceManager.GetString("Identifier", resourceCulture);
        }
    }
    
    public static string ImportFromCSV {
        get {
            return ResourceManager.GetString("ImportFromCSV", resourceCulture);
        }
    }
    
    public static string ImportOutlineVerticesDialogTitle {
        get {
            return ResourceManager.GetString("ImportOutlineVerticesDialogTitle", resourceCulture);
        }
    }
    
    public static string IncludeMiters {
        get {
            return ResourceManager.GetString("IncludeMiters", resourceCulture);
        }
    }
    
    public static string IncrementPriority {
        get {
            return ResourceManager.GetString("IncrementPriority", resourceCulture);
        }
    }
    
    public static string Index {
        get {
            return ResourceManager.GetString("Index", resourceCulture);
        }
    }
    
    public static string InputValueIsInvalidError {
        get {
            return ResourceManager.GetString("InputValueIsInvalidError", resourceCulture);
        }
    }
    
    public static string InteractiveRoutingOptions {
        get {
            return ResourceManager.GetString("InteractiveRoutingOptions", resourceCulture);
        }
    }
    
    public static string Issues {
        get {
            return ResourceManager.GetString("Issues", resourceCulture);
        }
    }
    
    public static string ItemDeletedTooltip {
        get {
            return ResourceManager.GetString("ItemDeletedTooltip", resourceCulture);
        }
    }
    
    public static string Jumper {
        get {
            return ResourceManager.GetString("Jumper", resourceCulture);
        }
    }
    
    public static string KeepCoupled {
        get {
            return ResourceManager.GetString("KeepCoupled", resourceCulture);
        }
    }
    
    public static string Keepout_Copper {
        get {
            return ResourceManager.GetString("Keepout_Copper", resourceCulture);
        }
    }
    
    public static string Keepout_SmdPad {
        get {
            return ResourceManager.GetString("Keepout_SmdPad", resourceCulture);
        }
    }
    
    public static string Keepout_ThPad {
        get {
            return ResourceManager.GetString("Keepout_ThPad", resourceCulture);
        }
    }
    
    public static string Keepout_Track {
        get {
            return ResourceManager.GetString("Keepout_Track", resourceCulture);
        }
    }
    
    public static string Keepout_Via {
        get {
            return ResourceManager.GetString("Keepout_Via", resourceCulture);
        }
    }
    
    public static string Layer {
        get {
            return ResourceManager.GetString("Layer", resourceCulture);
        }
    }
    
    public static string LayerEditor_EditCustomRelief {
        get {
            return ResourceManager.GetString("LayerEditor_EditCustomRelief", resourceCulture);
        }
    }
    
    public static string LayerNameNetNamePXXX {
        get {
            return ResourceManager.GetString("LayerNameNetNamePXXX", resourceCulture);
        }
    }
    
    public static string LayerNotDefined {
        get {
            return ResourceManager.GetString("LayerNotDefined", resourceCulture);
        }
    }
    
    public static string Layers {
        get {
            return ResourceManager.GetString("Layers", resourceCulture);
        }
    }
    
    public static string LayerStackTable_Down {
        get {
            return ResourceManager.GetString("LayerStackTable_Down", resourceCulture);
        }
    }
    
    public static string LayerStackTable_LineWidth {
        get {
            return ResourceManager.GetString("LayerStackTable_LineWidth", resourceCulture);
        }
    }
    
    public static string LayerStackTable_ShowBoardMap {
        get {
            return ResourceManager.GetString("LayerStackTable_ShowBoardMap", resourceCulture);
        }
    }
    
    public static string LayerStackTable_ShowTotalBoardThickness {
        get {
            return ResourceManager.GetString("LayerStackTable_ShowTotalBoardThickness", resourceCulture);
        }
    }
    
    public static string LayerStackTable_Up {
        get {
            return ResourceManager.GetString("LayerStackTable_Up", resourceCulture);
        }
    }
    
    public static string Length2D3D {
        get {
            return ResourceManager.GetString("Length2D3D", resourceCulture);
        }
    }
    
    public static string Library {
        get {
            return ResourceManager.GetString("Library", resourceCulture);
        }
    }
    
    public static string LineWidth {
        get {
            return ResourceManager.GetString("LineWidth", resourceCulture);
        }
    }
    
    public static string LockedIconToolTipText {
        get {
            return ResourceManager.GetString("LockedIconToolTipText", resourceCulture);
        }
    }
    
    public static string Logical {
        get {
            return ResourceManager.GetString("Logical", resourceCulture);
        }
    }
    
    public static string LoopHeight {
        get {
            return ResourceManager.GetString("LoopHeight", resourceCulture);
        }
    }
    
    public static string LXXNetNamePXXX {
        get {
            return ResourceManager.GetString("LXXNetNamePXXX", resourceCulture);
        }
    }
    
    public static string MainInformation {
        get {
            return ResourceManager.GetString("MainInformation", resourceCulture);
        }
    }
    
    public static string Max {
        get {
            return ResourceManager.GetString("Max", resourceCulture);
        }
    }
    
    public static string MergeParallel {
        get {
            return ResourceManager.GetString("MergeParallel", resourceCulture);
        }
    }
    
    public static string Min {
        get {
            return ResourceManager.GetString("Min", resourceCulture);
        }
    }
    
    public static string MinArcRatio {
        get {
            return ResourceManager.GetString("MinArcRatio", resourceCulture);
        }
    }
    
    public static string Minus45Degrees {
        get {
            return ResourceManager.GetString("Minus45Degrees", resourceCulture);
        }
    }
    
    public static string Mirrored {
        get {
            return ResourceManager.GetString("Mirrored", resourceCulture);
        }
    }
    
    public static string MiterRatio {
        get {
            return ResourceManager.GetString("MiterRatio", resourceCulture);
        }
    }
    
    public static string Mode {
        get {
            return ResourceManager.GetString("Mode", resourceCulture);
        }
    }
    
    public static string ModifyPolygonCommandName {
        get {
            return ResourceManager.GetString("ModifyPolygonCommandName", resourceCulture);
        }
    }
    
    public static string Name {
        get {
            return ResourceManager.GetString("Name", resourceCulture);
        }
    }
    
    public static string NavigateToObjectTooltip {
        get {
            return ResourceManager.GetString("NavigateToObjectTooltip", resourceCulture);
        }
    }
    
    public static string Net {
        get {
            return ResourceManager.GetString("Net", resourceCulture);
        }
    }
    
    public static string Net_LoopRemoval {
        get {
            return ResourceManager.GetString("Net_LoopRemoval", resourceCulture);
        }
    }
    
    public static string Net_NA {
        get {
            return ResourceManager.GetString("Net_NA", resourceCulture);
        }
    }
    
    public static string Net_NetClass {
        get {
            return ResourceManager.GetString("Net_NetClass", resourceCulture);
        }
    }
    
    public static string Net_NetDelay {
        get {
            return ResourceManager.GetString("Net_NetDelay", resourceCulture);
        }
    }
    
    public static string Net_NetLength {
        get {
            return ResourceManager.GetString("Net_NetLength", resourceCulture);
        }
    }
    
    public static string Net_Nodes {
        get {
            return ResourceManager.GetString("Net_Nodes", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_AddToFavorites {
        get {
            return ResourceManager.GetString("NetInfoEditor_AddToFavorites", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Class {
        get {
            return ResourceManager.GetString("NetInfoEditor_Class", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_ClickToNavigate {
        get {
            return ResourceManager.GetString("NetInfoEditor_ClickToNavigate", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Delay {
        get {
            return ResourceManager.GetString("NetInfoEditor_Delay", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_DiffPair {
        get {
            return ResourceManager.GetString("NetInfoEditor_DiffPair", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Lenght {
        get {
            return ResourceManager.GetString("NetInfoEditor_Lenght", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_MaxCurrent {
        get {
            return ResourceManager.GetString("NetInfoEditor_MaxCurrent", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Name {
        get {
            return ResourceManager.GetString("NetInfoEditor_Name", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Net {
        get {
            return ResourceManager.GetString("NetInfoEditor_Net", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_RemoveToFavorites {
        get {
            return ResourceManager.GetString("NetInfoEditor_RemoveToFavorites", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Resistance {
        get {
            return ResourceManager.GetString("NetInfoEditor_Resistance", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Selected {
        get {
            return ResourceManager.GetString("NetInfoEditor_Selected", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_ShowLess {
        get {
            return ResourceManager.GetString("NetInfoEditor_ShowLess", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_ShowMore {
        get {
            return ResourceManager.GetString("NetInfoEditor_ShowMore", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_Total {
        get {
            return ResourceManager.GetString("NetInfoEditor_Total", resourceCulture);
        }
    }
    
    public static string NetInfoEditor_xSignal {
        get {
            return ResourceManager.GetString("NetInfoEditor_xSignal", resourceCulture);
        }
    }
    
    public static string NetInformation {
        get {
            return ResourceManager.GetString("NetInformation", resourceCulture);
        }
    }
    
    public static string NetNameLayerNamePXXX {
        get {
            return ResourceManager.GetString("NetNameLayerNamePXXX", resourceCulture);
        }
    }
    
    public static string NetNameLXXPXXX {
        get {
            return ResourceManager.GetString("NetNameLXXPXXX", resourceCulture);
        }
    }
    
    public static string Nets {
        get {
            return ResourceManager.GetString("Nets", resourceCulture);
        }
    }
    
    public static string No {
        get {
            return ResourceManager.GetString("No", resourceCulture);
        }
    }
    
    public static string NonComponentShort {
        get {
            return ResourceManager.GetString("NonComponentShort", resourceCulture);
        }
    }
    
    public static string None {
        get {
            return ResourceManager.GetString("None", resourceCulture);
        }
    }
    
    public static string NoNet {
        get {
            return ResourceManager.GetString("NoNet", resourceCulture);
        }
    }
    
    public static string NotEnoughVerticesInCSV {
        get {
            return ResourceManager.GetString("NotEnoughVerticesInCSV", resourceCulture);
        }
    }
    
    public static string ObjectsForSnapping {
        get {
            return ResourceManager.GetString("ObjectsForSnapping", resourceCulture);
        }
    }
    
    public static string Off {
        get {
            return ResourceManager.GetString("Off", resourceCulture);
        }
    }
    
    public static string OleObject_Cancel {
        get {
            return ResourceManager.GetString("OleObject_Cancel", resourceCulture);
        }
    }
    
    public static string OleObject_EditData {
        get {
            return ResourceManager.GetString("OleObject_EditData", resourceCulture);
        }
    }
    
    public static string OleObject_Location {
        get {
            return ResourceManager.GetString("OleObject_Location", resourceCulture);
        }
    }
    
    public static string OleObject_Rotation {
        get {
            return ResourceManager.GetString("OleObject_Rotation", resourceCulture);
        }
    }
    
    public static string OleObject_Save {
        get {
            return ResourceManager.GetString("OleObject_Save", resourceCulture);
        }
    }
    
    public static string Opacity {
        get {
            return ResourceManager.GetString("Opacity", resourceCulture);
        }
    }
    
    public static string Origin {
        get {
            return ResourceManager.GetString("Origin", resourceCulture);
        }
    }
    
    public static string Other {
        get {
            return ResourceManager.GetString("Other", resourceCulture);
        }
    }
    
    public static string OverrideColor {
        get {
            return ResourceManager.GetString("OverrideColor", resourceCulture);
        }
    }
    
    public static string Pad_InputError {
        get {
            return ResourceManager.GetString("Pad_InputError", resourceCulture);
        }
    }
    
    public static string PadEditMode_Custom_MesssageTitle {
        get {
            return ResourceManager.GetString("PadEditMode_Custom_MesssageTitle", resourceCulture);
        }
    }
    
    public static string PadEntryStability {
        get {
            return ResourceManager.GetString("PadEntryStability", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Add {
        get {
            return ResourceManager.GetString("PadLayerEditor_Add", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_ArcAngle {
        get {
            return ResourceManager.GetString("PadLayerEditor_ArcAngle", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_CenterOffset {
        get {
            return ResourceManager.GetString("PadLayerEditor_CenterOffset", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_CopperOffset {
        get {
            return ResourceManager.GetString("PadLayerEditor_CopperOffset", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Copy {
        get {
            return ResourceManager.GetString("PadLayerEditor_Copy", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_CornerRadius {
        get {
            return ResourceManager.GetString("PadLayerEditor_CornerRadius", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Donut_OuterDiameter {
        get {
            return ResourceManager.GetString("PadLayerEditor_Donut_OuterDiameter", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Donut_Width {
        get {
            return ResourceManager.GetString("PadLayerEditor_Donut_Width", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_EditShape {
        get {
            return ResourceManager.GetString("PadLayerEditor_EditShape", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Enabled {
        get {
            return ResourceManager.GetString("PadLayerEditor_Enabled", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Expansion {
        get {
            return ResourceManager.GetString("PadLayerEditor_Expansion", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_FillHole {
        get {
            return ResourceManager.GetString("PadLayerEditor_FillHole", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_FromHoleEdge {
        get {
            return ResourceManager.GetString("PadLayerEditor_FromHoleEdge", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_HoleLength {
        get {
            return ResourceManager.GetString("PadLayerEditor_HoleLength", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_HoleLengthtInputError {
        get {
            return ResourceManager.GetString("PadLayerEditor_HoleLengthtInputError", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_HoleRotation {
        get {
            return ResourceManager.GetString("PadLayerEditor_HoleRotation", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_HoleShape {
        get {
            return ResourceManager.GetString("PadLayerEditor_HoleShape", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_HoleSize {
        get {
            return ResourceManager.GetString("PadLayerEditor_HoleSize", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_HoleSizeInputError {
        get {
            return ResourceManager.GetString("PadLayerEditor_HoleSizeInputError", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Layer {
        get {
            return ResourceManager.GetString("PadLayerEditor_Layer", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_LowerLeft {
        get {
            return ResourceManager.GetString("PadLayerEditor_LowerLeft", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_LowerRight {
        get {
            return ResourceManager.GetString("PadLayerEditor_LowerRight", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Offset {
        get {
            return ResourceManager.GetString("PadLayerEditor_Offset", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_OutlineVertices {
        get {
            return ResourceManager.GetString("PadLayerEditor_OutlineVertices", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Paste {
        get {
            return ResourceManager.GetString("PadLayerEditor_Paste", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_PasteExpansion {
        get {
            return ResourceManager.GetString("PadLayerEditor_PasteExpansion", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_PasteLayersGroup {
        get {
            return ResourceManager.GetString("PadLayerEditor_PasteLayersGroup", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_PasteMaskTooltip {
        get {
            return ResourceManager.GetString("PadLayerEditor_PasteMaskTooltip", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Percent {
        get {
            return ResourceManager.GetString("PadLayerEditor_Percent", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Plated {
        get {
            return ResourceManager.GetString("PadLayerEditor_Plated", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Relief {
        get {
            return ResourceManager.GetString("PadLayerEditor_Relief", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_SelectCorners {
        get {
            return ResourceManager.GetString("PadLayerEditor_SelectCorners", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Shape {
        get {
            return ResourceManager.GetString("PadLayerEditor_Shape", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_SignalLayersGroup {
        get {
            return ResourceManager.GetString("PadLayerEditor_SignalLayersGroup", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_SolderExpansion {
        get {
            return ResourceManager.GetString("PadLayerEditor_SolderExpansion", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_SolderLayersGroup {
        get {
            return ResourceManager.GetString("PadLayerEditor_SolderLayersGroup", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Tented {
        get {
            return ResourceManager.GetString("PadLayerEditor_Tented", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_ThermalRelief {
        get {
            return ResourceManager.GetString("PadLayerEditor_ThermalRelief", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Tolerance {
        get {
            return ResourceManager.GetString("PadLayerEditor_Tolerance", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_UpperLeft {
        get {
            return ResourceManager.GetString("PadLayerEditor_UpperLeft", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_UpperRight {
        get {
            return ResourceManager.GetString("PadLayerEditor_UpperRight", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_UseSameShapesOffTooltip {
        get {
            return ResourceManager.GetString("PadLayerEditor_UseSameShapesOffTooltip", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_UseSameShapesOnTooltip {
        get {
            return ResourceManager.GetString("PadLayerEditor_UseSameShapesOnTooltip", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_X {
        get {
            return ResourceManager.GetString("PadLayerEditor_X", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_XAndY {
        get {
            return ResourceManager.GetString("PadLayerEditor_XAndY", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_XSize {
        get {
            return ResourceManager.GetString("PadLayerEditor_XSize", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_Y {
        get {
            return ResourceManager.GetString("PadLayerEditor_Y", resourceCulture);
        }
    }
    
    public static string PadLayerEditor_YSize {
        get {
            return ResourceManager.GetString("PadLayerEditor_YSize", resourceCulture);
        }
    }
    
    public static string Pads_ {
        get {
            return ResourceManager.GetString("Pads_", resourceCulture);
        }
    }
    
    public static string PadViaHoles_ {
        get {
            return ResourceManager.GetString("PadViaHoles_", resourceCulture);
        }
    }
    
    public static string Parameters {
        get {
            return ResourceManager.GetString("Parameters", resourceCulture);
        }
    }
    
    public static string Paste {
        get {
            return ResourceManager.GetString("Paste", resourceCulture);
        }
    }
    
    public static string Pattern {
        get {
            return ResourceManager.GetString("Pattern", resourceCulture);
        }
    }
    
    public static string Physical {
        get {
            return ResourceManager.GetString("Physical", resourceCulture);
        }
    }
    
    public static string PickupWidthFromExistingRoutes {
        get {
            return ResourceManager.GetString("PickupWidthFromExistingRoutes", resourceCulture);
        }
    }
    
    public static string PinPackageLength {
        get {
            return ResourceManager.GetString("PinPackageLength", resourceCulture);
        }
    }
    
    public static string PinSwapping {
        get {
            return ResourceManager.GetString("PinSwapping", resourceCulture);
        }
    }
    
    public static string Place {
        get {
            return ResourceManager.GetString("Place", resourceCulture);
        }
    }
    
    public static string PlaceHorizontalGuide {
        get {
            return ResourceManager.GetString("PlaceHorizontalGuide", resourceCulture);
        }
    }
    
    public static string PlaceMinus45DegreeGuide {
        get {
            return ResourceManager.GetString("PlaceMinus45DegreeGuide", resourceCulture);
        }
    }
    
    public static string PlacePlus45DegreeGuide {
        get {
            return ResourceManager.GetString("PlacePlus45DegreeGuide", resourceCulture);
        }
    }
    
    public static string PlaceSnapPoint {
        get {
            return ResourceManager.GetString("PlaceSnapPoint", resourceCulture);
        }
    }
    
    public static string PlaceVerticalGuide {
        get {
            return ResourceManager.GetString("PlaceVerticalGuide", resourceCulture);
        }
    }
    
    public static string PlaneKindUV {
        get {
            return ResourceManager.GetString("PlaneKindUV", resourceCulture);
        }
    }
    
    public static string PlaneKindXY {
        get {
            return ResourceManager.GetString("PlaneKindXY", resourceCulture);
        }
    }
    
    public static string PlaneKindXZ {
        get {
            return ResourceManager.GetString("PlaneKindXZ", resourceCulture);
        }
    }
    
    public static string PlaneKindYZ {
        get {
            return ResourceManager.GetString("PlaneKindYZ", resourceCulture);
        }
    }
    
    public static string Plus45Degrees {
        get {
            return ResourceManager.GetString("Plus45Degrees", resourceCulture);
        }
    }
    
    public static string PolygonNamingScheme {
        get {
            return ResourceManager.GetString("PolygonNamingScheme", resourceCulture);
        }
    }
    
    public static string PolygonPour_ArcApprox {
        get {
            return ResourceManager.GetString("PolygonPour_ArcApprox", resourceCulture);
        }
    }
    
    public static string PolygonPour_ArcApproximation {
        get {
            return ResourceManager.GetString("PolygonPour_ArcApproximation", resourceCulture);
        }
    }
    
    public static string PolygonPour_FillMode_Hatched {
        get {
            return ResourceManager.GetString("PolygonPour_FillMode_Hatched", resourceCulture);
        }
    }
    
    public static string PolygonPour_FillMode_None {
        get {
            return ResourceManager.GetString("PolygonPour_FillMode_None", resourceCulture);
        }
    }
    
    public static string PolygonPour_FillMode_Solid {
        get {
            return ResourceManager.GetString("PolygonPour_FillMode_Solid", resourceCulture);
        }
    }
    
    public static string PolygonPour_GridSize {
        get {
            return ResourceManager.GetString("PolygonPour_GridSize", resourceCulture);
        }
    }
    
    public static string PolygonPour_HatchMode {
        get {
            return ResourceManager.GetString("PolygonPour_HatchMode", resourceCulture);
        }
    }
    
    public static string PolygonPour_HatchStyle45 {
        get {
            return ResourceManager.GetString("PolygonPour_HatchStyle45", resourceCulture);
        }
    }
    
    public static string PolygonPour_HatchStyle90 {
        get {
            return ResourceManager.GetString("PolygonPour_HatchStyle90", resourceCulture);
        }
    }
    
    public static string PolygonPour_HatchStyleHorizontal {
        get {
            return ResourceManager.GetString("PolygonPour_HatchStyleHorizontal", resourceCulture);
        }
    }
    
    public static string PolygonPour_HatchStyleVertical {
        get {
            return ResourceManager.GetString("PolygonPour_HatchStyleVertical", resourceCulture);
        }
    }
    
    public static string PolygonPour_MinPrimLength {
        get {
            return ResourceManager.GetString("PolygonPour_MinPrimLength", resourceCulture);
        }
    }
    
    public static string PolygonPour_ObeyPolygonCutout {
        get {
            return ResourceManager.GetString("PolygonPour_ObeyPolygonCutout", resourceCulture);
        }
    }
    
    public static string PolygonPour_ObeyRules {
        get {
            return ResourceManager.GetString("PolygonPour_ObeyRules", resourceCulture);
        }
    }
    
    public static string PolygonPour_OptimalVoidRotation {
        get {
            return ResourceManager.GetString("PolygonPour_OptimalVoidRotation", resourceCulture);
        }
    }
    
    public static string PolygonPour_PadSurroundMode_Arcs {
        get {
            return ResourceManager.GetString("PolygonPour_PadSurroundMode_Arcs", resourceCulture);
        }
    }
    
    public static string PolygonPour_PadSurroundMode_Octagons {
        get {
            return ResourceManager.GetString("PolygonPour_PadSurroundMode_Octagons", resourceCulture);
        }
    }
    
    public static string PolygonPour_PolygonNotPoured {
        get {
            return ResourceManager.GetString("PolygonPour_PolygonNotPoured", resourceCulture);
        }
    }
    
    public static string PolygonPour_PourOver_None {
        get {
            return ResourceManager.GetString("PolygonPour_PourOver_None", resourceCulture);
        }
    }
    
    public static string PolygonPour_PourOver_SameNet {
        get {
            return ResourceManager.GetString("PolygonPour_PourOver_SameNet", resourceCulture);
        }
    }
    
    public static string PolygonPour_PourOver_SameNetPolygons {
        get {
            return ResourceManager.GetString("PolygonPour_PourOver_SameNetPolygons", resourceCulture);
        }
    }
    
    public static string PolygonPour_RemoveDeadCopper {
        get {
            return ResourceManager.GetString("PolygonPour_RemoveDeadCopper", resourceCulture);
        }
    }
    
    public static string PolygonPour_RemoveIslandsLessThan {
        get {
            return ResourceManager.GetString("PolygonPour_RemoveIslandsLessThan", resourceCulture);
        }
    }
    
    public static string PolygonPour_RemoveNecksLessThan {
        get {
            return ResourceManager.GetString("PolygonPour_RemoveNecksLessThan", resourceCulture);
        }
    }
    
    public static string PolygonPour_Repour {
        get {
            return ResourceManager.GetString("PolygonPour_Repour", resourceCulture);
        }
    }
    
    public static string PolygonPour_Repouring {
        get {
            return ResourceManager.GetString("PolygonPour_Repouring", resourceCulture);
        }
    }
    
    public static string PolygonPour_SurroundPadWith {
        get {
            return ResourceManager.GetString("PolygonPour_SurroundPadWith", resourceCulture);
        }
    }
    
    public static string PolygonPour_TrackWidth {
        get {
            return ResourceManager.GetString("PolygonPour_TrackWidth", resourceCulture);
        }
    }
    
    public static string Polygons_ {
        get {
            return ResourceManager.GetString("Polygons_", resourceCulture);
        }
    }
    
    public static string Precision {
        get {
            return ResourceManager.GetString("Precision", resourceCulture);
        }
    }
    
    public static string Pref {
        get {
            return ResourceManager.GetString("Pref", resourceCulture);
        }
    }
    
    public static string Preferred {
        get {
            return ResourceManager.GetString("Preferred", resourceCulture);
        }
    }
    
    public static string Primitives {
        get {
            return ResourceManager.GetString("Primitives", resourceCulture);
        }
    }
    
    public static string PrimitivesAndOthers {
        get {
            return ResourceManager.GetString("PrimitivesAndOthers", resourceCulture);
        }
    }
    
    public static string Priority {
        get {
            return ResourceManager.GetString("Priority", resourceCulture);
        }
    }
    
    public static string PropagationDelay {
        get {
            return ResourceManager.GetString("PropagationDelay", resourceCulture);
        }
    }
    
    public static string Properties {
        get {
            return ResourceManager.GetString("Properties", resourceCulture);
        }
    }
    
    public static string RangeAndAngle {
        get {
            return ResourceManager.GetString("RangeAndAngle", resourceCulture);
        }
    }
    
    public static string Rect {
        get {
            return ResourceManager.GetString("Rect", resourceCulture);
        }
    }
    
    public static string Rectangle_Chamfer {
        get {
            return ResourceManager.GetString("Rectangle_Chamfer", resourceCulture);
        }
    }
    
    public static string Rectangle_ChamferSize {
        get {
            return ResourceManager.GetString("Rectangle_ChamferSize", resourceCulture);
        }
    }
    
    public static string Rectangle_CornerMode {
        get {
            return ResourceManager.GetString("Rectangle_CornerMode", resourceCulture);
        }
    }
    
    public static string Rectangle_Fillet {
        get {
            return ResourceManager.GetString("Rectangle_Fillet", resourceCulture);
        }
    }
    
    public static string Rectangle_FilletSize {
        get {
            return ResourceManager.GetString("Rectangle_FilletSize", resourceCulture);
        }
    }
    
    public static string Rectangle_Rectangle {
        get {
            return ResourceManager.GetString("Rectangle_Rectangle", resourceCulture);
        }
    }
    
    public static string Rectangle_TrackWidth {
        get {
            return ResourceManager.GetString("Rectangle_TrackWidth", resourceCulture);
        }
    }
    
    public static string Rectangle_Width {
        get {
            return ResourceManager.GetString("Rectangle_Width", resourceCulture);
        }
    }
    
    public static string ReduceClearanceDisplayArea {
        get {
            return ResourceManager.GetString("ReduceClearanceDisplayArea", resourceCulture);
        }
    }
    
    public static string Region_ArcApproximation {
        get {
            return ResourceManager.GetString("Region_ArcApproximation", resourceCulture);
        }
    }
    
    public static string Region_ArcApproximationDescription {
        get {
            return ResourceManager.GetString("Region_ArcApproximationDescription", resourceCulture);
        }
    }
    
    public static string RegionKind {
        get {
            return ResourceManager.GetString("RegionKind", resourceCulture);
        }
    }
    
    public static string RegionKind_BoardCutout {
        get {
            return ResourceManager.GetString("RegionKind_BoardCutout", resourceCulture);
        }
    }
    
    public static string RegionKind_Cavity {
        get {
            return ResourceManager.GetString("RegionKind_Cavity", resourceCulture);
        }
    }
    
    public static string RegionKind_Copper {
        get {
            return ResourceManager.GetString("RegionKind_Copper", resourceCulture);
        }
    }
    
    public static string RegionKind_Cutout {
        get {
            return ResourceManager.GetString("RegionKind_Cutout", resourceCulture);
        }
    }
    
    public static string ReleaseDate {
        get {
            return ResourceManager.GetString("ReleaseDate", resourceCulture);
        }
    }
    
    public static string RemoveLoopsWithVias {
        get {
            return ResourceManager.GetString("RemoveLoopsWithVias", resourceCulture);
        }
    }
    
    public static string RemoveNetAntennas {
        get {
            return ResourceManager.GetString("RemoveNetAntennas", resourceCulture);
        }
    }
    
    public static string Reports {
        get {
            return ResourceManager.GetString("Reports", resourceCulture);
        }
    }
    
    public static string RepourPolygonCommandName {
        get {
            return ResourceManager.GetString("RepourPolygonCommandName", resourceCulture);
        }
    }
    
    public static string RestrictedForLayer {
        get {
            return ResourceManager.GetString("RestrictedForLayer", resourceCulture);
        }
    }
    
    public static string RestrictTo9045 {
        get {
            return ResourceManager.GetString("RestrictTo9045", resourceCulture);
        }
    }
    
    public static string ReuseBlock {
        get {
            return ResourceManager.GetString("ReuseBlock", resourceCulture);
        }
    }
    
    public static string ReuseBlockName {
        get {
            return ResourceManager.GetString("ReuseBlockName", resourceCulture);
        }
    }
    
    public static string ReuseBlockPCBLayout {
        get {
            return ResourceManager.GetString("ReuseBlockPCBLayout", resourceCulture);
        }
    }
    
    public static string ReuseBlockRevisionID {
        get {
            return ResourceManager.GetString("ReuseBlockRevisionID", resourceCulture);
        }
    }
    
    public static string ReuseBlockSource {
        get {
            return ResourceManager.GetString("ReuseBlockSource", resourceCulture);
        }
    }
    
    public static string RevisionDeletedTooltip {
        get {
            return ResourceManager.GetString("RevisionDeletedTooltip", resourceCulture);
        }
    }
    
    public static string RevisionState {
        get {
            return ResourceManager.GetString("RevisionState", resourceCulture);
        }
    }
    
    public static string RevisionTooltip {
        get {
            return ResourceManager.GetString("RevisionTooltip", resourceCulture);
        }
    }
    
    public static string Rotation {
        get {
            return ResourceManager.GetString("Rotation", resourceCulture);
        }
    }
    
    public static string Round {
        get {
            return ResourceManager.GetString("Round", resourceCulture);
        }
    }
    
    public static string RouteMode_ARAutoRouteCurrentLayer {
        get {
            return ResourceManager.GetString("RouteMode_ARAutoRouteCurrentLayer", resourceCulture);
        }
    }
    
    public static string RouteMode_ARAutoRouteMultiLayer {
        get {
            return ResourceManager.GetString("RouteMode_ARAutoRouteMultiLayer", resourceCulture);
        }
    }
    
    public static string RouteMode_ARHugAndPushObstacle {
        get {
            return ResourceManager.GetString("RouteMode_ARHugAndPushObstacle", resourceCulture);
        }
    }
    
    public static string RouteMode_ARIgnoreObstacle {
        get {
            return ResourceManager.GetString("RouteMode_ARIgnoreObstacle", resourceCulture);
        }
    }
    
    public static string RouteMode_ARPushObstacle {
        get {
            return ResourceManager.GetString("RouteMode_ARPushObstacle", resourceCulture);
        }
    }
    
    public static string RouteMode_ARStopAtFirstObstacle {
        get {
            return ResourceManager.GetString("RouteMode_ARStopAtFirstObstacle", resourceCulture);
        }
    }
    
    public static string RouteMode_ARWalkAroundObstacle {
        get {
            return ResourceManager.GetString("RouteMode_ARWalkAroundObstacle", resourceCulture);
        }
    }
    
    public static string RouteToolPath {
        get {
            return ResourceManager.GetString("RouteToolPath", resourceCulture);
        }
    }
    
    public static string Routing_AddedClearanceRatio {
        get {
            return ResourceManager.GetString("Routing_AddedClearanceRatio", resourceCulture);
        }
    }
    
    public static string Routing_AdjustVias {
        get {
            return ResourceManager.GetString("Routing_AdjustVias", resourceCulture);
        }
    }
    
    public static string Routing_ApplyTraceCentering {
        get {
            return ResourceManager.GetString("Routing_ApplyTraceCentering", resourceCulture);
        }
    }
    
    public static string RoutingDiffPairGap_Max {
        get {
            return ResourceManager.GetString("RoutingDiffPairGap_Max", resourceCulture);
        }
    }
    
    public static string RoutingDiffPairGap_Min {
        get {
            return ResourceManager.GetString("RoutingDiffPairGap_Min", resourceCulture);
        }
    }
    
    public static string RoutingDiffPairGap_Preferred {
        get {
            return ResourceManager.GetString("RoutingDiffPairGap_Preferred", resourceCulture);
        }
    }
    
    public static string Rules {
        get {
            return ResourceManager.GetString("Rules", resourceCulture);
        }
    }
    
    public static string Scale {
        get {
            return ResourceManager.GetString("Scale", resourceCulture);
        }
    }
    
    public static string SchematicReferenceInformation {
        get {
            return ResourceManager.GetString("SchematicReferenceInformation", resourceCulture);
        }
    }
    
    public static string SelectionFilter {
        get {
            return ResourceManager.GetString("SelectionFilter", resourceCulture);
        }
    }
    
    public static string SendToBackPolygonCommandName {
        get {
            return ResourceManager.GetString("SendToBackPolygonCommandName", resourceCulture);
        }
    }
    
    public static string ShapeEditingNotAvailable {
        get {
            return ResourceManager.GetString("ShapeEditingNotAvailable", resourceCulture);
        }
    }
    
    public static string SharedGroupPanel_CaptionText {
        get {
            return ResourceManager.GetString("SharedGroupPanel_CaptionText", resourceCulture);
        }
    }
    
    public static string SharedGroupPanel_LockedIconToolTipText {
        get {
            return ResourceManager.GetString("SharedGroupPanel_LockedIconToolTipText", resourceCulture);
        }
    }
    
    public static string SharedGroupPanel_PadCaptionToolTipText {
        get {
            return ResourceManager.GetString("SharedGroupPanel_PadCaptionToolTipText", resourceCulture);
        }
    }
    
    public static string SheetSettings {
        get {
            return ResourceManager.GetString("SheetSettings", resourceCulture);
        }
    }
    
    public static string ShelvePolygonCommandName {
        get {
            return ResourceManager.GetString("ShelvePolygonCommandName", resourceCulture);
        }
    }
    
    public static string Shielding_AddClearanceCutout {
        get {
            return ResourceManager.GetString("Shielding_AddClearanceCutout", resourceCulture);
        }
    }
    
    public static string Shielding_AddShielding {
        get {
            return ResourceManager.GetString("Shielding_AddShielding", resourceCulture);
        }
    }
    
    public static string Shielding_Distance {
        get {
            return ResourceManager.GetString("Shielding_Distance", resourceCulture);
        }
    }
    
    public static string Shielding_ErrorInvalidInput {
        get {
            return ResourceManager.GetString("Shielding_ErrorInvalidInput", resourceCulture);
        }
    }
    
    public static string Shielding_Grid {
        get {
            return ResourceManager.GetString("Shielding_Grid", resourceCulture);
        }
    }
    
    public static string Shielding_Rows {
        get {
            return ResourceManager.GetString("Shielding_Rows", resourceCulture);
        }
    }
    
    public static string Shielding_RowSpacing {
        get {
            return ResourceManager.GetString("Shielding_RowSpacing", resourceCulture);
        }
    }
    
    public static string Shielding_StaggerAlternateRows {
        get {
            return ResourceManager.GetString("Shielding_StaggerAlternateRows", resourceCulture);
        }
    }
    
    public static string Shortcut_AutoRemoveLoops {
        get {
            return ResourceManager.GetString("Shortcut_AutoRemoveLoops", resourceCulture);
        }
    }
    
    public static string Shortcut_BusSpacing {
        get {
            return ResourceManager.GetString("Shortcut_BusSpacing", resourceCulture);
        }
    }
    
    public static string Shortcut_ClearanceBoundaries {
        get {
            return ResourceManager.GetString("Shortcut_ClearanceBoundaries", resourceCulture);
        }
    }
    
    public static string Shortcut_ConflictResolution {
        get {
            return ResourceManager.GetString("Shortcut_ConflictResolution", resourceCulture);
        }
    }
    
    public static string Shortcut_CornerStyle {
        get {
            return ResourceManager.GetString("Shortcut_CornerStyle", resourceCulture);
        }
    }
    
    public static string Shortcut_DiffPairGap {
        get {
            return ResourceManager.GetString("Shortcut_DiffPairGap", resourceCulture);
        }
    }
    
    public static string Shortcut_DragWithMiters {
        get {
            return ResourceManager.GetString("Shortcut_DragWithMiters", resourceCulture);
        }
    }
    
    public static string Shortcut_GlossEffort {
        get {
            return ResourceManager.GetString("Shortcut_GlossEffort", resourceCulture);
        }
    }
    
    public static string Shortcut_HuggingStyle {
        get {
            return ResourceManager.GetString("Shortcut_HuggingStyle", resourceCulture);
        }
    }
    
    public static string Shortcut_KeepCoupled {
        get {
            return ResourceManager.GetString("Shortcut_KeepCoupled", resourceCulture);
        }
    }
    
    public static string Shortcut_Layers {
        get {
            return ResourceManager.GetString("Shortcut_Layers", resourceCulture);
        }
    }
    
    public static string Shortcut_LengthGauge {
        get {
            return ResourceManager.GetString("Shortcut_LengthGauge", resourceCulture);
        }
    }
    
    public static string Shortcut_MergeParallel {
        get {
            return ResourceManager.GetString("Shortcut_MergeParallel", resourceCulture);
        }
    }
    
    public static string Shortcut_PinSwapping {
        get {
            return ResourceManager.GetString("Shortcut_PinSwapping", resourceCulture);
        }
    }
    
    public static string Shortcut_VertexAction {
        get {
            return ResourceManager.GetString("Shortcut_VertexAction", resourceCulture);
        }
    }
    
    public static string Shortcut_ViaDiameter {
        get {
            return ResourceManager.GetString("Shortcut_ViaDiameter", resourceCulture);
        }
    }
    
    public static string Shortcut_Width {
        get {
            return ResourceManager.GetString("Shortcut_Width", resourceCulture);
        }
    }
    
    public static string ShowLengthGauge {
        get {
            return ResourceManager.GetString("ShowLengthGauge", resourceCulture);
        }
    }
    
    public static string ShowPreview {
        get {
            return ResourceManager.GetString("ShowPreview", resourceCulture);
        }
    }
    
    public static string Signal_ {
        get {
            return ResourceManager.GetString("Signal_", resourceCulture);
        }
    }
    
    public static string Simple {
        get {
            return ResourceManager.GetString("Simple", resourceCulture);
        }
    }
    
    public static string Size {
        get {
            return ResourceManager.GetString("Size", resourceCulture);
        }
    }
    
    public static string SizeAndShape {
        get {
            return ResourceManager.GetString("SizeAndShape", resourceCulture);
        }
    }
    
    public static string Slot {
        get {
            return ResourceManager.GetString("Slot", resourceCulture);
        }
    }
    
    public static string SnapDistance {
        get {
            return ResourceManager.GetString("SnapDistance", resourceCulture);
        }
    }
    
    public static string SnapOptions {
        get {
            return ResourceManager.GetString("SnapOptions", resourceCulture);
        }
    }
    
    public static string Snapping {
        get {
            return ResourceManager.GetString("Snapping", resourceCulture);
        }
    }
    
    public static string SnapPoint {
        get {
            return ResourceManager.GetString("SnapPoint", resourceCulture);
        }
    }
    
    public static string Source {
        get {
            return ResourceManager.GetString("Source", resourceCulture);
        }
    }
    
    public static string SpecifyDocument {
        get {
            return ResourceManager.GetString("SpecifyDocument", resourceCulture);
        }
    }
    
    public static string SpecifyPointInViewport {
        get {
            return ResourceManager.GetString("SpecifyPointInViewport", resourceCulture);
        }
    }
    
    public static string Stitching_ConstrainArea {
        get {
            return ResourceManager.GetString("Stitching_ConstrainArea", resourceCulture);
        }
    }
    
    public static string Stitching_DefaultViaPad {
        get {
            return ResourceManager.GetString("Stitching_DefaultViaPad", resourceCulture);
        }
    }
    
    public static string Stitching_EditArea {
        get {
            return ResourceManager.GetString("Stitching_EditArea", resourceCulture);
        }
    }
    
    public static string Stitching_Grid {
        get {
            return ResourceManager.GetString("Stitching_Grid", resourceCulture);
        }
    }
    
    public static string Stitching_GridErrorLessThenHoleSize {
        get {
            return ResourceManager.GetString("Stitching_GridErrorLessThenHoleSize", resourceCulture);
        }
    }
    
    public static string Stitching_MinBoundary {
        get {
            return ResourceManager.GetString("Stitching_MinBoundary", resourceCulture);
        }
    }
    
    public static string Stitching_NoApplicableDesign {
        get {
            return ResourceManager.GetString("Stitching_NoApplicableDesign", resourceCulture);
        }
    }
    
    public static string Stitching_OffsetXandY {
        get {
            return ResourceManager.GetString("Stitching_OffsetXandY", resourceCulture);
        }
    }
    
    public static string Stitching_StaggerAlternateRows {
        get {
            return ResourceManager.GetString("Stitching_StaggerAlternateRows", resourceCulture);
        }
    }
    
    public static string Strings {
        get {
            return ResourceManager.GetString("Strings", resourceCulture);
        }
    }
    
    public static string Strings_ {
        get {
            return ResourceManager.GetString("Strings_", resourceCulture);
        }
    }
    
    public static string Style {
        get {
            return ResourceManager.GetString("Style", resourceCulture);
        }
    }
    
    public static string SubnetJumperLength {
        get {
            return ResourceManager.GetString("SubnetJumperLength", resourceCulture);
        }
    }
    
    public static string SwappingOptions {
        get {
            return ResourceManager.GetString("SwappingOptions", resourceCulture);
        }
    }
    
    public static string Target {
        get {
            return ResourceManager.GetString("Target", resourceCulture);
        }
    }
    
    public static string Template {
        get {
            return ResourceManager.GetString("Template", resourceCulture);
        }
    }
    
    public static string Text {
        get {
            return ResourceManager.GetString("Text", resourceCulture);
        }
    }
    
    public static string Text_BarCode {
        get {
            return ResourceManager.GetString("Text_BarCode", resourceCulture);
        }
    }
    
    public static string Text_BorderMode {
        get {
            return ResourceManager.GetString("Text_BorderMode", resourceCulture);
        }
    }
    
    public static string Text_ByFullWidth {
        get {
            return ResourceManager.GetString("Text_ByFullWidth", resourceCulture);
        }
    }
    
    public static string Text_ByPixelWidth {
        get {
            return ResourceManager.GetString("Text_ByPixelWidth", resourceCulture);
        }
    }
    
    public static string Text_CannotConvertToDataMatrix {
        get {
            return ResourceManager.GetString("Text_CannotConvertToDataMatrix", resourceCulture);
        }
    }
    
    public static string Text_Code128 {
        get {
            return ResourceManager.GetString("Text_Code128", resourceCulture);
        }
    }
    
    public static string Text_Code39 {
        get {
            return ResourceManager.GetString("Text_Code39", resourceCulture);
        }
    }
    
    public static string Text_DataMatrix {
        get {
            return ResourceManager.GetString("Text_DataMatrix", resourceCulture);
        }
    }
    
    public static string Text_Default {
        get {
            return ResourceManager.GetString("Text_Default", resourceCulture);
        }
    }
    
    public static string Text_Font {
        get {
            return ResourceManager.GetString("Text_Font", resourceCulture);
        }
    }
    
    public static string Text_FontName {
        get {
            return ResourceManager.GetString("Text_FontName", resourceCulture);
        }
    }
    
    public static string Text_FontType {
        get {
            return ResourceManager.GetString("Text_FontType", resourceCulture);
        }
    }
    
    public static string Text_Frame {
        get {
            return ResourceManager.GetString("Text_Frame", resourceCulture);
        }
    }
    
    public static string Text_FullBarCodeWidth {
        get {
            return ResourceManager.GetString("Text_FullBarCodeWidth", resourceCulture);
        }
    }
    
    public static string Text_FullHeight {
        get {
            return ResourceManager.GetString("Text_FullHeight", resourceCulture);
        }
    }
    
    public static string Text_FullWidth {
        get {
            return ResourceManager.GetString("Text_FullWidth", resourceCulture);
        }
    }
    
    public static string Text_Height {
        get {
            return ResourceManager.GetString("Text_Height", resourceCulture);
        }
    }
    
    public static string Text_HorizontalMargin {
        get {
            return ResourceManager.GetString("Text_HorizontalMargin", resourceCulture);
        }
    }
    
    public static string Text_Inverted {
        get {
            return ResourceManager.GetString("Text_Inverted", resourceCulture);
        }
    }
    
    public static string Text_JustificanBottomCenter {
        get {
            return ResourceManager.GetString("Text_JustificanBottomCenter", resourceCulture);
        }
    }
    
    public static string Text_JustificanBottomLeft {
        get {
            return ResourceManager.GetString("Text_JustificanBottomLeft", resourceCulture);
        }
    }
    
    public static string Text_JustificanBottomRight {
        get {
            return ResourceManager.GetString("Text_JustificanBottomRight", resourceCulture);
        }
    }
    
    public static string Text_JustificanCenterCenter {
        get {
            return ResourceManager.GetString("Text_JustificanCenterCenter", resourceCulture);
        }
    }
    
    public static string Text_JustificanCenterLeft {
        get {
            return ResourceManager.GetString("Text_JustificanCenterLeft", resourceCulture);
        }
    }
    
    public static string Text_JustificanCenterRight {
        get {
            return ResourceManager.GetString("Text_JustificanCenterRight", resourceCulture);
        }
    }
    
    public static string Text_JustificanTopCenter {
        get {
            return ResourceManager.GetString("Text_JustificanTopCenter", resourceCulture);
        }
    }
    
    public static string Text_JustificanTopLeft {
        get {
            return ResourceManager.GetString("Text_JustificanTopLeft", resourceCulture);
        }
    }
    
    public static string Text_JustificanTopRight {
        get {
            return ResourceManager.GetString("Text_JustificanTopRight", resourceCulture);
        }
    }
    
    public static string Text_Justification {
        get {
            return ResourceManager.GetString("Text_Justification", resourceCulture);
        }
    }
    
    public static string Text_JustificationManual {
        get {
            return ResourceManager.GetString("Text_JustificationManual", resourceCulture);
        }
    }
    
    public static string Text_Linear {
        get {
            return ResourceManager.GetString("Text_Linear", resourceCulture);
        }
    }
    
    public static string Text_Margin {
        get {
            return ResourceManager.GetString("Text_Margin", resourceCulture);
        }
    }
    
    public static string Text_MarginBorder {
        get {
            return ResourceManager.GetString("Text_MarginBorder", resourceCulture);
        }
    }
    
    public static string Text_MinSingleBarWidth {
        get {
            return ResourceManager.GetString("Text_MinSingleBarWidth", resourceCulture);
        }
    }
    
    public static string Text_MinWidth {
        get {
            return ResourceManager.GetString("Text_MinWidth", resourceCulture);
        }
    }
    
    public static string Text_Mirror {
        get {
            return ResourceManager.GetString("Text_Mirror", resourceCulture);
        }
    }
    
    public static string Text_NavigationTooltip {
        get {
            return ResourceManager.GetString("Text_NavigationTooltip", resourceCulture);
        }
    }
    
    public static string Text_Offset {
        get {
            return ResourceManager.GetString("Text_Offset", resourceCulture);
        }
    }
    
    public static string Text_ParameterAutoposition {
        get {
            return ResourceManager.GetString("Text_ParameterAutoposition", resourceCulture);
        }
    }
    
    public static string Text_ParameterComment {
        get {
            return ResourceManager.GetString("Text_ParameterComment", resourceCulture);
        }
    }
    
    public static string Text_ParameterComponent {
        get {
            return ResourceManager.GetString("Text_ParameterComponent", resourceCulture);
        }
    }
    
    public static string Text_ParameterDesignator {
        get {
            return ResourceManager.GetString("Text_ParameterDesignator", resourceCulture);
        }
    }
    
    public static string Text_ParameterNA {
        get {
            return ResourceManager.GetString("Text_ParameterNA", resourceCulture);
        }
    }
    
    public static string Text_ParameterValue {
        get {
            return ResourceManager.GetString("Text_ParameterValue", resourceCulture);
        }
    }
    
    public static string Text_PixelWidth {
        get {
            return ResourceManager.GetString("Text_PixelWidth", resourceCulture);
        }
    }
    
    public static string Text_QRCode {
        get {
            return ResourceManager.GetString("Text_QRCode", resourceCulture);
        }
    }
    
    public static string Text_RenderMode {
        get {
            return ResourceManager.GetString("Text_RenderMode", resourceCulture);
        }
    }
    
    public static string Text_SansSerif {
        get {
            return ResourceManager.GetString("Text_SansSerif", resourceCulture);
        }
    }
    
    public static string Text_Serif {
        get {
            return ResourceManager.GetString("Text_Serif", resourceCulture);
        }
    }
    
    public static string Text_ShowText {
        get {
            return ResourceManager.GetString("Text_ShowText", resourceCulture);
        }
    }
    
    public static string Text_SizeMode {
        get {
            return ResourceManager.GetString("Text_SizeMode", resourceCulture);
        }
    }
    
    public static string Text_SizeWidthHeight {
        get {
            return ResourceManager.GetString("Text_SizeWidthHeight", resourceCulture);
        }
    }
    
    public static string Text_String {
        get {
            return ResourceManager.GetString("Text_String", resourceCulture);
        }
    }
    
    public static string Text_Stroke {
        get {
            return ResourceManager.GetString("Text_Stroke", resourceCulture);
        }
    }
    
    public static string Text_StrokeWidth {
        get {
            return ResourceManager.GetString("Text_StrokeWidth", resourceCulture);
        }
    }
    
    public static string Text_Symbology {
        get {
            return ResourceManager.GetString("Text_Symbology", resourceCulture);
        }
    }
    
    public static string Text_TextHeight {
        get {
            return ResourceManager.GetString("Text_TextHeight", resourceCulture);
        }
    }
    
    public static string Text_TextOffset {
        get {
            return ResourceManager.GetString("Text_TextOffset", resourceCulture);
        }
    }
    
    public static string Text_TrueType {
        get {
            return ResourceManager.GetString("Text_TrueType", resourceCulture);
        }
    }
    
    public static string Text_Type {
        get {
            return ResourceManager.GetString("Text_Type", resourceCulture);
        }
    }
    
    public static string Text_VerticalMargin {
        get {
            return ResourceManager.GetString("Text_VerticalMargin", resourceCulture);
        }
    }
    
    public static string Text_Width {
        get {
            return ResourceManager.GetString("Text_Width", resourceCulture);
        }
    }
    
    public static string ThisDocument {
        get {
            return ResourceManager.GetString("ThisDocument", resourceCulture);
        }
    }
    
    public static string Title {
        get {
            return ResourceManager.GetString("Title", resourceCulture);
        }
    }
    
    public static string Tooltip_ClickToNavigate {
        get {
            return ResourceManager.GetString("Tooltip_ClickToNavigate", resourceCulture);
        }
    }
    
    public static string TooltipDissolve {
        get {
            return ResourceManager.GetString("TooltipDissolve", resourceCulture);
        }
    }
    
    public static string Top {
        get {
            return ResourceManager.GetString("Top", resourceCulture);
        }
    }
    
    public static string Top_ {
        get {
            return ResourceManager.GetString("Top_", resourceCulture);
        }
    }
    
    public static string TopMiddleBottom {
        get {
            return ResourceManager.GetString("TopMiddleBottom", resourceCulture);
        }
    }
    
    public static string TopSide {
        get {
            return ResourceManager.GetString("TopSide", resourceCulture);
        }
    }
    
    public static string Total_ {
        get {
            return ResourceManager.GetString("Total_", resourceCulture);
        }
    }
    
    public static string Track_End {
        get {
            return ResourceManager.GetString("Track_End", resourceCulture);
        }
    }
    
    public static string Track_Length {
        get {
            return ResourceManager.GetString("Track_Length", resourceCulture);
        }
    }
    
    public static string Track_Start {
        get {
            return ResourceManager.GetString("Track_Start", resourceCulture);
        }
    }
    
    public static string Track_Width {
        get {
            return ResourceManager.GetString("Track_Width", resourceCulture);
        }
    }
    
    public static string Tracks_ {
        get {
            return ResourceManager.GetString("Tracks_", resourceCulture);
        }
    }
    
    public static string TuningGoal {
        get {
            return ResourceManager.GetString("TuningGoal", resourceCulture);
        }
    }
    
    public static string TVertexAction_Scale {
        get {
            return ResourceManager.GetString("TVertexAction_Scale", resourceCulture);
        }
    }
    
    public static string TVertexAction_Smooth {
        get {
            return ResourceManager.GetString("TVertexAction_Smooth", resourceCulture);
        }
    }
    
    public static string Type {
        get {
            return ResourceManager.GetString("Type", resourceCulture);
        }
    }
    
    public static string Unavailable {
        get {
            return ResourceManager.GetString("Unavailable", resourceCulture);
        }
    }
    
    public static string UniqueId {
        get {
            return ResourceManager.GetString("UniqueId", resourceCulture);
        }
    }
    
    public static string Units {
        get {
            return ResourceManager.GetString("Units", resourceCulture);
        }
    }
    
    public static string Units_Imperial {
        get {
            return ResourceManager.GetString("Units_Imperial", resourceCulture);
        }
    }
    
    public static string Units_Metric {
        get {
            return ResourceManager.GetString("Units_Metric", resourceCulture);
        }
    }
    
    public static string UnroutedHidden_ {
        get {
            return ResourceManager.GetString("UnroutedHidden_", resourceCulture);
        }
    }
    
    public static string Update {
        get {
            return ResourceManager.GetString("Update", resourceCulture);
        }
    }
    
    public static string UpdateToLatestRevisionTooltip {
        get {
            return ResourceManager.GetString("UpdateToLatestRevisionTooltip", resourceCulture);
        }
    }
    
    public static string UpdatingStatusTooltip {
        get {
            return ResourceManager.GetString("UpdatingStatusTooltip", resourceCulture);
        }
    }
    
    public static string User {
        get {
            return ResourceManager.GetString("User", resourceCulture);
        }
    }
    
    public static string Value {
        get {
            return ResourceManager.GetString("Value", resourceCulture);
        }
    }
    
    public static string VertexAction {
        get {
            return ResourceManager.GetString("VertexAction", resourceCulture);
        }
    }
    
    public static string VertexAction_Deform {
        get {
            return ResourceManager.GetString("VertexAction_Deform", resourceCulture);
        }
    }
    
    public static string Vertical {
        get {
            return ResourceManager.GetString("Vertical", resourceCulture);
        }
    }
    
    public static string Vertical_ {
        get {
            return ResourceManager.GetString("Vertical_", resourceCulture);
        }
    }
    
    public static string Via {
        get {
            return ResourceManager.GetString("Via", resourceCulture);
        }
    }
    
    public static string ViaDiameter {
        get {
            return ResourceManager.GetString("ViaDiameter", resourceCulture);
        }
    }
    
    public static string ViaFeature_Both {
        get {
            return ResourceManager.GetString("ViaFeature_Both", resourceCulture);
        }
    }
    
    public static string ViaFeature_Bottom {
        get {
            return ResourceManager.GetString("ViaFeature_Bottom", resourceCulture);
        }
    }
    
    public static string ViaFeature_Capping {
        get {
            return ResourceManager.GetString("ViaFeature_Capping", resourceCulture);
        }
    }
    
    public static string ViaFeature_Covering {
        get {
            return ResourceManager.GetString("ViaFeature_Covering", resourceCulture);
        }
    }
    
    public static string ViaFeature_Filling {
        get {
            return ResourceManager.GetString("ViaFeature_Filling", resourceCulture);
        }
    }
    
    public static string ViaFeature_Material {
        get {
            return ResourceManager.GetString("ViaFeature_Material", resourceCulture);
        }
    }
    
    public static string ViaFeature_Plugging {
        get {
            return ResourceManager.GetString("ViaFeature_Plugging", resourceCulture);
        }
    }
    
    public static string ViaFeature_Side {
        get {
            return ResourceManager.GetString("ViaFeature_Side", resourceCulture);
        }
    }
    
    public static string ViaFeature_Tenting {
        get {
            return ResourceManager.GetString("ViaFeature_Tenting", resourceCulture);
        }
    }
    
    public static string ViaFeature_Top {
        get {
            return ResourceManager.GetString("ViaFeature_Top", resourceCulture);
        }
    }
    
    public static string ViaFeature_ViaFeature {
        get {
            return ResourceManager.GetString("ViaFeature_ViaFeature", resourceCulture);
        }
    }
    
    public static string ViaFencing_AddClearanceCutout {
        get {
            return ResourceManager.GetString("ViaFencing_AddClearanceCutout", resourceCulture);
        }
    }
    
    public static string ViaFencing_AddRule {
        get {
            return ResourceManager.GetString("ViaFencing_AddRule", resourceCulture);
        }
    }
    
    public static string ViaFencing_AddShieldingCopper {
        get {
            return ResourceManager.GetString("ViaFencing_AddShieldingCopper", resourceCulture);
        }
    }
    
    public static string ViaFencing_AssignShieldingNet {
        get {
            return ResourceManager.GetString("ViaFencing_AssignShieldingNet", resourceCulture);
        }
    }
    
    public static string ViaFencing_ConstraintArea {
        get {
            return ResourceManager.GetString("ViaFencing_ConstraintArea", resourceCulture);
        }
    }
    
    public static string ViaFencing_CreateShielding {
        get {
            return ResourceManager.GetString("ViaFencing_CreateShielding", resourceCulture);
        }
    }
    
    public static string ViaFencing_CreateStitching {
        get {
            return ResourceManager.GetString("ViaFencing_CreateStitching", resourceCulture);
        }
    }
    
    public static string ViaFencing_CreatingShielding {
        get {
            return ResourceManager.GetString("ViaFencing_CreatingShielding", resourceCulture);
        }
    }
    
    public static string ViaFencing_CreatingStitching {
        get {
            return ResourceManager.GetString("ViaFencing_CreatingStitching", resourceCulture);
        }
    }
    
    public static string ViaFencing_DefaultViaPadClearance {
        get {
            return ResourceManager.GetString("ViaFencing_DefaultViaPadClearance", resourceCulture);
        }
    }
    
    public static string ViaFencing_DesignRule {
        get {
            return ResourceManager.GetString("ViaFencing_DesignRule", resourceCulture);
        }
    }
    
    public static string ViaFencing_Distance {
        get {
            return ResourceManager.GetString("ViaFencing_Distance", resourceCulture);
        }
    }
    
    public static string ViaFencing_EditArea {
        get {
            return ResourceManager.GetString("ViaFencing_EditArea", resourceCulture);
        }
    }
    
    public static string ViaFencing_EqualPitch {
        get {
            return ResourceManager.GetString("ViaFencing_EqualPitch", resourceCulture);
        }
    }
    
    public static string ViaFencing_HidePreview {
        get {
            return ResourceManager.GetString("ViaFencing_HidePreview", resourceCulture);
        }
    }
    
    public static string ViaFencing_InnerShieldingSameNet {
        get {
            return ResourceManager.GetString("ViaFencing_InnerShieldingSameNet", resourceCulture);
        }
    }
    
    public static string ViaFencing_MaxViaPitch {
        get {
            return ResourceManager.GetString("ViaFencing_MaxViaPitch", resourceCulture);
        }
    }
    
    public static string ViaFencing_MinViaPitch {
        get {
            return ResourceManager.GetString("ViaFencing_MinViaPitch", resourceCulture);
        }
    }
    
    public static string ViaFencing_NetToShield {
        get {
            return ResourceManager.GetString("ViaFencing_NetToShield", resourceCulture);
        }
    }
    
    public static string ViaFencing_NoApplicableDesignRule {
        get {
            return ResourceManager.GetString("ViaFencing_NoApplicableDesignRule", resourceCulture);
        }
    }
    
    public static string ViaFencing_Reset {
        get {
            return ResourceManager.GetString("ViaFencing_Reset", resourceCulture);
        }
    }
    
    public static string ViaFencing_Rows {
        get {
            return ResourceManager.GetString("ViaFencing_Rows", resourceCulture);
        }
    }
    
    public static string ViaFencing_RowSpacing {
        get {
            return ResourceManager.GetString("ViaFencing_RowSpacing", resourceCulture);
        }
    }
    
    public static string ViaFencing_SameNetClearance {
        get {
            return ResourceManager.GetString("ViaFencing_SameNetClearance", resourceCulture);
        }
    }
    
    public static string ViaFencing_SelectedObjects {
        get {
            return ResourceManager.GetString("ViaFencing_SelectedObjects", resourceCulture);
        }
    }
    
    public static string ViaFencing_SelectViaTypes {
        get {
            return ResourceManager.GetString("ViaFencing_SelectViaTypes", resourceCulture);
        }
    }
    
    public static string ViaFencing_Shielding {
        get {
            return ResourceManager.GetString("ViaFencing_Shielding", resourceCulture);
        }
    }
    
    public static string ViaFencing_Shielding_Inner {
        get {
            return ResourceManager.GetString("ViaFencing_Shielding_Inner", resourceCulture);
        }
    }
    
    public static string ViaFencing_Shielding_Outer {
        get {
            return ResourceManager.GetString("ViaFencing_Shielding_Outer", resourceCulture);
        }
    }
    
    public static string ViaFencing_ShieldingParameters {
        get {
            return ResourceManager.GetString("ViaFencing_ShieldingParameters", resourceCulture);
        }
    }
    
    public static string ViaFencing_ShowPreview {
        get {
            return ResourceManager.GetString("ViaFencing_ShowPreview", resourceCulture);
        }
    }
    
    public static string ViaFencing_ShowPreviewOnPcb {
        get {
            return ResourceManager.GetString("ViaFencing_ShowPreviewOnPcb", resourceCulture);
        }
    }
    
    public static string ViaFencing_ShowPreviewOnPcbShortcut {
        get {
            return ResourceManager.GetString("ViaFencing_ShowPreviewOnPcbShortcut", resourceCulture);
        }
    }
    
    public static string ViaFencing_ShowPreviewOnPcbTooltip_1 {
        get {
            return ResourceManager.GetString("ViaFencing_ShowPreviewOnPcbTooltip_1", resourceCulture);
        }
    }
    
    public static string ViaFencing_ShowPreviewOnPcbTooltip_2 {
        get {
            return ResourceManager.GetString("ViaFencing_ShowPreviewOnPcbTooltip_2", resourceCulture);
        }
    }
    
    public static string ViaFencing_StaggeredRows {
        get {
            return ResourceManager.GetString("ViaFencing_StaggeredRows", resourceCulture);
        }
    }
    
    public static string ViaFencing_Stitching {
        get {
            return ResourceManager.GetString("ViaFencing_Stitching", resourceCulture);
        }
    }
    
    public static string ViaFencing_ViaDefinition {
        get {
            return ResourceManager.GetString("ViaFencing_ViaDefinition", resourceCulture);
        }
    }
    
    public static string ViaFencing_ViaPitch {
        get {
            return ResourceManager.GetString("ViaFencing_ViaPitch", resourceCulture);
        }
    }
    
    public static string ViaFencing_ViaPitchLessThanTemplateViaSize {
        get {
            return ResourceManager.GetString("ViaFencing_ViaPitchLessThanTemplateViaSize", resourceCulture);
        }
    }
    
    public static string ViaFencing_ViaStack {
        get {
            return ResourceManager.GetString("ViaFencing_ViaStack", resourceCulture);
        }
    }
    
    public static string ViaFencing_XOffset {
        get {
            return ResourceManager.GetString("ViaFencing_XOffset", resourceCulture);
        }
    }
    
    public static string ViaFencing_YOffset {
        get {
            return ResourceManager.GetString("ViaFencing_YOffset", resourceCulture);
        }
    }
    
    public static string ViaHoleSize {
        get {
            return ResourceManager.GetString("ViaHoleSize", resourceCulture);
        }
    }
    
    public static string ViaLayerEditor_Diameter {
        get {
            return ResourceManager.GetString("ViaLayerEditor_Diameter", resourceCulture);
        }
    }
    
    public static string ViaLayerEditor_HoleSize {
        get {
            return ResourceManager.GetString("ViaLayerEditor_HoleSize", resourceCulture);
        }
    }
    
    public static string ViaLayerEditor_Layer {
        get {
            return ResourceManager.GetString("ViaLayerEditor_Layer", resourceCulture);
        }
    }
    
    public static string ViaLayerEditor_Relief {
        get {
            return ResourceManager.GetString("ViaLayerEditor_Relief", resourceCulture);
        }
    }
    
    public static string ViaLayerEditor_ThermalRelief {
        get {
            return ResourceManager.GetString("ViaLayerEditor_ThermalRelief", resourceCulture);
        }
    }
    
    public static string Vias_ {
        get {
            return ResourceManager.GetString("Vias_", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_Bottom {
        get {
            return ResourceManager.GetString("ViaSolderMask_Bottom", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_FromHoleEdge {
        get {
            return ResourceManager.GetString("ViaSolderMask_FromHoleEdge", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_Manual {
        get {
            return ResourceManager.GetString("ViaSolderMask_Manual", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_None {
        get {
            return ResourceManager.GetString("ViaSolderMask_None", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_Rule {
        get {
            return ResourceManager.GetString("ViaSolderMask_Rule", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_Tented {
        get {
            return ResourceManager.GetString("ViaSolderMask_Tented", resourceCulture);
        }
    }
    
    public static string ViaSolderMask_Top {
        get {
            return ResourceManager.GetString("ViaSolderMask_Top", resourceCulture);
        }
    }
    
    public static string ViaStructureType_1A_Tenting {
        get {
            return ResourceManager.GetString("ViaStructureType_1A_Tenting", resourceCulture);
        }
    }
    
    public static string ViaStructureType_1B_Tenting {
        get {
            return ResourceManager.GetString("ViaStructureType_1B_Tenting", resourceCulture);
        }
    }
    
    public static string ViaStructureType_2A_TentingAndCovering {
        get {
            return ResourceManager.GetString("ViaStructureType_2A_TentingAndCovering", resourceCulture);
        }
    }
    
    public static string ViaStructureType_2B_TentingAndCovering {
        get {
            return ResourceManager.GetString("ViaStructureType_2B_TentingAndCovering", resourceCulture);
        }
    }
    
    public static string ViaStructureType_3A_Plugging {
        get {
            return ResourceManager.GetString("ViaStructureType_3A_Plugging", resourceCulture);
        }
    }
    
    public static string ViaStructureType_3B_Plugging {
        get {
            return ResourceManager.GetString("ViaStructureType_3B_Plugging", resourceCulture);
        }
    }
    
    public static string ViaStructureType_4A_PluggingAndCovering {
        get {
            return ResourceManager.GetString("ViaStructureType_4A_PluggingAndCovering", resourceCulture);
        }
    }
    
    public static string ViaStructureType_4B_PluggingAndCovering {
        get {
            return ResourceManager.GetString("ViaStructureType_4B_PluggingAndCovering", resourceCulture);
        }
    }
    
    public static string ViaStructureType_5_Filling {
        get {
            return ResourceManager.GetString("ViaStructureType_5_Filling", resourceCulture);
        }
    }
    
    public static string ViaStructureType_6A_FillingAndCovering {
        get {
            return ResourceManager.GetString("ViaStructureType_6A_FillingAndCovering", resourceCulture);
        }
    }
    
    public static string ViaStructureType_6B_FillingAndCovering {
        get {
            return ResourceManager.GetString("ViaStructureType_6B_FillingAndCovering", resourceCulture);
        }
    }
    
    public static string ViaStructureType_7_FillingAndCapping {
        get {
            return ResourceManager.GetString("ViaStructureType_7_FillingAndCapping", resourceCulture);
        }
    }
    
    public static string ViaStructureType_Header {
        get {
            return ResourceManager.GetString("ViaStructureType_Header", resourceCulture);
        }
    }
    
    public static string ViaStructureType_None {
        get {
            return ResourceManager.GetString("ViaStructureType_None", resourceCulture);
        }
    }
    
    public static string ViaTemplate {
        get {
            return ResourceManager.GetString("ViaTemplate", resourceCulture);
        }
    }
    
    public static string ViaType {
        get {
            return ResourceManager.GetString("ViaType", resourceCulture);
        }
    }
    
    public static string ViaTypes {
        get {
            return ResourceManager.GetString("ViaTypes", resourceCulture);
        }
    }
    
    public static string ViewArea {
        get {
            return ResourceManager.GetString("ViewArea", resourceCulture);
        }
    }

    public static string ViewModel_Validation_UniqueValue {
        get {
            return ResourceManager.GetString("ViewModel_Validation_UniqueValue", resourceCulture);
        }
    }
    
    public static string WcsBall {
        get {
            return ResourceManager.GetString("WcsBall", resourceCulture);
        }
    }
    
    public static string WcsWedge {
        get {
            return ResourceManager.GetString("WcsWedge", resourceCulture);
        }
    }
    
    public static string Width {
        get {
            return ResourceManager.GetString("Width", resourceCulture);
        }
    }
    
    public static string WirebondAlphaAngle {
        get {
            return ResourceManager.GetString("WirebondAlphaAngle", resourceCulture);
        }
    }
    
    public static string WirebondBetaAngle {
        get {
            return ResourceManager.GetString("WirebondBetaAngle", resourceCulture);
        }
    }
    
    public static string Workspace {
        get {
            return ResourceManager.GetString("Workspace", resourceCulture);
        }
    }
    
    public static string X {
        get {
            return ResourceManager.GetString("X", resourceCulture);
        }
    }
    
    public static string XAndY {
        get {
            return ResourceManager.GetString("XAndY", resourceCulture);
        }
    }
    
    public static string Y {
        get {
            return ResourceManager.GetString("Y", resourceCulture);
        }
    }
    
    public static string Yes {
        get {
            return ResourceManager.GetString("Yes", resourceCulture);
        }
    }
    
    public static string Z {
        get {
            return ResourceManager.GetString("Z", resourceCulture);
        }
    }
}
