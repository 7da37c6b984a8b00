using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;
using Rt_Schematic;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
	/// <summary>
	/// Makes nets from the ports, power objects, sheet entries and off-sheet connectors that stand
	/// on no wire and that no net made so far has reached, so that, for example, a lone port still
	/// joins the net of its matching ports on other sheets.
	/// </summary>
	public class TraceObjectsProcessor : IObjectsProcessor
	{
		private readonly SignalsCreator signalsCreator;
		private readonly CompiledData compiledData;

		public TraceObjectsProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
		{
			this.signalsCreator = signalsCreator;
			this.compiledData = compiledData;
		}

		public void Process( CompilationState compilationState )
		{
			var reached = new HashSet<(Layer2Id, HierarchyPath)>( compiledData.GetSignals().SelectMany( signal => signal.Objects ).Select( o => ( o.Value.Id, o.HierarchyPath ) ) );
			foreach ( CoreObject coreObject in compiledData.Project.GetCoreObjectsByType<CoreObject>() )
			{
				if ( !( coreObject is ITraceObject traceObject ) || !signalsCreator.ShouldBeTreatedAsFloating( traceObject ) )
				{
					continue;
				}
				SchematicData schematic = signalsCreator.GetSchematic( traceObject.GetSchematicId() );
				if ( schematic.GetCompileMasksCollector().IsMasked( coreObject, schematic.GetCoreObject ) )
				{
					continue;
				}
				TObjectId type = ( coreObject as IHasSchData )?.GetSchData()?.GetObjectID() ?? TObjectId.eObj_Undefined;
				foreach ( HierarchyPath hierarchyPath in compiledData.Hierarchies.GetAllHierarchy( traceObject.GetSchematicId() ) )
				{
					if ( reached.Contains( ( coreObject.Id, hierarchyPath ) ) )
					{
						continue;
					}
					SignalInfo signal = signalsCreator.CreateSignal( new OutLinkInfo( Layer3Id.Create(), type, coreObject, hierarchyPath ) );
					if ( signal == null )
					{
						continue;
					}
					foreach ( ObjectInfo signalObject in signal.Objects )
					{
						reached.Add( ( signalObject.Value.Id, signalObject.HierarchyPath ) );
					}
					compilationState.AddVisitedConnectionLinks( signal );
					compilationState.AddVisitedPins( signalsCreator.GetVisitedPins(), signal );
					compiledData.AddSignal( signal );
				}
			}
		}
	}
}
