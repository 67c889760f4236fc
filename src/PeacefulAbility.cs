/*
 * Makes an animal wander between waypoints and flee once hurt. At full health each Act either
 * keeps it standing, by targeting its own transform, or sends it to a random waypoint. With the
 * default 0.5 each is about equally likely. Update marks it scared when health drops and picks a
 * fresh waypoint, again each time one is reached.
 */
using UnityEngine;

public class PeacefulAbility : PassiveAbility
{
    public float standPossibility = 0.5f;
    PathFindAbility pathFinder;
    Health health;
    bool scared;

    protected override void Start()
    {
        base.Start();
        pathFinder = GetAbility<PathFindAbility>();
        health = GetAbility<Health>();
    }

    public override void Act()
    {
        base.Act();
        if (Random.value > standPossibility && health.Value == health.maxValue)
        {
            pathFinder.target = animal.transform;
        }
        else
        {
            pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
        }
    }

    void Update()
    {
        if (scared == false || pathFinder.TargetReached)
        {
            if (health.Value < health.maxValue)
            {
                scared = true;
                pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
            }            
        }
    }
}
