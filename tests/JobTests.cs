/*
 * Plays level 0 through the same PlayerLoop and Level.Build that Program uses, checking one
 * behaviour of the game per test. Each test first reloads the level and resets time and input, and
 * the shared Play helpers run frames and capture what is written to standard output. Positions and
 * counts are read back through the stub engine's object list, so they only see active scene
 * objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, through level 0 as the start program builds it.</summary>
public class JobTests {
	[Fact]
	public void SpaceStartsTheRunOnceAndHidesThePulsingPrompt() {
		Play.Load();
		var prompt = GameObject.Find("Start Prompt").transform;
		// The prompt's scale is sampled after 10 frames and again after 40 more, and it must have
		// grown by at least 0.1 while staying at or below 3.
		Play.Frames(10);
		float early = prompt.localScale.x;
		Play.Frames(40);
		Assert.InRange(early, 2.6f, 3f);
		Assert.InRange(prompt.localScale.x, early + 0.1f, 3f);
		Assert.False(Play.Get<Globals>("Globals").m_gameHasStarted);
		Assert.Equal(0f, Play.Player.position.z);

		// The first Space starts the run, plays "all aboard" and removes the prompt. A second
		// Space 30 frames later must not play it again.
		Assert.Contains("Playing all aboard on Sound", Play.Press(KeyCode.Space));
		Assert.True(Play.Get<Globals>("Globals").m_gameHasStarted);
		Assert.Null(GameObject.Find("Start Prompt"));

		Play.Frames(30);
		Assert.DoesNotContain("all aboard", Play.Press(KeyCode.Space));
	}

	[Fact]
	public void LeftClickStartsTheRun() {
		Play.Load();
		Play.Frames(1);
		string log = Play.Output(() => {
			// click stays set for one frame only, because Frame clears it at the end.
			PlayerLoop.click = true;
			Play.Frames(1);
		});
		Assert.Contains("Playing all aboard on Sound", log);
		Assert.True(Play.Get<Globals>("Globals").m_gameHasStarted);
	}

	static GameObject[] Cars() {
		// Sorting by z lets the sequence assertions compare the cars in track order.
		return PlayerLoop.Active().Where(o => o.name.StartsWith("Car ")).OrderBy(o => o.transform.position.z).ToArray();
	}

	[Fact]
	public void TrainKeepsCarsAheadRemovesOneBehindMovesOnceStartedAndTilts() {
		Play.Load();
		Play.Frames(1);
		// The four cars sit 12 apart, starting at z 0.
		Assert.Equal(new[] { 0f, 12f, 24f, 36f }, Cars().Select(c => c.transform.position.z));
		Assert.All(Cars(), c => Assert.True(c.GetComponent<JoystickMover>().onlySideways));

		// The player is moved onto the third car. Three frames later, cars start at 24, so the car
		// at 0 has been removed and one has been added at 48 + 12 = 60.
		Play.Player.position = new Vector3(0, 2.25f, 24);
		Play.Frames(3);
		Assert.Equal(new[] { 24f, 36f, 48f, 60f }, Cars().Select(c => c.transform.position.z));
		Assert.Equal(6u, Play.Get<Globals>("Globals").m_levelsCreated);

		Play.Press(KeyCode.Space);
		// The start frame moves every car 0.8 ahead. Rounding to 3 places absorbs the float error
		// from adding 0.8 to 24 and the other values.
		Assert.Equal(new[] { 24.8f, 36.8f, 48.8f, 60.8f }, Cars().Select(c => (float)System.Math.Round(c.transform.position.z, 3)));

		// Holding the X axis at 1 for 5 frames should tilt each car's up vector toward +x.
		PlayerLoop.axes["X"] = 1;
		Play.Frames(5);
		Assert.All(Cars(), c => Assert.True(c.transform.up.x > 0.1f));
	}

	[Fact]
	public void SceneryStreamsAheadAndTunnelsRise() {
		Play.Load();
		Play.Frames(460);
		var fields = GameObject.FindGameObjectsWithTag("Field");
		Assert.Equal(8, fields.Length);
		// The eight fields stand at only two distances, z 30 and z 60.
		Assert.Equal(new[] { 30f, 60f }, fields.Select(f => f.transform.position.z).Distinct().OrderBy(z => z));
		Assert.Equal(2, PlayerLoop.Active().Count(o => o.name == "Telephone Pole(Clone)"));
		var tunnel = GameObject.Find("Tunnel(Clone)").transform;
		Assert.Equal(new Vector3(82, 0, 520), new Vector3(tunnel.position.x, 0, tunnel.position.z));
		Assert.InRange(tunnel.position.y, -50f, 3.67f);
		Play.Frames(280);
		// The tunnel is copied below its final height and rises into the range 3.67 to 3.9 over
		// the next 280 frames.
		Assert.InRange(tunnel.position.y, 3.67f, 3.9f);

		Play.Player.position = new Vector3(0, 2.25f, 100);
		Play.Frames(4);
		// Moving the player to z 100 makes the fields advance to four rows spaced 30 apart, from
		// 90 to 180.
		Assert.Equal(new[] { 90f, 120f, 150f, 180f }, GameObject.FindGameObjectsWithTag("Field").Select(f => f.transform.position.z).Distinct().OrderBy(z => z));

		Play.Load();
		// The player is moved forward 20 at a time, for at most 100 frames, until an overhang copy
		// shows up ahead.
		for (int i = 0; i < 100 && Overhang() == null; i++) {
			Play.Player.position = new Vector3(0, 2.25f, 20 * i);
			Play.Frames(1);
		}
		var overhang = Overhang().transform;
		// The test takes the overhang as placed 90 ahead of the spawn point. Its side offset is
		// then 7 before 700, 6 before 1200, and 5.5 after that.
		float spawnedAt = overhang.position.z - 90;
		Assert.Equal(spawnedAt < 700 ? 7f : spawnedAt < 1200 ? 6f : 5.5f, System.Math.Abs(overhang.position.x));
		// An overhang on the left, with x below 0, is turned 180 degrees about y.
		Assert.Equal(overhang.position.x < 0 ? 180f : 0f, overhang.eulerAngles.y, 2);
		float sway = overhang.eulerAngles.z;
		Play.Frames(3);
		Assert.NotEqual(sway, overhang.eulerAngles.z);
	}

	static GameObject Overhang() {
		return PlayerLoop.Active().FirstOrDefault(o => o.name.StartsWith("Overhang") && o.transform.position.z > 0);
	}

	[Fact]
	public void PlayerRunsOnTheRoofsJumpsAndSteersByKeyboard() {
		Play.Started();
		string log = Play.Output(() => Play.Frames(30));
		Assert.Contains("Playing footsteps on Player", log);
		var controller = Play.Get<CharacterController>("Player");
		Assert.True(controller.isGrounded);
		// A y of 2.25 means the capsule's bottom rests at roof height: 2.25 - 2.5 / 2 = 1.
		Assert.Equal(2.25f, Play.Player.position.y, 3);
		float z = Play.Player.position.z;
		Play.Frames(1);
		Assert.Equal(z + 0.9f, Play.Player.position.z, 3);
		Assert.Equal(Play.Player.position.z + 197.4f, GameObject.Find("Mountain").transform.position.z, 3);

		PlayerLoop.held.Add(KeyCode.RightArrow);
		Play.Frames(1);
		// One frame of RightArrow moves x by 0.1, which equals m_sideSpeed 5 times the 0.02 s
		// frame.
		Assert.Equal(0.1f, Play.Player.position.x, 3);
		PlayerLoop.held.Clear();

		Assert.Contains("Playing jump on Player", Play.Press(KeyCode.Space));
		Assert.True(Play.Player.position.y > 3f);

		var tunnel = new GameObject("Tunnel");
		tunnel.transform.position = Play.Player.position;
		// A tunnel placed on the player and given as previousTunnel cuts the next forward step
		// from 0.9 to 0.8.
		AmbientGeometry.Instance.previousTunnel = tunnel;
		z = Play.Player.position.z;
		Play.Frames(1);
		Assert.Equal(z + 0.8f, Play.Player.position.z, 3);
	}

	[Fact]
	public void MouseSteersCrouchesAndSweepsUpToJumpOnce() {
		Play.Started();
		// The 42 frames let the jump from the starting Space land first.
		Play.Frames(42);
		var controller = Play.Get<CharacterController>("Player");
		// Camera maps (600, 100) over 800 by 600 to the viewport point (0.75, 0.17): right of
		// centre and low, which steers right and crouches to height 0.2.
		PlayerLoop.mouse = new Vector3(600, 100, 0);
		Play.Frames(1);
		Assert.Equal(0.5f, Play.Player.position.x, 3);
		Assert.Equal(0.2f, controller.height);

		PlayerLoop.mouse = new Vector3(400, 300, 0);
		Play.Frames(1);
		Assert.Equal(2.5f, controller.height);
		Assert.True(controller.isGrounded);

		// (400, 500) maps to a viewport y of about 0.83, high on the screen, which makes the
		// player jump. The next 40 frames must land the player back on the roof.
		PlayerLoop.mouse = new Vector3(400, 500, 0);
		Assert.Contains("Playing jump on Player", Play.Output(() => Play.Frames(1)));
		Play.Frames(40);
		Assert.True(controller.isGrounded);
		Assert.Equal(2.25f, Play.Player.position.y, 3);
	}

	[Fact]
	public void HeadsetSteersCrouchesAndRecenters() {
		Play.Started();
		Play.Frames(30);
		var controller = Play.Get<CharacterController>("Player");
		PlayerLoop.vr = true;
		// The head is 0.5 to the right of the origin, which PlayerLoop.Start set to zero, and the
		// player is expected at x 1.
		PlayerLoop.head = new Vector3(0.5f, 0, 0);
		Play.Frames(1);
		Assert.Equal(1f, Play.Player.position.x, 3);

		PlayerLoop.head = new Vector3(0.1f, -0.2f, 0);
		Play.Frames(1);
		Assert.Equal(0.5f, Play.Player.position.x, 3);
		Assert.Equal(0.2f, controller.height);

		// R should recenter on the current head position, which brings the player back to x 0 and
		// restores the height of 2.5.
		Play.Press(KeyCode.R);
		Assert.Equal(0f, Play.Player.position.x, 3);
		Assert.Equal(2.5f, controller.height);
	}

	[Fact]
	public void FallingBelowTheRoofsSlowsTimeAndRestartsTheLevel() {
		Play.Started();
		Play.Frames(100);
		// After 100 frames the player has fallen below the roofs. Time slows to between 0.5 and
		// 0.99, the death screen turns red and partly opaque, and the music pitch follows
		// timeScale.
		Assert.True(Play.Player.position.y < 0);
		Assert.InRange(Time.timeScale, 0.5f, 0.99f);
		var color = Play.Get<MeshRenderer>("Death Screen").material.color;
		Assert.Equal((1f, 0f), (color.r, color.g));
		Assert.InRange(color.a, 0.15f, 0.6f);
		Assert.Equal(Time.timeScale, Play.Get<AudioSource>("Music").pitch, 3);

		Play.Frames(200);
		// After 200 more frames the level has been rebuilt by Level.Build: the run has not
		// started, the player is back at (0, 2.25, 0), and the death screen alpha is 0 again.
		Assert.False(Play.Get<Globals>("Globals").m_gameHasStarted);
		Assert.Equal(new Vector3(0, 2.25f, 0), Play.Player.position);
		Assert.Equal(0f, Play.Get<MeshRenderer>("Death Screen").material.color.a);
	}

	[Fact]
	public void DistanceCountsWholeCarsGainedAndOnlyRises() {
		Play.Started();
		var text = Play.Get<TextMesh>("Distance");
		Play.Player.position += new Vector3(0, 0, 40);
		Play.Frames(1);
		Assert.Equal("1", text.text);
		// Moving back the same 40 must leave the count at "1".
		Play.Player.position -= new Vector3(0, 0, 40);
		Play.Frames(1);
		Assert.Equal("1", text.text);
	}

	[Fact]
	public void BarksPlayByChanceOneAtATime() {
		Play.Load();
		Play.Get<SoundManager>("Sound").m_barkChance = 1;
		// With a chance of 1, the first frame barks. A bark clip lasts 1 s, which is 50 frames of
		// 0.02 s, so the next 45 frames fall inside it and stay quiet. The following 10 frames
		// pass its end, and a new bark plays.
		Assert.Contains("Playing bark", Play.Output(() => Play.Frames(1)));
		Assert.DoesNotContain("bark", Play.Output(() => Play.Frames(45)));
		Assert.Contains("Playing bark", Play.Output(() => Play.Frames(10)));
	}

	[Fact]
	public void EnteringAnOverhangIsLoggedByBothSides() {
		Play.Started();
		Play.Frames(30);
		// The overhang's centre is 7 to the side and 2 ahead, its top is 2.25 - 6.25 + 7 = 3, and
		// it reaches the player only once the player comes within 1 in z. The controller keeps a
		// set of triggers it is already inside, so each side is told only once.
		Object.Instantiate(AmbientGeometry.Instance.overhangs[2], Play.Player.position + new Vector3(7, -6.25f, 2), Quaternion.identity);
		string log = Play.Output(() => Play.Frames(5));
		Assert.Single(log.Split('\n'), line => line.StartsWith("Collided with Overhang 3(Clone)"));
		Assert.Single(log.Split('\n'), line => line.StartsWith("Collided with Player"));
	}
}
