using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Model;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;

namespace Melnotro.Sch.Compilation.Compiler.Processors
{
	/// <summary>
	/// Joins the hidden pins that no wire reached into nets named by their hidden net name (for
	/// example every hidden "GND" pin of the project), then does the same for the hidden pins that
	/// alternate parts bring in.
	/// </summary>
	public class HiddenPinsProcessor : IObjectsProcessor
	{
		private readonly SignalsCreator signalsCreator;
		private readonly CompiledData compiledData;

		public HiddenPinsProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
		{
			this.signalsCreator = signalsCreator;
			this.compiledData = compiledData;
		}

		public void Process( CompilationState compilationState )
		{
			foreach ( PinInfo hiddenPin in compilationState.VisitedHiddenPins )
			{
				if ( compilationState.IsVisited( CompilationState.CreatePinVisit( hiddenPin.Value.Id, hiddenPin.HierarchyPath ) ) )
				{
					continue;
				}
				SignalInfo signal = signalsCreator.CreateSignal( hiddenPin.Value, hiddenPin.HierarchyPath );
				if ( signal == null )
				{
					continue;
				}
				compilationState.AddVisitedConnectionLinks( signal );
				compilationState.AddVisitedPins( signalsCreator.GetVisitedPins(), signal );
				compiledData.AddSignal( signal );
			}
			foreach ( string hiddenNetName in compilationState.VisitedAlternateHiddenPins.Keys.ToList() )
			{
				List<PinInfo> alternateHiddenPins = compilationState.VisitedAlternateHiddenPins[hiddenNetName].ToList();
				SignalInfo signal = signalsCreator.CreateSignal( hiddenNetName, alternateHiddenPins );
				if ( signal != null )
				{
					compiledData.AddSignal( signal );
				}
			}
		}
	}
}
