/*
 * Key and section names for the project file: bare field keys, bracketed section headers, and the
 * record and field names inside the NetInfos and UniqueIdsMappings sections.
 */
namespace Melnotro.Sch.Data.Project.Project
{
    public static class PrjPcbConsts
    {
		/// <summary>
		/// Includes '=' so that one prefix check can test a line, with the path taken from what
		/// follows.
		/// </summary>
		public const string PrefixDocumentPath = "DocumentPath=";

		// fields
		public const string AllowPortNetNames = "AllowPortNetNames";
		public const string AllowSheetEntryNetNames = "AllowSheetEntryNetNames";
		public const string NetlistSinglePinNets = "NetlistSinglePinNets";
		public const string AppendSheetNumberToLocalNets = "AppendSheetNumberToLocalNets";	// Net Identifier Scope = "Nets only"		// $SheetNumber_$NETLABEL
		public const string NameNetsHierarchically = "NameNetsHierarchically";		// Net Identifier Scope = "Hierarchical Pins and Ports only"
		public const string PowerPortNamesTakePriority = "PowerPortNamesTakePriority";
		public const string AutoSheetNumbering = "AutoSheetNumbering";
		public const string AutoCrossReferences = "AutoCrossReferences";
		public const string NewIndexingOfSheetSymbols = "NewIndexingOfSheetSymbols";
		public const string HierarchyMode = "HierarchyMode";
		public const string PinSwapByNetlabel = "PinSwapBy_Netlabel";
		public const string PinSwapByPin = "PinSwapBy_Pin";
		public const string ChannelRoomNamingStyle = "ChannelRoomNamingStyle";
        public const string ChannelDesignatorFormatString = "ChannelDesignatorFormatString";
        /// <summary>
        /// The file is matched against the string value, not the constant name, so this spelling
        /// must stay as it is.
        /// </summary>
        public const string ChannelRoomLevelSeparator = "ChannelRoomLevelSeperator";
		public const string ReportSuppressedErrorsInMessages = "ReportSuppressedErrorsInMessages";

		// sections
		public const string ERCConnectionMatrix = "[ERC Connection Matrix]";

		/// <summary>
		/// Section headers carry their brackets, so they compare directly against whole header
		/// lines.
		/// </summary>
		public const string NetInfosSectionName = "[NetInfos]";
		/// <summary>
		/// Record key, net name key and colour key used inside the NetInfos section.
		/// </summary>
		public const string NetInfosSectionRecordName = "Net";
		public const string NetInfosSectionRecordNetName = "NetName";
		public const string NetInfosSectionRecordNetColor = "NetColor";
		public const string UniqueIdsMappingsSectionName = "[UniqueIdsMappings]";
		/// <summary>
		/// Record key and field keys used inside the UniqueIdsMappings section.
		/// </summary>
		public const string UniqueIdsMappingsSectionRecordName = "Mapping";
		public const string UniqueIdsMappingsSectionRecordSchHandle = "SchHandle";
		public const string UniqueIdsMappingsSectionRecordUniqueIdMapping = "UniqueIdMapping";
        /// <summary>
        /// The cross-reference settings that follow are bare field keys, not sections.
        /// </summary>
        public const string CrossRefSheetStyle = "CrossRefSheetStyle";
        public const string CrossRefLocationStyle = "CrossRefLocationStyle";

        public const string CrossRefPorts = "CrossRefPorts";
        public const string CrossRefCrossSheets = "CrossRefCrossSheets";
        public const string CrossRefSheetEntries = "CrossRefSheetEntries";
        public const string CrossRefFollowFromMainSettings = "CrossRefFollowFromMainSettings";
    }
}
