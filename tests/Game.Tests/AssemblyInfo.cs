using Xunit;

// The engine stand-in is one static world (objects, scenes, time): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
