/*
 * Step-by-step guide panel. The EnterBy methods set isSave and isPaused, which decide what Close
 * does. From the first-launch entry it restores timeScale to 1, from pause it closes the banner
 * and resumes the game, and from the menu it only hides. Opening resets to step 0 and recenters
 * the scroll view, which reports each centered step back through ShowCurrentStepInfo.
 */
using UnityEngine;

public class GuidePanelController : MonoBehaviour {
  
 
    public GameObject[] stepContainer;
    
    public GuideScrollViewController guideScrollViewController;

    private int stepCount = 0;

    public bool isPaused = false;

    public UISprite StartGameBtn;

    public bool isSave = true;
    public void ShowGuidePanel()
    {
        this.gameObject.SetActive(true);

        stepCount = 0;

        guideScrollViewController.Init();

        // Step 0 is activated directly here. The scroll view's center callback also calls
        // ShowCurrentStepInfo, which leaves exactly one step container active.
        stepContainer[stepCount].SetActive(true);
    }

    public void ShowGuidePanelInMenu()
    {
        StartGameBtn.spriteName = "back_btn";
        StartGameBtn.MakePixelPerfect();


        ShowGuidePanel();
    }

    public void EnterByMenu()
    {
        isPaused = false;
        isSave = false;
        ShowGuidePanel();
    }
    public void EnterByFirst()
    {
        isPaused = false;
        isSave = true;
        ShowGuidePanel();
    }
    public void EnterByPause()
    {
        isPaused = true;
        isSave = false;
        ShowGuidePanel();
    }

    public void ShowCurrentStepInfo(int index)
    {
        for (int i = 0; i < stepContainer.Length; i++)
        {
            if (i == index)
            {
                stepContainer[i].SetActive(true);
            }
            else
            { 
                stepContainer[i].SetActive(false);
            }
        }
    }

   
    public void Close()
    {

        if (isSave)
        {
            Time.timeScale = 1.0f;
        }
        else if (isPaused)
        {
            GameAdsManager.CloseBannerAds();
            GameLogicManager.Instance.ResumeGame();
        }

        this.gameObject.SetActive(false);


    }
}
