/*
 * A sheet entry on a sheet symbol that carries a harness type and detects a repeat name in its
 * designator lazily. It counts as repeated only when the designator parses as a repeat name and
 * the owning sheet symbol is itself a repeat.
 */
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Sch.Core.Design;

public class SheetEntry : BasicEntry, IHasHarnessType, ITraceObject, IFloatableObject
{
    private readonly string harnessType;
    private string repeatName;
    /// <summary>
    /// Null until IsRepeat first parses the designator; after that it caches the result, and
    /// repeatName holds the parsed name.
    /// </summary>
    private bool? hasRepeatName;

    public new ISchDataSheetEntry SchData => base.SchData as ISchDataSheetEntry;

    public SheetEntry(Layer2Id id, string harnessType) : base(id)
    {
        this.harnessType = harnessType;
    }

    public SheetEntry(SheetEntry sheetEntry) : base(sheetEntry)
    {
        harnessType = sheetEntry.harnessType;
        repeatName = sheetEntry.repeatName;
        hasRepeatName = sheetEntry.hasRepeatName;
    }

    public new SheetSymbol OwnerObject => base.OwnerObject as SheetSymbol;

    public string GetHarnessType() => harnessType;

    /// <summary>
    /// An empty harness type string counts as undefined.
    /// </summary>
    public override bool IsHarnessTypeDefined() => harnessType.Length > 0;

    public bool IsRepeat()
    {
        if (hasRepeatName == null)
        {
            // Parsed only once, so a designator changed afterwards is not re-examined.
            hasRepeatName = SheetEntryUtils.IsRepeatName(Designator, out repeatName);
        }

        // The owner's repeat status is checked on every call and is not cached here.
        return hasRepeatName.Value && OwnerObject.IsRepeat();
    }

    public bool TryGetRepeatName(out string repeatName)
    {
        var hasRepeat = IsRepeat();
        repeatName = this.repeatName;
        return hasRepeat;
    }

    /// <summary>
    /// Returns the parsed repeat name for a repeated entry, otherwise the full designator.
    /// </summary>
    public string GetDesignatorWithoutRepeat() => TryGetRepeatName(out string repeatFieldName) ? repeatFieldName : Designator;

    /// <summary>
    /// An entry with no connection counts as floating.
    /// </summary>
    public bool IsFloating() => !HasConnection();

    Layer2Id ITraceObject.Id => base.Id;
}
