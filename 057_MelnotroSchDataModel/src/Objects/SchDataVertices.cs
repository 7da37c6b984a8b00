using System.Collections.Generic;
using rt_basic;
using RT_SchDataModel;

namespace Melnotro.Sch.DataModel.Objects
{
    /// <summary>
    /// An ordered list of locations: a wire's vertices, or the junctions an export collects.
    /// Locations are numbered from 1 to Count, as the engine's vertices are. Setting a location
    /// past the end grows the list.
    /// </summary>
    public class SchDataVertices : ISchDataVertices
    {
        private readonly List<TLocation> locations = new List<TLocation>();

        public int Count() => locations.Count;

        public TLocation GetLocation(int index) => locations[index - 1];

        public void SetLocation(int index, TLocation location)
        {
            if (index > locations.Count)
                SetCount(index);
            locations[index - 1] = location;
        }

        public void SetCount(int count)
        {
            if (count < locations.Count)
                locations.RemoveRange(count, locations.Count - count);
            while (locations.Count < count)
                locations.Add(default);
        }

        public void Add(TLocation location) => locations.Add(location);

        /// <summary>The new location takes number index; the ones from there on move up by one.</summary>
        public void Insert(int index, TLocation location) => locations.Insert(index - 1, location);

        public void Remove(int index) => locations.RemoveAt(index - 1);

        public void Clear() => locations.Clear();

        public void Assign(ISchDataVertices source)
        {
            locations.Clear();
            for (int i = 1; i <= source.Count(); i++)
                locations.Add(source.GetLocation(i));
        }
    }
}
