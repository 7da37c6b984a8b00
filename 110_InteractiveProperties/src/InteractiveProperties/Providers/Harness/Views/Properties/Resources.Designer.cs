namespace InteractiveProperties.Providers.Harness.Views.Properties {
    
    
    /// <summary>
    ///   Internal type providing access to localized strings.
    ///   Allows you to view translation of this string in the "Locales View" panel.
    /// </summary>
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InteractiveProperties.Providers.Harness.Views.Properties.Resources", typeof(Resources).Assembly);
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

        /// <summary>
        ///   Looks up a localized string similar to 0°.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string _0DegreesText {
            get {
                return ResourceManager.GetString("0DegreesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 180°.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string _180DegreesText {
            get {
                return ResourceManager.GetString("180DegreesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 270°.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string _270DegreesText {
            get {
                return ResourceManager.GetString("270DegreesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 90°.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string _90DegreesText {
            get {
                return ResourceManager.GetString("90DegreesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Pin.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AddPinMenu {
            get {
                return ResourceManager.GetString("AddPinMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Text.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AddText {
            get {
                return ResourceManager.GetString("AddText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add...
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AddThreeDotsText {
            get {
                return ResourceManager.GetString("AddThreeDotsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alignment.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AlignmentText {
            get {
                return ResourceManager.GetString("AlignmentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associated Objects where this Bundle is assigned to.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AssignedObjectsDescription {
            get {
                return ResourceManager.GetString("AssignedObjectsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assigned Objects.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AssignedObjectsText {
            get {
                return ResourceManager.GetString("AssignedObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associated Parts.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AssociatedPartsText {
            get {
                return ResourceManager.GetString("AssociatedPartsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string AutoText {
            get {
                return ResourceManager.GetString("AutoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Black Weave.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BlackWeaveText {
            get {
                return ResourceManager.GetString("BlackWeaveText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BorderText {
            get {
                return ResourceManager.GetString("BorderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assignment.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsAssignmentText {
            get {
                return ResourceManager.GetString("BundleObjectsAssignmentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsFrom {
            get {
                return ResourceManager.GetString("BundleObjectsFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsLengthOffset {
            get {
                return ResourceManager.GetString("BundleObjectsLengthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsLengthType {
            get {
                return ResourceManager.GetString("BundleObjectsLengthType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsLengthValue {
            get {
                return ResourceManager.GetString("BundleObjectsLengthValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bundle Objects.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsText {
            get {
                return ResourceManager.GetString("BundleObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string BundleObjectsTo {
            get {
                return ResourceManager.GetString("BundleObjectsTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cable Objects.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CableObjectsText {
            get {
                return ResourceManager.GetString("CableObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cable.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CableText {
            get {
                return ResourceManager.GetString("CableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cavities.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CavitiesText {
            get {
                return ResourceManager.GetString("CavitiesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cavity.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CavityText {
            get {
                return ResourceManager.GetString("CavityText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checkbox.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CheckBox {
            get {
                return ResourceManager.GetString("CheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CircleText {
            get {
                return ResourceManager.GetString("CircleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CommentText {
            get {
                return ResourceManager.GetString("CommentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard (No BOM).
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ComponentKindStandardNoBOMText {
            get {
                return ResourceManager.GetString("ComponentKindStandardNoBOMText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ComponentKindStandardText {
            get {
                return ResourceManager.GetString("ComponentKindStandardText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Component Not Found in Libraries.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ComponentNotFoundInLibrariesText {
            get {
                return ResourceManager.GetString("ComponentNotFoundInLibrariesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Point.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ConnectionPointText {
            get {
                return ResourceManager.GetString("ConnectionPointText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Covered Objects.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CoveredObjectsText {
            get {
                return ResourceManager.GetString("CoveredObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To edit Physical and Crimps/Seals into a Harness Connector, use the Melnotro Wire Designer extension or application under Manufacturing &gt; Wire Designer. To discard multiple views, use the Melnotro Wire Designer application..
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CrimpsEditionRedirectionToWD {
            get {
                return ResourceManager.GetString("CrimpsEditionRedirectionToWD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crimp.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CrimpText {
            get {
                return ResourceManager.GetString("CrimpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Small Cross.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CrossSmall {
            get {
                return ResourceManager.GetString("CrossSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thick Cross.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CrossThick {
            get {
                return ResourceManager.GetString("CrossThick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thin Cross.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string CrossThin {
            get {
                return ResourceManager.GetString("CrossThin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string DescriptionText {
            get {
                return ResourceManager.GetString("DescriptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Designator.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string DesignatorText {
            get {
                return ResourceManager.GetString("DesignatorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Design Item ID.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string DesignItemIDText {
            get {
                return ResourceManager.GetString("DesignItemIDText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document Options.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string DocumentOptionsText {
            get {
                return ResourceManager.GetString("DocumentOptionsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Pin.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string EditPinMenu {
            get {
                return ResourceManager.GetString("EditPinMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable/Disable Highlight.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string EnableDisableHighlightToolTip {
            get {
                return ResourceManager.GetString("EnableDisableHighlightToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill Color.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string FillColorText {
            get {
                return ResourceManager.GetString("FillColorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill Style.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string FillStyleText {
            get {
                return ResourceManager.GetString("FillStyleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string FillText {
            get {
                return ResourceManager.GetString("FillText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string FontText {
            get {
                return ResourceManager.GetString("FontText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Footprints.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string FootprintsText {
            get {
                return ResourceManager.GetString("FootprintsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string GeneralText {
            get {
                return ResourceManager.GetString("GeneralText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating model...
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string GeneratingModelMessage {
            get {
                return ResourceManager.GetString("GeneratingModelMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphical Model.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string GraphicalModel {
            get {
                return ResourceManager.GetString("GraphicalModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphical.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string GraphicalText {
            get {
                return ResourceManager.GetString("GraphicalText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Bundle.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessBundleText {
            get {
                return ResourceManager.GetString("HarnessBundleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Connector.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessComponentText {
            get {
                return ResourceManager.GetString("HarnessComponentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Covered Bundle length is missing.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessCoveringBundleLengthMissingWarning {
            get {
                return ResourceManager.GetString("HarnessCoveringBundleLengthMissingWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Covering has an invalid length value.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessCoveringIssueLengthNotSetDescription {
            get {
                return ResourceManager.GetString("HarnessCoveringIssueLengthNotSetDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessCoveringLengthText {
            get {
                return ResourceManager.GetString("HarnessCoveringLengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessCoveringOffsetText {
            get {
                return ResourceManager.GetString("HarnessCoveringOffsetText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Covering.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessLayoutCoveringText {
            get {
                return ResourceManager.GetString("HarnessLayoutCoveringText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Library.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessLibraryText {
            get {
                return ResourceManager.GetString("HarnessLibraryText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Connect.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessNoConnectText {
            get {
                return ResourceManager.GetString("HarnessNoConnectText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Pin.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessPinText {
            get {
                return ResourceManager.GetString("HarnessPinText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Splice.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessSpliceText {
            get {
                return ResourceManager.GetString("HarnessSpliceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Splice.
        /// </summary>
        public static string SpliceText {
            get {
                return ResourceManager.GetString("SpliceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Wire Break.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessWireBreakText {
            get {
                return ResourceManager.GetString("HarnessWireBreakText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wire Label.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessWireLabelText {
            get {
                return ResourceManager.GetString("HarnessWireLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harness Wire.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HarnessWireText {
            get {
                return ResourceManager.GetString("HarnessWireText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HeightLabel {
            get {
                return ResourceManager.GetString("HeightLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string HeightText {
            get {
                return ResourceManager.GetString("HeightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string InformationText {
            get {
                return ResourceManager.GetString("InformationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inline.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string InlineText {
            get {
                return ResourceManager.GetString("InlineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insulator.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string InsulatorText {
            get {
                return ResourceManager.GetString("InsulatorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issues Found.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string IssuesFoundText {
            get {
                return ResourceManager.GetString("IssuesFoundText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ItemText {
            get {
                return ResourceManager.GetString("ItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jump.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string JumpMenu {
            get {
                return ResourceManager.GetString("JumpMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Justification.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string JustificationText {
            get {
                return ResourceManager.GetString("JustificationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label Color.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LabelColorText {
            get {
                return ResourceManager.GetString("LabelColorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Landscape.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LandscapeText {
            get {
                return ResourceManager.GetString("LandscapeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Large.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LargeText {
            get {
                return ResourceManager.GetString("LargeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout Label.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LayoutLabelText {
            get {
                return ResourceManager.GetString("LayoutLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LengthText {
            get {
                return ResourceManager.GetString("LengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculated.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LengthTypeCalculated {
            get {
                return ResourceManager.GetString("LengthTypeCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LengthTypeManual {
            get {
                return ResourceManager.GetString("LengthTypeManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MCAD.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LengthTypeMCAD {
            get {
                return ResourceManager.GetString("LengthTypeMCAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lifecycle State.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LifecycleStateText {
            get {
                return ResourceManager.GetString("LifecycleStateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Style.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LineStyleText {
            get {
                return ResourceManager.GetString("LineStyleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Width.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LineWidthText {
            get {
                return ResourceManager.GetString("LineWidthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Links.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LinksText {
            get {
                return ResourceManager.GetString("LinksText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LocationText {
            get {
                return ResourceManager.GetString("LocationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string LockMenu {
            get {
                return ResourceManager.GetString("LockMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main Information.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string MainInformationText {
            get {
                return ResourceManager.GetString("MainInformationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ManualText {
            get {
                return ResourceManager.GetString("ManualText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string MediumText {
            get {
                return ResourceManager.GetString("MediumText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Name:.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ModelLabel {
            get {
                return ResourceManager.GetString("ModelLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No model available..
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ModelNotAvailableMessage {
            get {
                return ResourceManager.GetString("ModelNotAvailableMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Models.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ModelsText {
            get {
                return ResourceManager.GetString("ModelsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ModelText {
            get {
                return ResourceManager.GetString("ModelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The provided value must be a number.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string MustBeNumberMessage {
            get {
                return ResourceManager.GetString("MustBeNumberMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string NameText {
            get {
                return ResourceManager.GetString("NameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net Name.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string NetNameText {
            get {
                return ResourceManager.GetString("NetNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Assigned Objects added yet.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string NoAssignedObjectsAddedText {
            get {
                return ResourceManager.GetString("NoAssignedObjectsAddedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Associated Parts added yet.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string NoAssociatedPartsAdded {
            get {
                return ResourceManager.GetString("NoAssociatedPartsAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string NotAvailableText {
            get {
                return ResourceManager.GetString("NotAvailableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ObjectText {
            get {
                return ResourceManager.GetString("ObjectText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to of Parts.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ofPartsText {
            get {
                return ResourceManager.GetString("ofPartsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string OtherText {
            get {
                return ResourceManager.GetString("OtherText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Options.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PageOptionsText {
            get {
                return ResourceManager.GetString("PageOptionsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameters.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ParametersText {
            get {
                return ResourceManager.GetString("ParametersText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part Choices.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PartChoicesText {
            get {
                return ResourceManager.GetString("PartChoicesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some wires have no crimps.&lt;LineBreak /&gt;Do you want to synchronize the terminations ?
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PartialWireSynchronizationNeededText {
            get {
                return ResourceManager.GetString("PartialWireSynchronizationNeededText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Part.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PartText {
            get {
                return ResourceManager.GetString("PartText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PatternText {
            get {
                return ResourceManager.GetString("PatternText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Physical Model.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModel {
            get {
                return ResourceManager.GetString("PhysicalModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Associated Part.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelAddAssociatedPart {
            get {
                return ResourceManager.GetString("PhysicalModelAddAssociatedPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelAddViewText {
            get {
                return ResourceManager.GetString("PhysicalModelAddViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associated Part.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelAssociatedPartText {
            get {
                return ResourceManager.GetString("PhysicalModelAssociatedPartText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelDeleteViewText {
            get {
                return ResourceManager.GetString("PhysicalModelDeleteViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating model, please wait...
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelGeneratingDescription {
            get {
                return ResourceManager.GetString("PhysicalModelGeneratingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generating.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelGeneratingTitle {
            get {
                return ResourceManager.GetString("PhysicalModelGeneratingTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelHeightText {
            get {
                return ResourceManager.GetString("PhysicalModelHeightText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No enclosure available.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelNotAvailableText {
            get {
                return ResourceManager.GetString("PhysicalModelNotAvailableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Part Selected.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelNotSelectedText {
            get {
                return ResourceManager.GetString("PhysicalModelNotSelectedText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotation.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelRotationText {
            get {
                return ResourceManager.GetString("PhysicalModelRotationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must select an associated part in order to add a view..
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelSelectPartToAddViewText {
            get {
                return ResourceManager.GetString("PhysicalModelSelectPartToAddViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelSolidViewText {
            get {
                return ResourceManager.GetString("PhysicalModelSolidViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Physical.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelText {
            get {
                return ResourceManager.GetString("PhysicalModelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewBackView {
            get {
                return ResourceManager.GetString("PhysicalModelViewBackView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Left Back View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewBottomLeftBackView {
            get {
                return ResourceManager.GetString("PhysicalModelViewBottomLeftBackView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Left Front View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewBottomLeftFrontView {
            get {
                return ResourceManager.GetString("PhysicalModelViewBottomLeftFrontView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Right Back View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewBottomRightBackView {
            get {
                return ResourceManager.GetString("PhysicalModelViewBottomRightBackView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Right Front View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewBottomRightFrontView {
            get {
                return ResourceManager.GetString("PhysicalModelViewBottomRightFrontView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewBottomView {
            get {
                return ResourceManager.GetString("PhysicalModelViewBottomView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewFrontView {
            get {
                return ResourceManager.GetString("PhysicalModelViewFrontView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left Side.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewLeftSide {
            get {
                return ResourceManager.GetString("PhysicalModelViewLeftSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Name.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewNameText {
            get {
                return ResourceManager.GetString("PhysicalModelViewNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Side.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewRightSide {
            get {
                return ResourceManager.GetString("PhysicalModelViewRightSide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Side.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewSideText {
            get {
                return ResourceManager.GetString("PhysicalModelViewSideText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Left Back View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewTopLeftBackView {
            get {
                return ResourceManager.GetString("PhysicalModelViewTopLeftBackView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Left Front View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewTopLeftFrontView {
            get {
                return ResourceManager.GetString("PhysicalModelViewTopLeftFrontView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Right Back View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewTopRightBackView {
            get {
                return ResourceManager.GetString("PhysicalModelViewTopRightBackView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Right Front View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewTopRightFrontView {
            get {
                return ResourceManager.GetString("PhysicalModelViewTopRightFrontView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top View.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewTopView {
            get {
                return ResourceManager.GetString("PhysicalModelViewTopView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Type.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelViewTypeText {
            get {
                return ResourceManager.GetString("PhysicalModelViewTypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelWidthText {
            get {
                return ResourceManager.GetString("PhysicalModelWidthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wireframe.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelWireframeViewText {
            get {
                return ResourceManager.GetString("PhysicalModelWireframeViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalModelZoomText {
            get {
                return ResourceManager.GetString("PhysicalModelZoomText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Physical.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PhysicalViewText {
            get {
                return ResourceManager.GetString("PhysicalViewText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pins.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PinsText {
            get {
                return ResourceManager.GetString("PinsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pin.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PinText {
            get {
                return ResourceManager.GetString("PinText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plug.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PlugText {
            get {
                return ResourceManager.GetString("PlugText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portrait.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PortraitText {
            get {
                return ResourceManager.GetString("PortraitText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PropertiesText {
            get {
                return ResourceManager.GetString("PropertiesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pull Off Length.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string PullOffLengthText {
            get {
                return ResourceManager.GetString("PullOffLengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Red Weave.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string RedWeaveText {
            get {
                return ResourceManager.GetString("RedWeaveText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reuse Block.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ReuseBlockText {
            get {
                return ResourceManager.GetString("ReuseBlockText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revision State.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string RevisionStateText {
            get {
                return ResourceManager.GetString("RevisionStateText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revision Status.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string RevisionStatusText {
            get {
                return ResourceManager.GetString("RevisionStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rules.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string RulesText {
            get {
                return ResourceManager.GetString("RulesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seal.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SealText {
            get {
                return ResourceManager.GetString("SealText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SelectAllText {
            get {
                return ResourceManager.GetString("SelectAllText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection Filter.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SelectionFilterText {
            get {
                return ResourceManager.GetString("SelectionFilterText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shield Objects.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ShieldObjectsText {
            get {
                return ResourceManager.GetString("ShieldObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shield.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ShieldText {
            get {
                return ResourceManager.GetString("ShieldText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shield with connection.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ShieldWithConnectionText {
            get {
                return ResourceManager.GetString("ShieldWithConnectionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show all Pins.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ShowAllPinsMenu {
            get {
                return ResourceManager.GetString("ShowAllPinsMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Only First Line.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ShowOnlyFirstLineText {
            get {
                return ResourceManager.GetString("ShowOnlyFirstLineText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SizeText {
            get {
                return ResourceManager.GetString("SizeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smallest.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SmallestText {
            get {
                return ResourceManager.GetString("SmallestText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Small.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SmallText {
            get {
                return ResourceManager.GetString("SmallText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SolidText {
            get {
                return ResourceManager.GetString("SolidText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SourceText {
            get {
                return ResourceManager.GetString("SourceText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Square.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SquareText {
            get {
                return ResourceManager.GetString("SquareText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Strip Length.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string StripLengthText {
            get {
                return ResourceManager.GetString("StripLengthText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string StyleText {
            get {
                return ResourceManager.GetString("StyleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Symbol.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SymbolText {
            get {
                return ResourceManager.GetString("SymbolText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronize Wires.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string SynchronizeWiresButtonText {
            get {
                return ResourceManager.GetString("SynchronizeWiresButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terminations Parameters.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string TerminationParametersText {
            get {
                return ResourceManager.GetString("TerminationParametersText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string TextText {
            get {
                return ResourceManager.GetString("TextText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thickness.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ThicknessText {
            get {
                return ResourceManager.GetString("ThicknessText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transparent.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string TransparentText {
            get {
                return ResourceManager.GetString("TransparentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Triangle.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string Triangle {
            get {
                return ResourceManager.GetString("Triangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Twist Objects.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string TwistObjectsText {
            get {
                return ResourceManager.GetString("TwistObjectsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Twist.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string TwistText {
            get {
                return ResourceManager.GetString("TwistText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string TypeText {
            get {
                return ResourceManager.GetString("TypeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UniqueId.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string UniqueIdText {
            get {
                return ResourceManager.GetString("UniqueIdText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use &apos;Add to' button to select and add.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string UseButtonAddToAdd {
            get {
                return ResourceManager.GetString("UseButtonAddToAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertices.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string VerticesText {
            get {
                return ResourceManager.GetString("VerticesText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Details.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ViewDetailsText {
            get {
                return ResourceManager.GetString("ViewDetailsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible:.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string VisibilityLabel {
            get {
                return ResourceManager.GetString("VisibilityLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string WidthLabel {
            get {
                return ResourceManager.GetString("WidthLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wire Designator.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string WireDesignatorText {
            get {
                return ResourceManager.GetString("WireDesignatorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wiring Diagram.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string WiringDiagramText {
            get {
                return ResourceManager.GetString("WiringDiagramText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yellow Weave.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string YellowWeaveText {
            get {
                return ResourceManager.GetString("YellowWeaveText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The entered value must be true or false..
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string YesOrNoErrorMessageText {
            get {
                return ResourceManager.GetString("YesOrNoErrorMessageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zoom:.
        ///   Allows you to view translation of this string in the "Locales View" panel.
        /// </summary>
        public static string ZoomLabel {
            get {
                return ResourceManager.GetString("ZoomLabel", resourceCulture);
            }
        }
    }
}
