using DORVARA;
using System;
using UnityEngine;

/// <summary>
/// Holds the pending QQ login and QZone share callbacks on the shared native GameObject, the QQ
/// twin of WeiXinCallbackManager. An existing component is reused.
/// </summary>
public class QQCallbackManager : MonoBehaviour
{
    static QQCallbackManager instance;
    Action<string> LoginSuccessCallBack;
    Action<string> LoginFailCallBack;
    Action<string> ShareSuccessCallBack;
    Action<string> ShareFailCallBack;

    public static QQCallbackManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                instance = NGUITools.AddMissingComponent<QQCallbackManager>(NativeCodeExternalObject.GameObject);
            }
            return instance;
        }
    }

    /// <summary>
    /// Replaces both login callbacks. The success callback gets the login answer as JSON.
    /// </summary>
    public void UpdateCallBack(Action<string> successCallBack, Action<string> failCallBack)
    {
        LoginSuccessCallBack = successCallBack;
        LoginFailCallBack = failCallBack;
    }

    /// <summary>
    /// Replaces both share callbacks.
    /// </summary>
    public void UpdateShareCallBack(Action<string> successCallBack, Action<string> failCallBack)
    {
        ShareSuccessCallBack = successCallBack;
        ShareFailCallBack = failCallBack;
    }

    /// <summary>
    /// Each result clears only its own callback, as WeiXinCallbackManager does.
    /// </summary>
    void QQLoginSuccess(string userInfoJsonString)
    {
        if (LoginSuccessCallBack != null)
        {
            LoginSuccessCallBack(userInfoJsonString);
        }
        LoginSuccessCallBack = null;
    }

    void QQLoginFail(string errcode)
    {
        if (LoginFailCallBack != null)
        {
            LoginFailCallBack(errcode);
        }
        LoginFailCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("QQLoginFail");
    }

    void QQShareSuccess(string msg)
    {
        if (ShareSuccessCallBack != null)
        {
            ShareSuccessCallBack(msg);
        }
        ShareSuccessCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToQzoneSuccess");
    }

    void QQShareFail(string errcode)
    {
        if (ShareFailCallBack != null)
        {
            ShareFailCallBack(errcode);
        }
        ShareFailCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToQzoneFail");
    }
}
