/*
 * Wobble controller that records every animal attached to the tower in order. Attaching the first
 * animal switches wobbling on. Update then advances a timer and computes a sine angle, but only
 * while at least two animals are attached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RotateAroundWobbleController : CatsWobbleController
{
    IList<GameObject> catObjList;

    bool isWobbling;
    float wobbleTimer;

    public float af1 = 0.5f;
    public float af2 = 1.54f;
    public float maxTowerAmplitude = 3.25f;

    public float sf1 = 1f;
    public float sf2 = 0.24f;
    public float maxTowerSpeed = 2.18f;
    public float cf1 = 0.13f;

    public float maxCatAmplitude = 4.5f;

    void Update()
    {
        if (isWobbling)
        {
            if (catObjList == null)
            {
                return;
            }

            // With one animal the method returns before the timer advances, so the wobble clock
            // starts with the second animal.
            if (catObjList.Count <= 1)
            {
                return;
            }

            // The angle swings between -wobbleAmplitude and +wobbleAmplitude, at a rate set by
            // wobbleSpeed.
            float firstCatAngle = Mathf.Sin((wobbleTimer * wobbleSpeed)) * wobbleAmplitude;

            int count = catObjList.Count;
            // The loop starts at index 1, so the first attached animal is skipped. Each later
            // entry is checked for a Cat component and logged if it has none.
            for (int index = 1; index < count; index++)
            {
                GameObject catObj = catObjList[index];
                Cat catComp = catObj.GetComponent<Cat>();
                if (catComp == null)
                {
                    Debug.LogError("gameobject not a cat!");
                    continue;
                }
            }

            wobbleTimer += Time.deltaTime;
        }
    }

    public override void AttachCat(GameObject catObj)
    {
        if (catObjList == null)
        {
            catObjList = new List<GameObject>();
        }

        catObjList.Add(catObj);

        // Only the first attachment sets isWobbling, and nothing in this class clears it.
        if (catObjList.Count == 1)
        {
                isWobbling = true;
        }
    }
}
