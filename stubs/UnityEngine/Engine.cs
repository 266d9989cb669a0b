// Stand-in for the Unity engine's player loop: scenes, messages found by name, coroutines, fixed
// physics steps with trigger messages, Instantiate and Destroy. Its public members are the few calls
// a host needs to drive it: register scenes, run for a time, hold a key, click a GUI label, name the
// PlayerPrefs file and look at the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static string clickLabel;
		internal static string sceneName = "";
		internal static bool quit;

		static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<GameObject> doomed = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static double time, fixedTime;
		internal static int frameCount;
		static bool building, inFrame;
		static string pendingScene;

		/// <summary>
		/// A fresh start: no objects or scenes, time 0, the given random seed and PlayerPrefs file.
		/// </summary>
		public static void Reset(int seed, string prefsFile)
		{
			objects.Clear();
			held.Clear();
			loads.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			coroutines.Clear();
			doomed.Clear();
			touching.Clear();
			clickLabel = pendingScene = null;
			sceneName = "";
			quit = building = inFrame = false;
			time = fixedTime = 0;
			frameCount = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			GUI.color = Color.white;
			Random.source = new System.Random(seed);
			PlayerPrefs.Reset(prefsFile);
			Services.Reset();
		}

		public static void RegisterScene(int index, string name, Action build)
		{
			sceneNames[index] = name;
			sceneBuilders[name] = build;
		}

		/// <summary>
		/// True once Application.Quit was called.
		/// </summary>
		public static bool Quitting {
			get { return quit; }
		}

		public static IEnumerable<GameObject> Objects {
			get { return objects.ToArray(); }
		}

		/// <summary>
		/// Holds the key down from the next frame on.
		/// </summary>
		public static void Hold(KeyCode key)
		{
			held.TryAdd(key, frameCount + 1);
		}

		public static void Release(KeyCode key)
		{
			held.Remove(key);
		}

		/// <summary>
		/// The next OnGUI pass sees a click on the GUI.Button with this label.
		/// </summary>
		public static void Click(string label)
		{
			clickLabel = label;
		}

		/// <summary>
		/// Runs frames of 1/60 s for this long, or until Application.Quit.
		/// </summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !quit; i++)
				Frame();
		}

		static void Frame()
		{
			inFrame = true;
			frameCount++;
			float dt = FrameTime * Time.timeScale;
			time += dt;
			RunStarts();
			while (fixedTime + FixedStep <= time + 1e-7) {
				fixedTime += FixedStep;
				Time.deltaTime = FixedStep;
				Broadcast("FixedUpdate");
				foreach (GameObject g in objects.ToArray())
					foreach (Rigidbody2D body in g.components.OfType<Rigidbody2D>())
						if (g.activeInHierarchy && !body.isKinematic)
							body.position = body.position + body.velocity * FixedStep;
				Triggers();
				Resume(true);
			}
			Time.deltaTime = dt;
			RunStarts();
			Broadcast("Update");
			Resume(false);
			Broadcast("LateUpdate");
			// OnGUI runs once a frame here, while Unity calls it at least twice a frame (once for
			// each GUI event, such as layout and repaint).
			Broadcast("OnGUI");
			clickLabel = null;
			foreach (GameObject g in doomed.ToArray())
				DestroyNow(g);
			doomed.Clear();
			foreach (AsyncOperation op in loads.ToArray()) {
				// Progress rises by 0.1 a frame to 0.9 over nine passes of this loop, whatever the
				// scene, whereas Unity's follows the real loading work. With activation allowed,
				// the switch comes on the tenth pass.
				if (op.steps < 9)
					op.progress = ++op.steps / 10f;
				else if (op.allowSceneActivation) {
					loads.Remove(op);
					LoadScene(sceneNames[op.scene]);
					op.progress = 1;
					op.isDone = true;
				}
			}
			inFrame = false;
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		internal static void RequestLoad(string name)
		{
			if (inFrame)
				pendingScene = name;
			else
				LoadScene(name);
		}

		/// <summary>
		/// Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes its
		/// active objects in the order they were made.
		/// </summary>
		static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform.parentT is null && !g.keepOnLoad)
					DestroyNow(g);
			sceneName = name;
			building = true;
			try {
				sceneBuilders[name]();
			} finally {
				building = false;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					Activated(g);
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
		{
			return g.components.OfType<MonoBehaviour>().ToArray();
		}

		static void RunStarts()
		{
			foreach (GameObject g in objects.ToArray())
				foreach (MonoBehaviour b in Behaviours(g))
					if (b.awoken && !b.started && b.enabled && !b.destroyed && g.activeInHierarchy) {
						b.started = true;
						Call(b, "Start");
					}
		}

		static void Broadcast(string message)
		{
			foreach (GameObject g in objects.ToArray())
				foreach (MonoBehaviour b in Behaviours(g))
					if (b.started && b.enabled && !b.destroyed && g.activeInHierarchy)
						Call(b, message);
		}

		static void Call(MonoBehaviour b, string message, params object[] args)
		{
			Type type = b.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if (!messages.TryGetValue(key, out method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				messages[key] = method;
			}
			if (method == null)
				return;
			try {
				method.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Console.WriteLine("Exception in " + type.Name + "." + message + ": " + e.InnerException);
			}
		}

		// Awake once, at the first activation; OnEnable at each activation of an enabled behaviour.
		internal static void Activated(GameObject g)
		{
			if (building)
				return;
			foreach (MonoBehaviour b in Behaviours(g)) {
				if (!g.activeInHierarchy || g.destroyed)
					return;
				if (!b.awoken) {
					b.awoken = true;
					Call(b, "Awake");
				}
				if (b.enabled && !b.delivered && !b.destroyed && g.activeInHierarchy) {
					b.delivered = true;
					Call(b, "OnEnable");
				}
			}
		}

		static void Deactivated(GameObject g)
		{
			foreach (MonoBehaviour b in Behaviours(g)) {
				StopCoroutines(b);
				if (b.delivered) {
					b.delivered = false;
					Call(b, "OnDisable");
				}
			}
		}

		static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> tree = new List<GameObject> { g };
			for (int i = 0; i < tree.Count; i++)
				foreach (Transform child in tree[i].transform.children)
					tree.Add(child.gameObject);
			return tree;
		}

		/// <summary>
		/// Makes a change to g's activation or parent and sends the messages for every object under
		/// it whose activeInHierarchy changed.
		/// </summary>
		internal static void Reactivate(GameObject g, Action change)
		{
			List<GameObject> tree = Tree(g);
			bool[] before = tree.Select(o => o.activeInHierarchy).ToArray();
			change();
			if (building)
				return;
			for (int i = 0; i < tree.Count; i++) {
				bool now = tree[i].activeInHierarchy;
				if (now == before[i] || tree[i].destroyed)
					continue;
				if (now)
					Activated(tree[i]);
				else
					Deactivated(tree[i]);
			}
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			if (building || !b.awoken || !b.gameObject.activeInHierarchy)
				return;
			if (b.enabled && !b.delivered) {
				b.delivered = true;
				Call(b, "OnEnable");
			} else if (!b.enabled && b.delivered) {
				b.delivered = false;
				Call(b, "OnDisable");
			}
		}

		// As in Unity, an inactive object starts no coroutine.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
				return null;
			Coroutine c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (ReferenceEquals(c.owner, owner)) {
					c.done = true;
					coroutines.Remove(c);
				}
		}

		// Runs to the next yield; a nested IEnumerator runs in place until it ends.
		static void Step(Coroutine c)
		{
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
					more = false;
					c.stack.Clear();
				}
				if (c.done)
					return;
				if (!more) {
					if (c.stack.Count > 0)
						c.stack.Pop();
					if (c.stack.Count == 0) {
						c.done = true;
						coroutines.Remove(c);
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator inner) {
					c.stack.Push(inner);
					continue;
				}
				c.wait = top.Current;
				c.frame = frameCount;
				if (c.wait is WaitForSeconds w)
					c.until = time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool fixedPhase)
		{
			if (c.wait is WaitForFixedUpdate)
				return fixedPhase;
			if (fixedPhase)
				return false;
			if (c.wait is WaitForSeconds)
				return time >= c.until - 1e-6 && frameCount > c.frame;
			if (c.wait is AsyncOperation op)
				return op.isDone;
			if (c.wait is WWW www)
				return www.isDone;
			// A yielded Coroutine, null or any other plain value resumes on the next frame here.
			// Unity instead holds a routine that yields a Coroutine until that inner one ends.
			return frameCount > c.frame;
		}

		static void Resume(bool fixedPhase)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && Ready(c, fixedPhase))
					Step(c);
		}

		internal static IEnumerable<Collider2D> LiveColliders()
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Collider2D c in g.components.OfType<Collider2D>())
						yield return c;
		}

		static bool Live(Collider2D c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy;
		}

		// Overlaps that began send OnTriggerEnter2D and those that ended OnTriggerExit2D, to the
		// behaviours of both objects, when one of the two is a trigger. A collider that went away
		// ends its overlaps silently.
		static void Triggers()
		{
			Collider2D[] live = LiveColliders().ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
					if ((live[i].isTrigger || live[j].isTrigger) && Physics2D.Overlap(live[i], live[j]))
						now.Add((live[i], live[j]));
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = now;
			foreach ((Collider2D, Collider2D) pair in before)
				if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2))
					Send(pair, "OnTriggerExit2D");
			foreach ((Collider2D, Collider2D) pair in now.ToArray())
				if (!before.Contains(pair)) {
					if (Live(pair.Item1) && Live(pair.Item2))
						Send(pair, "OnTriggerEnter2D");
					else
						touching.Remove(pair);
				}
		}

		static void Send((Collider2D, Collider2D) pair, string message)
		{
			foreach (MonoBehaviour b in Behaviours(pair.Item1.gameObject))
				if (Live(pair.Item1) && Live(pair.Item2))
					Call(b, message, pair.Item2);
			foreach (MonoBehaviour b in Behaviours(pair.Item2.gameObject))
				if (Live(pair.Item1) && Live(pair.Item2))
					Call(b, message, pair.Item1);
		}

		/// <summary>
		/// Copies the object with its children and components; fields that point inside the
		/// original's hierarchy point into the copy. The copy wakes at once when active.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.local = source.transform.position;
			copy.transform.localAngle = source.transform.angle;
			foreach (Object o in map.Values)
				if (o is MonoBehaviour b)
					Repoint(b, map);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			foreach (GameObject g in Tree(copy))
				if (g.activeInHierarchy)
					Activated(g);
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			g.activeFlag = source.activeFlag;
			g.transform.local = source.transform.local;
			g.transform.localAngle = source.transform.localAngle;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				// This is a shallow memberwise copy of every field, private ones included. Unity
				// builds a new component and copies only serialized fields, so there unserialized
				// fields start as the constructor left them. Lists and arrays of non-Object
				// elements stay shared with the original.
				Component copy = (Component)c.Copy();
				if (copy is MonoBehaviour b)
					b.awoken = b.started = b.delivered = false;
				g.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = Clone(child.gameObject, map);
				childCopy.transform.parentT = g.transform;
				g.transform.children.Add(childCopy.transform);
			}
			return g;
		}

		static void Repoint(MonoBehaviour b, Dictionary<Object, Object> map)
		{
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object v = f.GetValue(b);
					if (v is Object o && map.TryGetValue(o, out Object inCopy))
						f.SetValue(b, inCopy);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object eCopy))
								copy.SetValue(eCopy, i);
						f.SetValue(b, copy);
					}
				}
		}

		/// <summary>
		/// A GameObject goes at the end of the frame.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			// A Component, or any Object that is not a GameObject, is ignored here, unlike Unity,
			// whose Destroy removes a component from its object.
			if (obj is GameObject g && !doomed.Contains(g))
				doomed.Add(g);
		}

		static void DestroyNow(GameObject g)
		{
			if (g.destroyed)
				return;
			List<GameObject> tree = Tree(g);
			foreach (GameObject o in tree)
				if (o.activeInHierarchy)
					Deactivated(o);
			// Deactivation stopped their coroutines, and an inactive object has none.
			foreach (GameObject o in tree)
				foreach (MonoBehaviour b in Behaviours(o))
					if (b.awoken)
						Call(b, "OnDestroy");
			if (!(g.transform.parentT is null))
				g.transform.parentT.children.Remove(g.transform);
			foreach (GameObject o in tree) {
				o.destroyed = true;
				foreach (Component c in o.components)
					c.destroyed = true;
				objects.Remove(o);
			}
		}
	}
}
