/*
 * Lazily loads the panel-level mask prefab through GlobalGameManager and caches its component.
 * CloseMask destroys the object, so the next Instance access loads a fresh copy.
 */
using UnityEngine;

/// <summary>
/// NGUI UI的上面使用Mask
/// </summary>
public class MaskUtilForNGUI : MonoBehaviour {

    static MaskUtilForNGUI instance;

    public static MaskUtilForNGUI Instance {
        get {
            if (instance == null) {
                GameObject obj = GlobalGameManager.Instance.LoadPrefab("MaskForNGUIPanel");
                instance = obj.GetComponent<MaskUtilForNGUI>();
            }
            return instance;
        }
    }

    void Update() {

    }

    public void ShowMask() {
        gameObject.SetActive(true);
    }

    public void CloseMask() {
        Destroy(this.gameObject);
    }
}
