/*
 * A rectangular part whose pins are entries, carrying its own width and height. Size and location
 * are read from schematic data and kept consistent under rotation and mirroring, and
 * UpdateFromSchData refreshes the container and then each entry matched by unique id.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Base.Extensions;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Utils;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.Layer2Base.Extensions;
using RT_SchDataModel;
using Rt_Schematic;
using IBasicEntry = SCHInterfaces.IBasicEntry;
using SchBasicEntryContainer = Melnotro.Sch.DataModel.EngineObjects.SchBasicEntry;

namespace Melnotro.Sch.Core.Design
{
    public abstract class EntryContainer : PartBase
    {
        public new ISchDataRectangularEntryContainer SchData => base.SchData as ISchDataRectangularEntryContainer;
        public int Width { get; set; }
        public int Height { get; set; }

        protected EntryContainer(Layer2Id id)
            : base(id)
        {
        }

        protected EntryContainer(EntryContainer entryContainer)
            : base(entryContainer)
        {
            Width = entryContainer.Width;
            Height = entryContainer.Height;
        }

        /// <summary>
        /// Cast throws InvalidCastException if any pin is not a BasicEntry.
        /// </summary>
        public IEnumerable<BasicEntry> GetEntries()
        {
            return GetPins().Cast<BasicEntry>();
        }

        public override void SetSchData(ISchDataGraphicalObject schData)
        {
            base.SetSchData(schData);

            Width = SchData.GetXSize();
            Height = SchData.GetYSize();
        }

        /// <summary>
        /// Quarter turns swap width and height before the base rotation, then the location is
        /// shifted by the new size. Example: 10 wide, 4 high, rotated 90 becomes 4 by 10 and moves
        /// from base result (x, y) to (x, y + 10); rotated 180 it stays 10 by 4 and ends at (x -
        /// 10, y + 4).
        /// </summary>
        public override void Rotate(Point centerPoint, TRotationBy90 rotation)
        {
            if (rotation.OneOf(TRotationBy90.eRotate90, TRotationBy90.eRotate270))
            {
                (Width, Height) = (Height, Width);
            }

            base.Rotate(centerPoint, rotation);

            int locationX = Location.X;
            int locationY = Location.Y;

            switch (rotation)
            {
                case TRotationBy90.eRotate90:
                    locationY += Height;
                    break;
                case TRotationBy90.eRotate180:
                    locationX -= Width;
                    locationY += Height;
                    break;
                case TRotationBy90.eRotate270:
                    locationX -= Width;
                    break;
            }

            Location = new Point(locationX, locationY);
        }

        public override void Mirror(Point axis)
        {
            base.Mirror(axis);

            // Shifts left by the width, e.g. Width 10 at X 50 gives X 40.
            Location = new Point(Location.X - Width, Location.Y);
        }

        public virtual void UpdateFromSchData(ISchDataRectangularEntryContainer entryContainer)
        {
            // Keys ignore case; Dictionary.Add throws if two children share a unique id, and a
            // child without entry data maps to null.
            Dictionary<string, ISchDataBasicEntry> schDataEntries = new Dictionary<string, ISchDataBasicEntry>(System.StringComparer.InvariantCultureIgnoreCase);
            foreach (IBasicEntry basicEntry in entryContainer.GetObjects<IBasicEntry>(TLookupDepth.eLookChildren, RtSchematicExt.EntryObjectsSet))
            {
                schDataEntries.Add(basicEntry.GetState_UniqueId(), ((basicEntry as SchBasicEntryContainer)?.GetSchDataContainer()) as ISchDataBasicEntry);
            }

            Location = ((ISchDataGraphicalObject)entryContainer).GetLocation().ToPoint();
            Width = entryContainer.GetXSize();
            Height = entryContainer.GetYSize();

            foreach (BasicEntry entry in GetEntries())
            {
                // Entries with no matching child are left unchanged.
                if (schDataEntries.TryGetValue(entry.GetUniqueId(), out ISchDataBasicEntry schDataEntry))
                {
                    entry.UpdateFromSchData(schDataEntry);
                }
            }
        }
    }
}
