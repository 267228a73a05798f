/*
 * Shows a message panel with one confirm button whose sprite depends on the button type, and
 * stores a callback. ClickOK passes true to the callback and ClickClose passes false. Both then
 * hide the panel.
 */
using UnityEngine;

public class AlertPanelController : MonoBehaviour
{
    private const string OK_SPRITE = "sureBtn";
    private const string RETRY_SPRITE = "retry_button_small";

    public enum ButtonType
    {
        Ok,
        Retry
    }

    public UILabel msgLabel;
    public UIButton okButton;
    System.Action<bool> callback;

    public void ShowAlert(string msg, ButtonType btnType, System.Action<bool> cb)
    {
        this.gameObject.SetActive(true);
        msgLabel.text = msg;
        switch (btnType)
        {
            case ButtonType.Ok:
                okButton.normalSprite = OK_SPRITE;
                break;
            case ButtonType.Retry:
                okButton.normalSprite = RETRY_SPRITE;
                break;
        }
        // This replaces any earlier callback, so only the caller of the latest ShowAlert is
        // notified.
        callback = cb;
    }

    // 点击右上角的叉叉关闭
    public void ClickClose()
    {
        // A null callback is allowed: the panel still closes, and nobody is notified.
        if (callback != null)
        {
            callback(false);
        }
        Close();
    }

    // 点了确定
    public void ClickOK()
    {
        if (callback != null)
        {
            callback(true);
        }
        Close();
    }

    public void Close()
    {
        // Calling Close directly hides the panel without calling the callback, and the stored
        // callback stays in place.
        this.gameObject.SetActive(false);
    }
}
