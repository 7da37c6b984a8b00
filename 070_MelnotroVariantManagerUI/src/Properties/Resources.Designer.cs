namespace Melnotro.VariantManager.UI.Properties
{
    /// <summary>
    /// The strings of Resources.resx (public, as the plug-in reads them too).
    /// </summary>
    public class Resources
    {
        private static System.Resources.ResourceManager resourceManager;

        public static System.Resources.ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new System.Resources.ResourceManager("Melnotro.VariantManager.UI.Properties.Resources", typeof(Resources).Assembly));

        public static System.Globalization.CultureInfo Culture { get; set; }

        public static string ComponentsView_Predefined_AlternatePart => ResourceManager.GetString("ComponentsView_Predefined_AlternatePart", Culture);

        public static string ComponentsView_Predefined_CustomGroup => ResourceManager.GetString("ComponentsView_Predefined_CustomGroup", Culture);

        public static string ComponentsView_Predefined_Fitted => ResourceManager.GetString("ComponentsView_Predefined_Fitted", Culture);

        public static string ComponentsView_Predefined_FittedSimple => ResourceManager.GetString("ComponentsView_Predefined_FittedSimple", Culture);

        public static string ComponentsView_Predefined_NotFitted => ResourceManager.GetString("ComponentsView_Predefined_NotFitted", Culture);

        public static string ComponentsView_Unavailble => ResourceManager.GetString("ComponentsView_Unavailble", Culture);

        public static string EditView_Validation_EmptyValue => ResourceManager.GetString("EditView_Validation_EmptyValue", Culture);

        public static string EditView_Validation_ValueExists => ResourceManager.GetString("EditView_Validation_ValueExists", Culture);

        public static string GroupsView_GroupKind_ComponentClass => ResourceManager.GetString("GroupsView_GroupKind_ComponentClass", Culture);

        public static string GroupsView_GroupKind_Schematic => ResourceManager.GetString("GroupsView_GroupKind_Schematic", Culture);

        public static string GroupsView_GroupKind_Sheet => ResourceManager.GetString("GroupsView_GroupKind_Sheet", Culture);

        public static string GroupsView_GroupKind_Undefined => ResourceManager.GetString("GroupsView_GroupKind_Undefined", Culture);

        public static string GroupsView_Group_Add_Title => ResourceManager.GetString("GroupsView_Group_Add_Title", Culture);

        public static string GroupsView_Group_Remove_Message => ResourceManager.GetString("GroupsView_Group_Remove_Message", Culture);

        public static string GroupsView_Group_Rename_Title => ResourceManager.GetString("GroupsView_Group_Rename_Title", Culture);

        public static string GroupsView_Option_Add_DefaultName => ResourceManager.GetString("GroupsView_Option_Add_DefaultName", Culture);

        public static string GroupsView_Option_Remove_Message => ResourceManager.GetString("GroupsView_Option_Remove_Message", Culture);

        public static string Notification_Warninig_ComponentNotPinCompartible => ResourceManager.GetString("Notification_Warninig_ComponentNotPinCompartible", Culture);

        public static string System_ErrorDialogTitle => ResourceManager.GetString("System_ErrorDialogTitle", Culture);

        public static string System_FreeProjectErrorMessage => ResourceManager.GetString("System_FreeProjectErrorMessage", Culture);

        public static string System_FromOtherSourceDoc => ResourceManager.GetString("System_FromOtherSourceDoc", Culture);

        public static string System_IncrecctVariantsLinks => ResourceManager.GetString("System_IncrecctVariantsLinks", Culture);

        public static string System_ReportDefaultDocumentColumnName => ResourceManager.GetString("System_ReportDefaultDocumentColumnName", Culture);

        public static string System_ReportDefaultName => ResourceManager.GetString("System_ReportDefaultName", Culture);

        public static string System_ReportDefaultParameterNameColumnName => ResourceManager.GetString("System_ReportDefaultParameterNameColumnName", Culture);

        public static string System_ReportDefaultPhysicalColumnName => ResourceManager.GetString("System_ReportDefaultPhysicalColumnName", Culture);

        public static string System_ReportDefaultSectionName => ResourceManager.GetString("System_ReportDefaultSectionName", Culture);

        public static string System_ReportDefaultTableName => ResourceManager.GetString("System_ReportDefaultTableName", Culture);

        public static string System_UnknownDocumentKindException => ResourceManager.GetString("System_UnknownDocumentKindException", Culture);

        public static string VariantView_Variant_Add_DefaultName => ResourceManager.GetString("VariantView_Variant_Add_DefaultName", Culture);

        public static string VariantView_VariantParameters_DefaultName => ResourceManager.GetString("VariantView_VariantParameters_DefaultName", Culture);

        public static string Variant_OriginVariantName => ResourceManager.GetString("Variant_OriginVariantName", Culture);

        public static string View_Shared_Warning_Header => ResourceManager.GetString("View_Shared_Warning_Header", Culture);
    }
}
