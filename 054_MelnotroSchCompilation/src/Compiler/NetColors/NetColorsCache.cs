/*
 * Wraps a read-only map from unique id strings to unsigned color values and answers lookups
 * against it; each instance gets a new random Guid Id when it is constructed.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Interfaces.Compilation;

namespace Melnotro.Sch.Compilation.Compiler.NetColors
{
    public class NetColorsCache : INetColorsCache
    {
        private readonly IReadOnlyDictionary<string, uint> netColors;

        public Guid Id { get; } = Guid.NewGuid();

        public NetColorsCache(IReadOnlyDictionary<string, uint> netColors)
        {
            this.netColors = netColors;
        }

        public bool TryGetNetColor(string uniqueId, out uint netColor)
        {
            // When the id is absent this returns false and sets netColor to 0; key matching
            // follows the dictionary's own comparer.
            return netColors.TryGetValue(uniqueId, out netColor);
        }
    }
}
