/*
 * Shows the player's server rank. ShowRank switches RankController to server mode, shows the best
 * height from GlobalGameManager with a placeholder description, and then requests the rank while a
 * loading window is open. On success the rank container appears and the description gets the
 * returned win rate; on failure the error container is shown instead. ReTryLoadRankData hides the
 * error and runs ShowRank again.
 */
using UnityEngine;
using DORVARA;

public class IOSRankPanelController : MonoBehaviour {

    public GameObject IosRankContainer;

    public UILabel bestScoreLabel;

    public UILabel bestScore;

    public UILabel descriptionLabel;

    public UILabel serverRank;

    public UILabel serverRankLable;

    public GameObject ErrorContainer;

    private float best;
    private string rate;
    private long userRank;

    public void GoBack()
    {
        this.gameObject.SetActive(false);
    }

    public void Share()
    {
      
        // Shares the best height and rate kept from the last ShowRank and the last successful
        // request.
        MessageShare.ShareGlobalRank(best,rate);
    }

    public void ShowRank()
    {
        RankController.rankModel = RankController.RankModel.ServerRank;

       
        best = GlobalGameManager.Instance.GetHighestHeight();

        bestScoreLabel.text = best.ToString() + "M";

        descriptionLabel.text = "打败全球--的神经病玩家";
       
        LoadRankData();
    }
    

    private void LoadRankData()
    {
        string regKey = ProjectConfig.RankRegKey();
        string name = ProjectConfig.RankName();


        WindowManager.Instance.ShowLoading();

        RankService service = new RankService();
        // The request sends the UUID, the best height, and the key and name taken from
        // ProjectConfig. Both callbacks close the loading window.
        service.RequestRank(GlobalGameManager.Instance.UUID, best, regKey, name,
            (long rank, string winRate) =>
            {
                IosRankContainer.SetActive(true);
                userRank = rank;

                rate = winRate;

                string msg = rate;


                // Keeps only the integer part of the rate and appends a percent sign, so "87.5"
                // becomes "87%". A rate without a dot is used as returned, with no percent sign.
                if (msg.IndexOf('.') >= 0)
                {
                    msg = string.Format("{0}%", msg.Substring(0, msg.IndexOf('.')));

                }
                descriptionLabel.text = "打败全球" + msg + "的神经病玩家";

                WindowManager.Instance.CloseLoading();
            },
            (string msg) =>
            {
                ErrorContainer.SetActive(true);

                IosRankContainer.SetActive(false);

                Debug.LogWarning("loading rank fail:" + msg);

                WindowManager.Instance.CloseLoading();
            }
        );

    }

    public void ReTryLoadRankData()
    {
        ErrorContainer.SetActive(false);

        ShowRank();
    }

}
