// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Unity can't run here; this keeps the scene's objects in
// memory and calls the scripts the way Unity does, with no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Destruction happens at once here: the object reads as null and leaves the engine's
		/// object list before the call returns, while Unity waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject copy = source.CloneTree(map, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.WakeTree();
			return original is Component ? (Object)map[original] : copy;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// For a child, this marks its root and so keeps the whole tree, while Unity only
			// accepts root objects and ignores a child with a warning.
			if (go != null) go.transform.Root().gameObject.keepOnLoad = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keepOnLoad;
		bool activeFlag = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool active { get { return activeFlag; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get { return !destroyed && activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeFlag = value;
			if (value) WakeTree();
		}

		public void SetActiveRecursively(bool value)
		{
			activeFlag = value;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(value);
			if (value) WakeTree();
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			if (!isAsset && activeInHierarchy) (component as MonoBehaviour)?.Wake();
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		internal void RemoveComponent(Component component)
		{
			components.Remove(component);
			(component as MonoBehaviour)?.Destroyed();
			component.destroyed = true;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string className) { return components.FirstOrDefault(c => c.GetType().Name == className); }

		/// <summary>
		/// A method name that no script has is ignored silently here, while Unity's default
		/// requires a receiver and logs an error.
		/// </summary>
		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true); }

		public static GameObject Find(string name)
		{
			// This matches the whole name only, while Unity also takes a path with slashes, such
			// as a parent's name followed by a child's.
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		/// <summary>Awakes every script below this object that is active and not yet awake.</summary>
		internal void WakeTree()
		{
			if (isAsset || !activeInHierarchy) return;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Wake();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.WakeTree();
		}

		internal void DestroyTree()
		{
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Destroyed();
			foreach (Component c in components) c.destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}

		internal GameObject CloneTree(Dictionary<object, object> map, Transform parent)
		{
			// The copy keeps the source's name, while Unity appends "(Clone)" to the copied root's
			// name.
			var copy = new GameObject(name) { tag = tag, activeFlag = activeFlag };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				var clone = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in transform.children) child.gameObject.CloneTree(map, copy.transform);
			if (parent == null)
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			return copy;
		}

		/// <summary>
		/// This copies every writable field by reflection, private ones included, while Unity
		/// copies only serialized fields.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// A read-only field is the stand-in's own record (a body's forces): each copy keeps its own.
					if (f.IsInitOnly) continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out object mapped)) value = mapped;
					else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var copyArray = (Array)a.Clone();
						for (int i = 0; i < copyArray.Length; i++)
							if (copyArray.GetValue(i) is object e && map.TryGetValue(e, out object m)) copyArray.SetValue(m, i);
						value = copyArray;
					}
					f.SetValue(to, value);
				}
			if (to is MonoBehaviour b) b.awake = b.started = false;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string className) { return gameObject.GetComponent(className); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		internal bool Running { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		internal void Wake()
		{
			if (awake) return;
			awake = true;
			Messages.Call(this, "Awake");
		}

		internal void Destroyed()
		{
			Engine.invokes.RemoveAll(i => i.target == this);
			if (awake) Messages.Call(this, "OnDestroy");
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			Engine.coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// The world position is the parent's position plus localPosition, which leaves out the
			// parent's rotation and scale that Unity applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation.eulerAngles = value; } }

		internal Transform Root() { return parentTransform == null ? this : parentTransform.Root(); }
	}
}
