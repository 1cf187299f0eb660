// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and coroutines. Not the engine: a plain replacement written from how src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		/// <summary>
		/// Unity delays destruction until after the current Update loop and calls OnDestroy. This
		/// stub marks the object destroyed at once and calls no OnDestroy, so it compares equal to
		/// null on the very next line.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) { go.DestroyTree(); return; }
			Component c = obj as Component;
			if (c != null) c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		bool mActive;

		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool active)
		{
			this.name = name;
			mActive = active;
			transform = new Transform();
			Attach(transform);
			Driver.roots.Add(this);
		}

		public bool activeSelf { get { return mActive; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!mActive || destroyed) return false;
				Transform p = transform.parent;
				return (object)p == null ? !asset : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActive == value) return;
			bool was = activeInHierarchy;
			mActive = value;
			Driver.ActivationChanged(this, was);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) Driver.Wake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform.children.ToArray())
			{
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Finds an active object of that name anywhere in the scene.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Driver.All(false))
				if (go.name == name) return go;
			return null;
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			object[] args = value == null ? new object[0] : new object[] { value };
			foreach (Component c in components.ToArray())
			{
				var m = Driver.FindMethod(c.GetType(), methodName, args.Length);
				if (m == null) continue;
				received = true;
				Driver.Invoke(c, m, args);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		internal void DestroyTree()
		{
			if (activeInHierarchy) Driver.Deactivate(this);
			transform.parent = null;
			Driver.roots.Remove(this);
			MarkDestroyed();
		}

		void MarkDestroyed()
		{
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObject.SendMessage(methodName, null, options);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }

		public Transform() { localScale = Vector3.one; }

		// Local position and scale are kept as they are when the parent changes.
		public Transform parent
		{
			get { return mParent; }
			// Unity's parent setter keeps the world position and changes the local values; this
			// setter keeps the local values, so the world position moves with the new parent.
			set
			{
				if (ReferenceEquals(mParent, value)) return;
				bool was = gameObject.activeInHierarchy;
				if ((object)mParent != null) mParent.children.Remove(this);
				else Driver.roots.Remove(gameObject);
				mParent = value;
				if ((object)value != null) value.children.Add(this);
				else if (!gameObject.destroyed) Driver.roots.Add(gameObject);
				Driver.ActivationChanged(gameObject, was);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string childName)
		{
			foreach (Transform child in children)
				if (child.name == childName) return child;
			return null;
		}

		public Vector3 lossyScale
		{
			get { return (object)mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			// Ignores rotation, which Unity applies when it combines parent and local values; only
			// parent positions and lossy scale count here.
			get { return (object)mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
		}

		public Vector3 TransformPoint(Vector3 local)
		{
			return position + Vector3.Scale(lossyScale, local);
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 d = world - position, s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it calls no OnEnable or OnDisable, unlike Unity's
		/// property; Driver only reads it when choosing which scripts get Start and Update.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableCalled, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Driver.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var m = Driver.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		internal bool done;
		object wait;
		double until;
		int frame;

		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		internal void Advance()
		{
			try
			{
				if (!routine.MoveNext()) { done = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				done = true;
				return;
			}
			wait = routine.Current;
			frame = Driver.frame;
			WaitForSeconds w = wait as WaitForSeconds;
			if (w != null) until = Driver.time + w.seconds;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (done) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			Coroutine inner = wait as Coroutine;
			if (inner != null) return inner.done;
			if (wait is WaitForSeconds) return Driver.time >= until;
			return frame < Driver.frame;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
