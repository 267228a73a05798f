/*
 * Sets up one achievement pop-up item. At Start it sizes the background sprite to the camera's
 * view width. ShowAchievementTip puts in the text and sets the endpoints of the label and
 * background position tweens. Destroy removes the whole item.
 */
using UnityEngine;

/// <summary>
/// 成就解锁弹出框（alert）
/// 本控制器挂载的位置是弹出框的父节点 也就是保存一个滑动框和图标的地方
/// </summary>
public class AchievementTipsItem : MonoBehaviour
{
    public TweenPosition BgtweenPos;
    public TweenPosition LabletweenPos;
    public UILabel describleLable;
    UISprite bgSprite;

    void Start()
    {
        bgSprite = gameObject.GetComponent<UISprite>();
        // The UISprite must be on this same GameObject. The width is the orthographic view width
        // times 100, plus 40. Example: size 5 and aspect 1.5 give 5 * 2 * 1.5 * 100 + 40 = 1540.
        bgSprite.width = (int)(Camera.main.orthographicSize * 2 * Camera.main.aspect * 100 + 40);   
    }

	/// <summary>
	/// 用动画播放完毕绑定的事件，销毁本身
	/// </summary>
    public void Destroy()
    {
        // Destroys this item's GameObject together with its children, so no part of the tip stays
        // in the hierarchy.
        DestroyObject(gameObject);
    }

	/// <summary>
	/// 展示此UI
	/// </summary>
	/// <param name="str">将要展示的信息</param>
    public void ShowAchievementTip(string str)
    {
        // 先展示信息
        this.describleLable.text = str;
        // 播放动画
        this.LabletweenPos.from = new Vector3(this.LabletweenPos.transform.localPosition.x,
            this.LabletweenPos.transform.localPosition.y, this.LabletweenPos.transform.localPosition.z);
        // The label moves from its current local x to x 0 and keeps its y and z. Only the tween
        // endpoints are set here.
        this.LabletweenPos.to = new Vector3(0.0f, this.LabletweenPos.transform.localPosition.y, this.LabletweenPos.transform.localPosition.z);
        this.BgtweenPos.from = new Vector3(this.BgtweenPos.transform.localPosition.x,
            this.BgtweenPos.transform.localPosition.y, this.BgtweenPos.transform.localPosition.z);
        // The background moves from its current local x to local x 900 and keeps its y and z.
        this.BgtweenPos.to = new Vector3(900, this.BgtweenPos.transform.localPosition.y, this.BgtweenPos.transform.localPosition.z);
    }
}
