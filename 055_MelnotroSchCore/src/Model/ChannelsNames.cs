using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Model
{
    /// <summary>
    /// The channel names of a sheet symbol over its child sheet: for a repeat, the instance names
    /// the project structure gave each channel under that symbol (U1, U2...), in channel order;
    /// otherwise the names of the designator itself.
    /// </summary>
    public class ChannelsNames : MultipleNames
    {
        private Layer2Id sheetSymbolId;
        private SchematicEntry childSchematicEntry;

        private ChannelsNames(string designator, int[] values)
            : base(designator, values)
        {
        }

        public static ChannelsNames Create(string designator, Layer2Id sheetSymbolId, SchematicEntry childSchematicEntry)
        {
            var names = CreateInternal(designator, sheetSymbolId, childSchematicEntry, (name, values) => new ChannelsNames(name, values));
            names.sheetSymbolId = sheetSymbolId;
            names.childSchematicEntry = childSchematicEntry;
            return names;
        }

        public override IEnumerable<string> GetNames()
        {
            var channels = IsRepeat && childSchematicEntry != null
                ? childSchematicEntry.GetParentSchematicsInfos()
                    .Where(info => info.ParentSheetSymbolId.Equals(sheetSymbolId) && info.ComesFromRepeatSheetSymbol)
                    .OrderBy(info => info.ChannelIndex)
                    .Select(info => info.InstanceName)
                    .ToList()
                : new List<string>();
            return channels.Count != 0 ? channels : base.GetNames();
        }
    }
}
