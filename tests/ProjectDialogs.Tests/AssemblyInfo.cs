// The tests set the host's one client (DXP.GlobalVars.Client), so they run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
