/*
 * Holds only string constants, so looking up a harness property by one of these names needs no
 * instance of the class.
 */
namespace InteractiveProperties.Providers.Harness.DataModel.Constants
{
    /// <summary>
    /// Names of the harness data objects' properties, as the harness views look them up. The
    /// underscored names are the constants that switch cases need; both forms hold the same name.
    /// </summary>
    public static class PropertyKeys
    {
        /// <summary>
        /// The underscored names for AreaColor, Brush, Comment, Designator, FillStyle, Length, Net
        /// and Transparent have no plain twin below, so only that form exists for them.
        /// </summary>
        public const string _AreaColor = "AreaColor";
        public const string _AssignedWiresData = "AssignedWiresData";
        public const string _Brush = "Brush";
        public const string _Comment = "Comment";
        public const string _CommentLocked = "CommentLocked";
        public const string _DesignItemId = "DesignItemId";
        public const string _Designator = "Designator";
        public const string _DesignatorLocked = "DesignatorLocked";
        public const string _FillStyle = "FillStyle";
        public const string _IsVisibleVaultSource = "IsVisibleVaultSource";
        public const string _Length = "Length";
        public const string _LengthParameterLocked = "LengthParameterLocked";
        public const string _Net = "Net";
        public const string _SourceLibraryName = "SourceLibraryName";
        public const string _Transparent = "Transparent";

        /// <summary>
        /// Each plain name is set from its underscored twin rather than from a second literal, so
        /// the two forms cannot drift apart.
        /// </summary>
        public const string AssignedWiresData = _AssignedWiresData;
        public const string CommentLocked = _CommentLocked;
        public const string DesignItemId = _DesignItemId;
        public const string DesignatorLocked = _DesignatorLocked;
        public const string IsVisibleVaultSource = _IsVisibleVaultSource;
        public const string LengthParameterLocked = _LengthParameterLocked;
        public const string SourceLibraryName = _SourceLibraryName;
        /// <summary>
        /// These keys have only the plain form; as constants, they can still serve as switch case
        /// labels.
        /// </summary>
        public const string ComponentKind = "ComponentKind";
        public const string IsOwnedBySystemDesign = "IsOwnedBySystemDesign";
        public const string Name = "Name";
        public const string Pins = "Pins";
        public const string SymbolReference = "SymbolReference";
        public const string Text = "Text";
    }
}
