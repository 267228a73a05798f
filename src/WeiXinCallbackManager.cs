/*
 * Holds the pending WeiXin share callbacks on a component added to
 * NativeCodeExternalObject.GameObject. WeiXinService sets both callbacks through UpdateCallBack.
 * WeixinShareSuccess and WeixinShareFail each run their own callback and then clear only that one.
 * This component tracks a single share at a time.
 */
using DORVARA;
using System;
using UnityEngine;

public class WeiXinCallbackManager : MonoBehaviour
{
    static WeiXinCallbackManager instance;
    Action SuccessCallBack;
    Action<string> FailCallBack;

    public static WeiXinCallbackManager SharedInstance
    {
        get
        {
            if (instance == null)
            {
                // AddMissingComponent reuses an existing WeiXinCallbackManager on that object, so
                // a second component is not added to it.
                instance = NGUITools.AddMissingComponent<WeiXinCallbackManager>(NativeCodeExternalObject.GameObject);
            }
            return instance;
        }
    }

    public void UpdateCallBack(Action successCallBack, Action<string> failCallBack)
    {
        SuccessCallBack = successCallBack;
        FailCallBack = failCallBack;
    }

    void WeixinShareSuccess()
    {
        if (SuccessCallBack != null)
        {
            SuccessCallBack();
        }
        // Cleared after use, so a repeated success reply does not run the callback again. The fail
        // callback stays registered until UpdateCallBack replaces it.
        SuccessCallBack = null;
        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToWXSuccess"); 
    }

    void WeixinShareFail(string errcode)
    {
        if (FailCallBack != null)
        {
            // errcode is passed on exactly as received.
            FailCallBack(errcode);
        }

        FailCallBack = null;

        DORVARA.MtaUtil.MtaSimpleTimerEventReport("ShareToWXFail"); 
    }
}
