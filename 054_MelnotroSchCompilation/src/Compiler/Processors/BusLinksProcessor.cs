/*
 * Turns every bus connection link of the project into compiled bus signals, once for each
 * hierarchy path in which its schematic appears. For each bus signal it walks the traced objects,
 * starting with a chosen source bus link. It creates a wide signal for each bus link not yet
 * visited, then the per-index sub-signals under that wide signal, reusing sub-signals already
 * recorded in the shared CompilationState. Visited links and bus-link/index pairs are recorded in
 * that state, so later links and paths skip work already done. The bus signal may then be rebuilt
 * with a name and range taken from its wide signals before it is stored in CompiledData.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.SignalCreator.ProjectUtils;
using Rt_Schematic;
using Rt_Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
	public class BusLinksProcessor : IObjectsProcessor
	{
		private readonly SignalsCreator signalsCreator;
		private readonly CompiledData compiledData;
		private readonly DifferentialPairNameResolver differentialPairNameResolver;

		public BusLinksProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
		{
			this.signalsCreator = signalsCreator;
			this.compiledData = compiledData;
			differentialPairNameResolver = compiledData.DifferentialPairNameResolver;
		}

		public void Process( CompilationState compilationState )
		{
			foreach ( ConnectionLink busLink in compiledData.Project.GetConnectionLinksByType( ConnectionType.eBus ) )
			{
				foreach ( HierarchyPath busLinkHierarchyPath in compiledData.Hierarchies.GetAllHierarchy( busLink.GetSchematicId() ) )
				{
					ProcessBusLink( busLink, busLinkHierarchyPath, compilationState );
				}
			}
		}

		private void ProcessBusLink( ConnectionLink busLink, HierarchyPath hierarchyPath, CompilationState compilationState )
		{
			SchematicData schematic = signalsCreator.GetSchematic( busLink.GetSchematicId() );
			// A link already visited at this path, either directly or by being traced into an
			// earlier bus signal, produces nothing; so does a link masked for compilation in its
			// schematic.
			if ( compilationState.VisitedConnectionLinks.Contains( CompilationState.CreateConnectionLinkVisit( busLink, hierarchyPath ) ) || schematic.GetCompileMasksCollector().IsMasked( busLink, schematic.GetCoreObject ) )
			{
				return;
			}
			// When the link has no active trace object, the objects returned by
			// GetTraceObjectsActive are refused, and no signal is built.
			if ( !busLink.HasAnyTraceObjectActive( schematic ) )
			{
				foreach ( ITraceObject traceObj in busLink.GetTraceObjectsActive( schematic, true ) )
				{
					signalsCreator.RefuseObject( traceObj.Id );
				}
				return;
			}
			SignalInfo busSignal = signalsCreator.CreateSignal( busLink, hierarchyPath );
			if ( busSignal.Context is BusSignalContext busContext )
			{
				// Holds the context of each wide signal created below, keyed by signal id;
				// TryGetBusSignalInFinalForm later reads their offsets, widths and kinds from it.
				Dictionary<Layer3Id, WideSignalContext> wideSignalsContexts = new Dictionary<Layer3Id, WideSignalContext>();
				ObjectInfo sourceBusLinkObjectInfo = GetSourceBusLinkObjectInfo( busSignal );
				bool newBusSignalCreated = false;
				// The source bus link goes first so its wide signal is created before the others.
				// It also appears again in Objects, so newBusSignalCreated lets it through only
				// once. A null source is skipped.
				foreach ( ObjectInfo busSignalObject in new[] { sourceBusLinkObjectInfo }.Concat( busSignal.Objects ) )
				{
					if ( busSignalObject == null ||
						! ( busSignalObject.Value is ConnectionLink busSignalBusLink ))
					{
						continue;
					}
					if ( sourceBusLinkObjectInfo != null &&
						busSignalObject.Value.Id.Equals( sourceBusLinkObjectInfo.Value.Id ) &&
						busSignalObject.HierarchyPath.Equals( sourceBusLinkObjectInfo.HierarchyPath ) )
					{
						if ( newBusSignalCreated )
						{
							continue;
						}
						newBusSignalCreated = true;
					}
					compilationState.AddVisitedConnectionLink( busSignalObject, busSignalBusLink, busSignal );
					// Only objects typed as bus links get a wide signal; other connection links
					// are only marked visited.
					if ( busSignalObject.Type == TObjectId.eBusLink )
					{
						// Null means this link already has a wide signal at this path or has no
						// active trace object, so nothing more is done for it.
						SignalInfo wideSignal = CreateWideSignal( busSignalObject, busSignalBusLink, compilationState );
						if ( wideSignal != null )
						{
							ProcessBusLinkSignals( busSignalObject, wideSignal, compilationState );
							compiledData.AddWideSignal( wideSignal );
							ProcessorsUtils.CopyWideSignalSubSignalsToBusSignal( busSignal, wideSignal, wideSignalsContexts );
							busContext.AddWideSignalId( wideSignal.Id );
							ProcessorsUtils.TryConnectBusAndWideSignalsLocally( busSignal as GlobalSignalInfo, wideSignal as GlobalSignalInfo, wideSignalsContexts );
						}
					}
				}
				// When the wide signals give a Normal or WrongOrder kind, the bus signal is
				// replaced by a rebuilt one. For a global signal, each local signal is rebuilt the
				// same way and added to the new global signal.
				if ( TryGetBusSignalInFinalForm( busSignal, wideSignalsContexts, out SignalInfo busSignalFinalForm ) )
				{
					if ( busSignal is GlobalSignalInfo globalBusSignal )
					{
						if ( busSignalFinalForm is GlobalSignalInfo globalBusSignalFinalForm )
						{
							foreach ( LocalSignalInfo localSignal in globalBusSignal.LocalSignals )
							{
								// The result is ignored: when a local signal cannot be rebuilt,
								// the out value is that local signal itself, so it is still
								// carried over.
								_ = TryGetBusSignalInFinalForm( localSignal, wideSignalsContexts, out SignalInfo localBusSignalFinalForm );
								globalBusSignalFinalForm.AddLocalSignal( localBusSignalFinalForm as LocalSignalInfo );
							}
						}
					}
					busSignal = busSignalFinalForm;
				}
			}
			// Reached by every link past the early returns, including one whose context is not a
			// BusSignalContext.
			compiledData.AddBusSignal( busSignal );
		}

		/// <summary>
		/// Picks the bus link to process first. If the current signal name info names a source
		/// connection link, the first object with that id is used, provided it is a bus link.
		/// Otherwise the widest bus link is used, with ties going to the lower offset. Returns null
		/// when no bus link qualifies.
		/// </summary>
		private ObjectInfo GetSourceBusLinkObjectInfo( SignalInfo busSignal )
		{
			ObjectInfo sourceBusLink = null;
			Layer2Id srcBusLinkId = signalsCreator.GetSignalNameInfo().SignalName.SourceConnectionLinkId;
			if ( srcBusLinkId != Layer2Id.Empty )
			{
				ObjectInfo firstBusLinkTracedFromSource = busSignal.Objects.First( objInfo => objInfo.Value.Id.Equals( srcBusLinkId ) );
				if ( firstBusLinkTracedFromSource.Type == TObjectId.eBusLink )
				{
					sourceBusLink = firstBusLinkTracedFromSource;
				}
			}
			if ( sourceBusLink == null )
			{
				// Both start at zero, so a link is picked only if its width is above zero, or if
				// its width is zero and its offset is negative.
				int minBusWidth = 0, minBusOffset = 0;
				foreach ( ObjectInfo busSignalBusLink in busSignal.Objects.Where( objInfo => objInfo.Type == TObjectId.eBusLink ) )
				{
					if ( busSignalBusLink.Value is ConnectionLink busLink )
					{
						BusSignals busLinkSignals = GetBusSignals( busLink, busSignalBusLink );
						if ( busLinkSignals != null )
						{
							int width = busLinkSignals.Count();
							int offset = busLinkSignals.GetOffset();
							// Example: a link of width 8 at offset 4, then one of width 8 at
							// offset 0, means the second replaces the first; a later width 16
							// replaces both whatever its offset.
							if ( width > minBusWidth || ( width == minBusWidth && offset < minBusOffset ) )
							{
								minBusWidth = width;
								minBusOffset = offset;
								sourceBusLink = busSignalBusLink;
							}
						}
					}
				}
			}
			return sourceBusLink;
		}

		/// <summary>
		/// Gives the wide signal one sub-signal for each index of the link's bus signals. A
		/// sub-signal already stored in BusLinkVisitToSubSignal for this link, path and index is
		/// reused. A new one is stored under every bus-link object it traces through, so another
		/// link reaching it at that index reuses it.
		/// </summary>
		private void ProcessBusLinkSignals( ObjectInfo busSignalBusLink, SignalInfo wideSignal, CompilationState compilationState )
		{
			if ( !( busSignalBusLink.Value is ConnectionLink busLink ) ||
				!( wideSignal.Context is WideSignalContext wideSignalContext ) )
			{
				return;
			}
			// A bus name that yields no bus signals gives zero iterations.
			int subSignalsCount = GetBusSignals( busLink, busSignalBusLink )?.Count() ?? 0;
			for ( int i = 0; i < subSignalsCount; i++ )
			{
				Tuple<Layer2Id, HierarchyPath, int> busLinkVisitKey = CompilationState.CreateBusLinkVisit( busSignalBusLink.Value.Id, busSignalBusLink.HierarchyPath, i );
				if ( compilationState.BusLinkVisitToSubSignal.TryGetValue( busLinkVisitKey, out SignalInfo subSignal ) )
				{
					wideSignalContext.AddSubSignalId( subSignal.Id );
					ProcessorsUtils.TryConnectSubAndWideSignalsLocally( subSignal as GlobalSignalInfo, wideSignal as GlobalSignalInfo );
					continue;
				}
				SignalInfo busLinkSubSignal = signalsCreator.CreateSignal( busLink, busSignalBusLink.HierarchyPath, null, i, null );
				// The new sub-signal's traced links and visited pins are recorded in the shared
				// state against it.
				compilationState.AddVisitedConnectionLinks( busLinkSubSignal );
				compilationState.AddVisitedPins( signalsCreator.GetVisitedPins(), busLinkSubSignal );
				if ( busLinkSubSignal.Context is SubSignalContext subSignalContext )
				{
					subSignalContext.SetWideSignalId( wideSignal.Id );
				}
				wideSignalContext.AddSubSignalId( busLinkSubSignal.Id );
				ProcessorsUtils.TryConnectSubAndWideSignalsLocally( busLinkSubSignal as GlobalSignalInfo, wideSignal as GlobalSignalInfo );
				compiledData.AddSignal( busLinkSubSignal );
				foreach ( ObjectInfo busLinkSubSignalObject in busLinkSubSignal.Objects )
				{
					// Only bus-link objects that carry a bus signal index can form a key; each key
					// maps to this sub-signal.
					if ( busLinkSubSignalObject.Type == TObjectId.eBusLink && busLinkSubSignalObject.BusSignalIndex.HasValue )
					{
						busLinkVisitKey = CompilationState.CreateBusLinkVisit( busLinkSubSignalObject.Value.Id, busLinkSubSignalObject.HierarchyPath, busLinkSubSignalObject.BusSignalIndex.Value );
						compilationState.BusLinkVisitToSubSignal.Add( busLinkVisitKey, busLinkSubSignal );
					}
				}
			}
		}

		private BusSignals GetBusSignals( ConnectionLink busLink, ObjectInfo busLinkObjectInfo )
		{
			return ConnectionSignalUtils.GetBusSignalsFromSignalName( ConnectionSignalUtils.GetBusName( busLink, signalsCreator.GetSchematic( busLink.GetSchematicId() ), signalsCreator, busLinkObjectInfo.HierarchyPath, signalsCreator.NamingFunctionsProvider, () => signalsCreator.GetAutogeneratedName( busLink.Id, busLinkObjectInfo.HierarchyPath ) ) );
		}

		private SignalInfo CreateWideSignal( ObjectInfo busLinkObjectInfo, ConnectionLink busLink, CompilationState compilationState )
		{
			// Index -2 marks the wide-signal visit of this link at this path; the same index goes
			// to CreateSignal below.
			ObjectInfo visit = CompilationState.CreateConnectionLinkVisit( busLink, busLinkObjectInfo.HierarchyPath, busSignalIndex: -2 );
			if ( compilationState.VisitedConnectionLinks.Contains( visit ) )
			{
				return null;
			}
			SchematicData schematic = signalsCreator.GetSchematic( busLink.GetSchematicId() );
			if ( busLink.HasAnyTraceObjectActive( schematic ) )
			{
				SignalInfo wideSignal = signalsCreator.CreateSignal( busLink, busLinkObjectInfo.HierarchyPath, busSignalIndex: -2 );
				compilationState.AddVisitedConnectionLinks( wideSignal );
				return wideSignal;
			}
			return null;
		}

		/// <summary>
		/// Merges the ranges of the bus signal's wide signals that are present in the dictionary.
		/// The low index is the smallest offset, the high index is the largest offset + width - 1,
		/// and -1 counts as unset. The kind is the non-default kind with the smallest enum value.
		/// Example: offset 0 width 8 and offset 8 width 4 give 0..11. Only a Normal or WrongOrder
		/// result builds a new signal; otherwise the input comes back with false.
		/// </summary>
		private bool TryGetBusSignalInFinalForm( SignalInfo busSignal, IReadOnlyDictionary<Layer3Id, WideSignalContext> wideSignalsContexts, out SignalInfo newBusSignal )
		{
			if ( busSignal.Context is BusSignalContext busSignalContext )
			{
				int currMinIndex = -1, currMaxIndex = -1;
				TBusKind currKind = TBusKind.eBK_Default;
				foreach ( Layer3Id wideSignalId in busSignalContext.WideSignalsIds )
				{
					if ( !wideSignalsContexts.TryGetValue( wideSignalId, out WideSignalContext wideSignalContext ) )
					{
						continue;
					}
					int minIndex = wideSignalContext.Offset, maxIndex = minIndex + wideSignalContext.Width - 1;
					TBusKind kind = wideSignalContext.Kind;
					if ( minIndex != -1 && ( currMinIndex == -1 || minIndex < currMinIndex ) )
					{
						currMinIndex = minIndex;
					}
					if ( maxIndex != -1 && ( currMaxIndex == -1 || maxIndex > currMaxIndex ) )
					{
						currMaxIndex = maxIndex;
					}
					if ( kind != TBusKind.eBK_Default && ( currKind == TBusKind.eBK_Default || kind - currKind < 0 ) )
					{
						currKind = kind;
					}
				}
				if ( currKind == TBusKind.eBK_Normal || currKind == TBusKind.eBK_WrongOrder )
				{
					newBusSignal = CreateNewBusSignal( busSignal, busSignalContext, currMinIndex, currMaxIndex, currKind );
					return true;
				}
			}
			newBusSignal = busSignal;
			return false;
		}

		/// <summary>
		/// Builds a signal with the old id and objects but a new name and context. Its width is max
		/// - min + 1, and the sub-signal and wide-signal ids are carried over. A local signal keeps
		/// its schematic and hierarchy path.
		/// </summary>
		private SignalInfo CreateNewBusSignal( SignalInfo busSignal, BusSignalContext busSignalContext, int currMinIndex, int currMaxIndex, TBusKind currKind )
		{
			SignalFullNameInfo newBusSignalFullNameInfo;
			BusSignals busSignals = !busSignal.FullNameInfo.HasAutogeneratedFullName ? ConnectionSignalUtils.GetBusSignalsFromCoreObject( busSignal.FullNameInfo.SourceObject ) : BusSignals.Create( busSignal.FullNameInfo.FullName );
			if ( busSignals != null )
			{
				string busRange = string.Empty;
				// Normal writes low..high and WrongOrder high..low; for example, min 0 and max 7
				// give "[0..7]" or "[7..0]".
				if ( currKind == TBusKind.eBK_Normal )
				{
					busRange = "[" + currMinIndex + ".." + currMaxIndex + "]";
				}
				else if ( currKind == TBusKind.eBK_WrongOrder )
				{
					busRange = "[" + currMaxIndex + ".." + currMinIndex + "]";
				}
				string signalName = busSignals.BusPrefix;
				string diffPairSuffix = string.Empty;
				// A prefix that parses as a differential pair is split into its name and its
				// suffix.
				if ( differentialPairNameResolver.TryParseSignalNameAsDiffPair( signalName, out DifferentialPairNameInfo diffPairInfo ) )
				{
					signalName = diffPairInfo.Name;
					diffPairSuffix = diffPairInfo.DiffPairSuffix;
				}
				newBusSignalFullNameInfo = new SignalFullNameInfo( signalName, diffPairSuffix, busRange, busSignal.FullNameInfo );
			}
			else
			{
				// When no bus signals can be read, the old name info is kept, but the context is
				// still replaced.
				newBusSignalFullNameInfo = busSignal.FullNameInfo;
			}
			BusSignalContext newBusSignalContext = new BusSignalContext( currMaxIndex - currMinIndex + 1, currMinIndex, currKind, busSignalContext.Prefix );
			newBusSignalContext.AddSubSignalsIds( busSignalContext.SubSignalsIds );
			newBusSignalContext.AddWideSignalsIds( busSignalContext.WideSignalsIds );

			SignalInfo newBusSignal;
			if ( !( busSignal is LocalSignalInfo localBusSignal ) )
			{
				newBusSignal = new GlobalSignalInfo( busSignal.Id, newBusSignalFullNameInfo, newBusSignalContext );
			}
			else
			{
				newBusSignal = new LocalSignalInfo( localBusSignal.Id, newBusSignalFullNameInfo, newBusSignalContext, localBusSignal.SchematicData, localBusSignal.HierarchyPath );
			}
			newBusSignal.AddObjects( busSignal.Objects );
			return newBusSignal;
		}
	}
}
