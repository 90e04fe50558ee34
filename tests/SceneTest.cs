using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty scene, as a freshly loaded level would be.
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        EngineHost.Clear();
        GlobalSettings.DatabaseMode = DatabaseMode.OFFLINE;
    }

    public void Dispose()
    {
        EngineHost.Clear();
    }
}
