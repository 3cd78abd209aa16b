using Xunit;

// Tests that drive the engine stand-in share its static state (scenes, objects, singletons), so
// they run one after another.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection {}
