// Stand-in for Unity's UI (UnityEngine.UI) and EventSystem (UnityEngine.EventSystems): the members
// that src/ calls, written from their callers.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current;
		/// <summary>The fingers that the host has over a UI element.</summary>
		public HashSet<int> fingersOverUI = new HashSet<int>();

		public void Awake() { current = this; }

		public bool IsPointerOverGameObject(int pointerId) => fingersOverUI.Contains(pointerId);
	}
}
