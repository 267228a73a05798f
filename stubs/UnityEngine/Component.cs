// Part of the stand-in for the Unity engine: components, behaviours and scripts (MonoBehaviour),
// with coroutines and Invoke, and the yield instructions the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner == null ? null : owner.transformComponent; }
		}

		public override string name {
			get { return owner == null ? base.name : owner.name; }
			set {
				if (owner == null)
					base.name = value;
				else
					owner.name = value;
			}
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { owner.SendMessageUpwards(methodName, value, options); }

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody2D rigidbody2D { get { return owner.rigidbody2D; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }

		/// <summary>Called once a frame, after the scripts' Update, for engine components.</summary>
		internal virtual void EngineUpdate()
		{
		}

		/// <summary>Called once a frame in the fixed step, before the physics step.</summary>
		internal virtual void EngineFixedUpdate(float dt)
		{
		}

		internal bool awakened;
		internal bool started;
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public virtual bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				if (owner != null && awakened && owner.activeInHierarchy)
					Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Invocation> invocations = new List<Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine gives null in this stub, whereas Unity throws a
			// NullReferenceException for it.
			if (routine == null)
				return null;
			if (owner == null || !owner.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Lifecycle.InvokeMethod(this, methodName, value, false);
			IEnumerator routine = result as IEnumerator;
			if (routine == null)
				return null;
			Coroutine co = StartCoroutine(routine);
			if (co != null)
				co.methodName = methodName;
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName)
					co.Stop();
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.root == routine)
					co.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
				co.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Invocation(methodName, Time.time + time));
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(i => i.methodName == methodName);
		}

		public bool IsInvoking()
		{
			return invocations.Count > 0;
		}

		public bool IsInvoking(string methodName)
		{
			return invocations.Exists(i => i.methodName == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		/// <summary>Runs the invocations that are due; called by the frame loop.</summary>
		internal void RunInvocations()
		{
			foreach (Invocation inv in invocations.ToArray()) {
				if (destroyed || !invocations.Contains(inv) || Time.time < inv.due)
					continue;
				invocations.Remove(inv);
				Lifecycle.InvokeMethod(this, inv.methodName, null, false);
			}
		}
	}

	internal class Invocation
	{
		public readonly string methodName;
		public readonly float due;

		public Invocation(string methodName, float due)
		{
			this.methodName = methodName;
			this.due = due;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>A running coroutine: a stack of iterators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour behaviour;
		internal readonly IEnumerator root;
		internal string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal bool atEndOfFrame;
		float waitUntil = -1f;
		Coroutine waitCoroutine;
		AsyncOperation waitOperation;
		object waitOther;
		int advancedFrame;

		internal Coroutine(MonoBehaviour behaviour, IEnumerator routine)
		{
			this.behaviour = behaviour;
			root = routine;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			behaviour.coroutines.Remove(this);
		}

		/// <summary>Whether what the coroutine waits for is over, so it may go on this frame.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (done)
				return false;
			if (atEndOfFrame != endOfFrame)
				return false;
			if (!endOfFrame && advancedFrame >= Time.frameCount)
				return false;
			if (waitUntil >= 0f && Time.time < waitUntil)
				return false;
			if (waitCoroutine != null && !waitCoroutine.done)
				return false;
			if (waitOperation != null && !waitOperation.isDone)
				return false;
			if (waitOther != null && !EngineHost.IsDone(waitOther))
				return false;
			return true;
		}

		/// <summary>Runs the coroutine up to its next yield.</summary>
		internal void Advance()
		{
			waitUntil = -1f;
			waitCoroutine = null;
			waitOperation = null;
			waitOther = null;
			atEndOfFrame = false;
			advancedFrame = Time.frameCount;
			while (!done) {
				if (behaviour.destroyed || behaviour.owner == null || !behaviour.owner.activeInHierarchy) {
					Stop();
					return;
				}
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					Stop();
					return;
				}
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) {
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) {
					stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
					waitUntil = Time.time + ((WaitForSeconds)current).seconds;
				else if (current is WaitForEndOfFrame)
					atEndOfFrame = true;
				else if (current is Coroutine)
					waitCoroutine = (Coroutine)current;
				else if (current is AsyncOperation)
					waitOperation = (AsyncOperation)current;
				else if (current != null && EngineHost.IsWaitable(current))
					waitOther = current;
				return;
			}
		}
	}
}
