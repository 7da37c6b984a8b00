/*
 * Presents a list of wrapped entities through the region entity list interface.
 */
using System.Collections.Generic;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.Tools
{
    internal class AcadEntityList : IRegionEntityList
    {
        List<IAcadEntity> original = new List<IAcadEntity>();

        /// <summary>
        /// Uses the caller's list itself, replacing the initializer's empty list, so Add changes
        /// that same list.
        /// </summary>
        public AcadEntityList(List<IAcadEntity> entities) => original = entities;

        public void Add(IAcadEntity argValue) => original.Add(argValue);
        public IAcadEntity Get(int argIndex) => original[argIndex];
        public int GetCount() => original.Count;
    }
}
