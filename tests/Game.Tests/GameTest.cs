// The engine's state is static: tests run one at a time, each on a fresh data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(DataDir);
		Engine.Reset(DataDir);
	}

	public void Dispose()
	{
		Engine.Reset(DataDir);
		Directory.Delete(DataDir, true);
	}
}
