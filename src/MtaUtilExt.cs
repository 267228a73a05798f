using System.Text;
using DORVARA;

/// <summary>
/// The game's analytics events. Each is handed to DORVARA.MtaUtil under its event id, with its
/// values as "key=value" pairs after it, e.g. "Score chapter=3 score=1200".
/// </summary>
public class MtaUtilExt
{
    /// <summary>
    /// A chapter was started.
    /// </summary>
    public static void MtaStageTimesEventReport(string eventId, int chapterId)
    {
        Report(eventId, "chapter", chapterId);
    }

    /// <summary>
    /// A chapter was cleared after losing the given number of lives.
    /// </summary>
    public static void MtaPassStageDiedAFewTimesEventReport(string eventId, int diedTimes, int chapterId)
    {
        Report(eventId, "died", diedTimes, "chapter", chapterId);
    }

    public static void MtaScoreEventReport(string eventId, int chapterId, int score)
    {
        Report(eventId, "chapter", chapterId, "score", score);
    }

    /// <summary>
    /// A combo chain ended at the given count.
    /// </summary>
    public static void MtaComboTimeEventReport(string eventId, int comboCount)
    {
        Report(eventId, "combo", comboCount);
    }

    public static void MtaBuyGoodsEventReport(string eventId, int amount, string itemId)
    {
        Report(eventId, "amount", amount, "item", itemId);
    }

    public static void MtaAchievementEventReport(string eventId, string achievement, int chapterId)
    {
        Report(eventId, "achievement", achievement, "chapter", chapterId);
    }

    /// <summary>
    /// keyValues holds pairs: a key, then its value.
    /// </summary>
    private static void Report(string eventId, params object[] keyValues)
    {
        StringBuilder sb = new StringBuilder(eventId);
        for (int i = 0; i + 1 < keyValues.Length; i += 2)
        {
            sb.Append(' ').Append(keyValues[i]).Append('=').Append(keyValues[i + 1]);
        }
        MtaUtil.MtaSimpleTimerEventReport(sb.ToString());
    }
}
