/*
 * Tests drive the game through Play and PlayerLoop's static fields, then check position,
 * grounding, frame count or printed output; each test first calls Play.Started or Play.Load.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: when a jump may start, and what the start program refuses.</summary>
public class RuleTests {
	[Fact]
	public void NoJumpWhileAirborne() {
		Play.Started();
		float y = Play.Player.position.y;
		Play.Press(KeyCode.Space);
		// Expects a rise of (60 - 9.82) * 0.02 = 1.0036, compared to three decimals.
		Assert.Equal(y + (60 - 9.82f) * 0.02f, Play.Player.position.y, 3);
	}

	[Fact]
	public void HeadsetJumpNeedsAFullBufferOfRisingHeights() {
		Play.Started();
		Play.Frames(30);
		PlayerLoop.vr = true;
		// Nine frames with heights 0.02 through 0.18 while grounded; the next frame, at 0.2, must
		// print the jump.
		for (int i = 1; i < 10; i++) {
			PlayerLoop.head = new Vector3(0, 0.02f * i, 0);
			Play.Frames(1);
		}
		Assert.True(Play.Get<CharacterController>("Player").isGrounded);
		PlayerLoop.head = new Vector3(0, 0.2f, 0);
		Assert.Contains("Playing jump on Player", Play.Output(() => Play.Frames(1)));
	}

	[Fact]
	public void UnknownCommandOrBadNumberRunsNothing() {
		Play.Load();
		Assert.StartsWith("usage", Play.Output(() => Program.Command("jump")));
		Assert.StartsWith("usage", Play.Output(() => Program.Command("frames two")));
		// Neither rejected command advanced the frame counter.
		Assert.Equal(0, PlayerLoop.frame);
		Assert.Contains("frame 3 ", Play.Output(() => Program.Command("frames 3")));
	}
}
