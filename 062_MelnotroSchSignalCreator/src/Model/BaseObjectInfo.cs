namespace Melnotro.Sch.SignalCreator.Model
{
    using System;
    using System.Diagnostics;
    using Melnotro.Sch.Core.Design;
    using Melnotro.Sch.Layer2Base.Design;
    using Melnotro.Sch.SignalCreator.ModelUtils;
    using Melnotro.Sch.SignalCreator.Project;
    using Rt_Schematic;

    /// <summary>
    /// Base class for information about the object within a hierarchical compiler's assembly.
    /// Can be a wire, bus, signal harness, power object, sheet entry.
    /// </summary>
    [DebuggerDisplay("{Type}")]
    public abstract class BaseObjectInfo : Layer3ObjectBase, IEquatable<BaseObjectInfo>
    {
        /// <summary>
        /// Gets a type of object.
        /// </summary>
        public TObjectId Type { get; }

        /// <summary>
        /// Gets a <see cref="CoreObject"/> value this object holds information for.
        /// </summary>
        public CoreObject Value { get; }

        /// <summary>
        /// Gets a hierarchy path, in the form of '/[parentsheet]-[childsheet]'.
        /// </summary>
        public HierarchyPath HierarchyPath { get; }

        /// <summary>
        /// Gets a global signal this instance belongs to.
        /// </summary>
        public GlobalSignalInfo GlobalSignal { get; private set; }

        /// <summary>
        /// Gets a local signal this instance belongs to.
        /// </summary>
        public LocalSignalInfo LocalSignal { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseObjectInfo"/> class.
        /// </summary>
        /// <param name="id">The id of the object.</param>
        /// <param name="type">The type of object.</param>
        /// <param name="value">The object' reference.</param>
        /// <param name="hierarchyPath">The object's hierarchy path.</param>
        protected BaseObjectInfo(Layer3Id id, TObjectId type, CoreObject value, HierarchyPath hierarchyPath)
            : base(id)
        {
            this.Type = type;
            this.Value = value;
            this.HierarchyPath = hierarchyPath;
        }

        /// <summary>
        /// Sets the signal info.
        /// </summary>
        /// <param name="signal">The signal to set.</param>
        public void SetSignal(SignalInfo signal)
        {
            // Signals that are neither global nor local are ignored. Setting one kind leaves the
            // other untouched.
            switch (signal)
            {
                case GlobalSignalInfo globalSignal:
                    this.GlobalSignal = globalSignal;
                    break;
                case LocalSignalInfo localSignal:
                    this.LocalSignal = localSignal;
                    break;
            }
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return obj is BaseObjectInfo other && this.Equals(other);
        }

        /// <inheritdoc/>
        public bool Equals(BaseObjectInfo other)
        {
            return this.EqualsWithoutHierarchy(other) && this.HierarchyPath.Equals(other.HierarchyPath);
        }

        /// <summary>
        /// Gets whether this instance and the <paramref name="other"/> object have equal type and value.
        /// Doesn't check the hierarchy paths.
        /// </summary>
        public bool EqualsWithoutHierarchy(BaseObjectInfo other)
        {
            // Only the value id is compared, not the reference, so two wrappers around the same id
            // are equal.
            return other != null && this.Type == other.Type && this.Value.Id == other.Value.Id;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Type is not part of the hash. This stays consistent with Equals, since equal objects
            // still hash the same.
            return (unchecked((19 * 31)) + this.Value.Id.GetHashCode()) * 31 + this.HierarchyPath.GetHashCode();
        }
    }
}
