// Stand-in for Unity's engine: the scene loader and the frame loop that the console player drives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;

			public Invocation(MonoBehaviour target, string method, float time)
			{
				this.target = target;
				this.method = method;
				this.time = time;
			}
		}

		public const float FRAME_TIME = 1f / 60f;

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Object> destroyList = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static int building;

		public static string loadedScene { get; private set; }
		public static bool quitRequested { get; internal set; }
		public static IEnumerable<GameObject> rootObjects { get { return roots.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Leaves the object out of every scene, like a prefab asset; Instantiate makes live copies.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			roots.Remove(go);
			markPrefab(go);
			return go;
		}

		static void markPrefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (Component c in go.components) behaviours.Remove(c as MonoBehaviour);
			foreach (Transform child in go.transform.children) markPrefab(child.gameObject);
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in roots.ToArray()) {
				if (!go.dontDestroyOnLoad) destroyNow(go);
			}
			Time.timeSinceLevelLoad = 0;
			List<GameObject> kept = new List<GameObject>(roots);
			building++;
			scenes[name]();
			building--;
			loadedScene = name;
			foreach (GameObject go in roots.ToArray()) {
				if (!kept.Contains(go) && go.activeInHierarchy) activate(go);
			}
		}

		/// <summary>Runs one frame: Start, Update, due invokes, destroys, then a requested scene load.</summary>
		public static void Frame()
		{
			Time.advance();
			Input.beginFrame();
			MonoBehaviour[] snapshot = behaviours.ToArray();
			foreach (MonoBehaviour b in snapshot) {
				if (!b.destroyed && !b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					b.call("Start");
				}
			}
			foreach (MonoBehaviour b in snapshot) {
				if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) b.call("Update");
			}
			while (true) {
				Invocation next = null;
				foreach (Invocation i in invokes) {
					if (i.time <= Time.time && (next == null || i.time < next.time)) next = i;
				}
				if (next == null) break;
				invokes.Remove(next);
				if (!next.target.destroyed) next.target.call(next.method);
			}
			foreach (Object o in destroyList.ToArray()) destroyNow(o);
			destroyList.Clear();
			Input.endFrame();
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / FRAME_TIME);
			for (int i = 0; i < frames && !quitRequested; i++) Frame();
		}

		public static void ApplicationPause(bool paused) { broadcast("OnApplicationPause", paused); }

		public static void ApplicationQuit()
		{
			broadcast("OnApplicationQuit", null);
			quitRequested = true;
		}

		static void broadcast(string message, object value)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) b.call(message, value);
			}
		}

		/// <summary>Clears every object, scene and timer, for a fresh start in tests.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) destroyNow(go);
			roots.Clear();
			behaviours.Clear();
			invokes.Clear();
			destroyList.Clear();
			pendingScene = null;
			loadedScene = null;
			quitRequested = false;
			Time.reset();
			Input.endFrame();
			Application.platform = RuntimePlatform.LinuxPlayer;
		}

		internal static void requestScene(string name) { pendingScene = name; }

		internal static void componentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.gameObject.isPrefab) return;
			behaviours.Add(b);
			if (building == 0 && c.gameObject.activeInHierarchy) {
				b.awoken = true;
				b.call("Awake");
				if (b.enabled && !b.destroyed && c.gameObject.activeInHierarchy) b.call("OnEnable");
			}
		}

		internal static void activationChanged(GameObject go, bool was)
		{
			if (building > 0 || go.isPrefab || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) activate(go);
			else deactivate(go);
		}

		static void activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) {
					b.awoken = true;
					b.call("Awake");
				}
				if (b.enabled && !b.destroyed && go.activeInHierarchy) b.call("OnEnable");
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeInHierarchy) activate(child.gameObject);
			}
		}

		static void deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken && b.enabled && !b.destroyed) b.call("OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) deactivate(child.gameObject);
			}
		}

		internal static GameObject clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject copy = copyTree(original, map);
			foreach (Object o in map.Values) {
				if (o is Component && !(o is Transform)) remap((Component)o, map);
			}
			building--;
			if (copy.activeInHierarchy) activate(copy);
			return copy;
		}

		static GameObject copyTree(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			if (!original.activeSelf) copy.SetActive(false);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			foreach (Component c in original.components) {
				if (c is Transform) continue;
				Component cc = c.shallowCopy();
				cc.gameObject = copy;
				cc.destroyed = false;
				MonoBehaviour b = cc as MonoBehaviour;
				if (b != null) {
					b.awoken = false;
					b.started = false;
				}
				copy.components.Add(cc);
				map[c] = cc;
				componentAdded(cc);
			}
			foreach (Transform child in original.transform.children) {
				copyTree(child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>
		/// Object references held inside lists and arrays keep pointing at the original tree, and
		/// arrays stay as shallowCopy left them; Unity's Instantiate gives the copy its own arrays
		/// and points references into the cloned tree at the copies.
		/// </summary>
		static void remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped)) f.SetValue(c, mapped);
					else if (value is System.Collections.IList && !(value is Array)) f.SetValue(c, Activator.CreateInstance(value.GetType(), value));
				}
			}
		}

		internal static void destroyLater(Object obj)
		{
			if (obj != null && !destroyList.Contains(obj)) destroyList.Add(obj);
		}

		internal static void destroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken) {
					if (b.enabled && c.gameObject.activeInHierarchy) b.call("OnDisable");
					b.call("OnDestroy");
				}
				c.gameObject.components.Remove(c);
				forget(c);
				return;
			}
			if (go.activeInHierarchy && !go.isPrefab) deactivate(go);
			destroyTree(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			roots.Remove(go);
		}

		static void destroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) destroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.awoken && !b.destroyed) b.call("OnDestroy");
				forget(c);
			}
			go.destroyed = true;
		}

		static void forget(Component c)
		{
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Remove(b);
			invokes.RemoveAll(i => i.target == b);
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }

		internal static void advance()
		{
			// Every frame lasts exactly FRAME_TIME, so deltaTime never varies and
			// realtimeSinceStartup counts frames rather than wall-clock time, unlike Unity.
			unscaledDeltaTime = Engine.FRAME_TIME;
			deltaTime = Engine.FRAME_TIME * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += unscaledDeltaTime;
		}

		internal static void reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0;
			timeScale = 1f;
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// Only stored here: Time.advance always steps by FRAME_TIME whatever this holds, while
		/// Unity uses it to pace frames.
		/// </summary>
		public static int targetFrameRate = -1;

		public static void Quit()
		{
			Debug.Log("[Application] Quit");
			// Unity closes the player and sends OnApplicationQuit itself; this only sets the flag,
			// and the console player then calls Engine.ApplicationQuit to broadcast the message.
			Engine.quitRequested = true;
		}

		public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
		public static void LoadLevel(string name) { Engine.requestScene(name); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields here, whereas Unity's Screen.width and Screen.height are
		/// read-only and report the actual window size.
		/// </summary>
		public static int width = 640;
		public static int height = 960;
	}
}
