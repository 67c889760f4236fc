/*
 * Turns enemy animals into food for EatAbility once their health reaches zero. Objects entering
 * the trigger collider go through CheckItem: a dead enemy is offered to EatAbility at once, while
 * a living one's Health is stored in itemsToCheck so Act can watch it each tick. UncheckItem
 * clears the eat target and drops the watched Health when the object leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class PredatorAbility : PassiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public bool playerCanMoveAnimals;

    private EatAbility eatAbility;
    private GrabAbility grabAbility;
    private List<Health> itemsToCheck;

    protected override void Start()
    {
        base.Start();
        eatAbility = animal.GetAbility<EatAbility>();
        grabAbility = GetAbility<GrabAbility>();
        triggerCollider.itemCheckers.Add(this);

        itemsToCheck = new List<Health>();
    }
    public override void Act()
    {
        base.Act();
        foreach (Health itemHealth in itemsToCheck)
        {
            if (itemHealth != null)
            {
                // A dead watched animal stays in the list, so this retagging and offering to
                // EatAbility and GrabAbility repeats each tick until it leaves the collider.
                if (itemHealth.Value == 0f)
                {
                    Animal itemAnimal = itemHealth.animal;
                    itemAnimal.tag = "food";
                    eatAbility.food = Food.Check(itemAnimal.gameObject);
                    eatAbility.CheckItem(itemAnimal.gameObject);
                    if (grabAbility != null)
                    {
                        grabAbility.CheckItem(itemAnimal.gameObject);
                    }
                }
            }
            else
            {
                itemsToCheck.Remove(itemHealth);
                // Removing from the list invalidates the foreach enumerator, so the loop ends here
                // and only one destroyed entry is cleared per tick.
                break;
            }
        }

    }
    public override bool CheckItem(GameObject item)
    {
        Animal itemAnimal = item.GetComponentInChildren<Animal>(true);
        if (itemAnimal != null)
        {
            if (itemAnimal.side != animal.side)
            {
                Health health = itemAnimal.GetAbility<Health>();
                if (health != null)
                {
                    if (health.Value == 0)
                    {
                        itemAnimal.tag = "food";
                        eatAbility.food = Food.Check(item);
                        eatAbility.CheckItem(item);
                        return true;
                    }
                    // A living enemy only gets watched and the method returns false; conversion to
                    // food happens later in Act.
                    itemsToCheck.Add(health);
                }
            }
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        base.UncheckItem(item);
        if (eatAbility.RemoveActivator(item))
        {
            eatAbility.food = null;
        }
        Animal itemAnimal = item.GetComponentInChildren<Animal>(true);
        if (itemAnimal != null)
        {
            if (itemAnimal.side != animal.side)
            {
                Health health = itemAnimal.GetAbility<Health>();
                if (health != null)
                {
                    itemsToCheck.Remove(health);
                }
            }
        }
    }

}
