/*
 * Puts the animal to sleep at a home object or on demand: Act moves it onto the home registered by
 * CheckItem, and ForcedSleep starts without one. Both run SleepCoroutine, which blocks every other
 * active ability, fades the screen, pauses game time for a fixed real-time span, then restores
 * sleepiness by the given amount, refills health and lifts the blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SleepAbility : ActiveAbility
{
    public float sleepTime = 5f;
    public float forcedSleepRegen = 30f;
    public Sprite sleepSprite;
    public PlayerTriggerCollider triggerCollider;

    private Sleepinness sleepiness;
    private Health health;
    private GameObject home;

    private List<Ability> disabledAbilities;

    protected override void Start()
	{
        base.Start();
        health = GetAbility<Health>();
        sleepiness = GetAbility<Sleepinness>();
        triggerCollider.itemCheckers.Add(this);
        gameObject.SetActive(false);
	}

    public override void Act()
    {
        base.Act();
        animal.transform.position = home.transform.position + Vector3.up;
        LANRIDORFlurry.Instance.pSetEventStr("Sleep");
        StartCoroutine(SleepCoroutine(10000f));
    }

	public override bool CheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            home = item;
            AddActivator(home);
            return true;
        }
        return false;
    }

    public override void UncheckItem(GameObject item)
    {
        if (item.CompareTag("Home"))
        {
            RemoveActivator(home);
        }
    }

    public void ForcedSleep()
    {
        // Registering itself as an activator lets the sleep run without a home; the coroutine
        // removes it on waking.
        AddActivator(this);
        LANRIDORFlurry.Instance.pSetEventStr("Forced sleep");
        StartCoroutine(SleepCoroutine(forcedSleepRegen));
    }

    private IEnumerator SleepCoroutine(float sleepinnessRegen)
    {
        button.gameObject.SetActive(false);
        disabledAbilities = new List<Ability>();
        foreach (Ability ability in animal.abilities)
        {
            if (ability != this)
            {
                // Only abilities active at this moment are recorded, so waking lifts just the
                // deactivators added here.
                if (ability.gameObject.activeSelf)
                {
                    disabledAbilities.Add(ability);
                    ability.AddDeactivator(this);
                }
            }
        }
        UIController.Instance.FadeTo(Color.black, 1f);
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 0;
        UIController.Instance.ShowProgressBar(sleepSprite, 0f, 1f, 5f, true);
        float startTime = Time.realtimeSinceStartup;
        // With timeScale at 0 a WaitForSeconds would never finish, so the wait polls unscaled real
        // time for 6 seconds instead.
        while (startTime + 6f > Time.realtimeSinceStartup)
        {
            yield return null;
        }
        Time.timeScale = 1;
        UIController.Instance.FadeTo(new Color(0,0,0,0), 1f);
        sleepiness.Regen(sleepinnessRegen);
        health.Value = health.maxValue;
        foreach (Ability ability in disabledAbilities)
        {
            ability.RemoveDeactivator(this);
        }
        RemoveActivator(this);
    }
}
