/*
 * Wraps an NGUI scroll view whose UIGrid child is centered by UICenterOnChild. The left and right
 * actions center the neighbouring child, and each centering reports the centered item's index to
 * GuidePanelController. Indexes come from each child's GuideStepsItem, so they must match child
 * order for the scroll actions to move one step at a time.
 */
using UnityEngine;

public class GuideScrollViewController : MonoBehaviour {

    public GuidePanelController guideController;

    private UIScrollView scrollView;

    private UICenterOnChild gridCenter;

    private GameObject panel;
    
    void Awake() {

        scrollView = GetComponent<UIScrollView>();
        gridCenter = transform.FindChild("UIGrid").GetComponent<UICenterOnChild>();

        

        // Every centering, whether from Init, a scroll action or a drag, reports the current step
        // through onCenter.
        gridCenter.onCenter = onCenter;
    }


    public void ScrollLeft()
    {
        if (currentIndex() > 0)
        {
            gridCenter.CenterOn(gridCenter.transform.GetChild(currentIndex() - 1));

        }

    }

    
    public void ScrollRight()
    {
        if (currentIndex() < gridCenter.transform.childCount - 1)
        {
            gridCenter.CenterOn(gridCenter.transform.GetChild(currentIndex() + 1));
        }

    }

    public void Init()
    {
        gameObject.GetComponent<UIScrollView>().ResetPosition();
        gridCenter.CenterOn(gridCenter.transform.GetChild(0));

    }

    public void onCenter(GameObject obj) 
    {
        guideController.ShowCurrentStepInfo(currentIndex());
    }

    GuideStepsItem currentItem() {
        return gridCenter.centeredObject.GetComponent<GuideStepsItem>();
    }

    int currentIndex() {
        return currentItem().index;
    }


}
