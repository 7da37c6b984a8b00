/*
 * A no-ERC directive that records which error kinds and connection pairs to suppress, or whether
 * to suppress all of them. Its settings are fixed at construction. Its orientation comes from the
 * attached data and is flipped when the marker is mirrored.
 */
using System.Collections.Generic;

using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;

using Rt_Schematic;
using RT_Workspace;

namespace Melnotro.Sch.Core.Design
{
    public class NoErc : DirectiveObject
    {
        /// <summary>
        /// The main constructor fills this from a fresh list. The copy constructor reuses the
        /// source's list instance, so a copy and its source share it.
        /// </summary>
        private readonly List<TErrorKind> errorKindSetToSuppress;
        private readonly string connectionPairsToSuppress;
        private readonly bool suppressAll;

        public ISchDataNoERC SchData => base.SchData as ISchDataNoERC;

        public NoErc(Layer2Id id, Point location, IEnumerable<TErrorKind> errorKindToSuppress, string connectionPairsToSuppress, bool suppressAll)
            : base(id, location)
        {
            this.errorKindSetToSuppress = new List<TErrorKind>(errorKindToSuppress);
            this.connectionPairsToSuppress = connectionPairsToSuppress;
            this.suppressAll = suppressAll;
        }

        public NoErc(NoErc noErc)
            : base(noErc)
        {
            this.errorKindSetToSuppress = noErc.errorKindSetToSuppress;
            this.connectionPairsToSuppress = noErc.connectionPairsToSuppress;
            this.suppressAll = noErc.suppressAll;
        }

        public List<TErrorKind> GetErrorKindSetToSuppress()
        {
            // Returns the stored list itself, not a copy.
            return errorKindSetToSuppress;
        }

        public string GetConnectionPairsToSuppress()
        {
            return connectionPairsToSuppress;
        }

        public bool GetSuppressAll()
        {
            return suppressAll;
        }

        public override TObjectId GetDirectiveType() => TObjectId.eNoERCMarker;

        public override void Accept(ISchObjectVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);
            // Orientation is taken only when the data is NoERC data; any other data leaves the
            // orientation unchanged.
            if (SchData != null)
            {
                this.Orientation = SchData.GetOrientation();
            }
        }

        public override void Mirror(Point axis)
        {
            // The base call moves the location. The orientation is flipped separately so the
            // marker faces the mirrored way.
            base.Mirror(axis);
            this.Orientation = CommandUtils.MirrorOrientation(this.Orientation);
        }
    }
}
