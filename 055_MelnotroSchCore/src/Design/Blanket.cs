/*
 * Represents a closed polygon built from Section edges, plus four id lists for objects attached to
 * it. MoveBy shifts the sections alongside the base move. Rotate and Mirror transform each section
 * and then rederive Location as the minimum corner of the sections' start points. Each id list
 * keeps an id at most once, can drop a single id, or is handed over whole by a bulk Disconnect
 * method that swaps in a fresh empty list.
 */
using Rt_Schematic;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Utils;

namespace Melnotro.Sch.Core.Design;

public class Blanket : SchematicObject, IBoundingBox
{
    public new ISchDataBlanket SchData => base.SchData as ISchDataBlanket;

    /// <summary>
    /// Ordered so that each section ends where the next begins, with the last one closing back to
    /// the first vertex; the list is empty when the blanket is built from an id alone.
    /// </summary>
    private readonly List<Section> sections = new List<Section>();

    private List<Layer2Id> directiveObjectsIds = new List<Layer2Id>();
    private List<Layer2Id> connectionsIds = new List<Layer2Id>();
    private List<Layer2Id> partsIds = new List<Layer2Id>();
    private List<Layer2Id> sheetSymbolsIds = new List<Layer2Id>();

    public Blanket(Layer2Id id) : base(id)
    {
    }

    public Blanket(Layer2Id id, List<Point> vertices) : base(id)
    {
        // Each vertex yields one section, so four vertices A, B, C and D give A-B, B-C, C-D and
        // the closing D-A.
        if (vertices.Count < 4)
        {
            throw new ArgumentException("Blanket can't be created without at least four Sections.");
        }

        for (var i = 0; i < vertices.Count - 1; i++)
        {
            sections.Add(new Section(Layer2Id.Create(), vertices[i], vertices[i + 1]));
        }

        sections.Add(new Section(Layer2Id.Create(), vertices[vertices.Count - 1], vertices[0]));
    }

    /// <summary>
    /// Every section becomes a new Section object and each id list is copied, so the two blankets
    /// share no list.
    /// </summary>
    public Blanket(Blanket blanket) : base(blanket)
    {
        foreach (var section in blanket.sections)
        {
            sections.Add(new Section(section));
        }
        directiveObjectsIds.AddRange(blanket.directiveObjectsIds);
        connectionsIds.AddRange(blanket.connectionsIds);
        partsIds.AddRange(blanket.partsIds);
        sheetSymbolsIds.AddRange(blanket.sheetSymbolsIds);
    }

    /// <summary>
    /// Scanning only start points covers every vertex, because each section's end is the next one's
    /// start. It needs at least one section, since Min and Max throw on an empty list.
    /// </summary>
    public Box2 BoundingBox()
    {
        var min = new Point(sections.Min(s => s.GetPoint1().X), sections.Min(s => s.GetPoint1().Y));
        var max = new Point(sections.Max(s => s.GetPoint1().X), sections.Max(s => s.GetPoint1().Y));
        return new Box2(min, max);
    }

    public IReadOnlyList<Section> GetSections()
    {
        return sections;
    }

    public IReadOnlyList<Layer2Id> GetDirectiveObjectsIds()
    {
        return directiveObjectsIds;
    }

    public IReadOnlyList<Layer2Id> GetConnectionsIds()
    {
        return connectionsIds;
    }

    public IReadOnlyList<Layer2Id> GetPartsIds()
    {
        return partsIds;
    }

    public IReadOnlyList<Layer2Id> GetSheetSymbolsIds()
    {
        return sheetSymbolsIds;
    }

    /// <summary>
    /// The Contains check keeps each id at most once, at a cost linear in the list size; the other
    /// Connect methods follow the same pattern.
    /// </summary>
    public void ConnectDirectiveObject(Layer2Id directiveObjectId)
    {
        if (!directiveObjectsIds.Contains(directiveObjectId))
        {
            directiveObjectsIds.Add(directiveObjectId);
        }
    }

    public bool DisconnectDirectiveObject(Layer2Id directiveObjectId)
    {
        return directiveObjectsIds.Remove(directiveObjectId);
    }

    /// <summary>
    /// Hands over the live list and starts a new empty one, so the caller owns the returned ids
    /// while lists obtained earlier from GetDirectiveObjectsIds keep the old ids.
    /// </summary>
    public List<Layer2Id> DisconnectDirectiveObjects()
    {
        var ret = directiveObjectsIds;
        directiveObjectsIds = new List<Layer2Id>();
        return ret;
    }

    public void ConnectConnection(Layer2Id connectionId)
    {
        if (!connectionsIds.Contains(connectionId))
        {
            connectionsIds.Add(connectionId);
        }
    }

    public bool DisconnectConnection(Layer2Id connectionId)
    {
        return connectionsIds.Remove(connectionId);
    }

    public List<Layer2Id> DisconnectConnections()
    {
        var ret = connectionsIds;
        connectionsIds = new List<Layer2Id>();
        return ret;
    }

    public void ConnectPart(Layer2Id partId)
    {
        if (!partsIds.Contains(partId))
        {
            partsIds.Add(partId);
        }
    }

    public bool DisconnectPart(Layer2Id partId)
    {
        return partsIds.Remove(partId);
    }

    public List<Layer2Id> DisconnectParts()
    {
        var ret = partsIds;
        partsIds = new List<Layer2Id>();
        return ret;
    }

    public void ConnectSheetSymbol(Layer2Id sheetSymbolId)
    {
        if (!sheetSymbolsIds.Contains(sheetSymbolId))
        {
            sheetSymbolsIds.Add(sheetSymbolId);
        }
    }

    public bool DisconnectSheetSymbol(Layer2Id sheetSymbolId)
    {
        return sheetSymbolsIds.Remove(sheetSymbolId);
    }

    public List<Layer2Id> DisconnectSheetSymbols()
    {
        var ret = sheetSymbolsIds;
        sheetSymbolsIds = new List<Layer2Id>();
        return ret;
    }

    /// <summary>
    /// Returns at the first section whose Contains accepts the point within proximityDelta.
    /// </summary>
    public bool DoesPointLieOnBlanketSection(Point point, int proximityDelta = 0)
    {
        foreach (var section in sections)
        {
            if (section.Contains(point, proximityDelta))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsPointPartOfBlanket(Point point)
    {
        return MathematicalOperations.IsPointInsidePolygon(point, sections, true);
    }

    public override void Accept(ISchObjectVisitor visitor)
    {
        visitor.Visit(this);
    }

    /// <summary>
    /// The sections hold the geometry itself, so each one is shifted by the same dx and dy as the
    /// base move.
    /// </summary>
    public override void MoveBy(int dx, int dy)
    {
        base.MoveBy(dx, dy);

        foreach (var section in sections)
        {
            section.MoveBy(dx, dy);
        }
    }

    /// <summary>
    /// The base transform is not called; Location is recomputed from the transformed sections
    /// instead, because the minimum corner can move to a different vertex.
    /// </summary>
    public override void Rotate(Point centerPoint, TRotationBy90 rotation)
    {
        foreach (var section in sections)
        {
            section.Rotate(centerPoint, rotation);
        }

        UpdateLocation();
    }

    public override void Mirror(Point axis)
    {
        foreach (var section in sections)
        {
            section.Mirror(axis);
        }

        UpdateLocation();
    }

    /// <summary>
    /// Example: start points (10, 5), (30, 5), (30, -8) and (10, -8) give Location (10, -8). With
    /// no sections, the previous Location is kept.
    /// </summary>
    private void UpdateLocation()
    {
        if (sections.Count == 0)
        {
            return;
        }

        var point = sections[0].GetPoint1();
        var minX = point.X;
        var minY = point.Y;

        foreach (var section in sections)
        {
            minX = Math.Min(section.GetPoint1().X, minX);
            minY = Math.Min(section.GetPoint1().Y, minY);
        }

        Location = new Point(minX, minY);
    }
}
