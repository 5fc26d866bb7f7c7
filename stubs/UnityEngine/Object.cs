// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour); Unity is not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string ownName = "";

		public virtual string name { get { return ownName; } set { ownName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null && original is Component)
				go = ((Component)original).gameObject;
			GameObject clone = Cloner.Clone(go);
			if (original is Component)
				return clone.GetComponent(original.GetType());
			return clone;
		}

		public static void Destroy(Object o)
		{
			if (!ReferenceEquals(o, null))
				Engine.toDestroy.Add(o);
		}

		public static Object[] FindSceneObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			inScene = true;
			Engine.all.Add(this);
		}

		public bool active
		{
			get { return activeSelf; }
			set { activeSelf = value; }
		}

		public GameObject gameObject { get { return this; } }

		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach (Transform child in transform.children)
				child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			// Nothing is called on the new component here, whereas Unity's AddComponent runs Awake
			// before returning.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(string className) { return AddComponent(Engine.TypeByName(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public Component GetComponent(string className) { return GetComponent(Engine.TypeByName(className)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					found.Add((T)c);
			return found.ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(string className) { return gameObject.GetComponent(className); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }

		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }

		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<Invocation> invokes = new List<Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new Invocation(methodName, Time.time + time, repeatRate));
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A running coroutine: a stack of enumerators and what the top one waits for.
	public sealed class Coroutine : YieldInstruction
	{
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float waitUntil;
		internal bool done;

		internal Coroutine(IEnumerator routine) { stack.Push(routine); }

		bool Waiting()
		{
			if (waitFor is WaitForSeconds)
				return Time.time < waitUntil;
			if (waitFor is AsyncOperation)
				return !((AsyncOperation)waitFor).isDone;
			if (waitFor is Coroutine)
				return !((Coroutine)waitFor).done;
			return false;
		}

		// Runs until the next yield that waits; returns false when finished.
		internal bool Step()
		{
			if (Waiting())
				return true;
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				waitFor = y;
				if (y is WaitForSeconds)
					waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return true;
			}
			done = true;
			return false;
		}
	}

	internal sealed class Invocation
	{
		internal string method;
		internal float due;
		internal float repeat;
		internal Invocation(string method, float due, float repeat) { this.method = method; this.due = due; this.repeat = repeat; }
	}

	// Copies a hierarchy for Instantiate: public fields copied, lists and arrays fresh,
	// references into the copied hierarchy pointed at the copies.
	static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CopyTree(original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
					((Component)pair.Value).AfterClone();
				}
			Transform o = original.transform, c = clone.transform;
			c.localPosition = o.position;
			c.localRotation = o.rotation;
			c.localScale = o.localScale;
			return clone;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(original.name);
			go.tag = original.tag;
			go.layer = original.layer;
			go.activeSelf = original.activeSelf;
			map[original] = go;
			map[original.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			if (parent != null)
				t.SetParentLocal(parent);
			foreach (Component c in original.components)
			{
				if (c is Transform)
					continue;
				Component copy = go.AddComponent(c.GetType());
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children.ToArray())
				CopyTree(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unity copies only serialized fields. This copies every public field of game
					// classes, even those Unity would not serialize, such as dictionaries, which
					// stay shared by reference. It skips their private fields, even those marked
					// SerializeField.
					bool engineOwned = type.Assembly == typeof(Object).Assembly;
					if (!f.IsPublic && !engineOwned)
						continue;
					if (f.Name == "started" || f.Name == "coroutines" || f.Name == "invokes" || f.Name == "id" || f.Name.StartsWith("swept"))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v)
					list.Add(CopyValue(item, map));
				return list;
			}
			return v;
		}
	}
}
