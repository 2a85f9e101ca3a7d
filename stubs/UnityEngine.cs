// Stand-in for the Unity engine (UnityEngine), which doesn't run here: the members that src/ calls,
// written from their callers, and the engine's part that a host needs (Engine: one frame at a time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The player loop: the host builds a scene with AddComponent, then calls RunFrame once a frame.</summary>
	public static class Engine
	{
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<(IEnumerator routine, double due)> coroutines = new List<(IEnumerator, double)>();
		internal static double time;

		public static void RunFrame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			time += Time.deltaTime;
			Time.timeSinceLevelLoad = (float)time;
			foreach (var b in behaviours.ToArray())
				if (!b.started) { b.started = true; call(b, "Start"); }
			foreach (var b in behaviours.ToArray())
				call(b, "Update");
			foreach (var c in coroutines.ToArray())
				if (time >= c.due - 1e-6) { coroutines.Remove(c); resume(c.routine); }
		}

		/// <summary>A level load: the scene, its coroutines and the level's time go; the rest stays.</summary>
		public static void NewScene()
		{
			GameObject.all.Clear();
			behaviours.Clear();
			coroutines.Clear();
			time = Time.timeSinceLevelLoad = 0;
		}

		/// <summary>A fresh start of the player: no scene, nothing stored, no input, nothing asked of a service.</summary>
		public static void Reset()
		{
			NewScene();
			Time.timeScale = 1;
			AudioListener.pause = false;
			Screen.sleepTimeout = 0;
			PlayerPrefs.values.Clear();
			Input.touches = new Touch[0];
			Input.axes.Clear();
			Input.buttons.Clear();
			Application.requestedLevel = null;
			Social.scores.Clear();
			Social.achievements.Clear();
			Advertisements.Advertisement.shows = 0;
			Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
			Prime31.AdMobAndroid.ready = false;
			Prime31.AdMobAndroid.requests = Prime31.AdMobAndroid.displays = 0;
		}

		internal static void call(MonoBehaviour b, string method) =>
			b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);

		internal static void resume(IEnumerator routine)
		{
			if (routine.MoveNext())
				coroutines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}
	}

	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		/// <summary>Adds what the type's [RequireComponent] names first, then the component, and calls its Awake.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.behaviours.Add(behaviour);
				Engine.call(behaviour, "Awake");
			}
			return component;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; the engine resumes it when its wait is over.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.resume(routine);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			StartCoroutine(repeat(GetType().GetMethod(methodName), time, repeatRate));

		/// <summary>Each frame, calls the method once for every repeat that has fallen due since the last.</summary>
		IEnumerator repeat(MethodInfo method, float time, float repeatRate)
		{
			var due = Engine.time + time;
			while (true)
			{
				for (; due <= Engine.time + 1e-6; due += repeatRate)
					method.Invoke(this, null);
				yield return null;
			}
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = new Quaternion(value); }

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public record struct Vector2(float x, float y)
	{
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public override string ToString() => $"({x}, {y}, {z})";

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	}

	/// <summary>Held as its Euler angles in degrees, turned about z, then x, then y (left-handed).</summary>
	public record struct Quaternion(Vector3 eulerAngles)
	{
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(new Vector3(x, y, z));

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x = q.eulerAngles.x / Mathf.Rad2Deg, y = q.eulerAngles.y / Mathf.Rad2Deg, z = q.eulerAngles.z / Mathf.Rad2Deg;
			v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(x) - v.z * MathF.Sin(x), v.y * MathF.Sin(x) + v.z * MathF.Cos(x));
			return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, v.z * MathF.Cos(y) - v.x * MathF.Sin(y));
		}
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float Abs(float f) => Math.Abs(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
		public int fingerId;
	}

	/// <summary>The host sets the fingers, axes and held buttons of the frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons = new HashSet<string>();

		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
	}

	/// <summary>Orthographic: a screen pixel is one unit across the camera's plane; the ray runs along its forward.</summary>
	public class Camera : Component
	{
		public Ray ScreenPointToRay(Vector2 position) =>
			new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0), transform.rotation * Vector3.forward);
	}

	public record struct Ray(Vector3 origin, Vector3 direction);

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	/// <summary>An axis-aligned box of the given size around its transform's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		/// <summary>The nearest hit of the ray on any collider in the scene.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default;
			var nearest = float.PositiveInfinity;
			foreach (var collider in GameObject.all.Select(g => g.GetComponent<Collider>()).Where(c => c != null))
			{
				float near = 0, far = float.PositiveInfinity;
				var center = collider.transform.position;
				slab(ray.origin.x, ray.direction.x, center.x, collider.size.x / 2, ref near, ref far);
				slab(ray.origin.y, ray.direction.y, center.y, collider.size.y / 2, ref near, ref far);
				slab(ray.origin.z, ray.direction.z, center.z, collider.size.z / 2, ref near, ref far);
				if (near <= far && near < nearest)
				{
					nearest = near;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = collider };
				}
			}
			return hitInfo.collider != null;
		}

		static void slab(float origin, float direction, float center, float half, ref float near, ref float far)
		{
			float t1 = (center - half - origin) / direction, t2 = (center + half - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Component
	{
		public AnimationClip clip;
		/// <summary>The clip last asked for.</summary>
		public string playing;

		public void Play(string animation) => playing = animation;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/PATH.* beside the program.</summary>
		public static Object Load(string path)
		{
			var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static int loadedLevel;
		/// <summary>What LoadLevel was last asked for: a build index or a scene name.</summary>
		public static object requestedLevel;

		public static void LoadLevel(int index) => requestedLevel = index;
		public static void LoadLevel(string name) => requestedLevel = name;
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int>();

		public static void SetInt(string key, int value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.GetValueOrDefault(key, defaultValue);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
		public static float timeSinceLevelLoad;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>Stand-in for the signed-in leaderboard service: records each report, and each succeeds.</summary>
	public static class Social
	{
		public static List<(long score, string board)> scores = new List<(long, string)>();
		public static List<string> achievements = new List<string>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add((score, board));
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements.Add(achievementID);
			callback(true);
		}
	}
}
