/*
 * Offers a revive after a loss and reports the player's choice through a bool callback. If spare
 * pills exist, the confirm window shows; otherwise a share offer shows if GlobalGameManager allows
 * one, and a purchase window if not. Each success path spends one pill, saves the count and ends
 * in ClosePanel(true). Cancelling or declining a retry ends in ClosePanel(false).
 */
using UnityEngine;
using DORVARA.Payment;

public class RebornPanelController : MonoBehaviour {

    public UISprite countdownClockMask;
    public UILabel leftLabel;
    public GameObject confirmRebornWindow;
    public GameObject buyWindow;
    public GameObject ShareWeiXinWindow;

    public UILabel countdownLabel;

    public BuySuccessPanelController buySuccessPanelController;

    bool isCountDownStarted = false;
    float countdownLeftTime;

    float countdownTime = 4.0f;

    System.Action<bool> rebornCallback;

    public void ShowRebornTip(int rebornCount, System.Action<bool> callback) {
        this.gameObject.SetActive(true);

        rebornCallback = callback;

        // Primes the countdown state with the clock mask empty and the full 4 seconds left.
        isCountDownStarted = true;
        countdownLeftTime = countdownTime;
        countdownClockMask.fillAmount = 0;

        GlobalGameManager gm = GlobalGameManager.Instance;
        int left = gm.RebornPillCount;
        bool hasMedicine = (left > 0);

        if (hasMedicine) {
            confirmRebornWindow.SetActive(true);
            buyWindow.SetActive(false);
            ShareWeiXinWindow.SetActive(false);
            // Shows the remaining count; for example, 2 pills appear as x2.
            leftLabel.text = "x" + left;
        }
        else if (gm.CheckWeiXinShare()) {
            ShareWeiXinWindow.SetActive(true);
            confirmRebornWindow.SetActive(false);
            buyWindow.SetActive(false);
        }
        else {
            confirmRebornWindow.SetActive(false);
            buyWindow.SetActive(true);
            ShareWeiXinWindow.SetActive(false);
        }
    }

    public void CancelClicked() {
        ClosePanel(false);
    }

    public void ClosePanel(bool reborned) {
        this.gameObject.SetActive(false);
        if (rebornCallback != null) {
            // The callback fires on every close, so the caller always learns whether the player
            // revived.
            rebornCallback(reborned);
        }
    }

    public void ClosePanelClick() {
        ClosePanel(false);
    }

    public void UseMedicineButtonClicked() {
        GlobalGameManager gm = GlobalGameManager.Instance;
        gm.RebornPillCount--;
        gm.SavePillCount();
        ClosePanel(true);
    }

    public void BuyMedicineAndRebornClicked() {
        // isCountDownStarted is cleared before the purchase starts; only the buy path does this.
        isCountDownStarted = false;
        WindowManager.Instance.ShowLoading();
        PaymentManager.Instance.BuyItem(ItemConfigSwitchPlatform.Instance.ItemIds.ItemId6, (Item it) => {
            WindowManager.Instance.CloseLoading();

            // The pill is spent only in this success callback, so a failed purchase leaves the
            // count unchanged and offers a retry.
            ItemStatusMannager.Instance.BuyItem(ItemConfigSwitchPlatform.Instance.ItemIds.ItemId6);
            buySuccessPanelController.Show();
            GlobalGameManager gm = GlobalGameManager.Instance;
            gm.RebornPillCount--;
            gm.SavePillCount();
            ClosePanel(true);

        }, (string err) => {
            WindowManager.Instance.CloseLoading();
            GameLogicManager.Instance.ShowAlert("购买失败，是否重试？", AlertPanelController.ButtonType.Retry,
                delegate (bool retry) {
                    if (retry) {
                        // Retrying reruns the whole purchase, including the loading indicator,
                        // while declining closes the panel with false.
                        BuyMedicineAndRebornClicked();
                    }
                    else {
                        ClosePanel(false);
                    }
                });
        }
        );
    }

    public void ShareWeiXinAndRebornClicked() {
        MessageShare.ShareMessageWithCallBack("前方高能！神经病能量将席卷全球！！",
            delegate {
                GlobalGameManager gm = GlobalGameManager.Instance;
                GlobalGameManager.Instance.WeiXinShare();
                // The panel closes and the callback runs before the pill count is lowered and
                // saved.
                ClosePanel(true);

                gm.RebornPillCount--;
                gm.SavePillCount();
            },
            delegate (string msg) {
                GameLogicManager.Instance.ShowAlert("分享失败，是否重试？", AlertPanelController.ButtonType.Retry,
                    delegate (bool retry) {
                        if (retry) {
                            ShareWeiXinAndRebornClicked();
                        }
                        else {
                            ClosePanel(false);
                        }
                    });
            });


    }
}
