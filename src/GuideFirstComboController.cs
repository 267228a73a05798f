/*
 * Shows and hides the first-combo guide by toggling its own GameObject.
 */
using UnityEngine;

public class GuideFirstComboController : MonoBehaviour {

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
