/*
 * Checks the game's scripts in a level that Level.build wires and Level.frames runs in 0.1 s
 * steps. The constructor resets the engine's and the services' static state and GameVars before
 * each test, since NewScene keeps most of it between levels. Helpers start a level with its Start
 * calls done, put one finger on the screen or round the wheel, and force parking through its
 * trigger handler. Several tests build levels one after another to check what carries over, such
 * as best times, failures and ad requests.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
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

	/// <summary>
	/// The touch stays in Input.touches after this frame, so later frames see it again until a test
	/// replaces or clears it.
	/// </summary>
	static void drag(float x, float y, float dx, float dy)
	{
		Input.touches = new[] { new Touch { fingerId = 2, phase = TouchPhase.Moved, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy) } };
		Level.frames(1);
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
		GameVars.isLoggedIn = true;
		var level = start();
		// With the start frame this makes 50 frames, 5.0 s, which the test expects as the stored
		// and shown best time.
		Level.frames(49);
		park(level);
		Assert.Equal("doneUpAnimation", level.panel.playing);
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.False(level.pauseButton.interactable);
		Assert.Equal(1, PlayerPrefs.GetInt("level2"));
		Assert.Equal(5, PlayerPrefs.GetInt("level1_time"));
		Assert.Equal("Best time: 5 sec", level.bestTime.text);
		Assert.Equal(new[] { (5L, "YOUR_LEADERBOARD_ID_LEVEL1") }, Social.scores);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_LEVEL1" }, Social.achievements);
		Assert.Equal(1, AdMobAndroid.displays);
	}

	[Fact]
	public void aSlowerRunKeepsTheBestTimeAndAFasterOneReplacesIt()
	{
		// PlayerPrefs outlives each start, so the runs compete: the start frame plus seconds*10+5
		// gives 5.6 s, 8.6 s and 3.6 s, expected to show as 5, 5 and 3.
		foreach (var (seconds, best) in new[] { (5, 5), (8, 5), (3, 3) })
		{
			var level = start();
			Level.frames(seconds * 10 + 5);
			park(level);
			Assert.Equal($"Best time: {best} sec", level.bestTime.text);
		}
	}

	[Fact]
	public void parkingReportsToTheLevelsBoardOnlyWhenSignedIn()
	{
		// Not signed in, so no score; once signed in, level3 is expected to report to its board
		// and level16 with a null one.
		park(start("level3"));
		Assert.Empty(Social.scores);
		GameVars.isLoggedIn = true;
		park(start("level3"));
		park(start("level16"));
		Assert.Equal(new[] { "YOUR_LEADERBOARD_ID_LEVEL3", null }, Social.scores.Select(s => s.board));
	}

	[Fact]
	public void anAxisMovesTheCarInItsFacingScaledByTheSquaredLength()
	{
		var level = start();
		level.car.transform.eulerAngles = new Vector3(0, 90, 0);
		Input.axes["Vertical"] = 0.5f;
		Level.frames(2);
		// 0.5 squared is 0.25, times CharacterMotor's speed 6 and one 0.1 s frame; a yaw of 90
		// turns forward (0, 0, 1) into (1, 0, 0), so the car moves along +x.
		Assert.Equal(0.25 * 6 * 0.1, level.car.transform.position.x, 3);
		Assert.Equal(0, level.car.transform.position.z, 3);
	}

	[Fact]
	public void jumpHeldLiftsTheCarAndItComesBackDown()
	{
		var level = start();
		Input.buttons.Add("Jump");
		Level.frames(3);
		Assert.True(level.car.transform.position.y > 0);
		Input.buttons.Clear();
		Level.frames(20);
		// An exact 0 holds because CharacterMotor clamps a landing to the height it started at;
		// with jumpSpeed 8 and gravity 20 a jump lasts about seven 0.1 s frames.
		Assert.Equal(0, level.car.transform.position.y);
	}

	[Fact]
	public void aFingerRoundTheWheelTurnsItAndItSpringsBackWhenLetGo()
	{
		var level = start();
		wheelThrough(10, 50, 90);
		Assert.Equal(-80, level.wheel.transform.eulerAngles.z, 3);
		Assert.Equal(80 / 360.0, level.wheel.normalizedTurn, 3);
		Input.touches = new Touch[0];
		Level.frames(20);
		Assert.Equal(0, level.wheel.normalizedTurn);
	}

	[Fact]
	public void theWheelStopsAtMaxRotationAndIgnoresATouchOffIt()
	{
		var level = start();
		foreach (var position in new[] { new Vector2(400, 400), new Vector2(400, 0) })
		{
			// Both positions lie outside the wheel's box, so neither touch turns it.
			Input.touches = new[] { new Touch { position = position } };
			Level.frames(1);
		}
		Assert.Equal(0, level.wheel.normalizedTurn);
		level.wheel.MAX_ROTATION = 30;
		wheelThrough(10, 50, 90);
		Assert.Equal(-30, level.wheel.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void theWheelFollowsAFingerAcrossTheTopBothWays()
	{
		var level = start();
		// 340 to 20 crosses the top and is expected to count as 40 degrees; going on from 20 down
		// to 330 is 50 degrees back, ending at +10.
		wheelThrough(340, 350, 0, 10, 20);
		Assert.Equal(-40, level.wheel.transform.eulerAngles.z, 3);
		wheelThrough(10, 0, 350, 340, 330);
		Assert.Equal(10, level.wheel.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void theCabCameraOrbitsItsTargetWithinThePitchLimits()
	{
		var level = start();
		drag(400, 400, 10, 0);
		// A 10-pixel drag gives yaw 4, the pitch starts at 30 and the camera stays 6 units from
		// the car; a -500 drag in y stops at the upper limit of 90.
		Assert.Equal(30, level.cab.transform.eulerAngles.x, 3);
		Assert.Equal(4, level.cab.transform.eulerAngles.y, 3);
		Assert.Equal(6, Vector3.Distance(level.cab.transform.position, level.car.transform.position), 3);
		drag(0, 0, 10, 0);
		Assert.Equal(8, level.cab.transform.eulerAngles.y, 3);
		drag(400, 400, 0, -500);
		Assert.Equal(90, level.cab.transform.eulerAngles.x, 3);
	}

	[Fact]
	public void theCabCameraIgnoresATouchOverTheUiOrOnTheWheelAndWhilePaused()
	{
		var level = start();
		level.events.fingersOverUI.Add(2);
		drag(400, 400, 10, 0);
		level.events.fingersOverUI.Clear();
		// (100, 150) lies on the wheel, so this drag belongs to the steering.
		drag(100, 150, 10, 0);
		level.control.pauseBtn();
		Level.frames(10);
		drag(400, 400, 10, 0);
		Assert.Equal(Vector3.zero, level.cab.transform.eulerAngles);
	}

	[Fact]
	public void theOrbitCameraOrbitsUnlessTheTouchIsOverTheUi()
	{
		var level = start();
		level.events.fingersOverUI.Add(2);
		drag(400, 400, 10, 0);
		Assert.Equal(Vector3.zero, level.orbit.transform.eulerAngles);
		level.events.fingersOverUI.Clear();
		drag(400, 400, 10, 0);
		Assert.Equal(4, level.orbit.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void levelStartRestoresTimeRequestsAnInterstitialAndSlidesTheMessageDown()
	{
		Time.timeScale = 0;
		AudioListener.pause = true;
		var level = start("level1");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.Equal(1, AdMobAndroid.requests);
		Assert.Equal("textDown", level.panel.playing);
		level.control.closeMessage();
		Assert.Equal("textUp", level.panel.playing);
		level = start("level3");
		// NewScene keeps the request counter, so 1 here means level3 asked for none.
		Assert.Null(level.panel.playing);
		Assert.Equal(1, AdMobAndroid.requests);
	}

	[Fact]
	public void pauseFreezesTimeOnceThePanelHasRunAndResumeBringsItBack()
	{
		var level = start();
		level.control.pauseBtn();
		Assert.Equal("pauseUpAnimation", level.panel.playing);
		Assert.True(AudioListener.pause);
		Assert.False(level.pauseButton.interactable);
		Level.frames(9);
		Assert.Equal(1, Time.timeScale);
		Level.frames(1);
		Assert.Equal(0, Time.timeScale);
		level.control.pauseResumeBtn();
		Level.frames(1);
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.True(level.pauseButton.interactable);
		level.control.pauseBtn();
		Level.frames(5);
		// Resuming before the tenth frame is expected to cancel the pending freeze.
		level.control.pauseResumeBtn();
		Level.frames(10);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void restartMainAndNextLoadTheLevelAskedFor()
	{
		var level = start();
		// restartBtn is expected to reload this index, mainBtn index 1, and nextBtn the parking
		// script's next level.
		Application.loadedLevel = 3;
		level.control.restartBtn();
		Assert.Equal(3, Application.requestedLevel);
		level.control.mainBtn();
		Assert.Equal(1, Application.requestedLevel);
		level.control.nextBtn();
		Assert.Equal("level2", Application.requestedLevel);
	}

	[Fact]
	public void aRedPlaneFailsTheLevelOnceAndOtherTagsDoNothing()
	{
		var level = start("level3");
		var kerb = new GameObject("kerb").AddComponent<Collider>();
		level.ground.OnTriggerEnter(kerb);
		level.hit.OnCollisionEnter(new Collision { gameObject = kerb.gameObject });
		level.parking.OnTriggerEnter(kerb);
		Assert.Null(level.panel.playing);
		level.hit.OnCollisionEnter(new Collision { gameObject = new GameObject("wall") { tag = "redplane" } });
		Assert.Equal("failedUpAnimation", level.panel.playing);
		level.panel.playing = null;
		kerb.gameObject.tag = "groundCheck";
		level.ground.OnTriggerEnter(kerb);
		Assert.Null(level.panel.playing);
		Level.frames(10);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void theGroundCheckFailsTheLevelAndEveryThirdFailureShowsAnAd()
	{
		var shown = new List<int>();
		for (int i = 0; i < 3; i++)
		{
			var level = start();
			// The constructor resets GameVars.timesFailed and NewScene leaves it, so the three
			// failures add up; a video is expected on the third.
			level.ground.OnTriggerEnter(new GameObject("ground") { tag = "groundCheck" }.AddComponent<Collider>());
			Level.frames(10);
			shown.Add(Advertisement.shows);
		}
		Assert.Equal(new[] { 0, 0, 1 }, shown);
	}

	[Fact]
	public void aWatchedVideoSkipsToTheNextLevelAndASkippedOneDoesNot()
	{
		var level = start();
		Advertisement.result = ShowResult.Skipped;
		// The stub runs the result callback at once, so each skipBtn can be checked as soon as it
		// returns.
		level.control.skipBtn();
		Assert.Equal(0, PlayerPrefs.GetInt("level2"));
		Assert.Null(Application.requestedLevel);
		Advertisement.result = ShowResult.Finished;
		level.control.skipBtn();
		Assert.Equal(1, PlayerPrefs.GetInt("level2"));
		Assert.Equal("level2", Application.requestedLevel);
	}
}
