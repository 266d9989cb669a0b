// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): only the members the game's scripts call; Engine.cs runs their messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return o is null || o.destroyed;
		}

		// A destroyed object compares equal to null and converts to false, as in Unity.
		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal Object Copy()
		{
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original)
		{
			return Engine.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			// For a child, this marks its root to survive loads. Unity's DontDestroyOnLoad works
			// only for root objects and warns for a child.
			g.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool keepOnLoad;

		/// <summary>
		/// Any string can be set as a tag here, while Unity throws when the tag is not defined in
		/// the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf {
			get { return activeFlag; }
		}

		public bool activeInHierarchy {
			get { return activeFlag && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeFlag != value)
				Engine.Reactivate(this, () => activeFlag = value);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (activeInHierarchy)
				Engine.Activated(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default(T);
		}

		/// <summary>
		/// Components on inactive objects are found here too, whereas Unity's
		/// GetComponentInChildren without arguments skips inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in transform.children) {
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.objects)
				if (g.tag == tag && g.activeInHierarchy)
					return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObject.GetComponentInChildren<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.tag == tag;
		}
	}

	/// <summary>
	/// Position and turn about z, kept relative to the parent, so children move and turn with it.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 local;
		internal float localAngle;

		internal Transform()
		{
		}

		internal float angle {
			get { return parentT is null ? localAngle : parentT.angle + localAngle; }
		}

		public Vector3 position {
			get {
				if (parentT is null)
					return local;
				Vector3 p = parentT.position;
				Vector2 r = Turn(local, parentT.angle);
				return new Vector3(p.x + r.x, p.y + r.y, p.z + local.z);
			}
			set {
				if (parentT is null) {
					local = value;
					return;
				}
				Vector3 p = parentT.position;
				Vector2 r = Turn(new Vector2(value.x - p.x, value.y - p.y), -parentT.angle);
				local = new Vector3(r.x, r.y, value.z - p.z);
			}
		}

		public Quaternion rotation {
			get { return new Quaternion(angle); }
			set { localAngle = value.angle - (parentT is null ? 0 : parentT.angle); }
		}

		// Like Unity, a new parent keeps the world position and rotation.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				float a = angle;
				Engine.Reactivate(gameObject, () => {
					if (!(parentT is null))
						parentT.children.Remove(this);
					parentT = value;
					if (!(value is null))
						value.children.Add(this);
				});
				position = p;
				rotation = new Quaternion(a);
			}
		}

		public Transform root {
			get { return parentT is null ? this : parentT.root; }
		}

		public Transform FindChild(string name)
		{
			// Only direct children are matched, by whole name. Unity's accepts a slash-separated
			// path to reach deeper children.
			foreach (Transform child in children)
				if (child.name == name)
					return child;
			return null;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localAngle += eulerAngles.z;
		}

		internal static Vector2 Turn(Vector2 v, float degrees)
		{
			double r = degrees * Math.PI / 180;
			return new Vector2((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)));
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (this is MonoBehaviour b)
					Engine.EnabledChanged(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, delivered;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this);
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
