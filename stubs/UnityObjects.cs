// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): plain bookkeeping of objects, components and the hierarchy, with the
// lifecycle messages found by name as the engine does. EngineHost drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		private string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		private static bool IsNull(Object o) { return (object)o == null || o._destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return EngineHost.Copy(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Copy(original); }
		public static void Destroy(Object obj) { EngineHost.Destroy(obj); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components).OfType<T>().ToArray();
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject._keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _active = true;
		internal bool _inScene;
		internal bool _keep;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_inScene = !EngineHost.buildingPrefab;
			transform = new Transform();
			transform.gameObject = this;
			_components.Add(transform);
			if (_inScene) EngineHost.objects.Add(this);
		}

		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool wasActive = activeInHierarchy;
			_active = value;
			if (_inScene && wasActive != activeInHierarchy) EngineHost.ActivationChanged(this);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			_components.Add(c);
			if (_inScene) EngineHost.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			return _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
		}

		/// <summary>Components of this object and of all its children, inactive ones included.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			// Unity's GetComponentsInChildren with no argument skips inactive objects, but this
			// one collects them too.
			List<T> found = new List<T>();
			foreach (GameObject go in transform.Tree())
				foreach (Component c in go._components) if (c is T && !c._destroyed) found.Add(c as T);
			return found.ToArray();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array here, whereas Unity throws for a tag that is
			// not defined.
			return EngineHost.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public static GameObject Find(string name)
		{
			// Only an exact name matches here, whereas Unity's Find also accepts a path with
			// slashes through the hierarchy.
			return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>Calls the named method, of any visibility, on every behaviour of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in _components.ToArray())
				if (c is MonoBehaviour && !c._destroyed) EngineHost.Call((MonoBehaviour)c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;
		internal bool _awoken, _onEnabled, _started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject != null && gameObject._inScene) EngineHost.Refresh(this);
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int resumeFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			return EngineHost.StartCoroutine(this, (IEnumerator)EngineHost.Call(this, methodName, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			EngineHost.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, methodName = methodName, at = Time.time + time });
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
		}

	}

	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		/// <summary>
		/// There is no scale, so position and TransformPoint ignore it, whereas Unity's Transform
		/// applies localScale.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 pos = position;
				Quaternion rot = rotation;
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (_parent != null) _parent._children.Add(this);
				position = pos;
				rotation = rot;
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int i) { return _children[i]; }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * p; }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		/// <summary>The old form: turns about the axis through the object's own position, angle in radians.</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return gameObject;
			foreach (Transform child in _children.ToArray())
				foreach (GameObject go in child.Tree()) yield return go;
		}
	}
}
