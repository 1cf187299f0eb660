// Stand-in for what the Unity engine does for a scene: loads it (Awake/OnEnable), runs frames at a
// fixed time step (Start, Update, coroutines, LateUpdate) and tears it down. The host and the tests
// use it; src/ never sees it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Driver
	{
		public const float deltaTime = 0.02f;
		public static double time { get; private set; }
		public static int frame { get; private set; }

		/// <summary>Raised when a scene is torn down, so stand-ins drop what belonged to it.</summary>
		public static event Action unloading;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Action> later = new List<Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static bool loading;

		/// <summary>Builds a scene with the lifecycle held back, then wakes every active object in order.</summary>
		public static void Load(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject root in roots.ToArray())
				if (root.activeInHierarchy) Activate(root);
		}

		/// <summary>Keeps an object out of the scene as an asset that Instantiate copies.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.asset = true;
			roots.Remove(go);
			return go;
		}

		/// <summary>Runs an action at the start of the next frame, as native callbacks arrive.</summary>
		public static void Later(Action action) { later.Add(action); }

		public static void Run(float seconds)
		{
			for (double end = time + seconds - deltaTime / 2; time < end;) Step();
		}

		public static void Step()
		{
			time += deltaTime;
			frame++;
			Action[] due = later.ToArray();
			later.Clear();
			foreach (Action a in due) a();
			RunStarts();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready(false)) c.Advance();
			Each("LateUpdate");
			foreach (Coroutine c in coroutines.ToArray()) if (c.Ready(true)) c.Advance();
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Quits the scene: prefs are saved, every object destroyed, callbacks dropped.</summary>
		public static void Unload()
		{
			if (unloading != null) unloading();
			PlayerPrefs.Save();
			PlayerPrefs.Forget();
			foreach (GameObject root in roots.ToArray()) Object.Destroy(root);
			roots.Clear();
			behaviours.Clear();
			coroutines.Clear();
			later.Clear();
			Social.localUser.authenticated = false;
		}

		/// <summary>Scene objects in hierarchy order; inactive ones too when asked.</summary>
		public static IEnumerable<GameObject> All(bool includeInactive)
		{
			var stack = new Stack<GameObject>();
			for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
			while (stack.Count > 0)
			{
				GameObject go = stack.Pop();
				if (!includeInactive && !go.activeInHierarchy) continue;
				yield return go;
				for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
			}
		}

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !Live(mb)) continue;
					mb.started = any = true;
					Call(mb, "Start");
				}
			}
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Live(mb)) Call(mb, message);
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void ActivationChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || loading) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (loading) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				Call(mb, "Awake");
			}
			if (mb.gameObject.activeInHierarchy && !mb.enableCalled)
			{
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) Wake(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (go.activeInHierarchy && child.gameObject.activeSelf) Activate(child.gameObject);
		}

		// Disables the object and its active children; their coroutines stop, as in Unity.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				foreach (Coroutine co in mb.coroutines) co.done = true;
				mb.coroutines.Clear();
				if (!mb.enableCalled) continue;
				mb.enableCalled = false;
				Call(mb, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		static void Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, 0);
			if (m != null) Invoke(mb, m, null);
		}

		// The most derived method of that name, public or not, declared in the class or a base class.
		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, parameters), out found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			methods[(type, name, parameters)] = found;
			return found;
		}

		// An exception in a script is logged and the frame goes on, as in Unity.
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	static class Cloner
	{
		// Copies a hierarchy: every component a new instance with its serialized (public) fields
		// copied, and references into the copied hierarchy pointed at the copies.
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.SetActive(source.activeSelf);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.SetActive(child.gameObject.activeSelf);
			}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
