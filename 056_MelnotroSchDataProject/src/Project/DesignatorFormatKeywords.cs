/*
 * Placeholders for designator format strings, each starting with $.
 */
namespace Melnotro.Sch.Data.Project.Project
{
    public static class DesignatorFormatKeywords
    {
        public const string RoomName = "$RoomName";
        public const string ChannelPrefix = "$ChannelPrefix";
        public const string ChannelIndex = "$ChannelIndex";
        public const string ChannelAlpha = "$ChannelAlpha";
        public const string SheetDesignator = "$SheetDesignator";
        public const string SheetNumber = "$SheetNumber";
        public const string DocumentNumber = "$DocumentNumber";
        public const string ComponentPrefix = "$ComponentPrefix";
        public const string ComponentIndex = "$ComponentIndex";
        /// <summary>
        /// $Component is a prefix of $ComponentPrefix and $ComponentIndex, so any text substitution
        /// must handle the longer keywords first.
        /// </summary>
        public const string Component = "$Component";
    }
}
