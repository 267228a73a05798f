/*
 * Base component whose check reports whether the bottom edge of the main camera, at depth 10, is
 * less than 2 units above the floor height.
 */
using UnityEngine;

public class BaseCatFallDownController : MonoBehaviour {

    protected bool CanFallDownToFloor()
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10)).y < GameLogicManager.Instance.GetFloorHeight() + 2;
    }


}
