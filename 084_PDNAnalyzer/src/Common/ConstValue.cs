/*
 * Holds fixed strings the plug-in shares: the server name, the names of the dummy simulation
 * files, and the internal names and on-screen captions of the main, result and batch-runner
 * panels. All fields are static readonly, so no instance is needed to read them.
 */
namespace PDNAnalyzer.Common
{
    internal class ConstValue
    {
        public ConstValue() { }

        public static readonly string PDNServerName = "PDN Analyzer";
        public static readonly string DummyODBName = "SimulationDummy.tgz";
        public static readonly string DummyFileName = "SimulationDummy.PcbDoc";
        public static readonly string DummyHtmFileName = "SimulationDummy.PcbDoc.htm";
        
        public static readonly string PDNServerPanelName = "PDNServerPanel";
        public static readonly string PDNServerPanelCaption = "PDN Analyzer";
        public static readonly string PDNServerResultPanelName = "PDNServerResultPanel";
        public static readonly string PDNServerResultPanelCaption = "PDN Analyzer Result";
        public static readonly string PDNServerBatchProcessPanelName = "PDNServerBatchProcessPanel";
        public static readonly string PDNServerBatchProcessPanelCaption = "PDN Analyzer Batch Runner";
    }
}
