/*
 * Decides whether a falling cat lands on the tower or falls off, using a three-state machine
 * driven by 2D collisions. The base cat, or a cat that lands close enough and high enough on
 * another cat, turns kinematic and is reported to GameController through SendMessage. A cat that
 * misses is pushed off the side it overhangs. Any cat that reaches the floor before joining the
 * tower costs one health point and is destroyed. Landing and floor outcomes also tell
 * GameController it may produce the next cat.
 */
using UnityEngine;

public class CatController : MonoBehaviour 
{
    /// <summary>
    /// original is still falling, added belongs to the tower and ignores further contacts, and
    /// droped is falling off and reacts only to the floor.
    /// </summary>
    enum Statues
    {
        original,
        added,
        droped
    }

    /// <summary>
    /// Starts at original, the enum's first value, so a new cat begins in the falling state.
    /// </summary>
    Statues statu;
    
    public GameObject GameController;

    public bool IsBase = false;

    public GameObject LeftHandler;

    public GameObject RightHandler;

    private bool  isAdded = false;
    
    /// <summary>
    /// Centre-to-centre distance at or beyond which a contact with another cat counts as a miss.
    /// </summary>
    public float JudgeDistance = 1f;

    private bool isDroped = false;

    private float delayTime = 1f;


    private Vector3 originalPosition;

    void  OnCollisionEnter2D(Collision2D other)
    {

        switch (statu)
        {
            // add cat to Tower
            case Statues.original:

                //base cat
                if (IsBase)
                {
                    // The base cat joins the tower on its first contact with anything.
                    AddToTower();

                    statu = Statues.added;
                }
                else if (other.gameObject.CompareTag("Cat"))
                {
                    float offset = Vector3.Distance(gameObject.transform.position, other.transform.position);                    

                    float offsetY =  gameObject.transform.position.y - other.transform.position.y;
                    float offsetX = gameObject.transform.position.x - other.transform.position.x;

                    print("Distance: " + offset);
                    print("Y difference" + offsetY);
                    print("X difference" + offsetX);

                    print("Half sacle" + gameObject.transform.localScale.y / 2f);

                    // A landing fails when the centres are at least JudgeDistance apart or this
                    // cat sits less than 0.9 units above the other; e.g. with JudgeDistance 1, a
                    // cat 0.95 above and 0.2 to the side is about 0.97 away and is added.
                    if ( offset >= JudgeDistance || offsetY < 0.900f)
                    {


                        statu = Statues.droped;

                        // The push goes down and outward at the handler on the overhanging side;
                        // offsetX >= 0 means this cat is right of the other, so it is pushed
                        // down-right.
                        if (offsetX >= 0)
                        {
                            gameObject.rigidbody2D.AddForceAtPosition(new Vector2(1, -1)* 60f, RightHandler.transform.position);
                        }     
                        else
                        {
                            gameObject.rigidbody2D.AddForceAtPosition(new Vector2(-1, -1) * 60f, LeftHandler.transform.position);
                        }

                    }
                    else
                    {
                        AddToTower();

                        statu =Statues.added;
                    }

                }
                else if (other.gameObject.CompareTag("Floor"))
                {

                    // RequireReceiver makes Unity log an error if GameController has no matching
                    // method.
                    GameController.SendMessage("LossOneHealthPoint", SendMessageOptions.RequireReceiver);

                    GameController.SendMessage("EnableProduceCat", SendMessageOptions.RequireReceiver);

                    Destroy(gameObject);
                }

                break;

            case Statues.droped:

                if (other.gameObject.CompareTag("Floor"))
                {

                    GameController.SendMessage("LossOneHealthPoint", SendMessageOptions.RequireReceiver);

                    GameController.SendMessage("EnableProduceCat", SendMessageOptions.RequireReceiver);

                    Destroy(gameObject);
                }

                break;   
            
            case Statues.added:

                break;
        }

       

    }

    void AddToTower()
    {
        // Turning kinematic stops physics from moving the cat once it is part of the tower.
        gameObject.rigidbody2D.isKinematic = true;
        
        GameController.SendMessage("AddToCatList", gameObject, SendMessageOptions.RequireReceiver);

        GameController.SendMessage("EnableProduceCat", SendMessageOptions.RequireReceiver);
    }

   
    void OnDestroy()
    {
    }

}
