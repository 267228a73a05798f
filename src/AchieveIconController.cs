using UnityEngine;

/// <summary>
/// This controller is applied for common achievement notification pane icon.
/// This panel is standing for 100 achievements in endless mode,
/// so when you complete one,this item will change to finished.
/// otherwise is unfinished.
/// </summary>
public class AchieveIconController : MonoBehaviour
{
	public void ShowFinishedAchievement(int id)
	{
        // Sprite names are built from the id, so the atlas needs one "endlessAchieve_light_"
        // sprite for each id.
        this.achieveIcon.spriteName = "endlessAchieve_light_" + id.ToString();
        this.lightBg.SetActive(true);
        lightShining.SetActive(true);
	}

    public void ShowUnFinishedAchievement(int id)
    {
        // Needs a matching "endlessAchieve_gray_" sprite for each id.
        this.achieveIcon.spriteName = "endlessAchieve_gray_" + id.ToString();
        this.lightBg.SetActive(false);
        this.lightShining.SetActive(false);
    }

    public UISprite achieveIcon;
    public GameObject lightBg;
    public GameObject lightShining;
}
