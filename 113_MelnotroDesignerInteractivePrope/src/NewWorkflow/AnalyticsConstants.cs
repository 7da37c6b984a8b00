/*
 * Defines the fixed strings that name PCB property edits and commands for analytics, plus one
 * helper that joins a property name with a value into a single string. The constants are
 * compile-time strings, and the two dictionaries are built once when the class is first used, so
 * nothing here holds mutable state. The text and barcode dictionaries turn enum values into plain
 * strings. Those strings can be passed as the value argument of GetAnalyticStringWithValue, whose
 * result is a single "NameValue=value" string. Most constants use nameof, so their value is their
 * own identifier; a minority use literals that differ from the identifier.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TextQrMode;

using RT_PCB;

using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

/// <summary>
/// Static and internal, so the members are reached as AnalyticsConstants.Member only from this
/// assembly. The #region blocks group constants for reading only: a constant's string is not scoped
/// by its region, so one key such as Width or Net serves every element kind that uses it.
/// </summary>
internal static class AnalyticsConstants
{
    /// <summary>
    /// Concatenates the name, the literal "Value=" and the value with no separator or escaping, so
    /// ("Layer", "Top") gives "LayerValue=Top". A value that itself contains "=" is passed through
    /// unchanged. C# string concatenation treats null as empty, so ("Layer", null) gives
    /// "LayerValue=" and (null, "Top") gives "Value=Top".
    /// </summary>
    public static string GetAnalyticStringWithValue(string propertyName, string propertyValue) => propertyName + "Value=" + propertyValue;

    #region Pad
    /// <summary>
    /// The constants in this region are literals, so their strings do not follow renames of the
    /// identifiers. X, Y and Rotation are also general enough to be reused for other element kinds.
    /// </summary>
    public const string X = "X";
    public const string Y = "Y";
    public const string Rotation = "Rotation";
    public const string PasteMaskExpansion = "PasteMaskExpansion";
    /// <summary>
    /// The string drops the "Is" of the identifier and reads "PasteMaskExpansionEnabled", so a
    /// search of recorded events by the identifier text will not find it.
    /// </summary>
    public const string PasteMaskExpansionIsEnabled = "PasteMaskExpansionEnabled";
    public const string SolderMaskExpansion = "SolderMaskExpansion";
    public const string SolderMaskExpansionIsEnabled = "SolderMaskExpansionEnabled";
    /// <summary>
    /// The top and bottom keys add "Expansion" to the string, giving "SolderMaskExpansionTop" and
    /// "SolderMaskExpansionBottom" rather than the identifier text.
    /// </summary>
    public const string SolderMaskTop = "SolderMaskExpansionTop";
    public const string SolderMaskBottom = "SolderMaskExpansionBottom";
    /// <summary>
    /// These two identifiers speak of enabling the solder mask, but the strings they emit are
    /// "IsTentingTop" and "IsTentingBottom". Match recorded data against these values, not against
    /// the constant names.
    /// </summary>
    public const string SolderMaskTopIsEnabled = "IsTentingTop";
    public const string SolderMaskBottomIsEnabled = "IsTentingBottom";
    /// <summary>
    /// The identifier and the emitted string differ here too: SolderIsSameExpansion sends
    /// "UseSameExpansions", and the next line sends "SolderMaskExpansionFromHoleEdge".
    /// </summary>
    public const string SolderIsSameExpansion = "UseSameExpansions";
    public const string SolderIsFromHoleEdge = "SolderMaskExpansionFromHoleEdge";
    /// <summary>
    /// The four test point keys keep an "Is" prefix in the string that the identifiers lack, one
    /// key per side for assembly and fabrication.
    /// </summary>
    public const string AssemblyTestPointTop = "IsAssemblyTestPointTop";
    public const string AssemblyTestPointBottom = "IsAssemblyTestPointBottom";
    public const string FabricationTestPointTop = "IsFabricationTestPointTop";
    public const string FabricationTestPointBottom = "IsFabricationTestPointBottom";
    #endregion
    #region Pcb Arc
    /// <summary>
    /// Width is a shared plain string; the same "Width" value is emitted wherever this constant is
    /// used, whatever element kind it describes.
    /// </summary>
    public const string Width = "Width";
    public const string Radius = "Radius";
    public const string StartAngle = "StartAngle";
    public const string EndAngle = "EndAngle";
    #endregion
    #region Via
    /// <summary>
    /// "DrillPair" and the Track region's DrillLayerPairs below are distinct strings, so the two
    /// keys stay apart in recorded data.
    /// </summary>
    public const string DrillPair = "DrillPair";
    public const string TemplateVias = "TemplateVias";
    #endregion
    #region Track
    /// <summary>
    /// This is the first constant built with nameof. Its value is exactly the identifier
    /// "DrillLayerPairs", so renaming the constant also changes the string it emits, unlike the
    /// literal constants above.
    /// </summary>
    public const string DrillLayerPairs = nameof(DrillLayerPairs);
    #endregion
    #region NetTie
    /// <summary>
    /// The identifier says ElectricalType, but the string emitted is "DaisyChainStyle".
    /// </summary>
    public const string ElectricalType = "DaisyChainStyle";
    #endregion
    #region JumperPad
    /// <summary>
    /// The string ends in an upper-case "ID" while the identifier uses "Id". String comparison is
    /// case-sensitive by default, so the exact casing matters when matching.
    /// </summary>
    public const string JumperId = "JumperID";
    #endregion
    /// <summary>
    /// Constants from here to the RoomDefinition region sit outside any region and are shared by
    /// several element kinds.
    /// </summary>
    public const string Layer = "Layer";
    public const string RestrictedOnLayer = "RestrictedOnLayer";
    public const string UnlinkFromTemplateCommand = nameof(UnlinkFromTemplateCommand);
    /// <summary>
    /// IsLocked emits "Locked", without the "Is".
    /// </summary>
    public const string IsLocked = "Locked";
    public const string Net = "Net";
    /// <summary>
    /// PadDesignator emits "Name", the same string that the Name constant in RoomDefinition
    /// produces through nameof. Keys from the two constants are therefore identical strings.
    /// </summary>
    public const string PadDesignator = "Name";
    public const string TopCounterHoleFeature = nameof(TopCounterHoleFeature);
    public const string BottomCounterHoleFeature = nameof(BottomCounterHoleFeature);
    public const string TopCounterHoleFeatureSize = nameof(TopCounterHoleFeatureSize);
    public const string TopCounterHoleFeatureAngle = nameof(TopCounterHoleFeatureAngle);
    public const string TopCounterHoleFeatureDepth = nameof(TopCounterHoleFeatureDepth);
    public const string BottomCounterHoleFeatureSize = nameof(BottomCounterHoleFeatureSize);
    public const string BottomCounterHoleFeatureAngle = nameof(BottomCounterHoleFeatureAngle);
    public const string BottomCounterHoleFeatureDepth = nameof(BottomCounterHoleFeatureDepth);
    /// <summary>
    /// From here on nameof is used almost everywhere, so each value equals its identifier, for
    /// example PasteMaskExpansionMode emits "PasteMaskExpansionMode".
    /// </summary>
    public const string PasteMaskExpansionMode = nameof(PasteMaskExpansionMode);
    public const string PinPackageLength = nameof(PinPackageLength);
    public const string PropagationDelay = nameof(PropagationDelay);
    public const string PadViaTemplate = nameof(PadViaTemplate);
    public const string EndX = nameof(EndX);
    public const string EndY = nameof(EndY);
    public const string Length = nameof(Length);
    public const string StartX = nameof(StartX);
    public const string StartY = nameof(StartY);
    public const string SolderMaskExpansionMode = nameof(SolderMaskExpansionMode);
    public const string ViaStructureType = nameof(ViaStructureType);
    public const string LayerSizesAndShapes = nameof(LayerSizesAndShapes);
    public const string YPadOffsetAllLayers = nameof(YPadOffsetAllLayers);
    public const string XPadOffsetAllLayers = nameof(XPadOffsetAllLayers);
    public const string HoleSize = nameof(HoleSize);
    public const string HolePositiveTolerance = nameof(HolePositiveTolerance);
    public const string HoleNegativeTolerance = nameof(HoleNegativeTolerance);
    public const string LayerDiameters = nameof(LayerDiameters);
    /// <summary>
    /// StackMode emits "Mode", the same string as the Mode constant in the
    /// MatchedLengthNetsTuningGroup region. Both therefore produce one key, and
    /// GetAnalyticStringWithValue gives "ModeValue=..." for either.
    /// </summary>
    public const string StackMode = "Mode";
    /// <summary>
    /// PreviewShow and PreviewHide are the only strings here that contain a dot: "Preview.Show" and
    /// "Preview.Hide".
    /// </summary>
    public const string PreviewShow = "Preview.Show";
    public const string PreviewHide = "Preview.Hide";
    public const string LoopHeight = nameof(LoopHeight);
    /// <summary>
    /// WirebondDiameter emits the bare "Diameter", not the identifier text.
    /// </summary>
    public const string WirebondDiameter = "Diameter";
    public const string DieBondType = nameof(DieBondType);
    public const string LineWidth = nameof(LineWidth);
    public const string Height = nameof(Height);
    public const string HoldAspectRatio = nameof(HoldAspectRatio);
    public const string CornerMode = nameof(CornerMode);
    public const string ChamferFilletSize = nameof(ChamferFilletSize);
    public const string IsKeepoutForVia = nameof(IsKeepoutForVia);
    public const string IsKeepoutForTrack = nameof(IsKeepoutForTrack);
    public const string IsKeepoutForCopper = nameof(IsKeepoutForCopper);
    public const string IsKeepoutForSmdPad = nameof(IsKeepoutForSmdPad);
    public const string IsKeepoutForThPad = nameof(IsKeepoutForThPad);
    public const string Kind = nameof(Kind);
    public const string ArcApproximation = nameof(ArcApproximation);
    /// <summary>
    /// The vertex command keys name actions rather than properties. Like the other command
    /// constants, each one's value is its identifier.
    /// </summary>
    public const string AddVertexCommand = nameof(AddVertexCommand);
    public const string DeleteVertexCommand = nameof(DeleteVertexCommand);
    public const string UpdateVertexesCommand = nameof(UpdateVertexesCommand);
    #region RoomDefinition
    /// <summary>
    /// nameof yields "Name", the same value as PadDesignator above.
    /// </summary>
    public const string Name = nameof(Name);
    #endregion
    #region ComponentBody
    public const string CavityHeight = nameof(CavityHeight);
    #endregion
    #region Component
    /// <summary>
    /// The component keys pair a text value with a visibility flag, for example DesignatorText with
    /// ShowDesignator and CommentText with ShowComment, each one its own string.
    /// </summary>
    public const string DesignatorText = nameof(DesignatorText);
    public const string ShowDesignator = nameof(ShowDesignator);
    public const string CommentText = nameof(CommentText);
    public const string ShowComment = nameof(ShowComment);
    public const string Area = nameof(Area);
    public const string SourceDescription = nameof(SourceDescription);
    public const string ComponentKind = nameof(ComponentKind);
    public const string LockPrimitives = nameof(LockPrimitives);
    public const string LockStrings = nameof(LockStrings);
    public const string Pattern = nameof(Pattern);
    public const string SourceFootprintLibrary = nameof(SourceFootprintLibrary);
    public const string FootprintDescription = nameof(FootprintDescription);
    #endregion
    #region Net
    /// <summary>
    /// This is one of two regions named Net; region names do not affect the constants, and this one
    /// holds the pin and part swapping keys.
    /// </summary>
    public const string EnablePinSwapping = nameof(EnablePinSwapping);
    public const string EnablePartSwapping = nameof(EnablePartSwapping);
    #endregion
    #region ShapeBasedComponentBody
    public const string SourceDesignator = nameof(SourceDesignator);
    public const string SourceHierarchicalPath = nameof(SourceHierarchicalPath);
    #endregion
    #region DifferentialPair
    public const string ChannelOffset = nameof(ChannelOffset);
    #endregion
    #region ImpedanceProfile
    public const string TargetLengthMode = nameof(TargetLengthMode);
    #endregion
    #region MatchedLengthNetsTuningGroup
    /// <summary>
    /// The tuning group keys are separate strings from the similar routing ones further down, for
    /// example TargetLength here and ShowLengthGauge there.
    /// </summary>
    public const string ClipToTargetLength = nameof(ClipToTargetLength);
    public const string TargetDelay = nameof(TargetDelay);
    public const string TargetLength = nameof(TargetLength);
    public const string LastSourceDiffPair = nameof(LastSourceDiffPair);
    public const string LastSourceNet = nameof(LastSourceNet);
    public const string ActualMatchedLengthRule = nameof(ActualMatchedLengthRule);
    /// <summary>
    /// nameof yields "Mode", the same value as StackMode above.
    /// </summary>
    public const string Mode = nameof(Mode);
    #endregion
    #region AmplitudeProfile
    public const string AmplitudeIncrement = nameof(AmplitudeIncrement);
    #endregion
    #region Amplitude
    /// <summary>
    /// Each amplitude key pairs with an increment key, for example Gap with GapIncrement, as
    /// distinct strings.
    /// </summary>
    public const string Amplitude = nameof(Amplitude);
    public const string MinAmplitude = nameof(MinAmplitude);
    public const string Gap = nameof(Gap);
    public const string GapIncrement = nameof(GapIncrement);
    public const string RadiusIncrement = nameof(RadiusIncrement);
    public const string MiterRadiusRatio = nameof(MiterRadiusRatio);
    #endregion
    #region ToothProfile
    /// <summary>
    /// Style is a short generic string, so it is shared by any caller that records a style
    /// property.
    /// </summary>
    public const string Style = nameof(Style);
    public const string ToothMinJoint = nameof(ToothMinJoint);
    public const string ToothWidth = nameof(ToothWidth);
    public const string ToothMinHeight = nameof(ToothMinHeight);
    public const string ToothAngle = nameof(ToothAngle);
    public const string ToothActualHeight = nameof(ToothActualHeight);
    public const string SingleSide = nameof(SingleSide);
    public const string ToothFixedSize = nameof(ToothFixedSize);
    #endregion
    #region Text
    /// <summary>
    /// Text, ShowText and IsMultiline each emit their own identifier as a string.
    /// </summary>
    public const string Text = nameof(Text);
    public const string ShowText = nameof(ShowText);
    public const string IsMultiline = nameof(IsMultiline);
    /// <summary>
    /// A value for this key can be produced by looking up a TTextKind in TextKindValues.
    /// </summary>
    public const string TextKind = nameof(TextKind);
    /// <summary>
    /// Maps three TTextKind members to strings equal to their member names. The instance is a
    /// Dictionary, but it is exposed as IReadOnlyDictionary and built once at type initialization.
    /// A TTextKind member not listed here has no entry: the indexer then throws
    /// KeyNotFoundException, while TryGetValue returns false.
    /// </summary>
    public static readonly IReadOnlyDictionary<TTextKind, string> TextKindValues = new Dictionary<TTextKind, string>
    {
        { TTextKind.eText_StrokeFont, "eText_StrokeFont" },
        { TTextKind.eText_TrueTypeFont, "eText_TrueTypeFont" },
        { TTextKind.eText_BarCode, "eText_BarCode" },
    };
    #region BarCode
    /// <summary>
    /// Maps the three BarCodeKind members listed here to strings equal to their names, for example
    /// QRCode becomes "QRCode". It follows the same rule as TextKindValues: an unlisted value is
    /// absent, and indexing it throws KeyNotFoundException.
    /// </summary>
    public static readonly IReadOnlyDictionary<BarCodeKind, string> BarCodeKindValues = new Dictionary<BarCodeKind, string>
    {
        { BarCodeKind.Linear, "Linear" },
        { BarCodeKind.QRCode, "QRCode" },
        { BarCodeKind.DataMatrix, "DataMatrix" },
    };
    #endregion
    #endregion
    #region Region
    public const string IsConstraintArea = nameof(IsConstraintArea);
    #endregion
    #region Fill
    /// <summary>
    /// OffsetX and OffsetY are separate strings from XPadOffsetAllLayers and YPadOffsetAllLayers
    /// above.
    /// </summary>
    public const string OffsetX = nameof(OffsetX);
    public const string OffsetY = nameof(OffsetY);
    #endregion
    #region Net
    /// <summary>
    /// This is the second region named Net; it holds only the command that assigns a net to an
    /// object.
    /// </summary>
    public const string AssignNetToObjectCommand = nameof(AssignNetToObjectCommand);
    #endregion
    #region Polygon
    /// <summary>
    /// The polygon command keys name the polygon actions, one string per command; the property keys
    /// follow after the blank line.
    /// </summary>
    public const string BringToFrontPolygonCommand = nameof(BringToFrontPolygonCommand);
    public const string ModifyPolygonCommand = nameof(ModifyPolygonCommand);
    public const string RepourPolygonCommand = nameof(RepourPolygonCommand);
    public const string SendToBackPolygonCommand = nameof(SendToBackPolygonCommand);
    public const string ShelvePolygonCommand = nameof(ShelvePolygonCommand);

    /// <summary>
    /// The polygon pour settings follow. Each one's string is its identifier, so renaming any of
    /// them changes the recorded key.
    /// </summary>
    public const string FillMode = nameof(FillMode);
    public const string PourOver = nameof(PourOver);
    public const string RemoveDead = nameof(RemoveDead);
    public const string OptimalVoidRotation = nameof(OptimalVoidRotation);
    public const string PolygonPourPadSurroundMode = nameof(PolygonPourPadSurroundMode);
    public const string TrackWidth = nameof(TrackWidth);
    public const string MinTrack = nameof(MinTrack);
    public const string ObeyPolygonCutout = nameof(ObeyPolygonCutout);
    /// <summary>
    /// The island and neck removal settings come in flag and threshold pairs, for example
    /// RemoveIslandsByArea with IslandAreaThreshold, as separate keys.
    /// </summary>
    public const string RemoveIslandsByArea = nameof(RemoveIslandsByArea);
    public const string IslandAreaThreshold = nameof(IslandAreaThreshold);
    public const string RemoveNarrowNecks = nameof(RemoveNarrowNecks);
    public const string NeckWidthThreshold = nameof(NeckWidthThreshold);
    public const string NeckWidthFromRule = nameof(NeckWidthFromRule);
    #endregion
    #region Grid
    public const string Grid = nameof(Grid);
    #endregion
    #region HatchingParameters
    public const string HatchingStyle = nameof(HatchingStyle);
    public const string Stagger = nameof(Stagger);
    #endregion
    #region Shielding
    /// <summary>
    /// The shielding keys include the nested RingsData group below; the nesting of regions has no
    /// effect on the values.
    /// </summary>
    public const string IsSelectedObjects = nameof(IsSelectedObjects);
    public const string EqualPitch = nameof(EqualPitch);
    public const string ShieldingMode = nameof(ShieldingMode);
    public const string DefaultViaPadClearance = nameof(DefaultViaPadClearance);
    #region RingsData
    public const string Pullback = nameof(Pullback);
    public const string RowSpacing = nameof(RowSpacing);
    public const string ViaPitch = nameof(ViaPitch);
    public const string Distance = nameof(Distance);
    public const string RowCount = nameof(RowCount);
    public const string AddShielding = nameof(AddShielding);
    public const string AddClearanceCutout = nameof(AddClearanceCutout);
    public const string TemplateViaNet = nameof(TemplateViaNet);
    #endregion
    #endregion
    #region Report
    /// <summary>
    /// PrimitiveDescription is a property key; the report command keys follow, one per details
    /// command.
    /// </summary>
    public const string PrimitiveDescription = nameof(PrimitiveDescription);
    public const string ReportCommand = nameof(ReportCommand);
    public const string LayersDetailsCommand = nameof(LayersDetailsCommand);
    public const string PolygonsDetailsCommand = nameof(PolygonsDetailsCommand);
    public const string ComponentsDetailsCommand = nameof(ComponentsDetailsCommand);
    public const string NetsDetailsCommand = nameof(NetsDetailsCommand);
    public const string CounterDetailsCommand = nameof(CounterDetailsCommand);
    #endregion
    #region GridList
    #region GridListViewCommands
    /// <summary>
    /// The grid list commands include the priority changes and the adding of cartesian and polar
    /// grids, each one its own key.
    /// </summary>
    public const string DecrementGridPriorityCommand = nameof(DecrementGridPriorityCommand);
    public const string IncrementGridPriorityCommand = nameof(IncrementGridPriorityCommand);
    public const string AddCartesianGridCommand = nameof(AddCartesianGridCommand);
    public const string AddPolarGridCommand = nameof(AddPolarGridCommand);
    public const string DeleteGridItemCommand = nameof(DeleteGridItemCommand);
    #endregion GridListViewCommands
    #endregion
    #region GuideList
    #region GuideListViewCommands
    /// <summary>
    /// This is the only key in the GuideList region; the other guide commands sit in the
    /// PcbDocumentPropertiesView region below.
    /// </summary>
    public const string DeleteSelectedGuideCommand = nameof(DeleteSelectedGuideCommand);
    #endregion GuideListViewCommands
    #endregion

    #region PcbDocumentPropertiesView
    #region GuideListViewCommands
    /// <summary>
    /// These guide and snap point placement commands sit in a region also named
    /// GuideListViewCommands, but their strings are all distinct from DeleteSelectedGuideCommand.
    /// </summary>
    public const string AddItemGuideCommand = nameof(AddItemGuideCommand);
    public const string PlaceHorizontalGuideCommand = nameof(PlaceHorizontalGuideCommand);
    public const string PlaceVerticalGuideCommand = nameof(PlaceVerticalGuideCommand);
    public const string PlacePlus45DegreeGuideCommand = nameof(PlacePlus45DegreeGuideCommand);
    public const string PlaceMinus45DegreeGuideCommand = nameof(PlaceMinus45DegreeGuideCommand);
    public const string PlaceSnapPointCommand = nameof(PlaceSnapPointCommand);
    #endregion GuideListViewCommands

    #region LayerStackView
    public const string PolygonNameTemplate = nameof(PolygonNameTemplate);
    public const string DesignatorDisplayMode = nameof(DesignatorDisplayMode);
    #region Board
    /// <summary>
    /// The board keys cover alignment, units and board map display, each emitting its identifier.
    /// </summary>
    public const string Alignment = nameof(Alignment);
    public const string Units = nameof(Units);
    public const string PrimaryUnits = nameof(PrimaryUnits);
    public const string UseSecondaryUnits = nameof(UseSecondaryUnits);
    public const string ShowTotalThickness = nameof(ShowTotalThickness);
    public const string IsDrawMap = nameof(IsDrawMap);
    public const string BoardMapScale = nameof(BoardMapScale);
    #endregion
    #region Dimension
    public const string LeaderSize = nameof(LeaderSize);
    #endregion Dimension
    #endregion LayerStackView
    #endregion PcbDocumentPropertiesView

    /// <summary>
    /// UniqueId stands outside every region and emits "UniqueId".
    /// </summary>
    public const string UniqueId = nameof(UniqueId);

    #region Padstack
    /// <summary>
    /// DesignViewSource and DesignViewDocumentPath are literals that emit "Source" and
    /// "DocumentPath", not their identifiers.
    /// </summary>
    public const string DesignViewSource = "Source";
    public const string DesignViewDocumentPath = "DocumentPath";
    public const string Mirrored = nameof(Mirrored);
    public const string Scale = nameof(Scale);
    #endregion
    /// <summary>
    /// The remaining keys are flat, without regions, and each one's value equals its identifier.
    /// </summary>
    public const string ViewportTitle = nameof(ViewportTitle);
    public const string AreaX = nameof(AreaX);
    public const string AreaY = nameof(AreaY);
    public const string AreaWidth = nameof(AreaWidth);
    public const string AreaHeight = nameof(AreaHeight);
    public const string Identifier = nameof(Identifier);
    public const string BoardSide = nameof(BoardSide);
    public const string AddSnapPointCommand = nameof(AddSnapPointCommand);
    public const string DeleteSnapPointCommand = nameof(DeleteSnapPointCommand);
    public const string AverageSnapPointCommand = nameof(AverageSnapPointCommand);
    /// <summary>
    /// The 3D model keys cover shape sizes, rotations about each axis and texture placement.
    /// RotationX to RotationZ are separate strings from the plain Rotation key in the Pad region.
    /// </summary>
    public const string ModelType = nameof(ModelType);
    public const string SphereRadius = nameof(SphereRadius);
    public const string ModelStandoffHeight = nameof(ModelStandoffHeight);
    public const string StandoffHeight = nameof(StandoffHeight);
    public const string OverallHeight = nameof(OverallHeight);
    public const string CylinderRadius = nameof(CylinderRadius);
    public const string CylinderHeight = nameof(CylinderHeight);
    public const string RotationX = nameof(RotationX);
    public const string RotationY = nameof(RotationY);
    public const string RotationZ = nameof(RotationZ);
    public const string Texture = nameof(Texture);
    public const string TextureCenterX = nameof(TextureCenterX);
    public const string TextureCenterY = nameof(TextureCenterY);
    public const string TextureSizeX = nameof(TextureSizeX);
    public const string TextureSizeY = nameof(TextureSizeY);
    public const string TextureRotation = nameof(TextureRotation);
    public const string ModelSource = nameof(ModelSource);
    public const string ModelFileName = nameof(ModelFileName);
    public const string UpdateModelFromDiskCommand = nameof(UpdateModelFromDiskCommand);
    public const string EnableGrid = nameof(EnableGrid);
    public const string PlaneKind = nameof(PlaneKind);
    public const string HorizontalSize = nameof(HorizontalSize);
    public const string VerticalSize = nameof(VerticalSize);
    public const string HorizontalOffset = nameof(HorizontalOffset);
    public const string VerticalOffset = nameof(VerticalOffset);
    public const string RouteToolPathLayer = nameof(RouteToolPathLayer);
    /// <summary>
    /// A value for this key can be produced by looking up a BarCodeKind in BarCodeKindValues.
    /// </summary>
    public const string PcbBarCodeKind = nameof(PcbBarCodeKind);
    public const string InvertedTTTextBorder = nameof(InvertedTTTextBorder);
    public const string DisplayUnit = nameof(DisplayUnit);
    public const string GapMode = nameof(GapMode);
    /// <summary>
    /// The stacked via and via template keys are distinct strings from the PadViaTemplate and
    /// TemplateVias keys earlier.
    /// </summary>
    public const string StackedViaTemplate = nameof(StackedViaTemplate);
    public const string StackedHoleSize = nameof(StackedHoleSize);
    public const string StackedViaSize = nameof(StackedViaSize);
    public const string ViaTemplate = nameof(ViaTemplate);
    public const string ViaDiameter = nameof(ViaDiameter);
    public const string BusSpacing = nameof(BusSpacing);
    /// <summary>
    /// The interactive routing option keys start here and run through the dragging and color keys
    /// below.
    /// </summary>
    public const string RoutingWidthMode = nameof(RoutingWidthMode);
    public const string UseGapFromRuleCommand = nameof(UseGapFromRuleCommand);
    public const string PickupWidthFromExistingRoutes = nameof(PickupWidthFromExistingRoutes);
    public const string RouteMode = nameof(RouteMode);
    public const string PcbRoutingCornerStyle = nameof(PcbRoutingCornerStyle);
    public const string RestrictTo9045 = nameof(RestrictTo9045);
    public const string GlossEffort = nameof(GlossEffort);
    public const string NeighborGlossEffort = nameof(NeighborGlossEffort);
    public const string AutoTerminateRouting = nameof(AutoTerminateRouting);
    public const string AutoRemoveLoops = nameof(AutoRemoveLoops);
    public const string RemoveLoopsWithVias = nameof(RemoveLoopsWithVias);
    public const string AutoRemoveAntennas = nameof(AutoRemoveAntennas);
    public const string AllowViaPushing = nameof(AllowViaPushing);
    public const string PinSwapping = nameof(PinSwapping);
    public const string AutoNecking = nameof(AutoNecking);
    public const string DisplayClearanceBounds = nameof(DisplayClearanceBounds);
    public const string ReduceClearanceDisplayArea = nameof(ReduceClearanceDisplayArea);
    public const string ShowLengthGauge = nameof(ShowLengthGauge);
    public const string PadEntryStability = nameof(PadEntryStability);
    /// <summary>
    /// The three preferred clearance keys are separate strings, one for applying it, one for
    /// adjusting vias and one for the ratio.
    /// </summary>
    public const string PreferredClearanceApply = nameof(PreferredClearanceApply);
    public const string PreferredClearanceAdjustVias = nameof(PreferredClearanceAdjustVias);
    public const string PreferredClearanceRatio = nameof(PreferredClearanceRatio);
    public const string MiterSize = nameof(MiterSize);
    public const string MinimumArcSize = nameof(MinimumArcSize);
    public const string SubnetJumperLength = nameof(SubnetJumperLength);
    public const string HuggingStyle = nameof(HuggingStyle);
    public const string VertexAction = nameof(VertexAction);
    public const string KeepCoupled = nameof(KeepCoupled);
    public const string DragWithMiters = nameof(DragWithMiters);
    public const string MergeParallel = nameof(MergeParallel);
    public const string DisableTraceCenteringWhenDragging = nameof(DisableTraceCenteringWhenDragging);
    /// <summary>
    /// OverrideColor and WirebondColor are the only color keys here.
    /// </summary>
    public const string OverrideColor = nameof(OverrideColor);
    public const string WirebondColor = nameof(WirebondColor);

    #region Polar Coordinate Guide properties
    /// <summary>
    /// The guide coordinate keys offer both cartesian and polar forms. They are strings distinct
    /// from X, Y, Radius and Rotation, so the two forms stay apart in recorded data.
    /// </summary>
    public const string CartesianX = nameof(CartesianX);
    public const string CartesianY = nameof(CartesianY);
    public const string PolarCoordRadius = nameof(PolarCoordRadius);
    public const string PolarCoordAngle = nameof(PolarCoordAngle);
    public const string PolarCoordRotation = nameof(PolarCoordRotation);
    #endregion
}
