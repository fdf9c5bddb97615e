using Xunit;

// One game runs per process at a time (the engine stand-in and the game's singletons are static).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
