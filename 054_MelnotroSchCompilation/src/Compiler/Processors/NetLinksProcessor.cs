/*
 * Builds net signals from connection links. For each link that is not masked, it walks every
 * hierarchy path of the link's schematic and asks SignalsCreator for one signal per path. A link
 * that an earlier processor already visited at that path is skipped. Each new signal marks its
 * links, and then its pins, as visited in the shared CompilationState before it goes to
 * CompiledData. The public constructor handles net links; subclasses choose another link type and
 * may override Add.
 */
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
	/// <summary>
	/// Makes one net from each wire link at each hierarchy path it appears on, unless a signal made
	/// earlier (from a bus, harness or another link joined by a port or net label) already reached it.
	/// </summary>
	public class NetLinksProcessor : IObjectsProcessor
	{
		protected readonly SignalsCreator signalsCreator;
		protected readonly CompiledData compiledData;
		private readonly ConnectionType linkType;

		public NetLinksProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
			: this( signalsCreator, compiledData, ConnectionType.eNet )
		{
		}

		protected NetLinksProcessor( SignalsCreator signalsCreator, CompiledData compiledData, ConnectionType linkType )
		{
			this.signalsCreator = signalsCreator;
			this.compiledData = compiledData;
			this.linkType = linkType;
		}

		public void Process( CompilationState compilationState )
		{
			foreach ( ConnectionLink netLink in compiledData.Project.GetConnectionLinksByType( linkType ) )
			{
				SchematicData schematic = signalsCreator.GetSchematic( netLink.GetSchematicId() );
				// A masked link is skipped for every hierarchy path.
				if ( schematic.GetCompileMasksCollector().IsMasked( netLink, schematic.GetCoreObject ) )
				{
					continue;
				}
				// A sheet used several times in the hierarchy gives one signal for each of its
				// paths.
				foreach ( HierarchyPath hierarchyPath in compiledData.Hierarchies.GetAllHierarchy( netLink.GetSchematicId() ) )
				{
					if ( compilationState.VisitedConnectionLinks.Contains( CompilationState.CreateConnectionLinkVisit( netLink, hierarchyPath ) ) )
					{
						continue;
					}
					SignalInfo signal = signalsCreator.CreateSignal( netLink, hierarchyPath );
					// No signal can be built at this path, so nothing is marked visited.
					if ( signal == null )
					{
						continue;
					}
					// Marking the links before Add means later links joined to this signal are
					// skipped as already visited.
					compilationState.AddVisitedConnectionLinks( signal );
					Add( compilationState, signal );
				}
			}
		}

		protected virtual void Add( CompilationState compilationState, SignalInfo signal )
		{
			// The pins that the creator visited while building this signal are recorded before the
			// signal is stored.
			compilationState.AddVisitedPins( signalsCreator.GetVisitedPins(), signal );
			compiledData.AddSignal( signal );
		}
	}
}
