using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
	/// <summary>
	/// Makes one harness signal from each signal harness link at each hierarchy path, unless an
	/// earlier harness signal already reached it.
	/// </summary>
	public class HarnessLinksProcessor : IObjectsProcessor
	{
		private readonly SignalsCreator signalsCreator;
		private readonly CompiledData compiledData;

		public HarnessLinksProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
		{
			this.signalsCreator = signalsCreator;
			this.compiledData = compiledData;
		}

		public void Process( CompilationState compilationState )
		{
			foreach ( ConnectionLink harnessLink in compiledData.Project.GetConnectionLinksByType( ConnectionType.eSignalHarness ) )
			{
				SchematicData schematic = signalsCreator.GetSchematic( harnessLink.GetSchematicId() );
				if ( schematic.GetCompileMasksCollector().IsMasked( harnessLink, schematic.GetCoreObject ) )
				{
					continue;
				}
				foreach ( HierarchyPath hierarchyPath in compiledData.Hierarchies.GetAllHierarchy( harnessLink.GetSchematicId() ) )
				{
					if ( compilationState.VisitedConnectionLinks.Contains( CompilationState.CreateConnectionLinkVisit( harnessLink, hierarchyPath ) ) )
					{
						continue;
					}
					SignalInfo harnessSignal = signalsCreator.CreateSignal( harnessLink, hierarchyPath );
					if ( harnessSignal == null )
					{
						continue;
					}
					compilationState.AddVisitedConnectionLinks( harnessSignal );
					compiledData.AddHarnessSignal( harnessSignal );
				}
			}
		}
	}
}
