/*
 * Versioned, read-only pairing of net names with colors. The one-argument constructor makes an
 * empty case-insensitive map; the other stores the given map as is, so its comparer decides case
 * sensitivity. Lookups go straight to the map.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Data.Project;

namespace Melnotro.Sch.Compilation.Compiler.NetColors
{
    public class NetInfos
    {
        public int Version { get; }
        public IReadOnlyDictionary<string, uint> Map { get; }

        public NetInfos(int version)
            : this(version, new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase))
        {
        }

        public NetInfos(int version, IReadOnlyDictionary<string, uint> map)
        {
            Version = version;
            Map = map;
        }

        public int Count() => Map.Count;

        public bool TryGetNetColor(string netName, out uint netColor) => Map.TryGetValue(netName, out netColor);
    }
}
