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

    // Holds a key for a number of frames, then lets go of every key.
    protected static void Hold(KeyCode key, int frames)
    {
        Input.SetKey(key, true);
        Host.Step(frames);
        Input.ReleaseAll();
    }
}
