// Part of the stand-in for the Unity engine: the game object, its components, its active state,
// and messages sent to it by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool keptOnLoad;
		internal bool isTemplate;
		bool activeSelfFlag = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			tag = "Untagged";
			transformComponent = new Transform();
			transformComponent.owner = this;
			this.components.Add(transformComponent);
			if (register)
				EngineHost.Objects.Add(this);
		}

		public Transform transform {
			get { return transformComponent; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		/// <summary>
		/// Any string is accepted here, unlike Unity, which throws when a tag that is not defined
		/// in the tag manager is set.
		/// </summary>
		public string tag { get; set; }

		public int layer { get; set; }

		public bool isStatic { get; set; }

		public bool activeSelf {
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed)
					return false;
				for (Transform t = transformComponent; t != null; t = t.parentTransform) {
					GameObject go = t.owner;
					if (!go.activeSelfFlag || go.isTemplate)
						return false;
				}
				return true;
			}
		}

		[Obsolete("use activeSelf / SetActive")]
		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (!was && now)
				Lifecycle.Activate(this);
			else if (was && !now)
				Lifecycle.Deactivate(this);
		}

		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform child in transformComponent.children.ToArray())
				child.gameObject.SetActiveRecursively(value);
		}

		/// <summary>
		/// Plain string equality; Unity also logs an error when the tag is not defined.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return transformComponent;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			return c;
		}

		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindType(className);
			return t == null ? null : AddComponent(t);
		}

		internal void AttachComponent(Component c)
		{
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy)
				Lifecycle.Awaken(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type)
					return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component own = GetComponent(type);
			Behaviour b = own as Behaviour;
			if (own != null && (b == null || b.enabled))
				return own;
			foreach (Transform child in transformComponent.children) {
				Component found = child.owner.GetComponentInChildren(type);
				if (found != null)
					return found;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
				if (type.IsInstanceOfType(c))
					list.Add(c);
			return list.ToArray();
		}

		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in transformComponent.children)
				child.owner.CollectInChildren(list, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformComponent; t != null; t = t.parentTransform) {
				T c = t.owner.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (destroyed || !activeInHierarchy)
				return;
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c.destroyed || !(c is MonoBehaviour))
					continue;
				if (Lifecycle.InvokeMessage(c, methodName, value, true))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		/// <summary>
		/// The options argument is ignored and every level is sent as DontRequireReceiver, so no
		/// error is logged when nothing receives it; Unity logs an error for RequireReceiver in
		/// that case.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transformComponent.children.ToArray())
				child.owner.BroadcastMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// The options are ignored here as well, so RequireReceiver never logs an error, as it does
		/// in Unity when no object up the chain has the method.
		/// </summary>
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = transformComponent; t != null; t = t.parentTransform)
				t.owner.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in EngineHost.Objects.ToArray()) {
					if (root.transformComponent.parentTransform != null || root.name != parts[0] || !root.activeInHierarchy)
						continue;
					Transform t = root.transformComponent;
					for (int i = 1; i < parts.Length && t != null; i++)
						t = t.FindDirectChild(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineHost.Objects.ToArray())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// An undefined tag simply gives null here, unlike Unity, which throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.Objects.ToArray())
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
