namespace Melnotro.Sch.SignalCreator.Model
{
    using Melnotro.Sch.SignalCreator.Project;

    /// <summary>
    /// The ranks of a candidate signal name: the priority of the object that gave it and of the
    /// hierarchy level it was found on.
    /// </summary>
    public class SignalNamerPriorities
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignalNamerPriorities"/> class.
        /// </summary>
        public SignalNamerPriorities(int objectPriority, HierarchyPath hierarchyPath)
        {
            this.ObjectPriority = objectPriority;
            this.HierarchyPath = hierarchyPath ?? HierarchyPath.Empty;
        }

        /// <summary>
        /// Gets the priority of the naming object kind, from the project's naming functions.
        /// </summary>
        public int ObjectPriority { get; }

        /// <summary>
        /// Gets the hierarchy path of the naming object.
        /// </summary>
        public HierarchyPath HierarchyPath { get; }

        /// <summary>
        /// Gets the priority of the naming object's hierarchy level: a higher sheet (shorter path)
        /// ranks higher.
        /// </summary>
        public int HierarchyPriority => -this.HierarchyPath.Length;
    }
}
