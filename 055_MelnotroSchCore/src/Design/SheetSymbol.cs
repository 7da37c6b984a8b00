/*
 * A sheet symbol that references one or more child schematics and holds its sheet entries as pins,
 * its parameters, two labels built from its data record, and the ids of attached blankets. The
 * constructor splits the raw semicolon-separated file name into distinct trimmed names and strips
 * the extension from schematic documents; more than one name makes it a multi-sheet symbol. The
 * copy constructor shares the name list, parameters and labels but clones every sheet entry and
 * copies the blanket ids. Field-object lookup checks the two labels first and then the parameters.
 */
using System;
using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.DataModel.EngineObjects.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Core.Utils;
using Rt_Schematic;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Sch.Core.Design;

public class SheetSymbol : EntryContainer, IParameterContainer, IFieldObjectsContainer
{
    public new ISchDataSheetSymbol SchData => base.SchData as ISchDataSheetSymbol;

    public IReadOnlyList<Parameter> Parameters { get; }

    /// <summary>
    /// Distinct names parsed from schematicFileName and compared case-insensitively; copies share
    /// this same list instance.
    /// </summary>
    private readonly List<string> schematicNames = new();
    private readonly string designator;
    private readonly string schematicFileName;
    private readonly int index;
    private readonly TSheetSymbolType symbolType;
    private readonly string revisionGuid;
    /// <summary>
    /// Null until IsRepeat first parses the designator.
    /// </summary>
    private bool? isRepeat;
    /// <summary>
    /// Not readonly, because DisconnectBlankets swaps in a new list.
    /// </summary>
    private List<Layer2Id> blanketsIds = new();
    private Label sheetNameLabel;
    private Label sheetFileNameLabel;

    public SheetSymbol(Layer2Id id, string designator, string schematicFileName, int index, TSheetSymbolType symbolType, string revisionGuid,
                       List<SheetEntry> sheetEntries, IReadOnlyList<Parameter> parameters) : base(id)
    {
        Parameters = parameters;
        this.designator = designator;
        this.schematicFileName = schematicFileName;
        this.index = index;
        this.symbolType = symbolType;
        this.revisionGuid = revisionGuid;

        // For example, "A; B ;;a" gives "A" and "B" (provided neither counts as a schematic
        // document): the empty piece is skipped and "a" repeats "A" ignoring case.
        var allowedNames = schematicFileName.Split(';');
        foreach (var fileName in allowedNames)
        {
            var trimmedFileName = fileName.Trim();
            if (trimmedFileName.Length == 0)
            {
                continue;
            }
            //Correct file name for document entries
            trimmedFileName = FileExtensionsHelper.IsSchematicDocument(trimmedFileName)
                ? PathHelper.GetFileNameWithoutExtension(trimmedFileName)
                : trimmedFileName;

            // The first spelling of a name is the one kept.
            if (!schematicNames.Contains(trimmedFileName, StringComparer.OrdinalIgnoreCase))
            {
                schematicNames.Add(trimmedFileName);
            }
        }

        foreach (var sheetEntry in sheetEntries)
        {
            AddSheetEntry(sheetEntry);
        }
    }

    public SheetSymbol(SheetSymbol sheetSymbol) : base(sheetSymbol)
    {
        Parameters = sheetSymbol.Parameters;
        designator = sheetSymbol.designator;
        schematicFileName = sheetSymbol.schematicFileName;
        // The same list instance, not a copy.
        schematicNames = sheetSymbol.schematicNames;
        index = sheetSymbol.index;
        symbolType = sheetSymbol.symbolType;
        revisionGuid = sheetSymbol.revisionGuid;
        isRepeat = sheetSymbol.isRepeat;
        sheetFileNameLabel = sheetSymbol.sheetFileNameLabel;
        sheetNameLabel = sheetSymbol.sheetNameLabel;
        // The ids are copied into this instance's own list, so connecting or disconnecting
        // blankets on the copy leaves the source unchanged.
        blanketsIds.AddRange(sheetSymbol.blanketsIds );

        //Deep copy of all SheetEntries contained within
        foreach (var sheetEntry in sheetSymbol.GetSheetEntries())
        {
            // Each entry is cloned before it is added, so the copy and the source never share
            // entry objects.
            AddSheetEntry(new SheetEntry(sheetEntry));
        }
    }

    public override void SetSchData(ISchDataGraphicalObject schData)
    {
        base.SetSchData(schData);

        // SchData is null unless the record is a sheet-symbol record; in that case both labels
        // keep their previous values.
        if (SchData != null)
        {
            sheetFileNameLabel = DataModelUtils.CreateLabel(SchData.GetSheetFileName());
            sheetNameLabel = DataModelUtils.CreateLabel(SchData.GetSheetName());
        }
    }

    public string GetDesignator() => designator;

    public string GetSymbolSchematicFileNameRaw() => schematicFileName;

    public IReadOnlyList<string> GetSymbolSchematicNames() => schematicNames;

    public int GetIndex() => index;
    public TSheetSymbolType GetSymbolType() => symbolType;
    public string GetRevisionGuid() => revisionGuid;

    /// <summary>
    /// Parses the designator on the first call and caches the answer in isRepeat.
    /// </summary>
    public bool IsRepeat() => isRepeat ??= SheetSymbolUtils.IsRepeatName(designator);


    /// <summary>
    /// True when the file name listed two or more distinct schematics.
    /// </summary>
    public bool IsMultiSheetSymbol() => schematicNames.Count > 1;

    public IReadOnlyList<Layer2Id> GetBlanketsIds() => blanketsIds;

    /// <summary>
    /// Duplicate ids are ignored, so each blanket is listed at most once.
    /// </summary>
    public void ConnectBlanket(Layer2Id blanketId)
    {
        if (blanketsIds.Contains(blanketId))
        {
            return;
        }

        blanketsIds.Add(blanketId);
    }

    public bool DisconnectBlanket(Layer2Id blanketId) => blanketsIds.Remove(blanketId);

    /// <summary>
    /// Hands the existing list to the caller and installs an empty one, so later connections do not
    /// change the returned list.
    /// </summary>
    public List<Layer2Id> DisconnectBlankets()
    {
        var ret = blanketsIds;
        blanketsIds = new List<Layer2Id>();
        return ret;
    }

    public IEnumerable<SheetEntry> GetSheetEntries()
    {
        foreach (var pin in GetPinsBase(false))
        {
            // The cast throws if a pin of another type was added to this container.
            yield return (SheetEntry)pin;
        }
    }

    public void AddSheetEntry(SheetEntry sheetEntry) => AddPinBase(sheetEntry);

    public void RemoveSheetEntry(Layer2Id sheetEntryId) => RemovePinBase(sheetEntryId);

    public override string GetName() => designator;

    public override void Accept(ISchObjectVisitor visitor) => visitor.Visit(this);

    /// <summary>
    /// The labels are checked before the parameters; the result is null when nothing matches.
    /// </summary>
    public ICanvasObject GetFieldObject(Layer2Id id)
    {
        if (id == sheetNameLabel.Id)
        {
            return sheetNameLabel;
        }

        if (id == sheetFileNameLabel.Id)
        {
            return sheetFileNameLabel;
        }

        return Parameters?.FirstOrDefault(p => p.Id == id);
    }

    public IEnumerable<ICanvasObject> GetFieldObjects()
    {
        IEnumerable<ICanvasObject> ret = new ICanvasObject[] { sheetNameLabel, sheetFileNameLabel };

        // When Parameters is null, only the two labels are returned.
        return Parameters is null ? ret : ret.Concat(Parameters);
    }
}
