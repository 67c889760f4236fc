/*
 * Lets an animal pick up a food item in its mouth, carry it, and then drop it or feed it to nearby
 * children. The trigger collider reports objects entering and leaving range through CheckItem and
 * UncheckItem. These keep a single grab candidate (food), the carried item (foodInMouth) and the
 * child abilities in range. Act toggles between grabbing and releasing: a bag is grabbed at once,
 * while loose food first goes through the MakeBag fade sequence. Update keeps the attack block and
 * the button sprite in step with whether something is carried.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GrabAbility : ActiveAbility
{
    /// <summary>
    /// Start adds this ability to the collider's itemCheckers, so the collider reports items that
    /// enter and leave range to CheckItem and UncheckItem.
    /// </summary>
    public PlayerTriggerCollider triggerCollider;

    /// <summary>
    /// Carried food is parented here with zero local position and rotation, so it follows the
    /// mouth.
    /// </summary>
    public Transform mouth;
    public Image buttonImage;
    public Sprite grabSprite, releaseSprite, feedSprite;

    EatAbility eatAbility;
    AttackAbility attackAbility;
    MakeChildAbility makeChildAbility;
    /// <summary>
    /// Child abilities of allies in range; when this is non-empty, a player's release feeds the
    /// children instead of dropping the food.
    /// </summary>
    List<ChildAbility> childs = new List<ChildAbility>();
    /// <summary>
    /// The candidate in range that Act would grab, kept apart from foodInMouth, the item actually
    /// carried.
    /// </summary>
    Food food;
    /// <summary>
    /// Non-null while MakeBag runs; MakeBag sets it back to null as its last step.
    /// </summary>
    Coroutine makeBagCoroutine;
    public Food foodInMouth;

    protected override void Start()
    {
        base.Start();
        eatAbility = GetAbility<EatAbility>();
        attackAbility = GetAbility<AttackAbility>();
        triggerCollider.itemCheckers.Add(this);
        makeChildAbility = GetAbility<MakeChildAbility>();
        if (makeChildAbility != null)
        {
            childs = new List<ChildAbility>();
        }
    }

    /// <summary>
    /// Turns loose food into a carried bag: movement is blocked for the whole sequence, and the
    /// swap happens while the screen is covered by a 1 s fade to black plus a 3 s hold. The food
    /// is the one chosen at the start, even if it leaves range during the wait.
    /// </summary>
    IEnumerator MakeBag(Food food)
    {
        Player.Instance.GetAbility<MoveAbility>().AddDeactivator(this);
        UIController.Instance.FadeTo(Color.black, 1.0f);

        yield return new WaitForSeconds(3.0f);

        UIController.Instance.FadeTo(new Color(0, 0, 0, 0), 1.0f);

        // The new bag appears at the animal's position and takes the size of the food it replaces.
        var foodBag = Instantiate(GamePrefabs.Instance.foodBag, animal.transform.position, Quaternion.identity);

        var bagFood = foodBag.GetComponent<Food>();
        bagFood.size = food.size;
        bagFood.isBag = true;
        foodInMouth = bagFood;

        // Attacking stays blocked while something is carried; Update lifts the block once the
        // mouth is empty.
        attackAbility.AddDeactivator(this);
        if (attackAbility.enemyHealthBar != null)
        {
            attackAbility.enemyHealthBar.gameObject.SetActive(false);
        }

        foodInMouth.transform.parent = mouth;
        foodInMouth.transform.localPosition = Vector3.zero;
        foodInMouth.transform.localRotation = Quaternion.identity;
        foodInMouth.SetTrigger(true);

        if (playerAbility)
        {
            buttonImage.sprite = releaseSprite;
        }

        // The original food is moved far out of play rather than destroyed.
        food.transform.position = new Vector3(999, 999, 999);
        Player.Instance.GetAbility<MoveAbility>().RemoveDeactivator(this);
        makeBagCoroutine = null;
    }

    public override void Act()
    {
        base.Act();

        if (foodInMouth == null)
        {
            if (food != null)
            {
                // Only loose food goes through the fade; an existing bag is picked up at once.
                // Pressing again during the fade starts no second bag.
                if (!food.isBag)
                {
                    if (makeBagCoroutine == null)
                        makeBagCoroutine = StartCoroutine(MakeBag(food));
                }
                else
                {
                    foodInMouth = food;

                    attackAbility.AddDeactivator(this);
                    if (attackAbility.enemyHealthBar != null)
                    {
                        attackAbility.enemyHealthBar.gameObject.SetActive(false);
                    }
                    // Turning off gravity and freezing position stops physics from pulling the bag
                    // out of the mouth.
                    var rb = foodInMouth.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.useGravity = false;
                        rb.angularVelocity = Vector3.zero;
                        rb.constraints = RigidbodyConstraints.FreezePosition;
                    }
                    foodInMouth.transform.parent = mouth;
                    foodInMouth.transform.localPosition = Vector3.zero;
                    foodInMouth.transform.localRotation = Quaternion.identity;
                    foodInMouth.SetTrigger(true);

                    if (playerAbility)
                    {
                        buttonImage.sprite = releaseSprite;
                    }
                }
            }
        }
        else
        {
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;

                // Feeding happens only for the player with a child in range: the food is sent far
                // below the scene and Fed is called. The release steps below still run on it
                // afterwards.
                if (makeChildAbility != null && childs.Count > 0)
                {
                    foodInMouth.transform.position = Vector3.down * 9999.0f;
                    makeChildAbility.Fed();
                }
            }

            var rb = foodInMouth.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.useGravity = true;
                rb.constraints = RigidbodyConstraints.None;
            }
            foodInMouth.SetTrigger(false);
            foodInMouth.transform.parent = null;
            attackAbility.RemoveDeactivator(foodInMouth);
            foodInMouth = null;
            // After the release, the objects in range are scanned again so a new candidate,
            // possibly the dropped item, is picked. The scan stops at the first item for which
            // CheckItem returns true.
            foreach (var o in triggerCollider.collidedObjects)
            {
                if (CheckItem(o))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if something is already carried or the object has no Food. Otherwise the
    /// candidate is replaced and Act runs, so loose food still goes through MakeBag.
    /// </summary>
    public void GrabByForce(GameObject fly)
    {
        if(foodInMouth == null)
        {
            var f = fly.GetComponent<Food>();
            if(f != null)
            {
                food = f;
                Act();
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        if(foodInMouth == null)
        {
            attackAbility.RemoveDeactivator(this);
        }
        else
        if (makeChildAbility != null && childs.Count > 0)
        {
            buttonImage.sprite = feedSprite;
        }
        else
        {
            buttonImage.sprite = releaseSprite;
        }
    }

    /// <summary>
    /// Only the first food in range becomes the candidate, but every later food still becomes an
    /// activator. Food marked cantBeGrabed clears the candidate and returns false before it is
    /// added as an activator.
    /// </summary>
    public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("food"))
        {
            if(food == null)
            {
                food = Food.Check(item);
                var f = item.GetComponent<Food>();
                if(f != null && f.cantBeGrabed)
                {
                    food = null;
                    return false; 
                }
            }
            AddActivator(item);
        }
        else if (item.CompareTag("ally"))
        {
            var a = item.GetComponent<Animal>();
            if (a != null)
            {
                var c = a.GetAbility<ChildAbility>();
                // Only children whose game object is active are counted.
                if (c != null && c.gameObject.activeSelf)
                {
                    childs.Add(c);
                }
            }
        }

        return base.CheckItem(item);
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("ally"))
        {
            var a = item.GetComponent<Animal>();
            if (a != null)
            {
                var c = a.GetAbility<ChildAbility>();
                if (c != null)
                {
                    childs.Remove(c);
                }
            }
        }

        // A true result means the leaving item was an activator. The candidate is then cleared,
        // whichever food it was, and the objects in range are scanned again to pick a new one.
        if (RemoveActivator(item))
        {
            if (food == null)
            {
                return;
            }
            if (playerAbility)
            {
                buttonImage.sprite = grabSprite;
            }
            food = null;
            foreach (var o in triggerCollider.collidedObjects)
            {
                if (CheckItem(o))
                {
                    break;
                }
            }
        }

        if(foodInMouth == null)
        {
            attackAbility.RemoveDeactivator(this);
        }

        base.UncheckItem(item);
    }
}
