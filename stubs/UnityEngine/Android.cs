// Part of the stand-in for the Unity engine: the bridge to the phone's Java plug-ins. Nothing is
// called; every call is recorded (class, method, arguments) in AndroidJavaObject.Calls for the host
// to show, and answers the type's default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One recorded call to the Java side.
	public sealed class AndroidJavaCall
	{
		public readonly string ClassName;
		public readonly string Method;
		public readonly object[] Args;
		public readonly bool Static;

		internal AndroidJavaCall(string className, string method, object[] args, bool isStatic)
		{
			ClassName = className;
			Method = method;
			Args = args ?? new object[0];
			Static = isStatic;
		}

		public override string ToString()
		{
			string[] parts = new string[Args.Length];
			for (int i = 0; i < Args.Length; i++)
				parts[i] = Args[i] == null ? "null" : Args[i] is string ? "\"" + Args[i] + "\"" : Convert.ToString(Args[i], System.Globalization.CultureInfo.InvariantCulture);
			return ClassName + "." + Method + "(" + string.Join(", ", parts) + ")";
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		// Every call made, in order (the host reads and may clear it).
		public static readonly List<AndroidJavaCall> Calls = new List<AndroidJavaCall>();

		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("<init>", args, false);
		}

		internal AndroidJavaObject(string className, bool noRecord)
		{
			this.className = className;
		}

		void Record(string method, object[] args, bool isStatic)
		{
			AndroidJavaCall call = new AndroidJavaCall(className, method, args, isStatic);
			Calls.Add(call);
			Debug.Log("AndroidJava: " + call);
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args, false);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Record(methodName, args, false);
			return default(ReturnType);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Record(methodName, args, true);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			Record(methodName, args, true);
			return default(ReturnType);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void Set<FieldType>(string fieldName, FieldType val)
		{
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return default(FieldType);
		}

		public void SetStatic<FieldType>(string fieldName, FieldType val)
		{
		}

		public void Dispose()
		{
		}

		internal static void Reset()
		{
			Calls.Clear();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true)
		{
		}
	}
}
