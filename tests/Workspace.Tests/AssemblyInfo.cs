using Xunit;

// The plug-ins reach the host through static DXP.GlobalVars, so tests that start a host run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
