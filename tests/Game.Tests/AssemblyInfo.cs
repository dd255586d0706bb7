// The engine stand-in's frame loop and objects are static: tests that step it run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
