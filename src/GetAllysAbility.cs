/*
 * Turns animals near the player into allies of this animal. CheckItem registers an activator for
 * each candidate the trigger reports. Act converts every candidate in the trigger, counts each
 * one, and saves the total under a key that depends on mission mode.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes allies of the animals with an ally ability in the trigger. The count of allies is saved,
/// apart for mission mode.
/// </summary>
public class GetAllysAbility : ActiveAbility
{
    public PlayerTriggerCollider triggerCollider;
    public List<AllyAbility> allies;
    public int alliesCount;
    /// <summary>
    /// The last animal that joined.
    /// </summary>
    public Animal ally;

    protected override void Start()
    {
        base.Start();
        // Reads the saved total before joining the trigger's checkers; a missing key gives 0.
        alliesCount = PlayerPrefs.GetInt(CountKey());
        triggerCollider.itemCheckers.Add(this);
    }

    string CountKey()
    {
        return MissionManager.Instance.missionMode ? "mission_alliesCount" : "alliesCount";
    }

    AllyAbility Candidate(GameObject item)
    {
        if (item == null)
            return null;
        Animal other = item.GetComponent<Animal>();
        if (other == null)
            return null;
        AllyAbility a = other.GetAbility<AllyAbility>();
        Health health = other.GetAbility<Health>();
        // A candidate needs an ally ability that is activated and not yet an ally, and health
        // above zero or no health at all.
        return a != null && !a.isAlly && a.activated && (health == null || health.Value > 0f) ? a : null;
    }

    public override void Act()
    {
        base.Act();
        foreach (GameObject o in triggerCollider.collidedObjects.ToArray())
        {
            AllyAbility a = Candidate(o);
            if (a != null)
            {
                a.SetAlly(animal);
                allies.Add(a);
                alliesCount++;
                ally = a.animal;
                RemoveActivator(o);
            }
        }
        // Saved once after the loop, even when no animal joined.
        PlayerPrefs.SetInt(CountKey(), alliesCount);
    }

    public override bool CheckItem(GameObject item)
    {
        if (Candidate(item) == null)
            return false;
        AddActivator(item);
        return true;
    }

    public override void UncheckItem(GameObject item)
    {
        RemoveActivator(item);
    }
}
