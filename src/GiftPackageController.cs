/*
 * Sets the validity sprite of each gift item on Start and lets the title, item list and close
 * button be activated separately. When the UseOfflineUniyPay config flag is set, the last
 * ValidTime sprite shows forever_valid and the others show seven_valid; otherwise every sprite
 * shows forever_valid. An empty array only logs an error.
 */
using UnityEngine;

public class GiftPackageController : MonoBehaviour {
    public GameObject Title;
    public GameObject ItemList;
    public GameObject CloseBtn;
    public UISprite[] ValidTime;

    // Use this for initialization
    void Start()
    {
        int l = ValidTime.Length;
        if (l > 0)
        {
           UISprite s = ValidTime[l - 1];
           foreach (UISprite si in ValidTime)
           {
               if (DORVARA.Config.shareInstance.UseOfflineUniyPay)
               {
                   // The comparison is by reference to the last element, so if the same sprite
                   // appears more than once in the array, every occurrence gets forever_valid.
                   if (s == si)
                   {
                       si.spriteName = "forever_valid";
                   }
                   else
                   {
                       si.spriteName = "seven_valid";
                   }
               }
               else 
               {
                   si.spriteName = "forever_valid";
               }
           }
        }
        else
        {
            Debug.LogError(" Please specify the attachment ");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowTitle()
    {
        Title.SetActive(true);
    }

    public void ShowItemList()
    {
        ItemList.SetActive(true);
    }

    public void ShowCloseBtn()
    {
        CloseBtn.SetActive(true);
    }
    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }
}
