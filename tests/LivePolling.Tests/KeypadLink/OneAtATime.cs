// The tests share the program's one ServiceLocator and the simulated receivers named by one
// environment variable (LIVEPOLLING_SIM_RECEIVER), so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
