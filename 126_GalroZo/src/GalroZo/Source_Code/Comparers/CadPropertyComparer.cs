using System.Collections.Generic;
using SelsaRix.Serializer.Model;

namespace GalroZo.Source_Code.Comparers
{
    /// <summary>
    /// Properties are the same when their names are.
    /// </summary>
    internal class CadPropertyComparer : IEqualityComparer<CADProperty>
    {
        public bool Equals(CADProperty x, CADProperty y) => x?.Name == y?.Name;

        public int GetHashCode(CADProperty obj) => obj.Name?.GetHashCode() ?? 0;
    }
}
