/*
 * Builds WeChat share posts and local push texts. Rank shares put the score and beat rate into
 * both the text and a jump link whose "m" parameter names the mode. Stage shares pick a headline
 * by 1-based stage id. GetPushMessage returns the text at an index, or an empty string after
 * logging an error.
 */
using DORVARA;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageShare
{
    /// <summary>
    /// Indexed by stageId - 1, so these 13 entries serve stage ids 1 to 13.
    /// </summary>
    static string[] stagePassMessages = {
        "神经头条：一群神经病今早攻占了比萨斜塔，现在黑手党们都改信精神病了。",
        "神经头条：希腊有了新神庙，以后的希腊神话里应该加入精神病庙了。",
        "神经头条：自由女神像昨晚被一群精神病袭击，疑似外星人手笔，五角大楼暂未表态",
        "神经头条：埃及人民不再膜拜金字塔，改拜精神病塔",
        "神经头条：世界最大精神病院建成，高达220米",
        "神经头条：法国旅游局表示，今年游客除埃菲尔铁塔外，还可参观精神病塔",
        "神经头条：北京遇上西雅图2，今晨在精神病塔上取景，取代帝国大厦",
        "神经头条：精神病攻占台湾--最高的建筑--台北101大厦",
        "神经头条：神经的子民向神发起挑战，终于超越耶稣山成为新地标",
        "神经头条：今年去迪拜要住精神病大厦，迪拜大厦什么的弱爆了",
        "神经头条：世界最大精神病医疗中心建成，面积相当于10个日本国",
        "神经头条：富士山再也不能代表日本，取而代之的是精神病山！",
        "神经头条：地球已经不能满足精神病们！他们攻占了月球！对！月球！"};

    /// <summary>
    /// Seven entries at indices 0 to 6; entries 0 and 5 hold the same text.
    /// </summary>
    static string[] pushMessages = {
        "Leader！精神病大军的指挥官！你干啥呢！快回来啊！",
        "老大！前线发来战报！快带领我们占领下一处奇迹吧！",
        "传说埃及人民都不再膜拜金字塔了，膜拜什么？精神病啊！",
        "指挥官！我们接下来要攻占富士山！让岛民跪拜我们！",
        "张护士说她现在最想念的就是你",
        "Leader！精神病大军的指挥官！你干啥呢！快回来啊！",
        "如果你以为攻占了地球就结束了，那就大错特错了，快带领我们占领宇宙吧！",
    };

    public static void ShareGlobalRank(float score, string beatRate)
    {
        string message = "我的精神病大军冲破" + score + "米，超越了" + beatRate + "的精神病院，成为了地球上新的奇迹。";
        // The score is formatted with "#.##" and a dot for the link, e.g. 12.345 becomes "12.35",
        // while the message text uses the default float format.
        DORVARA.WeiXinService.SendMessageToCircleWithURL(message, DORVARA.Config.shareInstance.Icon, string.Empty, string.Empty, DORVARA.DORVARAUtils.MakeURLByParams(ProjectConfig.JumpShareLink, new Dictionary<string, object> { { "m", "global" }, { "metre", score.ToString("#.##", System.Globalization.CultureInfo.InvariantCulture) }, { "rate", beatRate } }));
    }

    public static void ShareQQRank(float score, string beatRate)
    {
        string message = "我的精神病大军冲破" + score + "米，完败" + beatRate + "的QQ好友，不服你来打我啊！";
        // Same as the global share except that "m" is "qq".
        DORVARA.WeiXinService.SendMessageToCircleWithURL(message, DORVARA.Config.shareInstance.Icon, string.Empty, string.Empty, DORVARA.DORVARAUtils.MakeURLByParams(ProjectConfig.JumpShareLink, new Dictionary<string, object> { { "m", "qq" }, { "metre", score.ToString("#.##", System.Globalization.CultureInfo.InvariantCulture) }, { "rate", beatRate } }));
    }

    public static void ShareStagePassMessage(int stageId)
    {
        // stageId 1 picks entry 0 and 13 picks entry 12; 0 or 14 only logs an error.
        if (stageId > 0 && stageId <= stagePassMessages.Length)
        {
            StageMessageShare(stagePassMessages[stageId - 1]);
        }
        else
        {
            Debug.LogError("staget id out of index:" + stageId + ",stagePassMessages length:" + stagePassMessages.Length);
        }
    }

    static void StageMessageShare(string msg)
    {
        // The headline goes out both as the post text and as the "msg" link parameter.
        DORVARA.WeiXinService.SendMessageToCircleWithURL(msg, DORVARA.Config.shareInstance.Icon, string.Empty, string.Empty, DORVARA.DORVARAUtils.MakeURLByParams(ProjectConfig.JumpShareLink, new Dictionary<string, object> { { "m", "stage" }, { "msg", msg } }));
    }

    public static string GetPushMessage(int index)
    {
        int len = pushMessages.Length;
        // An index of 7 or more falls through to the log and returns an empty string.
        if (len > 0 && index < len)
            return pushMessages[index];
        Debug.LogError(" Get message is wrong, please check  ");
        return string.Empty;
    }

    public static void ShareMessageWithCallBack(string msg, Action callBack, Action<String> errorCallBack)
    {
        // Sends a plain share to the fixed jump link and passes both callbacks straight to the
        // service.
        DORVARA.WeiXinService.SendMessageToCircle(msg, DORVARA.Config.shareInstance.Icon, string.Empty, string.Empty, ProjectConfig.JumpShareLink, callBack, errorCallBack);
    }
}
