// Stand-in for the Unity engine's object model (UnityEngine): objects, components, transforms,
// the script lifecycle, coroutines and the frame loop, written from what the game's scripts call.
// Engine is not Unity's: it is the hook the host (example/) uses to build scenes and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string sName = "";

		public virtual string name { get { return sName; } set { sName = value; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = a is null || a.destroyed, bBNull = b is null || b.destroyed;
			if (bANull || bBNull) return bANull && bBNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		internal Object CloneShallow() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, go => { go.transform.position = position; go.transform.rotation = rotation; });
		}

		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// A child object marks its whole root as kept in this stub, whereas Unity applies
			// DontDestroyOnLoad only to root objects and leaves a child alone.
			if (go != null) go.transform.root.gameObject.bKeep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool bActive = true;
		internal bool bKeep;
		internal bool bAsset;
		public string tag = "Untagged";
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
			Engine.pendingAwake.Add(this);
		}

		public bool activeSelf { get { return bActive; } }

		public bool activeInHierarchy
		{
			get { return bActive && !destroyed && !bAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public void SetActive(bool value)
		{
			if (bActive == value) return;
			bool bWas = activeInHierarchy;
			if (!value) Engine.Deactivate(this);
			bActive = value;
			if (value && !bWas && activeInHierarchy) Engine.Activate(this);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.bBuilding && activeInHierarchy && c is MonoBehaviour mb) Engine.Wake(mb);
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			List<T> l = new List<T>();
			transform.Collect(l, includeInactive);
			return l.ToArray();
		}

		public static GameObject Find(string name)
		{
			// Only an exact name of an active object matches in this stub, whereas Unity's Find
			// also takes a path with slashes down through the hierarchy.
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message that no script receives passes silently in this stub, whereas Unity's
			// default SendMessage option logs an error when there is no receiver.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Engine.Call(mb, methodName, value, true);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled in this stub only flips the field and sends no OnEnable or OnDisable,
		/// unlike Unity, which sends one of them on each change.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken;
		internal bool bStarted;

		public static void print(object message) { Engine.Out.WriteLine("log: " + message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			IEnumerator e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
			return Engine.StartCoroutine(this, e, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.coroutines)
				if (co.owner == this && co.sName == methodName) co.bDone = true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string sName;
		internal float fResumeAt;
		internal int iFrame;
		internal bool bDone;
	}

	public sealed class WaitForSeconds
	{
		internal float fSeconds;
		public WaitForSeconds(float seconds) { fSeconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform trParent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return trParent; }
			set
			{
				Vector3 vPos = position, vScale = lossyScale;
				Quaternion qRot = rotation;
				trParent?.children.Remove(this);
				trParent = value;
				trParent?.children.Add(this);
				position = vPos;
				rotation = qRot;
				Vector3 vParent = trParent == null ? Vector3.one : trParent.lossyScale;
				localScale = new Vector3(vScale.x / vParent.x, vScale.y / vParent.y, vScale.z / vParent.z);
			}
		}

		public Transform root { get { return trParent == null ? this : trParent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale
		{
			get { return trParent == null ? localScale : Vector3.Scale(trParent.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return trParent == null ? localRotation : trParent.rotation * localRotation; }
			set { localRotation = trParent == null ? value : Quaternion.Inverse(trParent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return trParent == null ? localPosition : trParent.TransformPoint(localPosition); }
			set
			{
				if (trParent == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(trParent.rotation) * (value - trParent.position), s = trParent.lossyScale;
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Vector3 TransformPoint(Vector3 v) { return position + rotation * Vector3.Scale(lossyScale, v); }

		internal void Collect<T>(List<T> l, bool includeInactive) where T : class
		{
			if (!includeInactive && !gameObject.activeInHierarchy) return;
			foreach (Component c in gameObject.components) if (c is T t) l.Add(t);
			foreach (Transform ch in children.ToArray()) ch.Collect(l, includeInactive);
		}
	}

	/// <summary>
	/// The world the scripts run in: every object, the lifecycle calls, coroutines, the scene loads
	/// and the frames. The host builds scenes through it and drives its frames.
	/// </summary>
	public static class Engine
	{
		public static TextWriter Out = Console.Out;
		public static readonly float fFrameTime = 1f / 30f;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<Action> frameHooks = new List<Action>();
		public static string sLoadedScene;
		public static bool bQuit;
		internal static List<GameObject> objects = new List<GameObject>();
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }
		internal static List<GameObject> pendingAwake = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(float, Action)> later = new List<(float, Action)>();
		internal static bool bBuilding;
		internal static string sPendingScene;
		internal static int iFrame;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Empties the world: no objects, no prefabs, a fresh clock, and PlayerPrefs read from prefsFile (none: an empty store).</summary>
		public static void Reset(string prefsFile)
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); pendingAwake.Clear(); destroyQueue.Clear(); coroutines.Clear(); later.Clear();
			frameHooks.Clear(); scenes.Clear(); Resources.prefabs.Clear(); Input.keysUp.Clear();
			Time.time = 0; iFrame = 0; bQuit = false; sPendingScene = null; sLoadedScene = null;
			PlayerPrefs.Open(prefsFile);
		}

		/// <summary>Runs make with the lifecycle held back, then keeps what it made out of the scene as a prefab asset.</summary>
		public static GameObject MakePrefab(string path, Func<GameObject> make)
		{
			int iFirst = objects.Count;
			bBuilding = true;
			GameObject go;
			try { go = make(); } finally { bBuilding = false; }
			foreach (GameObject o in objects.Skip(iFirst)) { o.bAsset = true; pendingAwake.Remove(o); }
			objects.RemoveRange(iFirst, objects.Count - iFirst);
			if (path != null) Resources.prefabs[path] = go;
			return go;
		}

		public static void LoadScene(string sceneName)
		{
			Out.WriteLine("scene: " + sceneName);
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.bKeep) DestroyNow(go);
			sLoadedScene = sceneName;
			pendingAwake.Clear();
			bBuilding = true;
			try { scenes[sceneName](); } finally { bBuilding = false; }
			WakePending();
		}

		internal static void WakePending()
		{
			List<GameObject> l = pendingAwake.ToList();
			pendingAwake.Clear();
			foreach (GameObject go in l)
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb && !mb.bAwoken) Wake(mb);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			mb.bAwoken = true;
			Call(mb, "Awake", null, false);
			if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
		}

		internal static void Activate(GameObject go)
		{
			if (bBuilding) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && go.activeInHierarchy)
				{
					if (!mb.bAwoken) Wake(mb);
					else if (mb.enabled) Call(mb, "OnEnable", null, false);
				}
			foreach (Transform ch in go.transform.children.ToArray())
				if (ch.gameObject.activeInHierarchy) Activate(ch.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Transform ch in go.transform.children.ToArray()) Deactivate(ch.gameObject);
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.bAwoken && mb.enabled)
				{
					Call(mb, "OnDisable", null, false);
					foreach (Coroutine co in coroutines) if (co.owner == mb) co.bDone = true;
				}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			Deactivate(go);
			foreach (Transform ch in go.transform.children.ToArray()) DestroyNow(ch.gameObject);
			// Scripts on a destroyed object get OnDisable through Deactivate but never OnDestroy
			// in this stub, unlike Unity, which sends OnDestroy to each awoken script.
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static MethodInfo FindMethod(Type type, string name, int iArgs)
		{
			if (methods.TryGetValue((type, name, iArgs), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == iArgs);
			return methods[(type, name, iArgs)] = m;
		}

		/// <summary>Calls a script's method by name, as Unity's messages do; an exception is printed and play goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object arg, bool bMessage)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, bMessage ? 1 : 0);
			if (m == null && bMessage && arg == null) m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			Guard(mb.GetType().Name + "." + name, () => m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }));
		}

		public static void Guard(string where, Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				Out.WriteLine("error: " + where + ": " + e.GetType().Name + ": " + e.Message);
			}
		}

		internal static Object Clone(Object original, Action<GameObject> place)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool bWasBuilding = bBuilding;
			bBuilding = true;
			GameObject copy;
			try
			{
				copy = CopyTree(src.transform, null, map);
				copy.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map) Repoint(kv.Value, map);
				place?.Invoke(copy);
			}
			finally { bBuilding = bWasBuilding; }
			if (!bBuilding) WakePending();
			return map.TryGetValue(original, out Object o) ? o : copy;
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, bActive = t.gameObject.bActive };
			map[t.gameObject] = go;
			map[t] = go.transform;
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			if (parent != null) { parent.children.Add(go.transform); SetParentField(go.transform, parent); }
			foreach (Component c in t.gameObject.components)
			{
				if (c is Transform) continue;
				// Fields are copied shallowly in this stub, and Repoint rebuilds only Object
				// references, arrays and generic lists of them. Any other reference field, such as
				// a List<int>, stays shared between original and copy, whereas Unity copies
				// serialized fields by value.
				Component n = (Component)c.CloneShallow();
				n.gameObject = go;
				if (n is MonoBehaviour mb) { mb.bAwoken = false; mb.bStarted = false; }
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in t.children) CopyTree(ch, go.transform, map);
			return go;
		}

		static void SetParentField(Transform t, Transform parent)
		{
			typeof(Transform).GetField("trParent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, parent);
		}

		/// <summary>Points the copy's references into the original's tree at the copy's own objects.</summary>
		static void Repoint(Object o, Dictionary<Object, Object> map)
		{
			if (o is Transform || o is GameObject) return;
			for (Type t = o.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					if (v is Object u && map.TryGetValue(u, out Object n)) f.SetValue(o, n);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array c = (Array)a.Clone();
						for (int i = 0; i < c.Length; i++) if (c.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) c.SetValue(ne, i);
						f.SetValue(o, c);
					}
					else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList c = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in l) c.Add(e is Object ue && map.TryGetValue(ue, out Object ne) ? ne : e);
						f.SetValue(o, c);
					}
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, sName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool bMore = false;
			Guard(co.owner.GetType().Name + " coroutine", () => bMore = co.routine.MoveNext());
			if (!bMore) { co.bDone = true; return; }
			co.iFrame = iFrame;
			// Any yielded value but WaitForSeconds, a started Coroutine included, resumes on the
			// next frame in this stub, whereas Unity waits for a yielded Coroutine to finish.
			co.fResumeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.fSeconds : 0;
		}

		public static void PressKey(KeyCode key) { Input.keysUp.Add(key); }

		/// <summary>Runs a call on a later frame, after the given seconds.</summary>
		public static void Later(float seconds, Action a) { later.Add((Time.time + seconds, a)); }

		/// <summary>One frame: Start where due, Update, coroutines, tweens, then destroys and a scene load at its end.</summary>
		public static void Frame()
		{
			iFrame++;
			// Every frame in this stub lasts exactly fFrameTime, so Time.deltaTime never varies as
			// it does in Unity.
			Time.deltaTime = fFrameTime;
			Time.time += fFrameTime;
			foreach ((float, Action) l in later.Where(l => l.Item1 <= Time.time).ToList()) { later.Remove(l); Guard("native", l.Item2); }
			List<MonoBehaviour> live = objects.Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.bAwoken && mb.enabled).ToList();
			foreach (MonoBehaviour mb in live)
				if (!mb.bStarted && !mb.destroyed) { mb.bStarted = true; Call(mb, "Start", null, false); }
			foreach (MonoBehaviour mb in live)
				if (mb.bStarted && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update", null, false);
			foreach (Coroutine co in coroutines.ToList())
				if (!co.bDone && co.iFrame < iFrame && Time.time >= co.fResumeAt) Step(co);
			coroutines.RemoveAll(co => co.bDone);
			foreach (Action hook in frameHooks.ToList()) Guard("frame", hook);
			EndOfFrame();
			Input.keysUp.Clear();
		}

		static void EndOfFrame()
		{
			foreach (Object o in destroyQueue.ToList())
			{
				// A destroyed component in this stub is only marked and removed: it gets no
				// OnDisable or OnDestroy, and its coroutines keep running. Unity sends both
				// messages and stops them.
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && c.gameObject != null) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			destroyQueue.Clear();
			if (sPendingScene != null)
			{
				string s = sPendingScene;
				sPendingScene = null;
				LoadScene(s);
			}
		}
	}
}
