using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene and its frame loop are one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test keeps its saved values in a file of its own.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest() => PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    public void Dispose() => File.Delete(PlayerPrefs.path);

    /// <summary>The grid cell (x, z) that an object stands on.</summary>
    protected static (int, int) Cell(Component component) => (Mathf.RoundToInt(component.transform.position.x), Mathf.RoundToInt(component.transform.position.z));
}
