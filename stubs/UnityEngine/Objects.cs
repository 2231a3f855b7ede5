// Stand-in for the engine's object model (objects, game objects, components, transforms), written
// from what the game's scripts call. It draws nothing; Engine.cs runs the messages and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object
	{
		[NonSerialized] internal string objectName = string.Empty;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { if (obj) Engine.toDestroy.Add(obj); }
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unlike Unity, where DontDestroyOnLoad on an object that has a parent only logs a
			// warning and keeps nothing, this stub walks up to the root and marks the whole
			// hierarchy to be kept.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToList())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
			}
			Array array = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
			return (Object[])array;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		[NonSerialized] internal bool inScene;
		[NonSerialized] internal bool keep;
		[NonSerialized] internal string tagName = "Untagged";
		[NonSerialized] Transform myTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			objectName = name;
			myTransform = new Transform();
			myTransform.go = this;
			this.components.Add(myTransform);
			inScene = true;
			Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return myTransform; } }
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return inScene && !destroyed && active && (myTransform.parent == null || myTransform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Unity logs an error when the tag was never defined in the project, but this stub has no
		/// tag list, so it only compares strings and any unknown tag simply gives false.
		/// </summary>
		public bool CompareTag(string tag) { return tagName == tag; }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> wasActive = Subtree().Where(g => g.activeInHierarchy).ToList();
			active = value;
			Engine.ActiveChanged(Subtree(), wasActive);
		}

		public void SetActiveRecursively(bool state)
		{
			List<GameObject> tree = Subtree();
			List<GameObject> wasActive = tree.Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject g in tree) g.active = state;
			Engine.ActiveChanged(tree, wasActive);
		}

		internal List<GameObject> Subtree()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
			return list;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Engine.FillSerialized(c);
			c.go = this;
			components.Add(c);
			if (!Engine.building && activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject g in Subtree())
				if (g.activeInHierarchy && g.GetComponent(type) != null) return g.GetComponent(type);
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			// Unity also accepts a path such as "Parent/Child" here and searches down the
			// hierarchy, but this stub compares the whole string against object names only, so a
			// path matches nothing and gives null.
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// Unity throws a UnityException for a tag that is not defined, but this stub returns an
		/// empty array for any tag that no active object carries.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tagName == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		[NonSerialized] internal bool awoken, onEnabled, started;

		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; Engine.EnabledChanged(this); }
		}
	}

	public class Coroutine : YieldInstruction { }

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Engine.StartRoutine(this, (IEnumerator)Engine.Call(this, methodName, null)); }
		public void StopAllCoroutines() { Engine.StopRoutines(this); }
	}

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
			}
		}
		internal void SetParentLocal(Transform value) { parentTransform = value; value.children.Add(this); }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
	}
}
