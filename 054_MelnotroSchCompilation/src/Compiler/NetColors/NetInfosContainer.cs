/*
 * Holds the current NetInfos and replaces it with a new instance, version increased by one, on
 * every change. Earlier instances are never modified here, so a NetInfos obtained from GetNetInfos
 * keeps its contents while the version keeps rising. Setting a net to DefaultNetColor removes its
 * entry, and lookups of unknown names return that value. The export list is built lazily from the
 * current map and reset on every change.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Data.Project.Project;

namespace Melnotro.Sch.Compilation.Compiler.NetColors
{
    public class NetInfosContainer
    {
        /// <summary>
        /// Returned for nets with no entry; SetNetColorByName removes a net rather than storing
        /// this value.
        /// </summary>
        private const uint DefaultNetColor = 0x20000000;

        private NetInfos netInfos = new NetInfos(0);
        private IReadOnlyList<string> netInfosToExport;

        public void Init(IReadOnlyDictionary<string, uint> netInfosMap)
        {
            // Stores the given map as is, so its comparer decides case sensitivity for later
            // lookups.
            netInfos = new NetInfos(netInfos.Version + 1, netInfosMap);
            netInfosToExport = null; // Lazy init on demand.
        }

        public NetInfos GetNetInfos() => netInfos;

        public uint GetNetColorByName(string netName)
        {
            if (netInfos.TryGetNetColor(netName, out uint netColor))
            {
                return netColor;
            }
            return DefaultNetColor;
        }

        public void SetNetColorByName(string netName, uint netColor)
        {
            // Copies the current map with a case-insensitive comparer; the cast requires the map
            // to be a Dictionary<string, uint> and throws InvalidCastException otherwise.
            var newNetInfosMap = new Dictionary<string, uint>((Dictionary<string, uint>)netInfos.Map, StringComparer.OrdinalIgnoreCase);
            if (netColor != DefaultNetColor)
            {
                newNetInfosMap[netName] = netColor;
            }
            else
            {
                newNetInfosMap.Remove(netName);
            }
            netInfos = new NetInfos(netInfos.Version + 1, newNetInfosMap);
            netInfosToExport = null; // Lazy init on demand.
        }

        public void ClearAllNetColors()
        {
            netInfos = new NetInfos(netInfos.Version + 1);
            netInfosToExport = null; // Lazy init on demand.
        }

        public int GetNetInfosToExportCount() => GetOrCreateNetInfosToExport().Count;

        public string GetNetInfoToExport(int index) => GetOrCreateNetInfosToExport()[index];

        /// <summary>
        /// Built from the current map on first request and reused until the next Init,
        /// SetNetColorByName or ClearAllNetColors call.
        /// </summary>
        private IReadOnlyList<string> GetOrCreateNetInfosToExport() => netInfosToExport ?? (netInfosToExport = PrjPcbContent.GetNetInfosToExport(netInfos.Map));
    }
}
