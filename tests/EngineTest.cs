using UnityEngine;
using Xunit;

// The engine stand-in is global state: tests run one at a time, each from a clean engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    protected EngineTest()
    {
        Debug.quiet = true;
        Host.Reset();
    }
}
