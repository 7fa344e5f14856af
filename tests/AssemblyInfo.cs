using Xunit;

// The engine stand-in is one global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
