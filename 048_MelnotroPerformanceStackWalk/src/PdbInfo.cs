/*
 * Holds the guid, age and name that identify a PDB. IsEmpty is true only when all three are unset,
 * and IsEqualTo compares all three with an ordinal name match.
 */
using System;

namespace Melnotro.Performance.StackWalk
{
    public sealed class PdbInfo : IPdbInfo
    {
        public PdbInfo()
        {
        }

        public PdbInfo(Guid pdbGuid, int pdbAge, string pdbName)
        {
            PdbGuid = pdbGuid;
            PdbAge = pdbAge;
            PdbName = pdbName;
        }

        public Guid PdbGuid { get; set; }

        public int PdbAge { get; set; }

        public string PdbName { get; set; }

        public bool IsEmpty() => PdbGuid == Guid.Empty && PdbAge == 0 && string.IsNullOrEmpty(PdbName);

        public bool IsEqualTo(IPdbInfo other)
        {
            return other != null && PdbGuid == other.PdbGuid && PdbAge == other.PdbAge && PdbName == other.PdbName;
        }
    }
}
