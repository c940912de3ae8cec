using UnityEngine;
using Xunit;

/// <summary>One test for each job of the game, through level 0 as the start program builds it.</summary>
public class JobTests {
	[Fact]
	public void SpaceStartsTheRunOnceAndHidesThePulsingPrompt() {
		Play.Load();
		var prompt = GameObject.Find("Start Prompt").transform;
		Play.Frames(10);
		float early = prompt.localScale.x;
		Play.Frames(40);
		Assert.InRange(early, 2.6f, 3f);
		Assert.InRange(prompt.localScale.x, early + 0.1f, 3f);
		Assert.False(Play.Get<Globals>("Globals").m_gameHasStarted);
		Assert.Equal(0f, GameObject.Find("Player").transform.position.z);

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
			PlayerLoop.click = true;
			Play.Frames(1);
		});
		Assert.Contains("Playing all aboard on Sound", log);
		Assert.True(Play.Get<Globals>("Globals").m_gameHasStarted);
	}
}
