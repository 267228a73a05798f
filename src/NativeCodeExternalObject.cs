using UnityEngine;

/// <summary>
/// The one object, kept across scenes, that the phone's plug-ins send their results to by name.
/// The callback managers (WeiXinCallbackManager, QQCallbackManager) add themselves to it.
/// </summary>
public class NativeCodeExternalObject
{
    /// <summary>
    /// The name the native side passes to UnitySendMessage; it must not change.
    /// </summary>
    private const string OBJECT_NAME = "External<NativeCodeExternalObject>";

    private static GameObject obj;

    public static GameObject GameObject
    {
        get
        {
            if (obj == null)
            {
                obj = new GameObject(OBJECT_NAME);
                Object.DontDestroyOnLoad(obj);
            }
            return obj;
        }
    }
}
