// Stand-in for the Unity player itself: the scene, the frame loop and the messages it sends.
// The host program (the example or a test) builds the scene, sets input and runs frames here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static float deltaTime = 1f / 60;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly HashSet<int> mouseButtons = new HashSet<int>();
		public static Vector3 pointer = new Vector3(-100000, -100000, 0);
		// Called with the level name when Application.LoadLevel has cleared the scene.
		public static Action<string> sceneBuilder;

		// What the game did that has no screen or speaker here, for the host to read.
		public static bool quit;
		public static readonly List<string> evals = new List<string>();
		public static readonly List<AudioClip> played = new List<AudioClip>();
		public static readonly List<string> log = new List<string>();
		public static readonly List<GUI.Drawn> screen = new List<GUI.Drawn>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static readonly List<Event> guiEvents = new List<Event>();
		internal static string levelToLoad;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static float fixedTime;
		static Collider2D hovered;

		class Routine { public MonoBehaviour owner; public IEnumerator body; public int frame; public float until; public WWW www; }

		// A GameObject kept out of the scene, to be copied with Instantiate: it gets no messages.
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

		public static void GuiEvent(EventType type, float x, float y) =>
			guiEvents.Add(new Event { type = type, mousePosition = new Vector2(x, y) });

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.time += deltaTime;
			Input.Advance();
			Dispatch(null);
			for (fixedTime += deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
			{
				Time.inFixedStep = true;
				Dispatch("FixedUpdate");
				Physics2D.Step();
				Time.inFixedStep = false;
			}
			MouseOver();
			Dispatch("Update");
			foreach (Animator animator in Live<Animator>()) animator.Advance(deltaTime);
			foreach (Event e in guiEvents.ToList().Append(new Event { type = EventType.Repaint }))
			{
				Event.current = e;
				if (e.type == EventType.Repaint) screen.Clear();
				// Each queued mouse event gets its own OnGUI pass, followed by one Repaint. Unity
				// also sends Layout passes, which this stub never does.
				Dispatch("OnGUI");
			}
			guiEvents.Clear();
			// Coroutines resume here, after OnGUI and the animators. Unity resumes those waiting
			// on null or WaitForSeconds after Update, before rendering.
			RunRoutines();
			foreach (var due in destroys.Where(d => d.time <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.obj);
			}
			if (levelToLoad != null) LoadLevel();
		}

		// Clears everything for a new run: scene, prefabs, time, input and records.
		public static void Reset()
		{
			foreach (GameObject o in objects.ToList()) DestroyNow(o);
			destroys.Clear(); routines.Clear(); guiEvents.Clear(); keys.Clear(); mouseButtons.Clear();
			evals.Clear(); played.Clear(); log.Clear(); screen.Clear();
			Time.time = fixedTime = 0; deltaTime = 1f / 60; quit = false; levelToLoad = null; hovered = null; sceneBuilder = null;
			pointer = new Vector3(-100000, -100000, 0);
			Input.Advance(); Input.Advance();
			Application.platform = RuntimePlatform.WindowsWebPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevelName = "";
			AudioListener.volume = 1;
			Physics2D.touching.Clear();
		}

		static void LoadLevel()
		{
			string level = levelToLoad;
			levelToLoad = null;
			foreach (GameObject o in objects.Where(o => !o.transform.root.gameObject.prefab).ToList()) DestroyNow(o);
			Application.loadedLevelName = level;
			sceneBuilder?.Invoke(level);
		}

		internal static IEnumerable<T> Live<T>() where T : Behaviour =>
			objects.Where(o => o.live).SelectMany(o => o.components.OfType<T>()).Where(c => c.enabled).ToList();

		// Sends a frame message to every enabled script of every live object; Start comes first.
		static void Dispatch(string message)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
			{
				if (mb.destroyed || !mb.gameObject.live || !mb.enabled) continue;
				if (!mb.started)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
				if (message != null) Call(mb, message, null);
			}
		}

		internal static void Send(GameObject go, string message, object arg)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.enabled && !mb.destroyed) Call(mb, message, arg);
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name, args), out MethodInfo m))
			{
				var all = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == name);
				m = methods[(type, name, args)] = all.FirstOrDefault(x => x.GetParameters().Length == args)
					?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
			}
			return m;
		}

		// Calls a message by name whatever its access; an exception is logged and the frame goes on.
		static void Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = Method(mb.GetType(), name, arg == null ? 0 : 1);
			if (m == null) return;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Call(mb, "Awake", null);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.live) return;
			foreach (Transform t in go.transform.Tree().ToList())
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (t.gameObject.live) Awake(mb);
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped))
							f.SetValue(c, mapped);
			copy.name = original.name + "(Clone)";
			copy.prefab = false;
			copy.transform.parentTransform = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			AwakeTree(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = (GameObject)original.Copy();
			map[original] = copy;
			copy.components = original.components.Select(c =>
			{
				var k = (Component)c.Copy();
				map[c] = k;
				if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
				return k;
			}).ToList();
			copy.transform.children = original.transform.children.Select(child => CopyTree(child.gameObject, map).transform).ToList();
			objects.Add(copy);
			return copy;
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) OnDestroy(c);
				go.transform.parent = null;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				OnDestroy(c);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void OnDestroy(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
			c.destroyed = true;
		}

		// The nearest collider under the pointer gets OnMouseOver each frame, OnMouseExit when left.
		static void MouseOver()
		{
			Vector2 p = Input.mousePosition;
			Collider2D over = Live<Collider2D>().Where(c => c.Contains(p)).OrderBy(c => c.transform.position.z).FirstOrDefault();
			// No OnMouseEnter is sent here, and OnMouseOver starts at once. Unity would send
			// OnMouseEnter when the pointer first reaches a collider.
			if (hovered != over && hovered) Send(hovered.gameObject, "OnMouseExit", null);
			hovered = over;
			if (over) Send(over.gameObject, "OnMouseOver", null);
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Resume(new Routine { owner = owner, body = body });

		static void Resume(Routine r)
		{
			try
			{
				if (!r.body.MoveNext()) return;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return;
			}
			r.frame = Time.frameCount;
			r.www = r.body.Current as WWW;
			// Any other yielded value, such as a nested IEnumerator, waits only one frame here.
			// Unity would wait for that inner routine to finish.
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routines.Add(r);
		}

		// Each frame: a routine resumes when its wait is over; a WWW is waited for until done.
		static void RunRoutines()
		{
			foreach (Routine r in routines.ToList())
			{
				if (r.frame == Time.frameCount || r.until > Time.time + 1e-5f) continue;
				routines.Remove(r);
				// Only a destroyed owner drops its routine here. Unity stops an object's
				// coroutines when the object is deactivated, but an inactive owner keeps resuming
				// in this stub.
				if (!r.owner) continue;
				r.www?.Wait();
				Resume(r);
			}
		}
	}
}
