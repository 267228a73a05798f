/*
 * Handles a cat that lands badly and tips off the tower. It selects a left or right tipping
 * animation from its x relative to the last landed cat and stores the bottom edge of the screen.
 * When the floor is out of reach, Update shows the angel and reports a failed landing once, after
 * the cat drops a unit below that edge. When the floor is reachable, the first floor contact
 * shakes the camera and sets the fallen-down flag.
 */
using UnityEngine;

public class CatPittyllyFallDownController : BaseCatFallDownController
{
    Transform tr;
    Animator catAnimator;

    bool isLeftSide;

    float floorHeight;

    bool canFallDownToFloor;

    bool hasShownAngel = false;

    Rigidbody2D catRigidbody;
    float bottomEdgeOfScreen;

    bool hasShaked = false;

    void Start () 
	{
	    tr = transform;
	    catAnimator = GetComponent<Animator>();


        catRigidbody = GetComponent<Rigidbody2D>();
        GameLogicManager gameLogicManager = GameLogicManager.Instance;
        floorHeight = gameLogicManager.GetFloorHeight();

	    canFallDownToFloor = CanFallDownToFloor();

	    GameObject previousLandedCatObject = gameLogicManager.PreviousLandedCatObject;
        // Without a previous cat, Start returns here. No side flag is set and bottomEdgeOfScreen
        // stays 0, so Update's angel check then fires below y = -1.
        if (previousLandedCatObject == null)
        {
            Debug.LogError("if a cat will die, it cannot be the first cat");
            return;
        }

        isLeftSide = tr.position.x - previousLandedCatObject.transform.position.x < 0;
        if (isLeftSide)
        {
            catAnimator.SetBool("IsWillFallDownLeft", true);
        }
        else
        {
            catAnimator.SetBool("IsWillFallDownRight", true);
        }

        Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
        bottomEdgeOfScreen = vec.y;
	}

    void Update()
    {
        if (!canFallDownToFloor && !hasShownAngel)
        {
            // For example, with the bottom edge at -5 the angel appears once the cat's y goes
            // under -6.
            if (tr.position.y < (bottomEdgeOfScreen - 1))
            {
                hasShownAngel = true;
                var cat = GetComponent<Cat>();
                cat.ShowAngel();
                cat.LandFail(Cat.LandFailType.FailInLowLeft);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (canFallDownToFloor && other.gameObject.CompareTag("Floor"))
        {
            // Here the animator flag is set only together with the first shake, and no sound is
            // played.
            if (!hasShaked)
            {
                hasShaked = true;
                GameLogicManager.Instance.ShakeCamera();
                catAnimator.SetBool("HasFaltDown", true);
            }
        }
    }
}
