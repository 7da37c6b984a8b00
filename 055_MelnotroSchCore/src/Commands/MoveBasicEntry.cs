/*
 * Moves an entry along the border of its owning entry container, using the point built from dx and
 * dy as the target location. Execute picks the side closest to that point and places the entry
 * from its side and distance-from-top. It then snaps the point to the document grid, recomputes
 * the distance along that side, and places the entry again. GetClosestSide compares the point's
 * distance to the four edge lines of the owner's box. Entries of harness connectors are the
 * exception: they always face the side opposite the connector's output.
 */
using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Editor;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Sch.Core.Commands;

public class MoveBasicEntry : Command
{
    private readonly Layer2Id entryId;
    private readonly int dx;
    private readonly int dy;

    public MoveBasicEntry(Layer2Id entryId, int dx, int dy)
    {
        this.entryId = entryId;
        this.dx = dx;
        this.dy = dy;
    }

    public override void Execute(ModelEditHandler editHandler)
    {
        // Ids that do not name a BasicEntry, and entries without an owner, stop the command here.
        var entry = editHandler.GetObject(entryId) as BasicEntry;
        var owner = entry?.OwnerObject;
        if (owner == null)
        {
            return;
        }

        var location = new Point(dx, dy);
        entry.Orientation = GetClosestSide(location, owner);
        entry.SetLocationFromSideAndDistanceFromTop(owner);

        // With keepSameSide and update both true, only the snapped distance along the chosen side
        // is written, and the clamping and zero floor below are skipped.
        UpdateEntryLocation(entry, location, true, owner, true);

        // Places the entry again so its location matches the newly written distance.
        entry.SetLocationFromSideAndDistanceFromTop(owner);
    }

    /// <summary>
    /// Turns a location into the entry's distance along its side. When keepSameSide is false, the
    /// side may change to the closest one and the point is clamped to stay one entry grid step
    /// inside the owner. When update is false, the side is computed without writing the entry's
    /// orientation or distance.
    /// </summary>
    private void UpdateEntryLocation(
        BasicEntry entry,
        Point location,
        bool keepSameSide,
        EntryContainer owner,
        bool update
    )
    {
        // The schematic document supplies the grid sizes, so an entry whose data has no document
        // owner returns without changes.
        var schOwner = ((RT_SchDataModel.ISchDataObject)entry.SchData).GetDocumentOwner();
        if (schOwner is not ISch_Document schDoc)
        {
            return;
        }

        var updatedSide = entry.Orientation;
        // The entry grid size is picked by the document's unit system, and the snap grid comes
        // from the document state.
        var entryGridSize = Consts.cDefaultSheetEntryGridSize[schDoc.GetState_UnitSystem()];
        var gridSize = schDoc.GetState_SnapGridSize();

        location = GeomUtils.SnapToGrid(location, gridSize);

        if (!keepSameSide & update)
        {
            entry.Orientation = GetClosestSide(location, owner);
        }
        else if (!keepSameSide)
        {
            updatedSide = GetClosestSide(location, owner);
        }

        // Left and right sides measure Y downward from the owner's top edge, because Y decreases
        // toward the bottom here. Top and bottom sides measure X from the left edge.
        if (update && (entry.Orientation is TLeftRightSide.cLeftSide or TLeftRightSide.cRightSide)
            || !update && (updatedSide is TLeftRightSide.cLeftSide or TLeftRightSide.cRightSide))
        {
            int y = location.Y;
            if (!keepSameSide)
            {
                // entry must be in bounds of the component
                y = Math.Min(y, owner.Location.Y - entryGridSize);
                y = Math.Max(y, owner.Location.Y - owner.SchData.GetYSize() + entryGridSize);
            }

            // Example: owner top Y 1000, height 400, entry grid 100. Clamping keeps y between 700
            // and 900, so the distance ends up between 100 and 300.
            var unscaled = owner.Location.Y - y;
            if (update)
            {
                entry.DistanceFromTop = unscaled;
            }
        }
        else
        {
            int x = location.X;
            if (!keepSameSide)
            {
                // entry must be in bounds of the component
                x = Math.Max(x, owner.Location.X + entryGridSize);
                x = Math.Min(x, owner.Location.X + owner.SchData.GetXSize() - entryGridSize);
            }

            // Example: owner left X 200, width 500, grid 100, point X 180 with clamping. Max lifts
            // x to 300 and Min leaves it there, so the distance is 100.
            var unscaled = x - owner.Location.X;
            if (update)
            {
                entry.DistanceFromTop = unscaled;
            }
        }

        if (!keepSameSide)
        {
            // Negative distances are raised to zero only on the side-changing path.
            if (entry.DistanceFromTop < 0)
            {
                entry.DistanceFromTop = 0;
            }

            if (update)
            {
                entry.SetLocationFromSideAndDistanceFromTop(owner);
            }
        }
    }

    /// <summary>
    /// Returns the side whose edge line lies nearest the point. On a tie the earlier index wins, in
    /// the order left, right, top, bottom. Index 0 to 3 is cast straight to TLeftRightSide, so the
    /// distance array must follow the enum's value order.
    /// </summary>
    private TLeftRightSide GetClosestSide(Point location, EntryContainer owner)
    {
        if (owner is HarnessConnector harnessConnector)
        {
            // Harness connector entries take the side opposite the output's orientation. An
            // unrecognized orientation falls back to the left side.
            switch (harnessConnector.GetHarnessConnectorOutput().Orientation)
            {
                case TLeftRightSide.cRightSide:
                    return TLeftRightSide.cLeftSide;
                case TLeftRightSide.cLeftSide:
                    return TLeftRightSide.cRightSide;
                case TLeftRightSide.cTopSide:
                    return TLeftRightSide.cBottomSide;
                case TLeftRightSide.cBottomSide:
                    return TLeftRightSide.cTopSide;
                default:
                    return TLeftRightSide.cLeftSide;
            }
        }

        var owningPartBounds = new TRect
        {
            Left = owner.Location.X,
            Right = owner.Location.X + owner.SchData.GetXSize(),
            Top = owner.Location.Y,
            Bottom = owner.Location.Y - owner.SchData.GetYSize()
        };

        // Example: box left 0, right 400, top 300, bottom 0 and point (50, 200). The distances are
        // 50, 350, 100 and 200, so index 0 (left) is chosen.
        var distances = new[]
        {
            Math.Abs(location.X - owningPartBounds.Left),
            Math.Abs(location.X - owningPartBounds.Right),
            Math.Abs(location.Y - owningPartBounds.Top),
            Math.Abs(location.Y - owningPartBounds.Bottom)
        };

        var smallestDistanceIdx = 0;
        for (var i = 1; i < 4; i++)
        {
            if (distances[i] < distances[smallestDistanceIdx])
            {
                smallestDistanceIdx = i;
            }
        }

        return (TLeftRightSide)smallestDistanceIdx;
    }
}
