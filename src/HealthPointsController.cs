/*
 * Shows up to three health points by switching each of three sprites between a full and an empty
 * sprite name. Each method sets all three sprites, so the display depends only on the method
 * called last. Points fill from HealthPoint_1.
 */
using UnityEngine;

public class HealthPointsController : MonoBehaviour {

    public UISprite HealthPoint_1;

    public UISprite HealthPoint_2;

    public UISprite HealthPoint_3;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Every method writes all three sprites, so calling them in any order leaves a consistent
    /// display.
    /// </summary>
    public void FullFillHealthPoints()
    {
        HealthPoint_1.spriteName = "HealthPointsFull";
        HealthPoint_2.spriteName = "HealthPointsFull";
        HealthPoint_3.spriteName = "HealthPointsFull";
    }
    public void LeftTwoHealthPoints()
    {
        HealthPoint_1.spriteName = "HealthPointsFull";
        HealthPoint_2.spriteName = "HealthPointsFull";
        HealthPoint_3.spriteName = "HealthPointEmpty";
    }
    public void LeftOneHealthPoint()
    {
        HealthPoint_1.spriteName = "HealthPointsFull";
        HealthPoint_2.spriteName = "HealthPointEmpty";
        HealthPoint_3.spriteName = "HealthPointEmpty";
       
    }

    public void EmptyHealthPoints()
    {
        HealthPoint_1.spriteName = "HealthPointEmpty";
        HealthPoint_2.spriteName = "HealthPointEmpty";
        HealthPoint_3.spriteName = "HealthPointEmpty";
    }
}
