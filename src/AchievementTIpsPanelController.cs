/*
 * Creates one tip prefab under this panel for each achievement message and plays a sound. Each new
 * tip is placed one spacing step higher than the one before. While tips show, the panel's depth is
 * raised. SetPanelDepth puts the depth back, and CleanTipCount makes the next tip start again at
 * the lowest slot.
 */
using UnityEngine;

/// <summary>
/// 负责管理成就解锁提示的显示
/// </summary>
public class AchievementTIpsPanelController : MonoBehaviour
{
    public AudioClip tipAudioClip;
    const float spacingDistance = 100.0f;
    private int tipsCount = 0;

	/// <summary>
	/// 展示传入的UI
	/// 根据Count自动调整位置
	/// </summary>
	/// <param name="msg">Message.</param>
    public void ShowTips(string msg)
    {
        // 初始化一个AchievementTip,并且播放其动画
        GameObject AchieveTipsContainer = Resources.Load<GameObject>("Backgrounds/AchieveTipsContainer");
        GameObject co = NGUITools.AddChild(this.gameObject, AchieveTipsContainer);
        // Example: with tipsCount at 2, the new tip goes to local y 90 + 100 * 2 = 290. The count
        // only grows until CleanTipCount sets it back to 0, so without that call the tips of a
        // later round start higher up.
        co.transform.localPosition = new Vector3(0,90 + spacingDistance * tipsCount,0);
        co.GetComponentInChildren<AchievementTipsItem>().ShowAchievementTip(msg);
        tipsCount++;
        // The depth 50 keeps this panel drawn above the other UI while a tip shows. SetPanelDepth
        // later sets it back to 3.
        this.gameObject.GetComponent<UIPanel>().depth = 50;
        NGUITools.PlaySound(tipAudioClip);
    }

	/// <summary>
	/// 重置进入选择页的时候让成就框在最底下
	/// </summary>
    public void SetPanelDepth()
    {
        // 在隐藏的时候复位UI层级
        this.gameObject.GetComponent<UIPanel>().depth = 3;
    }

	/// <summary>
	/// 重置此状态 以保证弹出的UI在新的一局不会出现跳跃
	/// </summary>
    public void CleanTipCount()
    {
        tipsCount = 0;
    }
}
