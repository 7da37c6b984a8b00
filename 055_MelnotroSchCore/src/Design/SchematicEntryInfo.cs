/*
 * Describes one placement of a child schematic under a parent sheet symbol, with an instance name
 * and optional channel data when the symbol repeats. Entries sort by instance name using an
 * alphanumeric comparator, then by channel index, then by channel value.
 */
using System;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design;

public class SchematicEntryInfo : IComparable<SchematicEntryInfo>
{
    public Layer2Id ParentSchematicId { get; }
    public Layer2Id ChildSchematicId { get; }
    public Layer2Id ParentSheetSymbolId { get; }

    public string InstanceName { get; private set; }

    public int ChannelIndex { get; }
    public int ChannelValue { get; private set; }

    /// <summary>
    /// False only when the channel index equals NoChannel, which is what the four-argument
    /// constructor passes.
    /// </summary>
    public bool ComesFromRepeatSheetSymbol => ChannelIndex != Model.MultipleNames.NoChannel;

    public SchematicEntryInfo(Layer2Id parentSchematicId, Layer2Id childSchematicId, Layer2Id parentSheetSymbolId, string instanceName)
        : this(parentSchematicId, childSchematicId, parentSheetSymbolId, instanceName, Model.MultipleNames.NoChannel, Model.MultipleNames.NoChannel)
    {
    }

    public SchematicEntryInfo(Layer2Id parentSchematicId, Layer2Id childSchematicId, Layer2Id parentSheetSymbolId, string instanceName, int channelIndex, int channelValue)
    {
        ParentSchematicId = parentSchematicId;
        ChildSchematicId = childSchematicId;
        ParentSheetSymbolId = parentSheetSymbolId;
        InstanceName = instanceName;
        ChannelIndex = channelIndex;
        ChannelValue = channelValue;
    }

    public void UpdateChannelDetails(int newChannelValue)
    {
        // Appends the value's decimal text to the current name, so each call appends again; for
        // example, "CH" updated with 3 becomes "CH3".
        InstanceName += newChannelValue;
        ChannelValue = newChannelValue;
    }

    public int CompareTo(SchematicEntryInfo other)
    {
        int schematicInstanceCompare = Base.Utils.AlphaNumericComparatorFast.Instance.Compare(InstanceName, other.InstanceName);
        if (schematicInstanceCompare != 0)
        {
            return schematicInstanceCompare;
        }

        // Ties on name fall back to the channel index difference and then the channel value
        // difference; for example, indices 2 and 5 give -3, so this entry sorts first.
        int channelIndex = ChannelIndex - other.ChannelIndex;
        return channelIndex == 0 ? ChannelValue - other.ChannelValue : channelIndex;
    }
}
