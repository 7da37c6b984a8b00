using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
	/// <summary>
	/// Adds every part instance (a part at a hierarchy path) to the compiled data with its pins; the
	/// parts of one multi-part component (U1A, U1B...) are joined under its physical designator.
	/// A visible pin that no net reached gets a net of its own; hidden pins are kept for
	/// <see cref="HiddenPinsProcessor"/>, which joins them by their hidden net name.
	/// </summary>
	public class PartsProcessor : IObjectsProcessor
	{
		private readonly SignalsCreator signalsCreator;
		private readonly CompiledData compiledData;
		private readonly Dictionary<string, List<MultiPartInfo>> multiPartComponents = new Dictionary<string, List<MultiPartInfo>>( System.StringComparer.OrdinalIgnoreCase );

		public PartsProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
		{
			this.signalsCreator = signalsCreator;
			this.compiledData = compiledData;
		}

		public void Process( CompilationState compilationState )
		{
			foreach ( Part part in compiledData.Project.GetCoreObjectsByType<Part>() )
			{
				SchematicData schematic = signalsCreator.GetSchematic( part.GetSchematicId() );
				if ( schematic.GetCompileMasksCollector().IsMasked( part, schematic.GetCoreObject ) )
				{
					continue;
				}
				foreach ( HierarchyPath hierarchyPath in compiledData.Hierarchies.GetAllHierarchy( part.GetSchematicId() ) )
				{
					ProcessPart( part, hierarchyPath, compilationState );
				}
			}
		}

		private void ProcessPart( Part part, HierarchyPath hierarchyPath, CompilationState compilationState )
		{
			string physicalDesignator = ConnectionSignalUtils.GetComponentPhysicalDesignator( part, hierarchyPath, compiledData.Hierarchies,
				compiledData.ProjectOptions, compiledData.Project, compiledData.Annotations, compiledData.OrigProjectProvider );
			ConnectionSignalUtils.GetRawPhysicalDesignator( part, hierarchyPath, compiledData.ProjectOptions, compiledData.Project,
				compiledData.Hierarchies, compiledData.Annotations, compiledData.OrigProjectProvider, out bool hasCustomAnnotation, out _ );
			var fullDesignatorInfo = new PartFullDesignatorInfo( part.Designator, physicalDesignator,
				PartUtils.GetSlotId( part, compiledData.CompilationSettings.GetMultiPartNaming() ) );
			var partInfo = new PartInfo( Layer3Id.Create(), fullDesignatorInfo, part.CurrentFootprintName, part, hierarchyPath,
				hasCustomAnnotation, compiledData, null );
			var pins = part.GetPins().Select( pin => signalsCreator.GetPinInfo( pin, hierarchyPath, compiledData.Hierarchies ) ).ToList();
			partInfo.AddPins( pins );
			AddPart( partInfo );

			foreach ( PinInfo pinInfo in pins )
			{
				if ( pinInfo.Value.IsHidden() )
				{
					compilationState.VisitedHiddenPins.Add( pinInfo );
					continue;
				}
				if ( compilationState.IsVisited( CompilationState.CreatePinVisit( pinInfo.Value.Id, hierarchyPath ) ) )
				{
					continue;
				}
				SignalInfo signal = signalsCreator.CreateSignal( pinInfo.Value, hierarchyPath );
				if ( signal == null )
				{
					continue;
				}
				compilationState.AddVisitedConnectionLinks( signal );
				compilationState.AddVisitedPins( signalsCreator.GetVisitedPins(), signal );
				compiledData.AddSignal( signal );
			}
		}

		/// <summary>
		/// A part of a multi-part component joins the first component of its physical designator
		/// that does not have its part id yet; a repeated part id starts another component.
		/// </summary>
		private void AddPart( PartInfo partInfo )
		{
			if ( !partInfo.Part.IsMultiPart() )
			{
				compiledData.AddPart( partInfo );
				return;
			}
			string designator = partInfo.FullDesignatorInfo.ComponentPhysicalDesignator ?? string.Empty;
			if ( !multiPartComponents.TryGetValue( designator, out var components ) )
			{
				multiPartComponents.Add( designator, components = new List<MultiPartInfo>() );
			}
			int partId = partInfo.Part.CurrentPartId;
			MultiPartInfo component = components.FirstOrDefault( multiPart => !multiPart.GetUsedSlots().Contains( partId ) );
			if ( component == null )
			{
				component = new MultiPartInfo( Layer3Id.Create(), new PartFullDesignatorInfo( partInfo.FullDesignatorInfo ) );
				components.Add( component );
				compiledData.AddPart( component );
			}
			component.AddSubPart( partInfo );
		}
	}
}
