/*
 * Asks the game server whether a user has a gift code to claim, and redeems a code. Both methods
 * send the same base parameters (a fixed os_name, the bundle id, uid and locale) through a new
 * HttpService with a 10-second timeout, then parse the body with MiniJSON. The status query passes
 * a bool to success, and redemption passes the jewel and gold counts. Unparsable replies, rejected
 * codes, null fields and transport errors all end in fail. Null fields and transport errors are
 * also reported through MtaUtil.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using DORVARA;
using UnityEngine;

/// <summary>
/// Gift-code calls to the game server. Each reports through either success or fail.
/// </summary>
public class ActivityCodeService{

    /// <summary>
    /// 判断当前帐号是否有红包
    /// </summary>
    public static void CheckActivitiesStatus(string userIdentifier, Action<bool> success, Action<String> fail){
        var svr = new HttpService ();
        var param = new Dictionary<string, string> ();
        param.Add ("os_name", "android");
        param.Add ("app_id", Config.GetBundleId ());
        param.Add("uid", userIdentifier);
		param.Add ("locale", Config.Locale);
        // For GET the parameters go into the query string (see HttpRequest.FinalUrl). This
        // callback runs whenever the loader completes, whatever the HTTP status, so an error page
        // also reaches the parsing below as text.
        svr.Request (Config.ServerName + "/cdkeys/availabel/query/", param, HttpRequest.GET, (response) => {
            try{
                // A non-object or unparsable body gives null here and is reported to fail below.
                var data = Json.Deserialize (response.Text) as IDictionary;
                if (data != null) {
                    // The cast expects an integral JSON number boxed as long. A null status fails
                    // to unbox with NullReferenceException, which the catch below turns into fail.
                    var status = (long)data["status"];
                    if (success != null)
                    {
                        // Only status 1 gives true; for example, status 0 calls success(false),
                        // not fail.
                        success(status == 1);
                    }
                }else{
                    Debug.LogWarning("active code server response error:" + response.Text);
                    if (fail != null)
                    {
                        fail("get act codes config error");
                    }
                }
            }catch(NullReferenceException){
                if (fail != null)
                {
                    fail("get act codes config error");
                }
                MtaUtil.ReportError("get act codes config error");
            }
        }, (msg, ex) => {
            if (fail != null)
            {
                fail("get act codes config fail");
            }
            DORVARA.MtaUtil.ReportError("get act codes config fail");
        }, 10);
    }

    /// <summary>
    /// 领取红包
    /// </summary>
    public static void SubmitActNum(string userIdentifier, string code, Action<long, long> success, Action<String> fail){
        var svr = new HttpService ();
        var param = new Dictionary<string, string> ();
        param.Add ("os_name", "android");
        param.Add ("app_id", Config.GetBundleId ());
        param.Add("uid", userIdentifier);
		param.Add ("locale", Config.Locale);
        param.Add ("code", code);
        // POST sends the parameters, the code included, as a form body rather than in the URL.
        svr.Request (Config.ServerName + "/cdkeys/draw/", param, HttpRequest.POST, (response) => {
            try{
                var data = Json.Deserialize (response.Text) as IDictionary;
                // A server code of 0 means the code was accepted. Any other code, such as 1, goes
                // to fail with a fixed message and without an error report.
                if (data != null && ((long)data["code"] == 0)) {
                    // jewel and gold are read only after acceptance and passed to success in that
                    // order, as gem count and coin count.
                    var gemCount = (long)data["jewel"];
                    var coinCount = (long)data["gold"];
                    if(success != null){
                        success(gemCount, coinCount);
                    }
                }else{
                    if(fail != null){
                        fail("兑换码无效");
                    }
                }
            }catch(NullReferenceException){
                if (fail != null)
                {
                    fail("兑换失败，请重试");
                }
                MtaUtil.ReportError("post act codes config error");
            }
        }, (msg, ex) => {
            if (fail != null)
            {
                fail("兑换失败，请重试");
            }
            DORVARA.MtaUtil.ReportError("post act codes config fail");
        }, 10);
	}

}
