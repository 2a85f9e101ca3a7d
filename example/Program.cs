// The start: does the Unity engine's part for one level, as the scene would load it, then plays it
// with a player's input and prints what the game's scripts give back.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds the components that build wires into one level, so Main and the tests can drive and read
/// them.
/// </summary>
public class Level {

	public FPSInputController car;
	public Parkingspace parking;
	public groundCheck ground;
	public hitSomething hit;
	public Collider parkingTrigger;
	public TouchSteering wheel;
	public cabCam cab;
	public cameraRotation orbit;
	public controlScript control;
	public Animation panel;
	public Text bestTime;
	public Button pauseButton;
	public EventSystem events;

	/// <summary>
	/// Loads the level's scene with its public fields wired as the scene file would. The steering
	/// wheel stands at screen pixel (100, 100), 200 pixels across, before its own camera.
	/// </summary>
	public static Level build (string levelName) {
		// NewScene drops the old scene, its coroutines and the level clock but keeps timeScale,
		// PlayerPrefs, input and the service counters across builds.
		Engine.NewScene();
		// Set before any AddComponent, because AddComponent runs each behaviour's Awake at once.
		Application.loadedLevelName = levelName;
		var level = new Level();

		var hud = new GameObject("hud");
		level.panel = hud.AddComponent<Animation>();
		// One second long: the tests expect pausing to freeze time only on the tenth 0.1 s frame.
		level.panel.clip = new AnimationClip { length = 1 };
		level.bestTime = hud.AddComponent<Text>();
		level.control = hud.AddComponent<controlScript>();
		level.control.hudHolder = hud;
		level.control.timeText = level.bestTime;
		level.pauseButton = new GameObject("pauseButton") { tag = "controlButton" }.AddComponent<Button>();
		// Its Awake makes it EventSystem.current, whose fingersOverUI set answers the
		// pointer-over-UI checks.
		level.events = new GameObject("EventSystem").AddComponent<EventSystem>();

		var car = new GameObject("car");
		level.car = car.AddComponent<FPSInputController>();
		level.parking = car.AddComponent<Parkingspace>();
		level.parking.nextLevelName = "level2";
		level.parking.controllerGui = level.control;
		level.control.parkingScript = level.parking;
		level.ground = car.AddComponent<groundCheck>();
		level.ground.guiController = level.control;
		level.hit = car.AddComponent<hitSomething>();
		level.hit.guiController = level.control;
		level.parkingTrigger = new GameObject("parkingSpace") { tag = "ParkingTrigger" }.AddComponent<Collider>();
		// Nothing in the engine fires this trigger; Parkingspace.OnTriggerEnter is called with it
		// directly.
		level.parkingTrigger.transform.position = new Vector3(0, 0, 50);

		var wheelCamera = new GameObject("wheelCamera").AddComponent<Camera>();
		// With zero rotation, pixel (x, y) becomes a ray from (x, y, -10) along +z, so the
		// 200-pixel box round (100, 100) catches (100, 150) and misses (400, 400).
		wheelCamera.transform.position = new Vector3(0, 0, -10);
		var wheel = new GameObject("steeringWheel");
		wheel.transform.position = new Vector3(100, 100, 0);
		wheel.AddComponent<Collider>().size = new Vector3(200, 200, 1);
		level.wheel = wheel.AddComponent<TouchSteering>();
		level.wheel.camToUse = wheelCamera;

		level.cab = new GameObject("cabCamera").AddComponent<cabCam>();
		level.cab.target = car.transform;
		level.cab.steeringWheel = level.wheel;
		level.orbit = new GameObject("orbitCamera").AddComponent<cameraRotation>();
		level.orbit.target = car.transform;
		return level;
	}

	/// <summary>A finger on the wheel, at the given angle clockwise from its top.</summary>
	public static Touch onWheel (float angle) {
		// Radius 80 about the centre (100, 100): 0 degrees gives (100, 180), the top, and 90 gives
		// (180, 100).
		var radians = angle / Mathf.Rad2Deg;
		return new Touch { fingerId = 1, phase = TouchPhase.Moved, position = new Vector2(100 + 80 * MathF.Sin(radians), 100 + 80 * MathF.Cos(radians)) };
	}

	/// <summary>
	/// RunFrame scales the 0.1 s by Time.timeScale, so at timeScale 0 the level clock and every
	/// WaitForSeconds stand still.
	/// </summary>
	public static void frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.RunFrame(0.1f);
	}

	public static void Main () {
		GameVars.isLoggedIn = true;
		var level = build("level1");
		frames(1);
		// On level1 the tests expect the message to slide down and one interstitial to be
		// requested.
		Console.WriteLine($"level1 loaded: message '{level.panel.playing}', interstitial requested {Prime31.AdMobAndroid.requests}");

		Input.axes["Vertical"] = 1;
		frames(10);
		Input.axes.Clear();
		Console.WriteLine($"drove forward 1 s: car at {level.car.transform.position}");

		// The tests expect the wheel to turn clockwise, a negative z, by the angle swept since the
		// first touch, so 10 to 90 gives -80.
		foreach (var angle in new[] { 10, 30, 50, 70, 90 })
		{
			Input.touches = new[] { onWheel(angle) };
			frames(1);
			Console.WriteLine($"finger at {angle} deg on the wheel: wheel z {level.wheel.transform.eulerAngles.z}, normalizedTurn {level.wheel.normalizedTurn}");
		}
		Input.touches = new Touch[0];
		frames(20);
		Console.WriteLine($"let go for 2 s: wheel z {level.wheel.transform.eulerAngles.z}, normalizedTurn {level.wheel.normalizedTurn}");

		// Finger 2 at (400, 400) is off the wheel, so the drag goes to the cameras.
		Input.touches = new[] { new Touch { fingerId = 2, phase = TouchPhase.Moved, position = new Vector2(400, 400), deltaPosition = new Vector2(30, -100) } };
		frames(1);
		// Cleared, or later frames would see the same drag again.
		Input.touches = new Touch[0];
		Console.WriteLine($"finger dragged across the screen: cab camera pitch {level.cab.transform.eulerAngles.x}, yaw {level.cab.transform.eulerAngles.y}");

		level.control.pauseBtn();
		frames(10);
		Console.WriteLine($"paused: timeScale {Time.timeScale}, pause button interactable {level.pauseButton.interactable}");
		level.control.pauseResumeBtn();
		frames(1);
		Console.WriteLine($"resumed: timeScale {Time.timeScale}, pause button interactable {level.pauseButton.interactable}");

		// The ten frames let the done panel run before time freezes.
		level.parking.OnTriggerEnter(level.parkingTrigger);
		frames(10);
		Console.WriteLine($"parked: panel '{level.panel.playing}', '{level.bestTime.text}', level2 unlocked {PlayerPrefs.GetInt("level2")}, timeScale {Time.timeScale}");
		Console.WriteLine($"reported: score {Social.scores[0]}, achievement {Social.achievements[0]}; interstitials shown {Prime31.AdMobAndroid.displays}");
	}
}
