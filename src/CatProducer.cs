/*
 * Creates the animals that are thrown onto the tower and keeps the one waiting to jump.
 * PrepareACat builds a random animal under this object and starts its entrance between the birth
 * and ready positions. LetCurrentCatJump must follow, once currentCatObj is set. It raises the
 * cat's sort order, launches it and moves it under the shared dynamic-object transform. The reward
 * code also uses CreateARandomAnimal and BringCatToFront to spawn extra animals. Two context-menu
 * commands copy the current cat's local position into the birth and ready fields.
 */
using UnityEngine;

public class CatProducer : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this, so the most recently awakened producer is the one Instance returns.
    /// </summary>
    public static CatProducer Instance {get; private set;}

    public GameObject currentCatObj = null;

    public Vector3 catBirthLocalPosition;

    public Vector3 catReadyLocalPosition;

    public GameObject catPrefab;
    public GameObject chickenPrefab;
    public GameObject rabbitPrefab;
    public GameObject goatPrefab;

    Transform tr;

    public float radiusFromAnchor = 0.5f;

    public float swingFactor = 10;
    public float maxSwingAngle = 30;

    /// <summary>
    /// Starts at 1 and only grows, so each animal brought to the front sorts above every earlier
    /// one.
    /// </summary>
    int newCatOrderIndex = 1;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        tr = transform;
    }

    public void PrepareACat()
    {
        GameObject obj = CreateARandomAnimal();
        Cat catComp = obj.GetComponent<Cat>();
        currentCatObj = obj;

        // Each animal starts at the birth position and moves to the ready position. The 0.5f is
        // passed through to PrepareAndDance as given.
        catComp.PrepareAndDance(catBirthLocalPosition, catReadyLocalPosition, 0.5f);
        return;
    }
    public GameObject CreateARandomAnimal()
    {
        return CreateACat(GetRandomCatType());
    }

	/// <summary>
	/// The default argument is Goat. Any value not listed in the switch leaves catObj null.
	/// </summary>
	public GameObject CreateACat(Cat.CatType catType = Cat.CatType.Goat)
    {
        GameObject catObj = null;

        switch (catType)
        {
                case Cat.CatType.Cat:
                    catObj = CreateCat(catPrefab, catBirthLocalPosition);
                    break;
                case Cat.CatType.Chicken:
			catObj = CreateCat(chickenPrefab, catBirthLocalPosition);
                    break;
                case Cat.CatType.Rabbit:
                    catObj = CreateCat(rabbitPrefab, catBirthLocalPosition);
                    break;
                case Cat.CatType.Goat:
                    catObj = CreateCat(goatPrefab, catBirthLocalPosition);
                    break;
        }

        if (GlobalGameManager.Instance.IsEndlessMode == false)
        {
            // In the non-endless chapter with Id 13, spawned animals get a gravityScale of 1.8.
            // LetCurrentCatJump applies the same value again just before the jump.
            if (GameLogicManager.Instance.GetCurrentChapterInfo().Id == 13)
            {
                catObj.rigidbody2D.gravityScale = 1.8f;
            }
        }

        return catObj;
    }

    Cat.CatType GetRandomCatType()
    {
        // The integer overload of Random.Range excludes the maximum, so it yields 0 to 3. Value 3
        // falls through to Goat, which gives each of the four types an equal chance.
        int catType = UnityEngine.Random.Range(0, 4);
        switch (catType)
        {
            case 0:
                return Cat.CatType.Cat;
            case 1:
                return Cat.CatType.Chicken;
            case 2:
                return Cat.CatType.Rabbit;
        }

        return Cat.CatType.Goat;
    }

    // newly born cat will always appear in the top of all the other cats
    public void BringCatToFront(GameObject catObj)
    {
        SpriteRenderer sprite = catObj.GetComponent<SpriteRenderer>();
        // The post-increment assigns the current counter value. For example, the first call gives
        // order 1 and the next gives order 2.
        sprite.sortingOrder = newCatOrderIndex++;
    }

    GameObject CreateCat(GameObject catPrefab, Vector3 localPosition)
    {
        GameObject catCopy = Instantiate(catPrefab) as GameObject;
        // The parent is assigned before localPosition, so the position is applied relative to this
        // producer rather than to the world.
        catCopy.transform.parent = tr;
        catCopy.transform.localPosition = localPosition;
        catCopy.transform.localRotation = Quaternion.identity;

        return catCopy;
    }

    public bool IsCatPreparedToJump()
    {
        return true;
    }

    /// <summary>
    /// Requires currentCatObj to have been set by PrepareACat.
    /// </summary>
    public void LetCurrentCatJump()
    {
        BringCatToFront(currentCatObj);

        if (GlobalGameManager.Instance.IsEndlessMode == false)
        {
            if (GameLogicManager.Instance.GetCurrentChapterInfo().Id == 13)
            {
                currentCatObj.rigidbody2D.gravityScale = 1.8f;
            }
        }

        Cat catController = GetCurrentCat();
        catController.Jump();
        // Reparenting after Jump detaches the cat from the producer, so later movement of the
        // producer no longer carries it.
        catController.gameObject.transform.parent = GameLogicManager.Instance.dynamicObjectTransform;
    }

    public Cat GetCurrentCat()
    {
        return currentCatObj.GetComponent<Cat>();
    }

    // editor functions

    [ContextMenu("Set As Cat Birth Local Position")]
    public void SetAsBirthPosition()
    {
        if (currentCatObj == null)
        {
            Debug.LogError("catTemplate is null");
            return;
        }

        // Stores the current cat's local position as the birth position. This lets the value be
        // placed in the editor by moving a live cat.
        catBirthLocalPosition = currentCatObj.transform.localPosition;
    }

    [ContextMenu("Set As Cat Ready Local Position")]
    public void SetAsReadyJumpPosition()
    {
        if (currentCatObj == null)
        {
            Debug.LogError("catTemplate is null");
            return;
        }

        catReadyLocalPosition = currentCatObj.transform.localPosition;
    }
    // editor functions end
}
