/*
 * Shows a tip panel and replaces its text only when a non-empty message is given. Closing clears
 * the global IsShowPillFeelBack flag and destroys the panel object.
 */
using UnityEngine;

public class WeiXinTipController : MonoBehaviour {

    public UILabel TipText;
    public WeiXinTipController()
    {

    }

    public void ShowTips()
    {
        ShowTips(null);
    }

    public void ShowTips(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            TipText.text = msg;
        }
        
        gameObject.SetActive(true);
    }

    public void CloseWeiXinTip()
    {
        GlobalGameManager.Instance.IsShowPillFeelBack = false;
        DestroyObject(gameObject);
    }
}
