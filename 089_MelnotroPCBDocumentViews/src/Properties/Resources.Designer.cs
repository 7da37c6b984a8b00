namespace Melnotro.PCB.DocumentViews.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Melnotro.PCB.DocumentViews.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string Button_3DMovie_KeyFrameToKeyFrame => ResourceManager.GetString("Button_3DMovie_KeyFrameToKeyFrame", resourceCulture);
        public static string Button_3DMovie_VelocityBetweenKeyFrame => ResourceManager.GetString("Button_3DMovie_VelocityBetweenKeyFrame", resourceCulture);
        public static string Caption_PCB3DMovieEditor => ResourceManager.GetString("Caption_PCB3DMovieEditor", resourceCulture);
        public static string Caption_RuleClasses => ResourceManager.GetString("Caption_RuleClasses", resourceCulture);
        public static string Caption_Rules => ResourceManager.GetString("Caption_Rules", resourceCulture);
        public static string Caption_Violations => ResourceManager.GetString("Caption_Violations", resourceCulture);
        public static string Caption_WaivedViolations => ResourceManager.GetString("Caption_WaivedViolations", resourceCulture);
        public static string CheckBox_ClearExisting => ResourceManager.GetString("CheckBox_ClearExisting", resourceCulture);
        public static string CheckBox_Select => ResourceManager.GetString("CheckBox_Select", resourceCulture);
        public static string CheckBox_Zoom => ResourceManager.GetString("CheckBox_Zoom", resourceCulture);
        public static string Column_3DMovie_KeyFrameDuration => ResourceManager.GetString("Column_3DMovie_KeyFrameDuration", resourceCulture);
        public static string Column_3DMovie_KeyFrameName => ResourceManager.GetString("Column_3DMovie_KeyFrameName", resourceCulture);
        public static string Command_3DMovie => ResourceManager.GetString("Command_3DMovie", resourceCulture);
        public static string Command_Add => ResourceManager.GetString("Command_Add", resourceCulture);
        public static string Command_Apply => ResourceManager.GetString("Command_Apply", resourceCulture);
        public static string Command_Clear => ResourceManager.GetString("Command_Clear", resourceCulture);
        public static string Command_ClearFilter => ResourceManager.GetString("Command_ClearFilter", resourceCulture);
        public static string Command_ClearViolationForRule => ResourceManager.GetString("Command_ClearViolationForRule", resourceCulture);
        public static string Command_ClearViolationForRuleClass => ResourceManager.GetString("Command_ClearViolationForRuleClass", resourceCulture);
        public static string Command_ClearViolationForRuleClasses => ResourceManager.GetString("Command_ClearViolationForRuleClasses", resourceCulture);
        public static string Command_ClearViolationForRules => ResourceManager.GetString("Command_ClearViolationForRules", resourceCulture);
        public static string Command_Delete => ResourceManager.GetString("Command_Delete", resourceCulture);
        public static string Command_Edit_3p => ResourceManager.GetString("Command_Edit_3p", resourceCulture);
        public static string Command_Insert => ResourceManager.GetString("Command_Insert", resourceCulture);
        public static string Command_Magnify => ResourceManager.GetString("Command_Magnify", resourceCulture);
        public static string Command_MoveDown => ResourceManager.GetString("Command_MoveDown", resourceCulture);
        public static string Command_MoveUp => ResourceManager.GetString("Command_MoveUp", resourceCulture);
        public static string Command_New => ResourceManager.GetString("Command_New", resourceCulture);
        public static string Command_New_3p => ResourceManager.GetString("Command_New_3p", resourceCulture);
        public static string Command_Properties => ResourceManager.GetString("Command_Properties", resourceCulture);
        public static string Command_Report => ResourceManager.GetString("Command_Report", resourceCulture);
        public static string Command_RunDRCRule => ResourceManager.GetString("Command_RunDRCRule", resourceCulture);
        public static string Command_RunDRCRuleClass => ResourceManager.GetString("Command_RunDRCRuleClass", resourceCulture);
        public static string Command_RunDRCRuleClasses => ResourceManager.GetString("Command_RunDRCRuleClasses", resourceCulture);
        public static string Command_RunDRCRules => ResourceManager.GetString("Command_RunDRCRules", resourceCulture);
        public static string Command_SelectAll => ResourceManager.GetString("Command_SelectAll", resourceCulture);
        public static string Command_UnwaiveViolations => ResourceManager.GetString("Command_UnwaiveViolations", resourceCulture);
        public static string Command_Update => ResourceManager.GetString("Command_Update", resourceCulture);
        public static string Command_WaiveViolations => ResourceManager.GetString("Command_WaiveViolations", resourceCulture);
        public static string Command_ZoomSelected => ResourceManager.GetString("Command_ZoomSelected", resourceCulture);
        public static string DuplicatedMovieNameErrorMessageArg0 => ResourceManager.GetString("DuplicatedMovieNameErrorMessageArg0", resourceCulture);
        public static string FieldName_3DMovie_KeyFrameDuration => ResourceManager.GetString("FieldName_3DMovie_KeyFrameDuration", resourceCulture);
        public static string GridColumn_Attributes => ResourceManager.GetString("GridColumn_Attributes", resourceCulture);
        public static string GridColumn_Name => ResourceManager.GetString("GridColumn_Name", resourceCulture);
        public static string GridColumn_On => ResourceManager.GetString("GridColumn_On", resourceCulture);
        public static string GridColumn_Scope => ResourceManager.GetString("GridColumn_Scope", resourceCulture);
        public static string Panel_PCBRulesAndViolationsPanel => ResourceManager.GetString("Panel_PCBRulesAndViolationsPanel", resourceCulture);
        public static string PanelCaption_Pcb3DMovieEditor => ResourceManager.GetString("PanelCaption_Pcb3DMovieEditor", resourceCulture);
        public static string PCBGlossPanel_ApplyToSelected => ResourceManager.GetString("PCBGlossPanel_ApplyToSelected", resourceCulture);
        public static string PCBGlossPanel_AvoidPolygons => ResourceManager.GetString("PCBGlossPanel_AvoidPolygons", resourceCulture);
        public static string PCBGlossPanel_AvoidRooms => ResourceManager.GetString("PCBGlossPanel_AvoidRooms", resourceCulture);
        public static string PCBGlossPanel_Effort => ResourceManager.GetString("PCBGlossPanel_Effort", resourceCulture);
        public static string PCBGlossPanel_EffortNone => ResourceManager.GetString("PCBGlossPanel_EffortNone", resourceCulture);
        public static string PCBGlossPanel_EffortStrong => ResourceManager.GetString("PCBGlossPanel_EffortStrong", resourceCulture);
        public static string PCBGlossPanel_EffortWeak => ResourceManager.GetString("PCBGlossPanel_EffortWeak", resourceCulture);
        public static string PCBGlossPanel_GlossAndRetraceParameters => ResourceManager.GetString("PCBGlossPanel_GlossAndRetraceParameters", resourceCulture);
        public static string PCBGlossPanel_GlossOnlyParameters => ResourceManager.GetString("PCBGlossPanel_GlossOnlyParameters", resourceCulture);
        public static string PCBGlossPanel_GlossParameters => ResourceManager.GetString("PCBGlossPanel_GlossParameters", resourceCulture);
        public static string PCBGlossPanel_HuggingStyle => ResourceManager.GetString("PCBGlossPanel_HuggingStyle", resourceCulture);
        public static string PCBGlossPanel_HuggingStyleDegrees => ResourceManager.GetString("PCBGlossPanel_HuggingStyleDegrees", resourceCulture);
        public static string PCBGlossPanel_HuggingStyleMixed => ResourceManager.GetString("PCBGlossPanel_HuggingStyleMixed", resourceCulture);
        public static string PCBGlossPanel_HuggingStyleRounded => ResourceManager.GetString("PCBGlossPanel_HuggingStyleRounded", resourceCulture);
        public static string PCBGlossPanel_LengthCurrent => ResourceManager.GetString("PCBGlossPanel_LengthCurrent", resourceCulture);
        public static string PCBGlossPanel_LengthMax => ResourceManager.GetString("PCBGlossPanel_LengthMax", resourceCulture);
        public static string PCBGlossPanel_LengthMin => ResourceManager.GetString("PCBGlossPanel_LengthMin", resourceCulture);
        public static string PCBGlossPanel_LengthPreferred => ResourceManager.GetString("PCBGlossPanel_LengthPreferred", resourceCulture);
        public static string PCBGlossPanel_MinArcRatio => ResourceManager.GetString("PCBGlossPanel_MinArcRatio", resourceCulture);
        public static string PCBGlossPanel_MiterRatio => ResourceManager.GetString("PCBGlossPanel_MiterRatio", resourceCulture);
        public static string PCBGlossPanel_PadEntryStability => ResourceManager.GetString("PCBGlossPanel_PadEntryStability", resourceCulture);
        public static string PCBGlossPanel_PadEntryStabilityMax => ResourceManager.GetString("PCBGlossPanel_PadEntryStabilityMax", resourceCulture);
        public static string PCBGlossPanel_PadEntryStabilityOff => ResourceManager.GetString("PCBGlossPanel_PadEntryStabilityOff", resourceCulture);
        public static string PCBGlossPanel_PreferredClearanceRatio => ResourceManager.GetString("PCBGlossPanel_PreferredClearanceRatio", resourceCulture);
        public static string PCBGlossPanel_RetraceParameters => ResourceManager.GetString("PCBGlossPanel_RetraceParameters", resourceCulture);
        public static string PCBGlossPanel_SetDiffPairGap => ResourceManager.GetString("PCBGlossPanel_SetDiffPairGap", resourceCulture);
        public static string PCBGlossPanel_SetWidth => ResourceManager.GetString("PCBGlossPanel_SetWidth", resourceCulture);
        public static string String_3DMovie_FrameRate => ResourceManager.GetString("String_3DMovie_FrameRate", resourceCulture);
        public static string String_3DMovie_FrameRateUnit => ResourceManager.GetString("String_3DMovie_FrameRateUnit", resourceCulture);
        public static string String_3DMovie_Interpolation => ResourceManager.GetString("String_3DMovie_Interpolation", resourceCulture);
        public static string String_3DMovie_KeyFrame => ResourceManager.GetString("String_3DMovie_KeyFrame", resourceCulture);
        public static string String_3DMovies => ResourceManager.GetString("String_3DMovies", resourceCulture);
        public static string String_3DMovieTitle => ResourceManager.GetString("String_3DMovieTitle", resourceCulture);
        public static string String_MagnifyClose => ResourceManager.GetString("String_MagnifyClose", resourceCulture);
        public static string String_MagnifyDescription => ResourceManager.GetString("String_MagnifyDescription", resourceCulture);
        public static string String_MagnifyFar => ResourceManager.GetString("String_MagnifyFar", resourceCulture);
        public static string String_NotIn3DMode => ResourceManager.GetString("String_NotIn3DMode", resourceCulture);
    }
}
