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
	public class HarnessLinksProcessor : NetLinksProcessor
	{
		public HarnessLinksProcessor( SignalsCreator signalsCreator, CompiledData compiledData )
			: base( signalsCreator, compiledData, ConnectionType.eSignalHarness )
		{
		}

		protected override void Add( CompilationState compilationState, SignalInfo signal )
		{
			compiledData.AddHarnessSignal( signal );
		}
	}
}
