using Xunit;

// The engine is one global state: tests run one at a time, each from Engine.Reset().
[assembly: CollectionBehavior(DisableTestParallelization = true)]
