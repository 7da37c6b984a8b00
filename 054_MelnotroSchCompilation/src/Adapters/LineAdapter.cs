/*
 * Describes one straight wire segment of a compiled net at one sheet instance. It stores its two
 * end points as given and reports its bounds as the minimum and maximum of their coordinates, so
 * the order of the points does not matter. Its source object and net index id both come from the
 * Connection it belongs to.
 */
using System;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using RT_SchDataModel;
using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Adapters
{
    /// <summary>
    /// One straight piece of wire of a compiled net, between two junctions of a connection, at
    /// one sheet instance.
    /// </summary>
    public class LineAdapter : NetItemAdapter, ILine
    {
        private readonly Point point1;
        private readonly Point point2;
        private readonly bool isInferredFromNetLabel;
        private readonly bool isInferredFromHarness;
        /// <summary>
        /// These three flags are fixed at construction and decide how the line reports itself as
        /// inferred.
        /// </summary>
        private readonly bool isInferredWithRepeat;

        public LineAdapter(Layer3Id id, Connection connection, HierarchyPath hierarchyPath, Point point1, Point point2,
            bool isInferredFromNetLabel, bool isInferredFromHarness, bool isInferredWithRepeat,
            Func<Layer2Id, HierarchyPath, DocumentAdapter> ownerDocumentProvider)
            : base(id, hierarchyPath, new ObjectInfo(id, TObjectId.LINE, connection, hierarchyPath), ownerDocumentProvider, null)
        {
            Connection = connection;
            this.point1 = point1;
            this.point2 = point2;
            this.isInferredFromNetLabel = isInferredFromNetLabel;
            this.isInferredFromHarness = isInferredFromHarness;
            this.isInferredWithRepeat = isInferredWithRepeat;
        }

        /// <summary>The wire (connection) the line is a piece of.</summary>
        public Connection Connection { get; }

        /// <summary>Orders lines by owner document, then by their low corner, then by their high corner.</summary>
        public static int Compare(LineAdapter line1, LineAdapter line2)
        {
            var result = BaseAdapter.Compare(line1, line2);
            if (result != 0 || line1 == null)
            {
                return result;
            }

            result = CompareOwnerDocuments(line1, line2);
            // After the owner document, lines are ordered by low X, low Y, high X, then high Y.
            // For example, (0,0)-(10,0) and (0,5)-(0,0) tie on LX 0 and LY 0, but HX 10 against 0
            // gives a positive result, so the first line sorts after the second.
            if (result == 0) result = line1.DM_LX() - line2.DM_LX();
            if (result == 0) result = line1.DM_LY() - line2.DM_LY();
            if (result == 0) result = line1.DM_HX() - line2.DM_HX();
            if (result == 0) result = line1.DM_HY() - line2.DM_HY();
            return result;
        }

        internal override IDMObjectType ObjectType() => IDMObjectType.eLine;

        public override TWorkspaceObjectId DM_ObjectKind() => TWorkspaceObjectId.eWS_GRAPHICAL_NET;

        public override string DM_LongDescriptorString() => "Wire " + DM_LocationString();

        /// <summary>
        /// A line has no id string of its own, so an empty string is returned.
        /// </summary>
        public override string DM_Id() => string.Empty;

        public override ISchDataObject GetSourceObject() => Connection.GetSchData();

        public override Layer2Id GetObjectIdForNetIndex() => Connection.Id;

        /// <summary>
        /// Only lines inferred from a net label or with repeat count as inferred. Harness-inferred
        /// lines are reported through DM_IsInferredFromHarness and do not count here.
        /// </summary>
        public override bool DM_IsInferredObject() => isInferredFromNetLabel || isInferredWithRepeat;

        public override bool DM_IsInferredFromHarness() => isInferredFromHarness;

        /// <summary>
        /// A line's location is its low corner.
        /// </summary>
        public override int DM_LocationX() => DM_LX();

        public override int DM_LocationY() => DM_LY();

        /// <summary>
        /// For example, points (30,10) and (5,20) give LX 5, LY 10, HX 30 and HY 20.
        /// </summary>
        public int DM_LX() => Math.Min(point1.X, point2.X);

        public int DM_LY() => Math.Min(point1.Y, point2.Y);

        public int DM_HX() => Math.Max(point1.X, point2.X);

        public int DM_HY() => Math.Max(point1.Y, point2.Y);
    }
}
