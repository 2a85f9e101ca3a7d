using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the game's scripts, in a level built and run as example/ does the engine's part.</summary>
public class JobTests
{
	public JobTests()
	{
		Engine.Reset();
		GameVars.isLoggedIn = false;
		GameVars.timesFailed = 0;
	}

	static Level start(string levelName = "level1")
	{
		var level = Level.build(levelName);
		Level.frames(1);
		return level;
	}

	static void wheelThrough(params float[] angles)
	{
		foreach (var angle in angles)
		{
			Input.touches = new[] { Level.onWheel(angle) };
			Level.frames(1);
		}
	}

	static void park(Level level)
	{
		level.parking.OnTriggerEnter(level.parkingTrigger);
		Level.frames(10);
	}

	[Fact]
	public void parkingFinishesTheLevelOnceThePanelHasRun()
	{
		var level = start();
		Level.frames(49);
		park(level);
		Assert.Equal("doneUpAnimation", level.panel.playing);
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.False(level.pauseButton.interactable);
		Assert.Equal(1, PlayerPrefs.GetInt("level2"));
		Assert.Equal(5, PlayerPrefs.GetInt("level1_time"));
		Assert.Equal("Best time: 5 sec", level.bestTime.text);
	}

	[Fact]
	public void theWheelFollowsAFingerAcrossTheTopBothWays()
	{
		var level = start();
		wheelThrough(340, 350, 0, 10, 20);
		Assert.Equal(-40, level.wheel.transform.eulerAngles.z, 3);
		wheelThrough(10, 0, 350, 340, 330);
		Assert.Equal(10, level.wheel.transform.eulerAngles.z, 3);
	}
}
