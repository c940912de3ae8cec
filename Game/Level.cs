/*
 * Builds the one level as code: it creates each object the scripts look up by name or tag and
 * fills their fields. It makes prefabs through PlayerLoop.Prefab, which keeps them out of the
 * scene until they are copied. Build does not read index, so every load, including a restart,
 * builds the same scene.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds level 0: the objects the scripts look up, with the values the editor would hold. Art and
/// sound are blank placeholders.
/// </summary>
public static class Level {
	public static void Build(int index) {
		new GameObject("Globals").AddComponent<Globals>();

		var sound = new GameObject("Sound");
		var soundManager = sound.AddComponent<SoundManager>();
		// Sound ends up with three AudioSources: this main one and the two bark sources made by
		// Source on the same object.
		soundManager.mainSource = sound.AddComponent<AudioSource>();
		soundManager.clips = new[] { new AudioClip("all aboard", 2f) };
		soundManager.barking = new[] { Source(sound, "bark 1", 1f), Source(sound, "bark 2", 1f) };
		soundManager.m_barkChance = 0.01f;

		// The MainCamera tag is what Camera.main searches for.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

		var track = new GameObject("Track").AddComponent<AmbientGeometry>();
		track.fields = new[] { PlayerLoop.Prefab("Field 1"), PlayerLoop.Prefab("Field 2") };
		foreach (var field in track.fields) {
			// Program.Run and the tests count fields by this tag, and Instantiate carries the tag
			// over to copies.
			field.tag = "Field";
		}
		track.trees = new[] { PlayerLoop.Prefab("Tree 1"), PlayerLoop.Prefab("Tree 2") };
		track.telephonePole = PlayerLoop.Prefab("Telephone Pole");
		track.tunnel = PlayerLoop.Prefab("Tunnel");
		track.tunnel.AddComponent<TunnelLifter>();
		// The overhangs are trigger boxes 16 wide, 14 tall and 1 deep. Because they are triggers,
		// CharacterController.Move lets the player pass through them and reports OnTriggerEnter,
		// instead of standing the player on their tops.
		track.overhangs = Enumerable.Range(1, 3).Select(i => Box(PlayerLoop.Prefab("Overhang " + i), new Vector3(16, 14, 1), true)).ToArray();
		foreach (var overhang in track.overhangs) {
			overhang.AddComponent<ObstaclePusher>();
			overhang.AddComponent<Swaying>();
		}

		var train = new GameObject("Train").AddComponent<CarPlacement>();
		// Roofs are at y 1.
		train.m_carPrefab = Enumerable.Range(1, 4).Select(i => Box(PlayerLoop.Prefab("Car " + i), new Vector3(3, 2, 10), false)).ToArray();

		var mountain = new GameObject("Mountain");
		var deathScreen = new GameObject("Death Screen").AddComponent<MeshRenderer>();
		// The screen starts fully transparent black, with alpha 0.
		deathScreen.material.color = new Color(0, 0, 0, 0);
		// The 120 s clip is started at once, so the source counts as playing until Time.time
		// reaches 120.
		var music = Source(new GameObject("Music"), "music", 120f);
		music.Play();

		var player = new GameObject("Player");
		// With a height of 2.5, the capsule's bottom sits at 2.25 - 1.25 = 1, the roof height of
		// the cars.
		player.transform.position = new Vector3(0, 2.25f, 0);
		player.AddComponent<CharacterController>().height = 2.5f;
		var running = player.AddComponent<RunningScript>();
		running.m_speed = 5;
		running.m_sideSpeed = 5;
		running.jumpImpulse = new Vector3(0, 60, 0);
		running.mountain = mountain;
		running.deathScreen = deathScreen;
		running.music = music;
		running.footStepsAudio = Source(player, "footsteps", 0.5f);
		running.jumpAudio = Source(player, "jump", 0.5f);

		var distance = new GameObject("Distance");
		var text = distance.AddComponent<TextMesh>();
		text.text = "0";
		// DistanceCounter writes into this TextMesh, which starts at "0".
		distance.AddComponent<DistanceCounter>().text = text;

		new GameObject("Start Prompt").AddComponent<UIController>();
	}

	/// <summary>
	/// The scale doubles as the collider size, because a collider takes its box from localScale.
	/// </summary>
	static GameObject Box(GameObject prefab, Vector3 size, bool trigger) {
		prefab.transform.localScale = size;
		prefab.AddComponent<Collider>().isTrigger = trigger;
		return prefab;
	}

	/// <summary>
	/// Each call adds another AudioSource to owner, holding a blank clip of that name that lasts
	/// length seconds.
	/// </summary>
	static AudioSource Source(GameObject owner, string clip, float length) {
		var source = owner.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		return source;
	}
}
