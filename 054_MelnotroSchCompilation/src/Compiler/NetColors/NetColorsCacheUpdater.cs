/*
 * Builds a map from schematic object ids to net colors by matching compiled signal names against
 * the current NetInfos, then pushes it to every schematic as a NetColorsCache and refreshes open
 * documents. Execute runs under a lock and ignores inputs whose NetInfos or CompiledData version
 * is older than the newest it has seen. A new cache is published only when the map differs from
 * the one in use, or when colors must be cleared. Publishing is queued onto the main context
 * through a background task, and a cache id lets a queued update skip itself if a newer cache has
 * been created since.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

using Melnotro.Sch.Base.Utils;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;

using Melnotro.Sch.Interfaces.Compilation;

using NLog;

namespace Melnotro.Sch.Compilation.Compiler.NetColors
{
    public class NetColorsCacheUpdater
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Serialises Execute, including the version check, the map comparison and the assignment
        /// of netColorsCacheInUseId.
        /// </summary>
        private readonly object syncObject = new object();
        /// <summary>
        /// Last published map; Execute compares new results against it so an identical map does not
        /// trigger a refresh.
        /// </summary>
        private IReadOnlyDictionary<string, uint> netColorsInUse = new Dictionary<string, uint>();
        /// <summary>
        /// Id of the most recently created cache; the main-context callback compares against it to
        /// drop stale updates.
        /// </summary>
        private Guid netColorsCacheInUseId = Guid.Empty;

        private int latestNetInfosVersion;
        private int latestCompiledDataVersion;

        public void Execute(NetInfos netInfos, CompiledData compiledData, ProjectData projectData)
        {
            var stopwatch = Stopwatch.StartNew();
            lock (syncObject)
            {
                // Equal versions are processed again; only strictly older ones are dropped.
                // Example: after version 5, a call with 4 returns at once, and the log line below
                // is skipped too.
                if (netInfos.Version < latestNetInfosVersion || compiledData.Version < latestCompiledDataVersion)
                {
                    return;
                }

                latestNetInfosVersion = netInfos.Version;
                latestCompiledDataVersion = compiledData.Version;

                Dictionary<string, uint> netColors = null;
                // With no net colors defined, the branch below is taken only if colors are
                // currently shown and must be cleared.
                if (netInfos.Count() != 0)
                {
                    netColors = new Dictionary<string, uint>();
                    foreach (SignalInfo signalInfo in compiledData.GetSignals())
                    {
                        if (TryGetNetColor(netInfos, signalInfo.FullNameInfo, out uint netColor))
                        {
                            foreach (ObjectInfo objectInfo in signalInfo.Objects)
                            {
                                switch (objectInfo.Type)
                                {
                                    case Rt_Schematic.TObjectId.eSchWireconn:
                                        // Keys are object unique ids; if two signals cover the
                                        // same key, the later signal's color overwrites the
                                        // earlier one.
                                        netColors[objectInfo.Value.GetUniqueId()] = netColor;
                                        break;

                                    case Rt_Schematic.TObjectId.eSchWireConnection:
                                        // Wire connections contribute one entry per connection id,
                                        // keyed by the id's string form.
                                        foreach (Layer2Id connectionId in ((ConnectionLink)(object)objectInfo.Value).GetConnectionsIds())
                                        {
                                            netColors[connectionId.ToString()] = netColor;
                                        }

                                        break;
                                }
                            }
                        }
                    }

                    foreach (SignalInfo signalInfo in compiledData.GetBusSignals())
                    {
                        if (TryGetNetColor(netInfos, signalInfo.FullNameInfo, out uint netColor))
                        {
                            // For bus signals only bus connection objects are colored; every other
                            // object type in the signal is ignored.
                            foreach (ObjectInfo objectInfo in signalInfo.Objects.Where(objectInfo => objectInfo.Type == Rt_Schematic.TObjectId.eSchBusConnection))
                            {
                                foreach (Layer2Id connectionId in ((ConnectionLink)(object)objectInfo.Value).GetConnectionsIds())
                                {
                                    netColors[connectionId.ToString()] = netColor;
                                }
                            }
                        }
                    }

                    if (!DictionaryUtils.Equals(netColors, netColorsInUse))
                    {
                        // Publishes only when the map differs per DictionaryUtils.Equals, avoiding
                        // a full refresh when recompilation changed nothing.
                        UpdateCacheAndRefreshView(netColors, projectData);
                    }
                    else
                    {
                        // Net colors were not changed => no need to update netColorsInUse.
                        netColors = null;
                    }
                }
                else if (netColorsInUse.Count != 0)
                {
                    // Publishes an empty map once to clear colors; later calls with empty NetInfos
                    // and an empty map in use do nothing.
                    netColors = new Dictionary<string, uint>();
                    UpdateCacheAndRefreshView(netColors, projectData);
                }

                // netColors is null when nothing was published, so netColorsInUse changes only
                // alongside a new cache.
                if (netColors != null)
                {
                    netColorsInUse = netColors;
                }
            }
            Logger.Info("(V{0}) ({1:s\\.fff} s) NetColorsCacheUpdater executed on the {2} project.", projectData.Version, stopwatch.Elapsed, projectData.ProjectFilePath);
        }

        private bool TryGetNetColor(NetInfos netInfos, SignalFullNameInfo signalFullNameInfo, out uint netColor)
        {
            if (signalFullNameInfo.HasAutogeneratedFullName)
            {
                // N00000 is the key for signals with autogenerated names.
                return netInfos.TryGetNetColor("N00000",  out netColor);
            }
            return netInfos.TryGetNetColor(signalFullNameInfo.FullName, out netColor);
        }

        /// <summary>
        /// Records the new cache id before scheduling, so if Execute publishes twice before the
        /// first callback runs, only the latest cache is applied.
        /// </summary>
        private void UpdateCacheAndRefreshView(IReadOnlyDictionary<string, uint> netColors, ProjectData projectData)
        {
            var netColorsCache = new NetColorsCache(netColors);
            netColorsCacheInUseId = netColorsCache.Id;

            // Execute does not wait: the work is handed to a thread-pool task, which then runs it
            // synchronously on the main context.
            Task.Run(() =>
            {
                ContextSwitcher.MainContextSync(() =>
                {
                    UpdateCacheAndRefreshView(netColorsCache, projectData);
                });
            });
        }

        private void UpdateCacheAndRefreshView(NetColorsCache netColorsCache, ProjectData projectData)
        {
            // A newer cache has been created since this one was queued; its own callback will do
            // the refresh.
            if (netColorsCache.Id != netColorsCacheInUseId)
            {
                // netColorsCacheInUse was replaced, it will be refreshed afterwards.
                return;
            }

            // Every schematic gets the cache; only those owned by a SchSheet also get their
            // selected objects redrawn.
            foreach (SchematicData schematicData in projectData.Schematics.Values)
            {
                schematicData.SchData.SetNetColorsCache(netColorsCache);
                if (schematicData.SchData.GetOwner() is Melnotro.Sch.DataModel.EngineObjects.SchSheet schSheet)
                {
                    UpdateIfSelectedObjectChanged(netColorsCache, schSheet);
                }
            }
            // Open documents are refreshed once, after all schematics hold the new cache.
            IoCProvider.Resolve<ISchDynamicCompilatorExt>().RefreshOpenDocuments(true);
        }

        /// <summary>
        /// Sends an update notification for each selected object whose unique id has a color in the
        /// new cache.
        /// </summary>
        private void UpdateIfSelectedObjectChanged(NetColorsCache netColorsCache, Melnotro.Sch.DataModel.EngineObjects.SchSheet schSheet)
        {
            var selectedObjects = schSheet.GetState_SelectedObjects();
            for (int i = 0; i < selectedObjects.Count(); i++)
            {
                var graphicalObject = selectedObjects.At(i);
                if (netColorsCache.TryGetNetColor(graphicalObject.GetState_UniqueId(), out _))
                {
                    schSheet.GetState_ViewNotifier().Notify_Update_ForGrafObject(graphicalObject);
                }
            }
        }
    }
}
