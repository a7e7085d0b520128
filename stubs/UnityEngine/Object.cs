// Stand-in for the Unity engine (UnityEngine), written for this project: objects, components and
// their hierarchy. Nothing of Unity runs here; Engine.cs drives the frames.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			// Only GameObjects clone here; a component argument fails the cast, whereas Unity
			// clones that component's GameObject and returns the matching component copy.
			return Hierarchy.Clone((GameObject)original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var copy = (GameObject)Instantiate(original);
			// Rotation is ignored here; Unity applies it to the copy.
			copy.transform.position = position;
			return copy;
		}

		/// <summary>The object goes at the end of the frame, as in Unity; until then it is still found.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null && !Engine.destroyLater.Contains(obj))
				Engine.destroyLater.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			if (obj is GameObject go)
				Hierarchy.DestroyObject(go);
			else if (obj is Component c)
				Hierarchy.DestroyComponent(c);
			else
				obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of the object's tree; Unity accepts only root objects, or components
			// on them, and logs a warning otherwise.
			if (go != null)
				go.transform.root.gameObject.persistent = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c))
							return c;
			return null;
		}
	}
#pragma warning restore CS0660, CS0661

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool persistent;
		internal bool isAsset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			AttachComponent(new Transform());
			if (!asset)
				Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool before = activeInHierarchy;
			active = value;
			Hierarchy.ActivationChanged(this, before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			if (type == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponent(type);
		}

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			AttachComponent(component);
			if (component is MonoBehaviour mb && activeInHierarchy && !isAsset)
				Hierarchy.Wake(mb);
			return component;
		}

		internal void AttachComponent(Component component)
		{
			component.go = this;
			components.Add(component);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>()
		{
			if (activeInHierarchy)
			{
				T own = GetComponent<T>();
				if (own != null)
					return own;
			}
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default;
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Call(mb, methodName, value == null ? null : new[] { value });
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (path.Length == 0)
				return null;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.name != path[^1])
					continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				while (i >= 0 && t.parent != null && t.parent.name == path[i])
				{
					t = t.parent;
					i--;
				}
				if (i < 0 && (!name.StartsWith("/") || t.parent == null))
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) =>
			Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public Camera camera => GetComponent<Camera>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy)
					Engine.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.AddInvoke(this, methodName, time, repeatRate);

		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);

		public void CancelInvoke(string methodName) =>
			Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				bool before = gameObject.activeInHierarchy;
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
				Hierarchy.ActivationChanged(gameObject, before);
			}
		}

		public Vector3 position
		{
			// There is no rotation or scale: world position is the parent's position plus
			// localPosition. Unity also applies the parents' rotation and scale.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Transform root => parent == null ? this : parent.root;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	/// <summary>Activation, cloning and destruction of object trees, as the engine does them.</summary>
	internal static class Hierarchy
	{
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Engine.Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				Engine.Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool before)
		{
			if (go.isAsset || before == go.activeInHierarchy)
				return;
			foreach (GameObject each in Tree(go, true))
			{
				foreach (MonoBehaviour mb in each.components.OfType<MonoBehaviour>().ToArray())
				{
					if (before)
					{
						Engine.coroutines.RemoveAll(c => c.owner == mb);
						if (mb.awoken && mb.enabled)
							Engine.Call(mb, "OnDisable");
					}
					else if (each.activeInHierarchy)
						Wake(mb);
				}
			}
		}

		/// <summary>The object and its descendants; with activeOnly, not below an inactive child.</summary>
		internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly = false)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				if (!activeOnly || child.gameObject.activeSelf)
					foreach (GameObject each in Tree(child.gameObject, activeOnly))
						yield return each;
		}

		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component source && !(source is Transform))
					CopyFields(source, (Component)pair.Value, map);
			if (copy.activeInHierarchy)
				foreach (GameObject each in Tree(copy))
					if (each.activeInHierarchy)
						foreach (MonoBehaviour mb in each.components.OfType<MonoBehaviour>().ToArray())
							Wake(mb);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components.Skip(1))
			{
				var component = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.AttachComponent(component);
				map[c] = component;
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Copies what the engine would serialize: public fields, with references into the copied tree remapped.</summary>
		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			if (source is Behaviour b)
				((Behaviour)target).enabled = b.enabled;
			for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				// Only public fields are copied, and generic types such as List<T> are skipped;
				// Unity also serializes SerializeField private fields and lists of serializable
				// types.
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					Type ft = field.FieldType;
					object value = field.GetValue(source);
					if (value is Object o)
						field.SetValue(target, map.TryGetValue(o, out Object mapped) ? mapped : o);
					else if (value is Array array && ft.GetElementType() != null)
					{
						var copy = Array.CreateInstance(ft.GetElementType(), array.Length);
						for (int i = 0; i < array.Length; i++)
							copy.SetValue(array.GetValue(i) is Object e && map.TryGetValue(e, out Object m) ? m : array.GetValue(i), i);
						field.SetValue(target, copy);
					}
					else if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || (ft.IsValueType && !ft.IsGenericType))
						field.SetValue(target, value);
				}
			}
		}

		internal static void DestroyObject(GameObject go)
		{
			// Assets are only flagged as destroyed here; Unity refuses to destroy assets through
			// Destroy and logs an error.
			if (go.destroyed || go.isAsset)
			{
				go.destroyed = true;
				return;
			}
			bool wasActive = go.activeInHierarchy;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyObject(child.gameObject);
			foreach (Component c in go.components.ToArray())
				DestroyComponent(c, wasActive);
			go.transform.parent?.children.Remove(go.transform);
			Engine.objects.Remove(go);
			go.destroyed = true;
		}

		internal static void DestroyComponent(Component c) => DestroyComponent(c, c.gameObject.activeInHierarchy);

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed)
				return;
			if (c is MonoBehaviour mb)
			{
				if (wasActive && mb.awoken && mb.enabled)
					Engine.Call(mb, "OnDisable");
				if (mb.awoken)
					Engine.Call(mb, "OnDestroy");
				Engine.invokes.RemoveAll(i => i.target == mb);
				Engine.coroutines.RemoveAll(r => r.owner == mb);
			}
			// A Transform is flagged as destroyed but stays on its object; Unity refuses to
			// destroy a Transform and logs an error.
			if (!(c is Transform))
				c.gameObject.components.Remove(c);
			c.destroyed = true;
		}
	}
}
