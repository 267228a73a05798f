// Part of the stand-in for the Unity engine: the script messages (Awake, OnEnable, Start, ...)
// found by name and called as Unity calls them, and Instantiate's copy of an object hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Finds script methods by name through reflection and caches the matches per type and name. It
	/// calls them as the engine's messages: Awake once per component, then OnEnable when the
	/// component is enabled and active, and OnEnable or OnDisable as objects are activated or
	/// deactivated, with coroutines stopped on deactivation. Exceptions from a called method go to
	/// EngineHost.Report instead of propagating. While EngineHost.Building is set, awakening is
	/// held back until AwakenPending walks the built tree. Cloner copies a GameObject tree and
	/// records each original against its copy. It then copies serialized fields through that map,
	/// so references within the tree point at the copies, and activates the result.
	/// </summary>
	internal static class Lifecycle
	{
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		internal static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName)) {
				byName = new Dictionary<string, MethodInfo[]>();
				cache[type] = byName;
			}
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Instance | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							list.Add(m);
				found = list.ToArray();
				byName[name] = found;
			}
			return found;
		}

		internal static bool Has(Component c, string name)
		{
			return Methods(c.GetType(), name).Length > 0;
		}

		/// <summary>Calls the named method with the value (or with none), as SendMessage does.</summary>
		internal static bool InvokeMessage(Component c, string name, object value, bool message)
		{
			MethodInfo m = Pick(c, name, value);
			if (m == null)
				return false;
			Run(c, m, value);
			return true;
		}

		/// <summary>Calls the named method (Invoke, StartCoroutine by name) and returns its result.</summary>
		internal static object InvokeMethod(Component c, string name, object value, bool message)
		{
			MethodInfo m = Pick(c, name, value);
			if (m == null) {
				Debug.LogError("Trying to Invoke method: " + c.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			return Run(c, m, value);
		}

		static MethodInfo Pick(Component c, string name, object value)
		{
			MethodInfo[] methods = Methods(c.GetType(), name);
			MethodInfo noArgs = null;
			foreach (MethodInfo m in methods) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					if (noArgs == null)
						noArgs = m;
				} else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) {
					if (value != null)
						return m;
				}
			}
			if (noArgs != null)
				return noArgs;
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsValueType)
					return m;
			return null;
		}

		static object Run(Component c, MethodInfo m, object value)
		{
			try {
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				return m.Invoke(c, args);
			} catch (TargetInvocationException e) {
				EngineHost.Report(e.InnerException ?? e);
			} catch (Exception e) {
				EngineHost.Report(e);
			}
			return null;
		}

		/// <summary>Calls a life-cycle message on a script, if it has one.</summary>
		internal static object Call(Component c, string name)
		{
			if (!(c is MonoBehaviour) || !Has(c, name))
				return null;
			return Run(c, Pick(c, name, null), null);
		}

		internal static void Awaken(Component c)
		{
			if (c.awakened || EngineHost.Building)
				return;
			c.awakened = true;
			Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (!c.destroyed && b != null && b.enabled && c.owner.activeInHierarchy)
				Call(c, "OnEnable");
		}

		internal static void Activate(GameObject go)
		{
			if (EngineHost.Building || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || !go.activeInHierarchy)
					continue;
				if (!c.awakened)
					Awaken(c);
				else if (c is Behaviour && ((Behaviour)c).enabled)
					Call(c, "OnEnable");
			}
			foreach (Transform child in go.transformComponent.children.ToArray())
				if (child.owner.activeSelf)
					Activate(child.owner);
		}

		/// <summary>Awakens what was made while a scene was being built, once the build is done.</summary>
		internal static void AwakenPending(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && !c.awakened && go.activeInHierarchy)
					Awaken(c);
			foreach (Transform child in go.transformComponent.children.ToArray())
				AwakenPending(child.owner);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					mb.StopAllCoroutines();
				if (c.awakened && c is Behaviour && ((Behaviour)c).enabled)
					Call(c, "OnDisable");
			}
			foreach (Transform child in go.transformComponent.children.ToArray())
				if (child.owner.activeSelf)
					Deactivate(child.owner);
		}
	}

	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Keep = new object();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
				return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			if (position.HasValue)
				copy.transformComponent.localPosition = position.Value;
			if (rotation.HasValue)
				copy.transformComponent.localRotation = rotation.Value;
			copy.isTemplate = false;
			Lifecycle.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true);
			go.isTemplate = parent == null;
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf)
				go.SetActive(false);
			Transform st = source.transformComponent, t = go.transformComponent;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) {
				t.parentTransform = parent;
				parent.children.Add(t);
			}
			map[source] = go;
			map[st] = t;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed)
					continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.owner = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.children)
				if (!child.destroyed)
					CopyTree(child.owner, t, map);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			Behaviour fb = from as Behaviour;
			if (fb != null)
				((Behaviour)to).enabled = fb.enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, from, to, map, 0);
		}

		static void CopyDeclared(Type t, object from, object to, Dictionary<Object, Object> map, int depth)
		{
			bool engine = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(Fields)) {
				if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					continue;
				// Backing fields of auto-properties count as serialized here even without a
				// [field: SerializeField] attribute, unlike Unity, which leaves such fields out of
				// serialization and so does not carry them into a clone.
				bool serialized = f.IsPublic || engine || f.IsDefined(typeof(SerializeField), false) || f.Name.Contains("k__BackingField");
				if (!serialized)
					continue;
				object value = Copy(f.GetValue(from), map, engine, depth);
				if (value != Keep)
					f.SetValue(to, value);
			}
		}

		static object Copy(object value, Dictionary<Object, Object> map, bool engine, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			Object uo = value as Object;
			if (uo != null) {
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			if (value is Delegate)
				return engine ? value : Keep;
			Type type = value.GetType();
			if (type.IsArray) {
				Array a = (Array)value;
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object v = Copy(a.GetValue(i), map, engine, depth + 1);
					na.SetValue(v == Keep ? null : v, i);
				}
				return na;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)value;
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object item in list) {
					object v = Copy(item, map, engine, depth + 1);
					nl.Add(v == Keep ? null : v);
				}
				return nl;
			}
			if (engine)
				return value;
			if (!type.IsDefined(typeof(SerializableAttribute), false) || depth > 8)
				return Keep;
			object copy;
			try {
				copy = Activator.CreateInstance(type, true);
			} catch (MissingMethodException) {
				copy = RuntimeHelpers.GetUninitializedObject(type);
			}
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				CopyDeclared(t, value, copy, map, depth + 1);
			return copy;
		}
	}
}
