/*
 * Handles a cat that misses the tower and drops straight down. On start it picks a left or right
 * fall animation by comparing its x with the last landed cat's x, and records the screen's bottom
 * edge in world units. If the base class's CanFallDownToFloor returns false, Update raises the
 * angel and a failed landing once the cat sinks below that edge. Otherwise a floor collision
 * shakes the camera, plays the fall sound and sets the fallen-down animator flag.
 */
using UnityEngine;

public class CatDirectlyFallDownController : BaseCatFallDownController
{
    Transform tr;
    Animator catAnimator;

    bool isLeftSide;

    bool canFallDownToFloor;
    float bottomEdgeOfScreen;

    bool hasShownAngel = false;
    bool hasShaked = false;

    void Start ()
	{
	    tr = transform;
        catAnimator = GetComponent<Animator>();

        GameLogicManager gameLogicManager = GameLogicManager.Instance;

	    canFallDownToFloor = CanFallDownToFloor();
        Debug.Log("can falldown to floor:" + canFallDownToFloor);

        GameObject previousLandedCatObject = gameLogicManager.PreviousLandedCatObject;
        if (previousLandedCatObject == null)
        {
            Debug.LogError("if a cat will die, it cannot be the first cat");
            return;
        } 


        // A negative offset means left. For example, a cat at x = 1.2 over a previous cat at x =
        // 2.0 gives -0.8, so the left animation plays.
        isLeftSide = tr.position.x - previousLandedCatObject.transform.position.x < 0;
        if (isLeftSide)
        {
            catAnimator.SetBool("IsDirectlyFallDownLeft", true);
        }
        else
        {
            catAnimator.SetBool("IsDirectlyFallDownRight", true);
        }

        // Screen point (0, 0) at depth 10 maps to the bottom-left corner, so its world y is the
        // bottom edge of the screen.
        Vector3 vec = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10));
        bottomEdgeOfScreen = vec.y;
	}
    void Update()
    {
        // hasShownAngel makes the angel and LandFail run once, not on every frame below the edge.
        if (!canFallDownToFloor && !hasShownAngel)
        {
            // The extra unit of margin lets the cat drop fully out of view before it is counted as
            // dead.
            if (tr.position.y < (bottomEdgeOfScreen - 1))
            {
                Debug.Log("Die in air, create a angel.");
                hasShownAngel = true;
				var cat = GetComponent<Cat>();
				cat.ShowAngel();
                cat.LandFail(Cat.LandFailType.FailInLowLeft);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log("collision enter tag:" + other.gameObject.tag);

        if (canFallDownToFloor && other.gameObject.CompareTag("Floor"))
        {
            // The shake and the sound run on the first floor contact only, but the animator flag
            // below is set on every floor contact.
            if (!hasShaked)
            {
                hasShaked = true;

                GameLogicManager.Instance.ShakeCamera();
                var cat = gameObject.GetComponent<Cat>();
                NGUITools.PlaySound(cat.falldownAudioClip);
            }

            catAnimator.SetBool("HasFaltDown", true);
        }
    }
}
