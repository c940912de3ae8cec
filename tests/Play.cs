using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene, time and input are shared by the whole engine, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads level 0 as the start program does and runs frames through the engine's loop.</summary>
static class Play {
	public static void Load() {
		PlayerLoop.Start(Level.Build);
	}

	/// <summary>Loads level 0 and starts the run with Space, which also jumps.</summary>
	public static void Started() {
		Load();
		Frames(1);
		Press(KeyCode.Space);
	}

	public static Transform Player => GameObject.Find("Player").transform;

	public static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame();
		}
	}

	public static T Get<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>What the action writes on standard output.</summary>
	public static string Output(Action action) {
		var saved = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try {
			action();
		} finally {
			Console.SetOut(saved);
		}
		return writer.ToString();
	}

	public static string Press(KeyCode key) {
		return Output(() => {
			PlayerLoop.pressed.Add(key);
			Frames(1);
		});
	}
}
