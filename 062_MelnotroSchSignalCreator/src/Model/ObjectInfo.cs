namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.SignalCreator.Project;
    using Rt_Schematic;

    /// <summary>
    /// A traced object of a signal on one sheet instance. The same object takes part in several
    /// signals when it carries a bus (one per bus signal index), a harness (one per harness
    /// entries path) or a repeat (one per channel), so these are part of its identity.
    /// </summary>
    public class ObjectInfo : BaseObjectInfo, IEquatable<ObjectInfo>
    {
        public ObjectInfo(Layer3Id id, TObjectId type, CoreObject value, HierarchyPath hierarchyPath,
            int? busSignalIndex = null, HarnessEntriesPath harnessEntriesPath = null, int? repeatValue = null)
            : base(id, type, value, hierarchyPath)
        {
            this.BusSignalIndex = busSignalIndex;
            this.HarnessEntriesPath = harnessEntriesPath;
            this.RepeatValue = repeatValue;
        }

        /// <summary>
        /// Gets the index of the bus signal this object stands for, or null when it is no bus member.
        /// </summary>
        public int? BusSignalIndex { get; }

        /// <summary>
        /// Gets the harness entries path this object is reached through, or null outside harnesses.
        /// </summary>
        public HarnessEntriesPath HarnessEntriesPath { get; }

        /// <summary>
        /// Gets the channel value of a repeated object, or null.
        /// </summary>
        public int? RepeatValue { get; }

        public bool Equals(ObjectInfo other)
        {
            return base.Equals(other) &&
                   this.BusSignalIndex == other.BusSignalIndex &&
                   this.RepeatValue == other.RepeatValue &&
                   Equals(this.HarnessEntriesPath, other.HarnessEntriesPath);
        }

        public override bool Equals(object obj) => obj is ObjectInfo other && this.Equals(other);

        public override int GetHashCode()
        {
            return unchecked(base.GetHashCode() * 31 + (this.BusSignalIndex ?? -1) * 7 + (this.RepeatValue ?? -1));
        }
    }
}
