using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a fresh engine with the example's scenes registered, and fails if a
/// script threw on the way.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected SceneTest()
	{
		Debug.echo = false;
		EngineHost.Reset();
		Scenes.Register();
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Assert.Empty(EngineHost.errors);
	}

	protected static void Load(string scene) { EngineHost.LoadScene(scene); }

	protected static void Run(float seconds) { Program.Frames(seconds); }

	protected static string Cmd(string command) { return Program.Run(command); }

	protected static T Find<T>(string name) where T : class { return EngineHost.FindAny(name).GetComponent<T>(); }

	protected static string Text(string name) { return Find<UILabel>(name).text; }

	/// <summary>The named runner hits an obstacle.</summary>
	protected static void Crash(string runner)
	{
		EngineHost.FindAny(runner).SendMessage("OnTriggerEnter", new GameObject { tag = "Obstacle" }.AddComponent<Collider>());
	}

	protected static bool Logged(string text) { return Debug.lines.Any(l => l.Contains(text)); }
}
