// Stand-in for Unity's engine: injected input, the camera ray and the 2D raycast against box colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<KeyCode> pendingKeys = new List<KeyCode>();
		static List<KeyCode> keys = new List<KeyCode>();
		static bool pendingClick;
		static bool click;
		static Touch[] pendingTouches = new Touch[0];

		public static Vector3 mousePosition;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && click; }

		/// <summary>The key is down during the next frame.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

		/// <summary>The mouse is pressed at this screen point during the next frame.</summary>
		public static void Click(Vector3 position)
		{
			mousePosition = position;
			pendingClick = true;
		}

		/// <summary>These touches are seen during the next frame.</summary>
		public static void SetTouches(params Touch[] next) { pendingTouches = next; }

		internal static void beginFrame()
		{
			keys = pendingKeys;
			pendingKeys = new List<KeyCode>();
			click = pendingClick;
			pendingClick = false;
			touches = pendingTouches;
			pendingTouches = new Touch[0];
		}

		internal static void endFrame()
		{
			keys.Clear();
			click = false;
			touches = new Touch[0];
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public static Camera main {
			get {
				foreach (GameObject root in Engine.roots) {
					Camera[] cameras = root.GetComponentsInChildren<Camera>();
					if (cameras.Length > 0) return cameras[0];
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, -100f), new Vector3(0, 0, 1));
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (GameObject root in Engine.roots.ToArray()) {
				foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>()) {
					if (!box.enabled) continue;
					Vector3 scale = box.transform.lossyScale;
					Vector3 centre = box.transform.position + Vector3.Scale(scale, box.center);
					float halfWidth = Mathf.Abs(box.size.x * scale.x) / 2f;
					float halfHeight = Mathf.Abs(box.size.y * scale.y) / 2f;
					if (Mathf.Abs(ray.origin.x - centre.x) <= halfWidth && Mathf.Abs(ray.origin.y - centre.y) <= halfHeight) {
						hit.collider = box;
						return true;
					}
				}
			}
			return false;
		}
	}
}
