/*
 * Drives the level from text: Main loads level 0 through PlayerLoop.Start with Level.Build, then
 * passes each line of standard input to Command until ReadLine returns null. Command splits a line
 * into words, and each switch case checks its own arguments in a guard. A valid command either
 * changes the input state held in PlayerLoop or runs frames. A line that matches no guarded case
 * prints Usage. Run prints a one-line status after its frames, and scene lists every active
 * object.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads level 0 and runs frames from the commands typed on standard input, one a line, until the
/// input ends.
/// </summary>
public static class Program {
	const string Usage = "usage: frames N | press KEY | hold KEY | release KEY | click | mouse X Y | axis X|Y|Z V | vr on|off | head X Y Z | scene  (KEY: Space, LeftArrow, RightArrow, R)";

	public static void Main() {
		// With the invariant culture, formats such as 0.00 always print with a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerLoop.Start(Level.Build);
		for (string line; (line = Console.ReadLine()) != null;) {
			Command(line);
		}
	}

	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		// A word that is not a number becomes NaN so the guards can reject it: "mouse 10 abc"
		// gives [10, NaN], numeric is false, and Usage is printed.
		float[] numbers = words.Skip(1).Select(Number).ToArray();
		bool numeric = numbers.All(n => !float.IsNaN(n));
		// A key needs exactly one argument that matches a KeyCode name, and the match is
		// case-sensitive, so "press space" prints Usage.
		bool key = words.Length == 2 && Enum.GetNames<KeyCode>().Contains(words[1]);
		KeyCode code = key ? Enum.Parse<KeyCode>(words[1]) : default;
		switch (words[0]) {
			// words[1] is parsed again as an int, so "frames 2.5" is rejected even though Number
			// accepts it. "frames 0" runs no frame but still prints the status.
			case "frames" when numbers.Length == 1 && int.TryParse(words[1], out int count) && count >= 0:
				Run(count);
				break;
			// Frame clears pressed at its end, so GetKeyDown is true for this one frame only.
			case "press" when key:
				PlayerLoop.pressed.Add(code);
				Run(1);
				break;
			case "hold" when key:
				// Only the first hold marks the key as pressed, so holding it again does not
				// repeat the key-down. No frame runs until frames, press or click is given.
				if (PlayerLoop.held.Add(code)) {
					PlayerLoop.pressed.Add(code);
				}
				break;
			case "release" when key:
				// Releasing a key that is not held does nothing, and no frame runs.
				PlayerLoop.held.Remove(code);
				break;
			case "click" when words.Length == 1:
				// Frame resets click once the frame ends.
				PlayerLoop.click = true;
				Run(1);
				break;
			case "mouse" when numbers.Length == 2 && numeric:
				// These are screen pixels. Camera maps them over 800 by 600, so 400 300 is the
				// centre.
				PlayerLoop.mouse = new Vector3(numbers[0], numbers[1], 0);
				break;
			// The length check turns away "XY", which Contains alone would accept. numbers skips
			// the verb, so "axis X 0.5" gives [NaN, 0.5] and the value is numbers[1].
			case "axis" when words.Length == 3 && "XYZ".Contains(words[1]) && words[1].Length == 1 && !float.IsNaN(numbers[1]):
				PlayerLoop.axes[words[1]] = numbers[1];
				break;
			case "vr" when words.Length == 2 && (words[1] == "on" || words[1] == "off"):
				PlayerLoop.vr = words[1] == "on";
				break;
			case "head" when numbers.Length == 3 && numeric:
				PlayerLoop.head = new Vector3(numbers[0], numbers[1], numbers[2]);
				break;
			case "scene" when words.Length == 1:
				// Only active scene objects are listed. Prefabs never appear, because
				// PlayerLoop.Prefab takes them out of the object list.
				foreach (var o in PlayerLoop.Active()) {
					var renderer = o.GetComponent<MeshRenderer>();
					// Only objects with a MeshRenderer get a colour.
					string colour = renderer == null ? "" : $" colour ({renderer.material.color.r:0.00}, {renderer.material.color.g:0.00}, {renderer.material.color.b:0.00}, {renderer.material.color.a:0.00})";
					Console.WriteLine($"{o.name}: position {Text(o.transform.position)} rotation {Text(o.transform.eulerAngles)} scale {Text(o.transform.localScale)}{colour}");
				}
				break;
			default:
				Console.WriteLine(Usage);
				break;
		}
	}

	static float Number(string word) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN;
	}

	static void Run(int count) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame();
		}
		// The objects are looked up again on each call, because a level reload replaces every
		// object.
		var globals = GameObject.Find("Globals").GetComponent<Globals>();
		var player = GameObject.Find("Player");
		var controller = player.GetComponent<CharacterController>();
		// Instantiate names copies of the Tunnel prefab "Tunnel(Clone)", so the line shows none
		// until a tunnel has been placed.
		var tunnel = GameObject.Find("Tunnel(Clone)");
		Console.WriteLine(string.Join("  ",
			$"frame {PlayerLoop.frame}",
			$"started {globals.m_gameHasStarted}",
			$"player {Text(player.transform.position)}",
			$"grounded {controller.isGrounded}",
			$"height {controller.height:0.00}",
			$"timeScale {Time.timeScale:0.00}",
			$"cars {PlayerLoop.Active().Count(o => o.name.StartsWith("Car "))}",
			$"fields {GameObject.FindGameObjectsWithTag("Field").Length}",
			$"tunnel {(tunnel == null ? "none" : Text(tunnel.transform.position))}",
			$"distance {GameObject.Find("Distance").GetComponent<TextMesh>().text}",
			$"pitch {GameObject.Find("Music").GetComponent<AudioSource>().pitch:0.00}"));
	}

	/// <summary>
	/// Each component is printed with two decimals, for example (0.00, 2.25, 0.00).
	/// </summary>
	static string Text(Vector3 v) {
		return $"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})";
	}
}
