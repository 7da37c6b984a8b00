using System;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    /// <summary>
    /// Flags for what <see cref="ProjectStructuresComparator"/> found different between two
    /// project structures and their sheets.
    /// </summary>
    [Flags]
    public enum ProjectStructuresDifferences
    {
        eNone = 0,
        None = eNone,
        eDifferentSchematicEntries = 1,
        eSchematicsAdded = 2,
        eSchematicsRemoved = 4,
        /// <summary>
        /// A sheet now shares (or no longer shares) its sheet data with another sheet.
        /// </summary>
        eDifferentSchDataSheets = 8,
        TrueDuplicatesCorrespondingState = eDifferentSchDataSheets,
        /// <summary>
        /// Any change of the sheets and their parent and child links.
        /// </summary>
        Structure = eDifferentSchematicEntries | eSchematicsAdded | eSchematicsRemoved
    }
}
